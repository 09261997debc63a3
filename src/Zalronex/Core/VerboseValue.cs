/*
 * Holds a value that raises OnValueChanged with the old value and a copy of the holder each time
 * it is set to an unequal value; setting an equal value raises nothing.
 */
namespace Zalronex.Core
{
    using System;
    using System.Collections.Generic;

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
                    // A struct made without the constructor has no event, so nothing is raised
                    // then.
                    OnValueChanged?.Invoke(oldValue, this);
                }    
            }
        }
    }
}
