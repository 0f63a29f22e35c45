// A stand-in for Prism 5's PubSubEvents, which the package registry does not serve.
// Only the members that this program calls are here.
using System;
using System.Collections.Generic;
using System.Reflection;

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
        private readonly List<Subscription> _subscribers = new List<Subscription>();

        /// <summary>
        /// Adds a subscriber, called on the publishing thread. Its target is held by a weak
        /// reference, so a subscriber that nothing else holds stops receiving the event.
        /// </summary>
        public void Subscribe(Action<TPayload> action)
        {
            lock (_subscribers)
            {
                _subscribers.Add(new Subscription(action));
            }
        }

        /// <summary>
        /// Calls each live subscriber in the order they subscribed, and drops those whose target
        /// is gone. A snapshot is taken first, as handlers may subscribe while the event is published.
        /// </summary>
        public void Publish(TPayload payload)
        {
            List<Action<TPayload>> snapshot = new List<Action<TPayload>>();
            lock (_subscribers)
            {
                for (int i = _subscribers.Count - 1; i >= 0; i--)
                {
                    Action<TPayload> action = _subscribers[i].GetAction();
                    if (action == null)
                    {
                        _subscribers.RemoveAt(i);
                    }
                    else
                    {
                        snapshot.Insert(0, action);
                    }
                }
            }

            foreach (Action<TPayload> subscriber in snapshot)
            {
                subscriber(payload);
            }
        }

        /// <summary>
        /// A subscriber's method with its target held weakly; a static method is held as it is.
        /// </summary>
        private class Subscription
        {
            private readonly Action<TPayload> _staticAction;
            private readonly WeakReference _target;
            private readonly MethodInfo _method;

            public Subscription(Action<TPayload> action)
            {
                if (action.Target == null)
                {
                    _staticAction = action;
                }
                else
                {
                    _target = new WeakReference(action.Target);
                    _method = action.Method;
                }
            }

            /// <summary>
            /// Gets the subscriber's action, or null when its target has been collected.
            /// </summary>
            public Action<TPayload> GetAction()
            {
                if (_staticAction != null)
                {
                    return _staticAction;
                }

                object target = _target.Target;
                return target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, _method);
            }
        }
    }
}
