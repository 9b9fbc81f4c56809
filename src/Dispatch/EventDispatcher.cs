using System;
using System.Collections.Generic;

namespace Dispatch
{
    /// <summary>
    /// A listener gets each event of its type that its parameter type accepts, so an
    /// AppEventListener&lt;AppEvent&gt; also gets an AppEvent&lt;int&gt;.
    /// </summary>
    public class EventDispatcher
    {
        private class Listener
        {
            public Delegate Handler;
            public Action<AppEvent> Invoke;
        }

        private readonly Dictionary<AppEventType, List<Listener>> listeners = new Dictionary<AppEventType, List<Listener>>();

        /// <summary>
        /// Adding the same listener twice for a type keeps one.
        /// </summary>
        public void AddEventListener<T>(AppEventType type, AppEventListener<T> listener) where T : AppEvent
        {
            if (listener == null)
            {
                return;
            }

            List<Listener> list;
            if (!listeners.TryGetValue(type, out list))
            {
                list = new List<Listener>();
                listeners[type] = list;
            }
            if (list.Exists(x => x.Handler.Equals(listener)))
            {
                return;
            }

            list.Add(new Listener
            {
                Handler = listener,
                Invoke = evt =>
                {
                    T typedEvent = evt as T;
                    if (typedEvent != null)
                    {
                        listener(typedEvent);
                    }
                }
            });
        }

        public void RemoveEventListener<T>(AppEventType type, AppEventListener<T> listener) where T : AppEvent
        {
            List<Listener> list;
            if (listener != null && listeners.TryGetValue(type, out list))
            {
                list.RemoveAll(x => x.Handler.Equals(listener));
            }
        }

        public void AddEventListener(AppEventType type, AppEventListener<AppEvent> listener)
        {
            AddEventListener<AppEvent>(type, listener);
        }

        public void RemoveEventListener(AppEventType type, AppEventListener<AppEvent> listener)
        {
            RemoveEventListener<AppEvent>(type, listener);
        }

        public void DispatchEvent(AppEventType type)
        {
            DispatchEvent(new AppEvent(type));
        }

        public void DispatchEventWith<T>(AppEventType type, T data)
        {
            DispatchEvent(new AppEvent<T>(type, data));
        }

        /// <summary>
        /// Runs over a copy of the listeners, so they may add or remove listeners meanwhile; one
        /// removed before its turn is not called.
        /// </summary>
        public void DispatchEvent(AppEvent evt)
        {
            List<Listener> list;
            if (!listeners.TryGetValue(evt.Type, out list))
            {
                return;
            }

            foreach (Listener listener in list.ToArray())
            {
                if (list.Contains(listener))
                {
                    listener.Invoke(evt);
                }
            }
        }
    }
}
