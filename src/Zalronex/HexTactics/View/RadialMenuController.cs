/*
 * Drives a five-slot radial action menu for the active player's unit. ShowOver pushes the menu
 * onto the player's input context stack, marks each slot active only when the controller offers a
 * matching choice for the selected unit, highlights the middle slot and fades the glow in. While
 * the context is active, HandleInput moves the highlight along each button's UI navigation links,
 * submits the highlighted slot on Accept and hides the menu on Cancel. A successful selection
 * passes the mapped action to the player controller, pops the context and fades the glow out;
 * m_Items and m_ActionMapping are parallel arrays indexed by ERadialItem.
 */
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
    public class RadialMenuController : Singleton<RadialMenuController>, IInputContext
    {
        [SerializeField] private RadialMenuItem m_MidleItem;
        [SerializeField] private RadialMenuItem m_UpRight;
        [SerializeField] private RadialMenuItem m_DownRight;
        [SerializeField] private RadialMenuItem m_DownLeft;
        [SerializeField] private RadialMenuItem m_UpLeft;

        [SerializeField] private float m_GlowAnimTime = 0.2f;
        [SerializeField] private Image m_RadialGlow;

        /// <summary>
        /// Slots indexed by ERadialItem, filled in Awake; slot i offers the action in
        /// m_ActionMapping[i].
        /// </summary>
        private RadialMenuItem[] m_Items;
        /// <summary>
        /// Currently highlighted slot; ShowOver refuses to open while this is non-null, and Hide
        /// resets it to null.
        /// </summary>
        private RadialMenuItem m_ActiveItem;

        private EPlayerAction[] m_ActionMapping;
        private Game m_Game;
        private UnityPlayerControllerImpl m_CurrentController;
        /// <summary>
        /// Alpha the glow fades toward in Update: 1 while the menu is shown, 0 after Hide or a
        /// successful selection.
        /// </summary>
        private float m_GlowTargetAlpha;

        /// <summary>
        /// Set by InputContextActivated and cleared by InputContextDeactivated, so the Pop calls
        /// elsewhere are skipped when the context is not active.
        /// </summary>
        private InputController m_InputController;

        private float m_SelectButtonLockTime;
        /// <summary>
        /// Accept presses are ignored while m_SelectButtonLocked is true; TimeoutSelectButtonLock
        /// clears it this many seconds after a press.
        /// </summary>
        private float m_SelectButtonTimeout = 0.1f;
        private bool m_SelectButtonLocked;

        /// <summary>
        /// Latches after one navigation step and re-arms only when both axes return inside the 0.1
        /// dead zone, so holding a direction moves one slot.
        /// </summary>
        private bool m_Changed;

        enum ERadialItem
        {
            Middle = 0,
            UpRight,
            DownRight,
            DownLeft,
            UpLeft
        }

        /// <summary>
        /// Builds both tables in ERadialItem order, e.g. index 3 is the DownLeft slot and maps to
        /// Move, then starts with no highlight and an invisible glow; m_RadialGlow must be
        /// assigned.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            m_Items = new RadialMenuItem[5];
            m_Items[(int)ERadialItem.Middle] = m_MidleItem;
            m_Items[(int)ERadialItem.UpRight] = m_UpRight;
            m_Items[(int)ERadialItem.DownRight] = m_DownRight;
            m_Items[(int)ERadialItem.DownLeft] = m_DownLeft;
            m_Items[(int)ERadialItem.UpLeft] = m_UpLeft;
            m_ActionMapping = new EPlayerAction[5];
            m_ActionMapping[(int)ERadialItem.Middle] = EPlayerAction.Spawn;
            m_ActionMapping[(int)ERadialItem.UpRight] = EPlayerAction.LevelUp;
            m_ActionMapping[(int)ERadialItem.DownRight] = EPlayerAction.Disable;
            m_ActionMapping[(int)ERadialItem.DownLeft] = EPlayerAction.Move;
            m_ActionMapping[(int)ERadialItem.UpLeft] = EPlayerAction.Attack;
            m_ActiveItem = null;
            SetGlowAlpha(0f);
            m_GlowTargetAlpha = 0f;
        }

        public void InitView(Game game)
        {
            m_Game = game;
        }

        /// <summary>
        /// Ignores null and inactive slots. The action is looked up through the game's actions
        /// manager, so InitView must have run first. GameRunner.TrySelected can veto the action
        /// before the player controller is asked. On success the context is popped and the glow
        /// fades while the slot stays highlighted; on failure the highlight is cleared, which lets
        /// ShowOver open again.
        /// </summary>
        public void ChildSelected(RadialMenuItem item)
        {
            if (item == null)
                return;
            if (!item.IsActive)
                return;
            ERadialItem index = FindIndex(item);
            EPlayerAction sAction = m_ActionMapping[(int)index];
            BasePlayerAction action = m_Game.PlayerActionsManager[sAction];
            
            GameRunner runner = GameRunner.GetInstance();
            if (runner == null)
                return;

            if (!runner.TrySelected(action))
                return;

            UnityPlayerControllerImpl controller = runner.GetActivePlayerUnityController();
            if (controller == null)
                return;

            bool bSuccessful = controller.ActionSelected(action);

            if (bSuccessful)
            {
                ChangeActiveItem(m_Items[(int)index]);
                GlobalGameController.GetInstance().PlayGenericClickSound();
                if (m_InputController != null)
                    m_InputController.PopContext(this);
                HideGlow();
            }
            else
            {
                ChangeActiveItem(null);
            }
        }

        /// <summary>
        /// Linear search by reference; any item that is not a slot, null included, falls back to
        /// Middle and so to the Spawn action.
        /// </summary>
        private ERadialItem FindIndex(RadialMenuItem item)
        {
            for (int i = 0; i < m_Items.Length; i++)
            {
                if (m_Items[i] == item)
                    return (ERadialItem) i;
            }
            return ERadialItem.Middle;
        }

        /// <summary>
        /// Returns early while a slot is highlighted, which keeps the context from being pushed
        /// twice. Availability comes from the controller's pending choices.
        /// </summary>
        public void ShowOver(Unit unit, UnityPlayerControllerImpl playerController )
        {
            if (m_ActiveItem != null)
                return;
                
            playerController.InputController.PushContext(this);
            UpdateAvailability(playerController);
            ChangeActiveItem(m_MidleItem);
            m_GlowTargetAlpha = 1;
        }

        private void UpdateAvailability(UnityPlayerControllerImpl controller)
        {
            for (int i = 0; i < m_ActionMapping.Length; i++)
            {
                EPlayerAction action = m_ActionMapping[i];
                bool hasChoice = HasChoice(controller, action);
                m_Items[i].IsActive = hasChoice;
            }
        }

        /// <summary>
        /// True when any pending choice has this action and a SourceUnit equal to the selected
        /// unit's PawnId; a Move choice that belongs to another pawn leaves the Move slot inactive.
        /// </summary>
        private bool HasChoice(UnityPlayerControllerImpl controller, EPlayerAction action)
        {
            int unitIndex = controller.SrcUnit.PawnId;
            for (int i = 0; i < controller.Choices.Count; i++)
            {
                if (controller.Choices[i].Action == action && controller.Choices[i].SourceUnit == unitIndex)
                    return true;
            }
            return false;
        }

        private void SetGlowAlpha(float alpha)
        {
            Color c = m_RadialGlow.color;
            c.a = alpha;
            m_RadialGlow.color = c;
        }

        private float GetGlowAlpha()
        {
            return m_RadialGlow.color.a;
        }

        /// <summary>
        /// Passing null clears the highlight; passing the already active item does nothing.
        /// </summary>
        private void ChangeActiveItem(RadialMenuItem newActive)
        {
            if (m_ActiveItem == newActive)
                return;

            if (m_ActiveItem != null)
                m_ActiveItem.SetHighlighted(false);

            if (newActive != null)
                newActive.SetHighlighted(true);

            m_ActiveItem = newActive;
        }

        /// <summary>
        /// Unlike a successful selection, this also clears the highlight and calls Clear on every
        /// slot, so the next ShowOver is allowed through.
        /// </summary>
        public void Hide()
        {
            ChangeActiveItem(null);
            m_GlowTargetAlpha = 0f;
            if (m_InputController != null)
                m_InputController.PopContext(this);
            Array.ForEach(m_Items, i => i.Clear());
        }

        public void HideGlow()
        {
            m_GlowTargetAlpha = 0f;
        }

        /// <summary>
        /// Fades at one full alpha unit per m_GlowAnimTime seconds. With 0.2 s and a 1/60 s frame
        /// each step is about 0.083, so 0 to 1 takes about 12 frames. MoveTowards lands exactly on
        /// the target, so the equality check ends the work.
        /// </summary>
        void Update()
        {
            float current = GetGlowAlpha();
            if (current == m_GlowTargetAlpha)
                return;

            current = Mathf.MoveTowards(current, m_GlowTargetAlpha, Time.deltaTime / m_GlowAnimTime);
            SetGlowAlpha(current);
        }

        public void InputContextActivated(InputController controller)
        {
            m_InputController = controller;
        }

        public void InputContextDeactivated(InputController controller)
        {
            m_InputController = null;
        }

        /// <summary>
        /// Navigation runs first, so an Accept in the same frame submits the slot just moved to.
        /// </summary>
        public void HandleInput(InputController controller)
        {
            HandleNavigation(controller);
            HandleSelection(controller);
            HandleOptions(controller);
        }

        /// <summary>
        /// Pass acts as a hold, starting on button down and stopping on button up, and is read only
        /// while GameRunner allows passing; Exit is checked in every case.
        /// </summary>
        private void HandleOptions(InputController controller)
        {
            bool canPass = GameRunner.CanPass();

            if (canPass)
            {
                if (controller.GetButtonDown(EHLInputActions.Pass))
                    PassController.GetInstance().StartPass();

                if (controller.GetButtonUp(EHLInputActions.Pass))
                    PassController.GetInstance().StopPass();
            }

            if (controller.GetButtonUp(EHLInputActions.Exit))
            {
                GameHUD.Exit();
            }
        }

        private IEnumerator TimeoutSelectButtonLock()
        {
            yield return new WaitForSeconds(m_SelectButtonTimeout);
            m_SelectButtonLocked = false;
        }

        /// <summary>
        /// Accept submits the highlighted slot. In a tutorial with a current step, it goes through
        /// only when the step's WaitForAUserInput is -1 and the runner accepts the action; any
        /// other step swallows the press. Cancel outside a tutorial clears the player's pending
        /// choice and hides the menu.
        /// </summary>
        private void HandleSelection(InputController controller)
        {
            if (controller == null)
                return;
            if (GameRunner.GetInstance() == null)
                return;

            if (controller.GetButtonUp(EHLInputActions.Accept) && !m_SelectButtonLocked)
            {
                // The lock starts before the runner checks, so a press that is swallowed below
                // still blocks Accept for the timeout.
                m_SelectButtonLocked = true;
                StartCoroutine(TimeoutSelectButtonLock());

                GameRunner runner = GameRunner.GetInstance();
                if (runner == null)
                    return;

                if(runner.currentGameEvent != null )
                {
                    // currentStep is tested as a Unity object, so this is true only when a step
                    // exists.
                    if (GlobalGameController.GetInstance().m_IsTutorial && runner.currentGameEvent.currentStep )
                    {
                        if (runner.currentGameEvent.currentStep.WaitForAUserInput == -1)
                        {
                            ERadialItem index = FindIndex(m_ActiveItem);
                            EPlayerAction sAction = m_ActionMapping[(int)index];
                            BasePlayerAction action = m_Game.PlayerActionsManager[sAction];

                            if (!runner.TrySelected(action))
                                return;
                        }
                        else
                            return;
                    }
                }


                ChildSelected(m_ActiveItem);
            }
            else if (controller.GetButtonUp(EHLInputActions.Cancel))
            {
                if (!GlobalGameController.GetInstance().m_IsTutorial)
                {
                    GameRunner.GetInstance().GetActivePlayerUnityController().ClearChoice();
                    Hide();
                }
            }
                
        }

        /// <summary>
        /// The dominant stick axis picks one navigation link of the highlighted button, and a tie
        /// goes to vertical. For input (0.5, -0.7), |y| exceeds |x| and y is negative, so
        /// selectOnDown is followed. The target must carry a RadialMenuItem, otherwise nothing
        /// changes.
        /// </summary>
        private void HandleNavigation(InputController controller)
        {
            float axisHorizontal = controller.GetAxis(EHLInputActions.AxisHorizontal);
            float axisVertical = controller.GetAxis(EHLInputActions.AxisVertical);
            if (Mathf.Abs(axisHorizontal) < 0.1f && Mathf.Abs(axisVertical) < 0.1f)
            {
                m_Changed = false;
                return;
            }
            if (m_Changed)
                return;
            m_Changed = true;

            if (m_ActiveItem == null)
                return;
            if (m_ActiveItem.GetComponent<Button>() == null)
                return;

            Navigation n = m_ActiveItem.GetComponent<Button>().navigation;
            Vector2 t = new Vector2(axisHorizontal, axisVertical);
            t.Normalize();
            bool up_down = Mathf.Abs(t.y) >= Mathf.Abs(t.x);

            Selectable next = null;
            if (up_down)
                next = (t.y > 0) ? n.selectOnUp : n.selectOnDown;
            else
                next = (t.x > 0) ? n.selectOnRight : n.selectOnLeft;
            if (next == null)
                return;
            var comp = next.GetComponent<RadialMenuItem>();
            if (comp == null)
                return;

            ChangeActiveItem(comp);
        }

        /// <summary>
        /// Pops the context if it is still active, so a destroyed menu does not stay on the input
        /// controller's stack.
        /// </summary>
        protected override void OnDestroy()
        {
            if (m_InputController != null)
                m_InputController.PopContext(this);
            base.OnDestroy();
        }
    }
}
