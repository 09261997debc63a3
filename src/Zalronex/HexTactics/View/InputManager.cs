/*
 * Singleton that owns the game's InputControllers and forwards each frame to the active one.
 * InitInputs builds either two per-player controllers for versus mode or one controller that
 * reacts to both players' input names. GetController hands them out by player id.
 * SetActiveController picks which controller Update drives and notifies listeners such as
 * InputView through OnActiveControllerChanged. Activate and Deactivate turn that per-frame
 * dispatch on and off without changing the active controller. The class also holds per-npad state,
 * indexed 0 for handheld, 1 for No1 and 2 for No2, which axis and button queries read.
 */
using Zalronex.Core;
using UnityEngine;
using System.Collections.Generic;
using nn.hid;
using System;



namespace Zalronex.HexTactics.View
{
    public class InputManager : Singleton<InputManager>
	{
		public Event<InputController> OnActiveControllerChanged = new Event<InputController>();

		/// <summary>
		/// Sprites that GetIconForInput matches to controller icon names by their asset name.
		/// </summary>
		[SerializeField] private Sprite[] m_InputIcons;

		private List<InputController> m_Controllers = new List<InputController>();

		private InputController m_ActiveController;

		private bool m_IsActive = true;

		/// <summary>
		/// Sized by m_NumberOfControllers (3); each index pairs with the npad id used for it in
		/// GetNpadAxis.
		/// </summary>
		public NpadState[] m_NpadStates = new NpadState[m_NumberOfControllers];
		private NpadStyle m_LastHandheldStyle;
		private NpadStyle m_LastNo1Style;
		private NpadStyle m_LastNo2Style;
		private NpadStyle m_LastNo3Style;
		private NpadStyle m_LastNo4Style;
		/// <summary>
		/// Name of the last held button seen by GetNpadButtonDown.
		/// </summary>
		public string m_LastButtonState = "";
		public bool m_SinglePlayerControls = true;
		private const int m_NumberOfControllers = 3;

		public bool m_ManagerInitialized = false;
		
		public void InitManager()
		{
		}


		public bool CallControlApplet(bool enableSingleMode = true, bool force = false, bool onFailCallRecursively = false)
		{
			return true;
		}

		public bool IsControlSchemeMultiplayer()
		{
			return true;
		}



		private void CheckControlStyles(int controllerNumber, NpadId npadId, NpadStyle expectedStyle)
		{
		}

		public float GetNpadAxis(string mapping, bool isMenu = false)
		{
            // All three sources are read on every call; the game state below decides which of them
            // count.
            float handheldValue = GetNpadAxisValue(m_NpadStates[0], NpadId.Handheld, mapping, isMenu);
            float no1Value = GetNpadAxisValue(m_NpadStates[1], NpadId.No1, mapping, isMenu);
            float no2Value = GetNpadAxisValue(m_NpadStates[2], NpadId.No2, mapping, isMenu);

			var gameRunner = Singleton<GameRunner>.GetInstance();
			if (gameRunner != null)
			{
				Zalronex.HexTactics.Core.Player currentPlayer = null;
				// If the turn state cannot be read, the axis reports 0 rather than letting the
				// error escape.
				try
				{
					currentPlayer = gameRunner.Game.TurnsManager.ActivePlayer;
				}
				catch (Exception)
				{
					return 0f;
				}
				// In versus mode each player steers only from their own npad: player 0 from No1,
				// and any other id from No2.
				if (gameRunner.IsVersusMode() && currentPlayer != null)
				{
					if (currentPlayer.PlayerId == 0)
					{
						return no1Value;
					}
					else
					{
						return no2Value;
					}
				}
				else
				{
					// Outside versus mode, handheld and No1 are added without clamping, so 0.4 and
					// 0.5 give 0.9.
					return handheldValue + no1Value;
				}
			}
			else
			{
				// With no GameRunner, all three npads are added together.
				return handheldValue + no1Value + no2Value;
			}
		}

