/*
 * Multicast event wrappers for zero, one and two arguments, each built around a private C# event.
 * Bind and UnBind add and remove delegates, and Invoke calls them in binding order, doing nothing
 * when none are bound. Clear drops all bindings at once. BaseEvent's internal object-typed methods
 * let code that knows only the base type bind callbacks, which each subclass casts to its own
 * delegate type.
 */
using System;

namespace Zalronex.Core
{
	public abstract class BaseEvent
	{
		internal abstract void BindInternal(object callback);

		internal abstract void UnBindInternal(object callback);

		public abstract bool HasBindings();
	}

	public class Event : BaseEvent
	{
		private event System.Action m_Event = null;

		//--

		public void Bind(System.Action callback)
		{
			// Binding the same callback twice makes Invoke call it twice, and one UnBind removes
			// one of those bindings.
			m_Event += callback;
		}

		public void Clear()
		{
			// Invoke calls the delegate it has already read, so clearing during or right after an
			// Invoke does not stop callbacks that are already running.
			m_Event = null;
		}

		public void UnBind(System.Action callback)
		{
			m_Event -= callback;
		}

		public void Invoke()
		{
			if(m_Event != null)
			{
				m_Event();
			}
		}

		//--

		public override bool HasBindings()
		{
			return m_Event != null && m_Event.GetInvocationList().Length > 0;
		}

		//--

		internal override void BindInternal(object callback)
		{
			// A callback of the wrong type makes this cast throw InvalidCastException.
			Bind((System.Action)callback);
		}

		internal override void UnBindInternal(object callback)
		{
			UnBind((System.Action)callback);
		}
	}

	public class Event<T> : BaseEvent
	{
		private event System.Action<T> m_Event = null;

		//--

		public void Bind(System.Action<T> callback)
		{
			m_Event += callback;
		}

		public void Clear()
		{
			m_Event = null;
		}

		public void UnBind(System.Action<T> callback)
		{
			m_Event -= callback;
		}

		public void Invoke(T param)
		{
			if (m_Event != null)
			{
				m_Event(param);
			}
		}

		//--

		public override bool HasBindings()
		{
			return m_Event != null && m_Event.GetInvocationList().Length > 0;
		}

		//--

		internal override void BindInternal(object callback)
		{
			Bind((System.Action<T>)callback);
		}

		internal override void UnBindInternal(object callback)
		{
			UnBind((System.Action<T>)callback);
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

		public override bool HasBindings()
		{
			return m_Event != null && m_Event.GetInvocationList().Length > 0;
		}

		internal override void BindInternal(object callback)
		{
			// The as cast turns a callback of the wrong type into null, and combining or removing
			// null leaves the event unchanged.
			Bind(callback as Action<T1, T2>);
		}

		internal override void UnBindInternal(object callback)
		{
			UnBind(callback as Action<T1, T2>);
		}
	}
}
