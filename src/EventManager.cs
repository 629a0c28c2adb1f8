using System;
using System.Collections.Generic;

namespace Brasanix
{
    /// <summary>
    /// Announces game events to the handlers subscribed to each type.
    /// </summary>
    class EventManager : Singleton<EventManager>
    {
        Dictionary<EventType, List<Action<object>>> handlers = new Dictionary<EventType, List<Action<object>>>();

        public void Subscribe(EventType type, Action<object> handler)
        {
            if (!handlers.TryGetValue(type, out var list))
            {
                list = new List<Action<object>>();
                handlers.Add(type, list);
            }
            list.Add(handler);
        }

        public void Unsubscribe(EventType type, Action<object> handler)
        {
            if (handlers.TryGetValue(type, out var list))
                list.Remove(handler);
        }

        public void Annouce(EventType type, object data = null)
        {
            if (!handlers.TryGetValue(type, out var list))
                return;

            // A copy, so a handler may unsubscribe while the event is announced.
            foreach (var handler in list.ToArray())
                handler(data);
        }
    }
}
