/*
 * A main-menu substate for the campaign panel. Entering shows the panel and, once it has loaded,
 * binds its back and play events. Leaving unbinds them and hides the panel. A play request gets
 * its player controllers from two inputs: the difficulty chosen earlier on the single-player page
 * and the global campaign player id. The request is then forwarded through
 * MainMenuState.OnSinglePlayerGameRequested after the panel has hidden.
 */
using Zalronex.Core.StateMachine;
using Zalronex.Core.UI;

namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;

    public class MainMenu_Campaign : BaseState<EMainMenuState>
    {
        // -----------------------------------------------------------------
        // Fields ----------------------------------------------------------
        // -----------------------------------------------------------------
        private MainMenuState m_MainMenuState;

        /// <summary>
        /// Holds the panel bindings made in _PanelLoaded. OnLeave releases them.
        /// </summary>
        private EventBinder m_EventBinder = new EventBinder();

       // -----------------------------------------------------------------
        // Constructors ----------------------------------------------------
        // -----------------------------------------------------------------
        public MainMenu_Campaign(MainMenuState mainMenuState) : base(EMainMenuState.MainMenu_Campaign)
        {
            m_MainMenuState = mainMenuState;
        }


        // -----------------------------------------------------------------
        public override void OnEnter()
        {
            base.OnEnter();
            // Binding waits for the load callback because the panel instance is only available
            // once it has loaded.
            HTUIManager.GetHTInstance().ShowPanel(EPanelId.CampaignPanel, _PanelLoaded);
        }
        // -----------------------------------------------------------------

        private void _PanelLoaded(UIPanel panel)
        {
            var campaignPanel = panel as CampaignPanelUI;
            m_EventBinder.Bind(campaignPanel.OnBackRequested, HandleBackRequested);
            m_EventBinder.Bind<GameRunnerSettings>(campaignPanel.OnPlayGameRequested, HandlePlayGameRequested);
        }

        // -----------------------------------------------------------------
        private void HandleBackRequested()
        {
            // Back returns to the single-player page, where the difficulty was picked.
            Owner.GoToState(EMainMenuState.MainMenu_SinglePlayer);
        }

        // -----------------------------------------------------------------
        private void HandlePlayGameRequested(GameRunnerSettings settings)
        {
            // Only EASY maps to the easy AI. NORMAL, DEBUG and RANDOM all get the normal
            // controller.
            EPlayerControllerType aiController = m_MainMenuState.m_SinglePlayerMode == MainMenu_SinglePlayerState.ESingleMode.EASY ?
                EPlayerControllerType.EasyAI : EPlayerControllerType.NormalAI;

            // Campaign player id 0 puts the human in the Player1 slot. Any other value puts the
            // human in Player2 and the AI in Player1. Example: EASY mode with id 1 gives Player1
            // EasyAI and Player2 HumanController.
            if (Singleton<GlobalGameController>.GetInstance().m_CampaignPlayerId == 0)
            {
                settings.Player1Controller = EPlayerControllerType.HumanController;
                settings.Player2Controller = aiController;
            }
            else
            {
                settings.Player2Controller = EPlayerControllerType.HumanController;
                settings.Player1Controller = aiController;
            }

            // debug scenario where you play two bots against each other
            if (m_MainMenuState.m_SinglePlayerMode == MainMenu_SinglePlayerState.ESingleMode.DEBUG)
            {
                // DEBUG is not EASY, so aiController is NormalAI here and both slots get NormalAI.
                settings.Player1Controller = settings.Player2Controller = aiController;
            }

            // The request goes out only in the hide callback, after the panel has been dismissed.
            HTUIManager.GetHTInstance().HidePanel(EPanelId.CampaignPanel, false, (p) =>
            {
                m_MainMenuState.OnSinglePlayerGameRequested.Invoke(settings);
            });
        }

        // -----------------------------------------------------------------
        public override void OnLeave()
        {
            base.OnLeave();

            // Unbinding before the panel hides means a later entry binds the panel events fresh in
            // _PanelLoaded.
            m_EventBinder.UnBindAll();
            HTUIManager.GetHTInstance().HidePanel(EPanelId.CampaignPanel, false);
        }
    }
}