		private float GetNpadAxisValue(NpadState state, NpadId npadId, string mapping, bool isMenu)
		{
            return 0f;
		}


		public bool IsNpadActionButtonPressed(string mapping, bool isDown = true, bool isMenu = false)
		{
            return false;
		}

		public bool IsNpadActionButtonPressedForController(int controllerNumber, NpadId npadId, NpadButton button, bool isDown)
		{
			NpadStyle npadStyle = Npad.GetStyleSet(npadId);
			// An npad with no style reports no press.
			if (npadStyle == NpadStyle.None)
			{
				return false;
			}

			// isDown selects the press edge, otherwise the release edge, from the stored state at
			// controllerNumber, which must be 0 to 2.
			if (isDown)
			{
				return m_NpadStates[controllerNumber].GetButtonDown(button);
			}
			else
			{
				return m_NpadStates[controllerNumber].GetButtonUp(button);
			}
		}

		private bool GetNpadButtonDown(NpadButton button, int controllerNumber)
		{
			if (m_NpadStates[controllerNumber].GetButton(button))
			{
				m_LastButtonState = button.ToString();
			}

			// Reports whether the button is held, read again after its name has been recorded.
			return m_NpadStates[controllerNumber].GetButton(button);
		}

		public bool IsSwitchWinCheatCodeCombinationPressed(int controllerNumber)
		{
			// True only while all six buttons B, L, R, Y, Right and Down are held together on one
			// npad.
			return m_NpadStates[controllerNumber].GetButton(NpadButton.B) && m_NpadStates[controllerNumber].GetButton(NpadButton.L) &&
			m_NpadStates[controllerNumber].GetButton(NpadButton.R) && m_NpadStates[controllerNumber].GetButton(NpadButton.Y) &&
			m_NpadStates[controllerNumber].GetButton(NpadButton.Right) && m_NpadStates[controllerNumber].GetButton(NpadButton.Down);
        }






		public void DestroyInputs()
		{
			// The only member that empties m_Controllers; InitInputs appends to it, so this must
			// run before inputs are built again.
			m_Controllers.Clear();
		}

