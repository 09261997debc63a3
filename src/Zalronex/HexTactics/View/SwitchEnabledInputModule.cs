/*
 * Event-system input module that keeps the standard module's processing but can suppress it. It
 * adds helpers that turn npad accept and stick input into submit and move events for the selected
 * UI object. Process skips all handling while m_BlockAllInput is set or m_InitialInputBlock is
 * still true.
 */
using System.Collections;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zalronex.HexTactics.View
{
	public class SwitchEnabledInputModule : StandaloneInputModule
	{
		#region SingleInput settings

		/// <summary>
		/// Move events are sent at most this many times per second; 10 gives one every 0.1 s.
		/// </summary>
		[SerializeField] private float m_SwitchInputActionsPerSecond = 10;
		private float m_NextAction = 0;

		private bool m_InitialInputBlock = true;

		#endregion

		[HideInInspector] public BaseInput input { get; private set; }

		public bool m_BlockAllInput;

		private bool m_ClearSelectionInNextFrame = false;

		protected override void Start()
		{
			base.Start();

			// Exposes the base module's input through this class's own property.
			input = base.input;
			m_InitialInputBlock = false;
		}

		IEnumerator UnlockInput()
		{
			yield return new WaitForSeconds(5.25f);
			m_InitialInputBlock = false;
			yield return true;
		}

		private bool SendSwitchSubmitEventToSelectedObject()
		{
			// Submit fires on release of either player's accept, read in menu mode.
			bool submit = Singleton<InputManager>.GetInstance().IsNpadActionButtonPressed(LLInputActions.Accept_p1, false, true) ||
						  Singleton<InputManager>.GetInstance().IsNpadActionButtonPressed(LLInputActions.Accept_p0, false, true);


			var data = GetBaseEventData();

			if (submit)
				ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, data, ExecuteEvents.submitHandler);

			return data.used;
		}

		private Vector2 GetSwitchRawMoveVector()
		{
			Vector2 direction = new Vector2(Singleton<InputManager>.GetInstance().GetNpadAxis(LLInputActions.AxisHorizontal_p0, true),
				Singleton<InputManager>.GetInstance().GetNpadAxis(LLInputActions.AxisVertical_p0, true));

			Vector2 direction2 = new Vector2(Singleton<InputManager>.GetInstance().GetNpadAxis(LLInputActions.AxisHorizontal_p1, true),
				Singleton<InputManager>.GetInstance().GetNpadAxis(LLInputActions.AxisVertical_p1, true));



			// A stick below 0.2 magnitude counts as idle, so (0.1, 0.1), at about 0.14, is
			// ignored. Player 0's stick takes precedence over player 1's.
			if (direction.magnitude >= 0.2f)
			{
				return direction;
			}
			if (direction2.magnitude >= 0.2f)
			{
				return direction2;
			}

			return Vector2.zero;
		}






		private bool AllowMoveEventProcessing(float time)
		{
			return time > m_NextAction;
		}


		private bool SendSwitchMoveEventToSelectedObject()
		{
			// Unscaled time keeps the rate limit running while the game's time scale is 0.
			float time = Time.unscaledTime;

			if (!AllowMoveEventProcessing(time))
				return false;

			Vector2 movement = GetSwitchRawMoveVector();

			// 0.6 is the dead zone passed to the base module's axis event builder.
			var axisEventData = GetAxisEventData(movement.x, movement.y, 0.6f);

			if (!Mathf.Approximately(axisEventData.moveVector.x, 0f)
				|| !Mathf.Approximately(axisEventData.moveVector.y, 0f))
			{
				ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, axisEventData, ExecuteEvents.moveHandler);
			}
			// The next slot is booked even when no move was sent, so the stick is sampled at a
			// fixed rate.
			m_NextAction = time + 1f / m_SwitchInputActionsPerSecond;
			return axisEventData.used;
		}
		
		public override void Process()
		{
			if (m_BlockAllInput)
			{
				return;
			}

			if (m_InitialInputBlock)
			{
				return;
			}

			base.Process();
		}
	}
}
