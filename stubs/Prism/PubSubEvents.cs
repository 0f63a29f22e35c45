// A stand-in for Prism 5's PubSubEvents, which the package registry does not serve.
// Only the members that this program calls are here.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.PubSubEvents
{
    /// <summary>
    /// Hands out one event object per event type.
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// Gets the single instance of the event type, creating it on first use.
        /// </summary>
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Keeps one event object per event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        /// <inheritdoc />
        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                EventBase existing;
                if (!_events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    _events[typeof(TEventType)] = existing;
                }

                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// The base of every event that the aggregator hands out.
    /// </summary>
    public abstract class EventBase
    {
    }

    /// <summary>
    /// An event that carries a payload to its subscribers.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        /// <summary>
        /// Adds a subscriber, called on the publishing thread.
        /// </summary>
        public void Subscribe(Action<TPayload> action)
        {
            lock (_subscribers)
            {
                _subscribers.Add(action);
            }
        }

        /// <summary>
        /// Calls each subscriber in the order they subscribed. A snapshot is taken first, as
        /// handlers may subscribe while the event is published.
        /// </summary>
        public void Publish(TPayload payload)
        {
            Action<TPayload>[] snapshot;
            lock (_subscribers)
            {
                snapshot = _subscribers.ToArray();
            }

            foreach (Action<TPayload> subscriber in snapshot)
            {
                subscriber(payload);
            }
        }
    }
}