		public void InitInputs(EPlayerControllerType[] playerControllers)
		{


			if (Singleton<GameRunner>.GetInstance().IsVersusMode())
			{

				// In versus mode, player 0 reads the _p0 names and player 1 the _p1 names, each
				// with its own Stop mapping and its own icon set.
				InputController p0 = new InputController()
					.AddMapping(EHLInputActions.Accept, LLInputActions.Accept_p0)
					.AddMapping(EHLInputActions.Cancel, LLInputActions.Cancel_p0)
					.AddMapping(EHLInputActions.Exit, LLInputActions.Exit_p0)
					.AddMapping(EHLInputActions.AxisHorizontal, LLInputActions.AxisHorizontal_p0)
					.AddMapping(EHLInputActions.AxisVertical, LLInputActions.AxisVertical_p0)
					.AddMapping(EHLInputActions.Pass, LLInputActions.Pass_p0)
                    .AddMapping(EHLInputActions.Stop, LLInputActions.Stop_p0)
					.AddInputIcon(EHLInputActions.Accept, InputIconName.ICON_RIGHT)
					.AddInputIcon(EHLInputActions.Cancel, InputIconName.ICON_DOWN)
					.AddInputIcon(EHLInputActions.Pass, InputIconName.ICON_UP)
					.AddInputIcon(EHLInputActions.Exit, InputIconName.ICON_MINUS);
					

				InputController p1 = new InputController()
					.AddMapping(EHLInputActions.Accept, LLInputActions.Accept_p1)
					.AddMapping(EHLInputActions.Cancel, LLInputActions.Cancel_p1)
					.AddMapping(EHLInputActions.Exit, LLInputActions.Exit_p1)
					.AddMapping(EHLInputActions.AxisHorizontal, LLInputActions.AxisHorizontal_p1)
					.AddMapping(EHLInputActions.AxisVertical, LLInputActions.AxisVertical_p1)
					.AddMapping(EHLInputActions.Pass, LLInputActions.Pass_p1)
                    .AddMapping(EHLInputActions.Stop, LLInputActions.Stop_p1)
					.AddInputIcon(EHLInputActions.Accept, InputIconName.ICON_A)
					.AddInputIcon(EHLInputActions.Cancel, InputIconName.ICON_B)
					.AddInputIcon(EHLInputActions.Pass, InputIconName.ICON_X)
					.AddInputIcon(EHLInputActions.Exit, InputIconName.ICON_PLUS);

				m_Controllers.Add(p0);
				m_Controllers.Add(p1);
			}
			else
			{
				// The single controller maps both the _p0 and _p1 name for every action, so input
				// from either side drives it; it has no Stop mapping.
				InputController p0 = new InputController()
					.AddMapping(EHLInputActions.Accept, LLInputActions.Accept_p0)
					.AddMapping(EHLInputActions.Accept, LLInputActions.Accept_p1)
					.AddMapping(EHLInputActions.Cancel, LLInputActions.Cancel_p0)
					.AddMapping(EHLInputActions.Cancel, LLInputActions.Cancel_p1)
					.AddMapping(EHLInputActions.Exit, LLInputActions.Exit_p0)
					.AddMapping(EHLInputActions.Exit, LLInputActions.Exit_p1)
					.AddMapping(EHLInputActions.AxisHorizontal, LLInputActions.AxisHorizontal_p0)
					.AddMapping(EHLInputActions.AxisHorizontal, LLInputActions.AxisHorizontal_p1)
					.AddMapping(EHLInputActions.AxisVertical, LLInputActions.AxisVertical_p0)
					.AddMapping(EHLInputActions.AxisVertical, LLInputActions.AxisVertical_p1)
					.AddMapping(EHLInputActions.Pass, LLInputActions.Pass_p0)
					.AddMapping(EHLInputActions.Pass, LLInputActions.Pass_p1)
					.AddInputIcon(EHLInputActions.Accept, InputIconName.ICON_A)
					.AddInputIcon(EHLInputActions.Cancel, InputIconName.ICON_B)
					.AddInputIcon(EHLInputActions.Pass, InputIconName.ICON_X)
					.AddInputIcon(EHLInputActions.Exit, InputIconName.ICON_PLUS);
				
				m_Controllers.Add(p0);
			}
		}
		
		void Update()
		{
			if (!m_IsActive)
			{
				return;
			}
			
			if (m_ActiveController != null)
			{
				m_ActiveController.UpdateController();
			}
		}

		public InputController GetController(int playerId)
		{
			// With one controller, every player id receives it; otherwise playerId indexes the
			// list, so it is 0 or 1 in versus mode.
			if (m_Controllers.Count == 1)
			{
				return m_Controllers[0];
			}
			else
			{
				return m_Controllers[playerId];
			}
		}

		public void SetActiveController(InputController newActiveController)
		{
			// Setting the same controller again raises no event.
			if (newActiveController == m_ActiveController)
			{
				return;
			}

			m_ActiveController = newActiveController;

			OnActiveControllerChanged.Invoke(newActiveController);
		}

		public InputController ActiveInputController
		{
			get
			{
				return m_ActiveController;
			}
		}

		public void Activate()
		{
			m_IsActive = true;
		}

		public void Deactivate()
		{
			m_IsActive = false;
		}

		public Sprite GetIconForInput(EHLInputActions action)
		{
			Sprite pSprite = null;
			// Returns null when no controller is active or no sprite name equals the icon name;
			// the first matching sprite wins.
			if (m_ActiveController != null)
			{
				string iconName = m_ActiveController.GetIconName(action);
				for (int i = 0; i < m_InputIcons.Length; i++)
				{
					if (m_InputIcons[i].name == iconName)
					{
						pSprite = m_InputIcons[i];
						break;
					}
				}
			}
			return pSprite;
		}
	}
}
