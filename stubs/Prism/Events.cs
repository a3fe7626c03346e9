// Stand-in for Prism 2's event aggregator (Microsoft.Practices.Composite.Events), which no
// registry serves: only the members the shell calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Composite.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Keeps one instance per event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            EventBase existing;
            if (!this.events.TryGetValue(typeof(TEventType), out existing))
            {
                existing = new TEventType();
                this.events.Add(typeof(TEventType), existing);
            }
            return (TEventType)existing;
        }
    }

    public abstract class EventBase
    {
    }

    /// <summary>
    /// Delivers each payload to every subscriber, in the order they subscribed.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            this.subscribers.Add(action);
        }

        public void Publish(TPayload payload)
        {
            foreach (var subscriber in this.subscribers.ToArray())
            {
                subscriber(payload);
            }
        }
    }
}
