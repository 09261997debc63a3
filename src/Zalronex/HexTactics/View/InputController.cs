/*
 * Translates high-level actions into one or more named Unity input buttons or axes, and passes
 * per-frame handling to the top of a stack of input contexts. A button query is true when any
 * mapped name fires. Only the last-pushed context receives HandleInput. Built with chained
 * AddMapping and AddInputIcon calls, which return the same instance.
 */
using System.Collections.Generic;
using Cubic.Core;
using UnityEngine;

namespace Zalronex.HexTactics.View
{
	public class InputController
	{
		public InputManager InputManager { get; private set; }

		private DictionaryOnList<EHLInputActions, List<string>> m_Mappings = new DictionaryOnList<EHLInputActions, List<string>>();
		private DictionaryOnList<EHLInputActions, string> m_InputIcons = new DictionaryOnList<EHLInputActions, string>(); 

		private List<IInputContext> m_Contexts = new List<IInputContext>();

		public InputController()
		{
		}

		public void Init(InputManager im)
		{
			InputManager = im;
		}

		public void UpdateController()
		{
			// No input is dispatched while no GameRunner instance exists.
			if (Zalronex.Core.Singleton<GameRunner>.GetInstance() == null)
			{
				return;
			}

			IInputContext context = CurrentInputContext;
			if (context != null)
				context.HandleInput(this);
		}

		public InputController AddMapping(EHLInputActions hlAction, string llAction)
		{
			List<string> mappings = null;
			if (!m_Mappings.TryGetValue(hlAction, out mappings))
				m_Mappings.Add(hlAction, mappings = new List<string>());

			mappings.Add(llAction);
			return this;
		}

		public bool GetButtonUp(EHLInputActions button)
		{
			// Has no fallback for an action that was never passed to AddMapping.
			var mappings = m_Mappings[button];
			for (int i = 0; i < mappings.Count; i++)
			{
				if (Input.GetButtonUp(mappings[i]))
					return true;
			}
			return false;
		}

		public bool GetButtonDown(EHLInputActions button)
		{
			var mappings = m_Mappings[button];
			for (int i = 0; i < mappings.Count; i++)
			{
				if (Input.GetButtonDown(mappings[i]))
					return true;
			}
			return false;
		}

		public float GetAxis(EHLInputActions axis)
		{
			List<string> mappings = m_Mappings[axis];
			float result = 0f;
			for (int i = 0; i < mappings.Count; i++)
			{

				float value = Input.GetAxis(mappings[i]);
				// Keeps the strongest reading across the mapped axes, sign included: -0.8 and 0.5
				// give -0.8. When magnitudes are equal, the earlier mapping wins.
				if (Mathf.Abs(value) > Mathf.Abs(result))
					result = value;
			}
			return result;
		}

		public InputController AddInputIcon(EHLInputActions action, string iconName)
		{
			m_InputIcons[action] = iconName;
			return this;
		}

		public string GetIconName(EHLInputActions action)
		{
			string icon = "";
			m_InputIcons.TryGetValue(action, out icon);
			return icon;
		}

		public void PushContext(IInputContext context)
		{
			// Only one context is active at a time, so the previous top is told it lost input
			// before the new one is activated.
			if (CurrentInputContext != null)
				CurrentInputContext.InputContextDeactivated(this);

			m_Contexts.Add(context);
			context.InputContextActivated(this);
		}

		public void PopContext(IInputContext context)
		{
			if (CurrentInputContext == context)
			{
				context.InputContextDeactivated(this);
				m_Contexts.Remove(context);
				if (CurrentInputContext != null)
					CurrentInputContext.InputContextActivated(this);
			}
			else
			{
				// Removing a context below the top changes nothing that is active, so no callbacks
				// fire.
				m_Contexts.Remove(context);
			}
		}

		private IInputContext CurrentInputContext
		{
			get
			{
				if (m_Contexts.Count == 0)
				{
					return null;
				}

				return m_Contexts[m_Contexts.Count - 1];
			}
		}
	}
}
