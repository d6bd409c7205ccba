using System;

namespace Fragment
{
    /// <summary>
    /// One handler subscribed to one message type; disposing it unsubscribes the handler.
    /// </summary>
    public interface ISubscription<T> : IDisposable
    {
        Action<T> Action { get; }
    }
}
