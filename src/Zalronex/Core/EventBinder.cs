/*
 * Keeps a list of every event subscription made through it, so an owner can drop them one at a
 * time or all at once. Each public Bind overload funnels into BindInternal, which wraps the event
 * and callback in an Eventbinding, subscribes it on the event and records it. UnBind and UnBindAll
 * walk that list and call back into the event to detach.
 */
namespace Zalronex.Core
{
    using System;
    using System.Collections.Generic;

    public class EventBinder
    {
        private List<Eventbinding> m_Bindings = new List<Eventbinding>();

        void BindInternal(BaseEvent ev, object callback)
        {
            var eventbinding = new Eventbinding(ev, callback);
            eventbinding.Bind();
            m_Bindings.Add(eventbinding);
        }

        void UnBindInternal(BaseEvent ev, object callback)
        {
            for (int i = 0; i < m_Bindings.Count; i++)
            {
                // A match needs the same event object and a callback equal by Equals, which for
                // delegates means the same method and target. Only the first match is removed, so
                // a callback bound twice needs two UnBind calls.
                if (m_Bindings[i].m_Event == ev && m_Bindings[i].m_Callback.Equals(callback))
                {
                    m_Bindings[i].UnBind();
                    m_Bindings.RemoveAt(i);
                    break;
                }   
            }
        }

        public void Bind(Event ev, Action callback)
        {
            BindInternal(ev, callback);
        }

        public void Bind<T>(Event<T> ev, Action<T> callback)
        {
            BindInternal(ev, callback);
        }

        public void Bind<T1,T2>(Event<T1,T2> ev, Action<T1,T2> callback)
        {
            BindInternal(ev, callback);
        }

        public void UnBind<T>(Event<T> ev, Action<T> callback)
        {
            UnBindInternal(ev, callback);
        }

        public void UnBind<T1, T2>(Event<T1, T2> ev, Action<T1, T2> callback)
        {
            UnBindInternal(ev, callback);
        }

        public void UnBindAll()
        {
            for (int i = 0; i < m_Bindings.Count; i++)
            {
                m_Bindings[i].UnBind();
            }
            // The list is cleared only after the loop, so every recorded binding is detached from
            // its event first.
            m_Bindings.Clear();
        }

        internal class Eventbinding
        {
            internal BaseEvent m_Event;
            internal object m_Callback;

            internal Eventbinding(BaseEvent ev, object callback)
            {
                m_Event = ev;
                m_Callback = callback;
            }

            internal void Bind()
            {
                m_Event.BindInternal(m_Callback);
            }

            internal void UnBind()
            {
                m_Event.UnBindInternal(m_Callback);
            }
        }
    }
}
