// Stands in for Prism 6's Prism.Events: one event object per type; subscribers run at once on the publisher's thread.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

        public TEvent GetEvent<TEvent>() where TEvent : new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEvent), out object e))
                    _events[typeof(TEvent)] = e = new TEvent();
                return (TEvent)e;
            }
        }
    }

    public class PubSubEvent<TPayload>
    {
        private readonly List<Action<TPayload>> _subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            lock (_subscribers) _subscribers.Add(action);
        }

        /// <summary>
        /// Calls every subscriber over a copy of the list, so a handler may publish or subscribe.
        /// </summary>
        public void Publish(TPayload payload)
        {
            Action<TPayload>[] subscribers;
            lock (_subscribers) subscribers = _subscribers.ToArray();
            foreach (Action<TPayload> action in subscribers)
                action(payload);
        }
    }

    public class PubSubEvent
    {
        private readonly PubSubEvent<object> _inner = new PubSubEvent<object>();

        public void Subscribe(Action action) => _inner.Subscribe(_ => action());

        public void Publish() => _inner.Publish(null);
    }
}
