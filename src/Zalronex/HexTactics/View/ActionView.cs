/*
 * Shows the cost of one player action on a HUD button and forwards a click on it to the active
 * player's controller. InitAction binds handlers so the cost text refreshes whenever that action's
 * data changes. For the Move action only, the button is disabled at each turn start and re-enabled
 * by turn-state changes when the selected unit can move. Bindings are released in OnDestroy.
 */
namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;
    using Zalronex.HexTactics.Core;
    using UnityEngine;
    using UnityEngine.UI;

    public class ActionView : MonoBehaviour
    {
        [SerializeField]
        private Text m_BaseActionCost;

        private EPlayerAction m_Action;

        private Game m_Game;

        private bool m_Enabled;

        private Player m_ActivePlayer;

        private EventBinder m_EventBinder = new EventBinder();

        /// <summary>
        /// Must run before any click, because UI_ActionSelected and UpdateView read the stored
        /// game.
        /// </summary>
        public void InitAction(Game game, EPlayerAction action)
        {
            m_Action = action;
            m_Game = game;

            Enabled = true;

            this.UpdateView();

            m_EventBinder.Bind<EPlayerAction>(game.PlayerActionsManager.OnActionDataChanged, actionEnum => 
            {
                if (actionEnum == m_Action)
                {
                    UpdateView();
                }
            });

            m_EventBinder.Bind<Player>(game.Events.OnTurnStarted, HandlePlayerActivated);

            // Only Move depends on a selected source unit; other actions stay enabled after init.
            if (m_Action == EPlayerAction.Move)
            {
                m_EventBinder.Bind<UnityPlayerControllerImpl>(GameRunner.GetInstance().Events.OnTurnStateChanged, HandleTurnStateChanged);
            }
        }

        private void HandleTurnStateChanged(UnityPlayerControllerImpl controller)
        {
            // Enabled only when the controller has a source unit that is movable.
            this.Enabled = controller.SrcUnit != null && controller.SrcUnit.IsMovable;
        }

        private void HandleActionsInTurnChanged(Player player, int newVal)
        {
            if (m_ActivePlayer == player)
            {
            }
        }

        private void HandlePlayerActivated(Player player)
        {
            m_ActivePlayer = player;

            if (m_Action == EPlayerAction.Move)
            {
                Enabled = false;
            }
        }

        public void UI_ActionSelected()
        {
            // Clicks on a disabled view are ignored rather than reaching the controller.
            if (m_Enabled == false)
                return;

            GameRunner.GetInstance().GetActivePlayerUnityController().ActionSelected(m_Game.PlayerActionsManager[m_Action]);
        }

        private void UpdateView()
        {
            m_BaseActionCost.text = m_Game.PlayerActionsManager.GetCost(m_Action).ToString();
        }

        private bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        private void OnDestroy()
        {
            m_EventBinder.UnBindAll();
        }

        public EPlayerAction Action
        {
            get { return m_Action; }
        }
    }
}
