/*
 * A main-menu substate that shows the multiplayer panel on enter and hides it on leave.
 * OpponentFound builds settings for two human controllers on the grid world scene. It raises them
 * through MainMenuState.OnSinglePlayerGameRequested, the same event the single-player pages use,
 * so GlobalGameController starts the match like any other.
 */
using Zalronex.Core.StateMachine;
using Zalronex.Core.UI;

namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;

    public class MainMenu_MultiplayerState : BaseState<EMainMenuState>
    {
        // -----------------------------------------------------------------
        // Fields ----------------------------------------------------------
        // -----------------------------------------------------------------
        private MainMenuState m_MainMenuState;
        private EventBinder m_EventBidner = new EventBinder();

        // -----------------------------------------------------------------
        // Constructors ----------------------------------------------------
        // -----------------------------------------------------------------
        public MainMenu_MultiplayerState(MainMenuState mainMenuState) : base(EMainMenuState.MainMenu_Multiplayer)
        {
            m_MainMenuState = mainMenuState;
        }

        // -----------------------------------------------------------------
        public override void OnEnter()
        {
            base.OnEnter();

            HTUIManager.GetHTInstance().ShowPanel(EPanelId.MultiPlayerMenu, MultiPlayerPanelLoaded);
        }

        // -----------------------------------------------------------------
        private void MultiPlayerPanelLoaded(UIPanel panel)
        {
        }


        // -----------------------------------------------------------------
        private void OpponentFound()
        {
            // Both slots are human, and the world is fixed to GameConsts.GridWorldScene.
            var gameSetttings = new GameRunnerSettings()
            {
                Player1Controller = EPlayerControllerType.HumanController,
                Player2Controller = EPlayerControllerType.HumanController,
                WorldName = GameConsts.GridWorldScene
            };

            // Unlike the other substates, this raises the request at once without hiding the panel
            // first. OnLeave hides the panel when the state changes.
            m_MainMenuState.OnSinglePlayerGameRequested.Invoke(gameSetttings);
        }

        // -----------------------------------------------------------------
        public override void OnLeave()
        {
            base.OnLeave();

            HTUIManager.GetHTInstance().HidePanel(EPanelId.MultiPlayerMenu, false);
        }
    }
}
