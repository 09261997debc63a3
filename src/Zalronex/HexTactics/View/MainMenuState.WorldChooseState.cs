/*
 * A main-menu substate where a world is picked for a match. After the panel loads it binds back
 * and play. On play it checks the input control scheme and calls the input control applet when the
 * scheme is not multiplayer, then hides the panel and raises the settings through
 * MainMenuState.OnSinglePlayerGameRequested. Leaving unbinds and hides the panel.
 * BackToMenuFromGame returns here after a non-campaign, non-tutorial match.
 */
using Zalronex.Core.StateMachine;
using Zalronex.Core.UI;

namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;

    public class MainMenu_WorldChooseState : BaseState<EMainMenuState>
    {
        // -----------------------------------------------------------------
        // Fields ----------------------------------------------------------
        // -----------------------------------------------------------------
        private MainMenuState m_MainMenuState;

        private EventBinder m_EventBinder = new EventBinder();

        // -----------------------------------------------------------------
        // Constructors ----------------------------------------------------
        // -----------------------------------------------------------------
        public MainMenu_WorldChooseState(MainMenuState mainMenuState) : base(EMainMenuState.MainMenu_WorldChoose)
        {
            m_MainMenuState = mainMenuState;
        }

        // -----------------------------------------------------------------
        public override void OnEnter()
        {
            base.OnEnter();
            HTUIManager.GetHTInstance().ShowPanel(EPanelId.WorldMenu, _PanelLoaded);
        }

        private void _PanelLoaded(UIPanel panel)
        {
            var worldPanel = panel as WorldPanelUI;
            m_EventBinder.Bind(worldPanel.OnBackRequested, HandleBackRequested);
            m_EventBinder.Bind<GameRunnerSettings>(worldPanel.OnPlayGameRequested, HandlePlayGameRequested);
        }

        // -----------------------------------------------------------------
        private void HandleBackRequested()
        {
            Owner.GoToState(EMainMenuState.MainMenu_Init);
        }

        // -----------------------------------------------------------------
        private void HandlePlayGameRequested(GameRunnerSettings settings)
        {
            // The scheme is checked before the panel hides, so the control applet is called while
            // this menu is still shown.
            if (!Singleton<InputManager>.GetInstance().IsControlSchemeMultiplayer())
            {
                Singleton<InputManager>.GetInstance().CallControlApplet(false, false, true);
            }
            // The request goes out only in the hide callback, after the world panel has been
            // dismissed.
            HTUIManager.GetHTInstance().HidePanel(EPanelId.WorldMenu, false, (p) =>
            {
                m_MainMenuState.OnSinglePlayerGameRequested.Invoke(settings);
            });
        }

        // -----------------------------------------------------------------
        public override void OnLeave()
        {
            base.OnLeave();

            m_EventBinder.UnBindAll();
            HTUIManager.GetHTInstance().HidePanel(EPanelId.WorldMenu, false);
        }
    }
}
