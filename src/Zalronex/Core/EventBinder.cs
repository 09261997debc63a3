namespace Zalronex.Core
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Records every binding it makes so UnBindAll can detach them all at once, for example when
    /// the owner is destroyed.
    /// </summary>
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
                // Only the first matching binding is removed, so a callback bound twice needs two
                // UnBind calls.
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

        /// <summary>
        /// Unbinds from each event before clearing the list, so no event keeps a reference to these
        /// callbacks.
        /// </summary>
        public void UnBindAll()
        {
            for (int i = 0; i < m_Bindings.Count; i++)
            {
                m_Bindings[i].UnBind();
            }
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

    /// <summary>
    /// A struct, so copies share the same OnValueChanged event object but each holds its own value.
    /// </summary>
    public struct VerboseValue<T>
    {
        [NonSerialized]
        public Event<T, VerboseValue<T>> OnValueChanged;

        T m_Value;

        public VerboseValue(T value)
        {
            OnValueChanged = new Event<T, VerboseValue<T>>();
            m_Value = value;
        }

        public T Value
        {
            get { return m_Value; }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(m_Value, value))
                {
                    var oldValue = m_Value;
                    m_Value = value;
                    OnValueChanged?.Invoke(oldValue, this);
                }    
            }
        }
    }

    public class Event<T1,T2> : BaseEvent
    {
        private event Action<T1, T2> m_Event;

        public void Bind(Action<T1, T2> callback)
        {
            m_Event += callback;
        }

        public void UnBind(Action<T1, T2> callback)
        {
            m_Event -= callback;
        }

        public void Clear()
        {
            m_Event = null;
        }

        public void Invoke(T1 param1, T2 param2)
        {
            if (m_Event != null)
            {
                m_Event.Invoke(param1, param2);
            }
        }

        /// <summary>
        /// An empty delegate becomes null after the last unbind, so the null check covers the
        /// no-listener case.
        /// </summary>
        public override bool HasBindings()
        {
            return m_Event != null && m_Event.GetInvocationList().Length > 0;
        }

        /// <summary>
        /// A callback of another delegate type becomes null after the cast.
        /// </summary>
        internal override void BindInternal(object callback)
        {
            Bind(callback as Action<T1, T2>);
        }

        internal override void UnBindInternal(object callback)
        {
            UnBind(callback as Action<T1, T2>);
        }
    }
}
