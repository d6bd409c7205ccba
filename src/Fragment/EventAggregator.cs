/*
 * Stores subscriptions per message type. Subscribe appends one and returns it, UnSubscribe or the
 * subscription's Dispose removes it, and Publish calls each listening handler. Subscribing the
 * same handler twice makes two entries, and both are called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fragment
{
    /// <summary>
    /// Delivers each published message to the handlers subscribed to its type, in the order they
    /// subscribed.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        /// <summary>
        /// Keyed by the exact type argument; each list holds Subscription&lt;T&gt; objects of that
        /// T, stored as object and cast back in Publish.
        /// </summary>
        private readonly Dictionary<Type, List<object>> _subscriptions = new Dictionary<Type, List<object>>();

        public ISubscription<T> Subscribe<T>(Action<T> action, bool onlyWhenActive = true)
        {
            var subscription = new Subscription<T>(this, action, onlyWhenActive);
            List<object> list;
            if (!_subscriptions.TryGetValue(typeof(T), out list))
            {
                list = new List<object>();
                _subscriptions.Add(typeof(T), list);
            }
            list.Add(subscription);
            return subscription;
        }

        public void UnSubscribe<T>(ISubscription<T> subscription)
        {
            List<object> list;
            if (subscription != null && _subscriptions.TryGetValue(typeof(T), out list))
            {
                list.Remove(subscription);
            }
        }

        /// <summary>
        /// Looks up typeof(T) only, so a message published as T reaches subscribers of T but not
        /// subscribers of its base types or interfaces.
        /// </summary>
        public void Publish<T>(T message)
        {
            List<object> list;
            if (!_subscriptions.TryGetValue(typeof(T), out list))
                return;

            // A copy, so handlers may subscribe or unsubscribe while the message is delivered.
            foreach (Subscription<T> subscription in list.ToArray())
            {
                // A subscription removed by an earlier handler in this delivery is skipped; one
                // added during it first hears the next Publish.
                if (list.Contains(subscription) && subscription.IsListening)
                    subscription.Action(message);
            }
        }

        private class Subscription<T> : ISubscription<T>
        {
            private readonly EventAggregator _aggregator;
            private readonly bool _onlyWhenActive;

            public Subscription(EventAggregator aggregator, Action<T> action, bool onlyWhenActive)
            {
                _aggregator = aggregator;
                _onlyWhenActive = onlyWhenActive;
                Action = action;
            }

            public Action<T> Action { get; private set; }

            public bool IsListening
            {
                get
                {
                    var behaviour = Action.Target as Behaviour;
                    // A static handler, or one whose target is not a Behaviour, always listens.
                    if (!_onlyWhenActive || ReferenceEquals(behaviour, null))
                        return true;

                    // Unity's overloaded != is false for a destroyed behaviour, so its handler
                    // falls silent while its entry stays in the list.
                    return behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
                }
            }

            public void Dispose()
            {
                _aggregator.UnSubscribe(this);
            }
        }
    }
}
