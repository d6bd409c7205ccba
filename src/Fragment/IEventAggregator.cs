using System;

namespace Fragment
{
    public interface IEventAggregator
    {
        /// <summary>
        /// With onlyWhenActive a handler on a MonoBehaviour hears messages only while that behaviour
        /// is enabled and its GameObject active.
        /// </summary>
        ISubscription<T> Subscribe<T>(Action<T> action, bool onlyWhenActive = true);

        /// <summary>
        /// A null subscription is ignored.
        /// </summary>
        void UnSubscribe<T>(ISubscription<T> subscription);

        void Publish<T>(T message);
    }
}
