/*
 * A main-menu substate for choosing a single-player mode. After the panel loads it binds back,
 * next and play events. Next records the chosen ESingleMode in both GlobalGameController and
 * MainMenuState, then moves to the campaign substate, which uses the mode to pick the AI. Play
 * forwards the panel's settings unchanged once the panel has hidden.
 */
using Zalronex.Core.StateMachine;
using Zalronex.Core.UI;

namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;

    public class MainMenu_SinglePlayerState : BaseState<EMainMenuState>
    {
        // -----------------------------------------------------------------
        // Enums -----------------------------------------------------------
        // -----------------------------------------------------------------
        public enum ESingleMode
        {
            EASY = 0,
            NORMAL = 1,
            DEBUG = 2,
            RANDOM = 3,
        }

        // -----------------------------------------------------------------
        // Fields ----------------------------------------------------------
        // -----------------------------------------------------------------
        private MainMenuState m_MainMenuState;

        private EventBinder m_EventBinder = new EventBinder();

        // -----------------------------------------------------------------
        // Constructors ----------------------------------------------------
        // -----------------------------------------------------------------
        public MainMenu_SinglePlayerState(MainMenuState mainMenuState) : base(EMainMenuState.MainMenu_SinglePlayer)
        {
            m_MainMenuState = mainMenuState;
        }

        // -----------------------------------------------------------------
        public override void OnEnter()
        {
            base.OnEnter();

            HTUIManager.GetHTInstance().ShowPanel(EPanelId.SinglePlayerMenu, SingleMenuPanelLoaded);
        }
        
        // -----------------------------------------------------------------
        private void SingleMenuPanelLoaded(UIPanel panel)
        {
            var singlePanel = panel as SinglePlayerMenuUI;
            m_EventBinder.Bind(singlePanel.OnBackRequested, HandleBackRequested);
            m_EventBinder.Bind<ESingleMode>(singlePanel.OnNextRequested, HandleNextRequested);
            m_EventBinder.Bind<GameRunnerSettings>(singlePanel.OnPlayGameRequested, HandlePlayGameRequested);
        }

        // -----------------------------------------------------------------
        private void HandleBackRequested()
        {
            Owner.GoToState(EMainMenuState.MainMenu_Init);
        }

        // -----------------------------------------------------------------
        private void HandleNextRequested(ESingleMode singlePlayerGameMode)
        {
            // The mode is stored in two places. The global controller keeps it as
            // m_CampaignDifficultySetting, and MainMenuState's copy is the one MainMenu_Campaign
            // reads when a game starts.
            Singleton<GlobalGameController>.GetInstance().m_CampaignDifficultySetting = singlePlayerGameMode;
            m_MainMenuState.m_SinglePlayerMode = singlePlayerGameMode;
            // The mode is set before switching, because the campaign substate reads it later on a
            // play request.
            Owner.GoToState(EMainMenuState.MainMenu_Campaign);
        }

        // -----------------------------------------------------------------
        private void HandlePlayGameRequested(GameRunnerSettings settings)
        {
                // The settings pass through untouched, so the controllers are whatever the panel
                // filled in.
                HTUIManager.GetHTInstance().HidePanel(EPanelId.SinglePlayerMenu, false, (p) =>
                {
                    m_MainMenuState.OnSinglePlayerGameRequested.Invoke(settings);
                });
        }
        
        // -----------------------------------------------------------------
        public override void OnLeave()
        {
            base.OnLeave();

            // Releases the bindings from SingleMenuPanelLoaded, so the next entry binds them
            // fresh.
            m_EventBinder.UnBindAll();
            HTUIManager.GetHTInstance().HidePanel(EPanelId.SinglePlayerMenu, false);
        }
    }
}
