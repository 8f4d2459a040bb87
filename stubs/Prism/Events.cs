// Stand-in for Prism (Prism.Core / Prism.Wpf), which cannot be had here: the Prism.Events members BidReader
// calls. Subscribers run on the publisher's thread, in the order they subscribed, and are held weakly.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                EventBase existing;
                if (!_events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    _events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// An instance method is held through a weak reference to its target; a static method is held
        /// as it is.
        /// </summary>
        private class Subscription
        {
            public WeakReference Target;
            public MethodInfo Method;
            public Action<TPayload> Static;

            public Action<TPayload> GetAction()
            {
                if (Static != null)
                {
                    return Static;
                }
                object target = Target.Target;
                return target == null ? null : (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, Method);
            }
        }

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        /// <summary>
        /// Prism's Subscribe returns a SubscriptionToken and takes thread, filter and keep-alive
        /// options; this stub returns nothing and always publishes on the caller's thread with weak
        /// references.
        /// </summary>
        public void Subscribe(Action<TPayload> action)
        {
            Subscription subscription = action.Target == null
                ? new Subscription { Static = action }
                : new Subscription { Target = new WeakReference(action.Target), Method = action.Method };
            lock (_subscriptions)
            {
                _subscriptions.Add(subscription);
            }
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (_subscriptions)
            {
                // Every matching subscription is removed here; Prism removes only the first match.
                _subscriptions.RemoveAll(s => s.Static != null
                    ? s.Static == action
                    : s.Method == action.Method && ReferenceEquals(s.Target.Target, action.Target));
            }
        }

        public void Publish(TPayload payload)
        {
            List<Action<TPayload>> actions = new List<Action<TPayload>>();
            lock (_subscriptions)
            {
                for (int i = 0; i < _subscriptions.Count; i++)
                {
                    Action<TPayload> action = _subscriptions[i].GetAction();
                    if (action == null)
                    {
                        _subscriptions.RemoveAt(i--);
                    }
                    else
                    {
                        actions.Add(action);
                    }
                }
            }
            foreach (Action<TPayload> action in actions)
            {
                action(payload);
            }
        }
    }
}
