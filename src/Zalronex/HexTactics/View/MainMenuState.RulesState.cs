/*
 * A main-menu substate for the rules screens. It shows the rules menu and binds its back, rulebook
 * and tutorial events. Rulebook and tutorial swap the menu for their own panel while staying in
 * this state, and each of those panels' back button swaps the menu back in. The menu's bindings
 * live in m_EventBinder and are dropped on every swap, while each subpanel gets its own
 * short-lived binder.
 */
using Zalronex.Core.StateMachine;
using Zalronex.Core.UI;

namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;

    public class MainMenu_RulesState : BaseState<EMainMenuState>
    {
        // -----------------------------------------------------------------
        // Fields ----------------------------------------------------------
        // -----------------------------------------------------------------
        private MainMenuState m_MainMenuState;

        private EventBinder m_EventBinder = new EventBinder();

        // -----------------------------------------------------------------
        // Constructors ----------------------------------------------------
        // -----------------------------------------------------------------
        public MainMenu_RulesState(MainMenuState mainMenuState) : base(EMainMenuState.MainMenu_Rules)
        {
            m_MainMenuState = mainMenuState;
        }

        // -----------------------------------------------------------------
        public override void OnEnter()
        {
            base.OnEnter();
            // The rules menu's events are bound in RulesMenuPanelLoaded, which runs again each
            // time the menu is shown from a subpanel.
            HTUIManager.GetHTInstance().ShowPanel(EPanelId.RulesMenu, RulesMenuPanelLoaded);
        }

        // -----------------------------------------------------------------
        private void RulesMenuPanelLoaded(UIPanel panel)
        {
            var rulesMenuPanel = panel as RulesManuUIPanel;
            m_EventBinder.Bind(rulesMenuPanel.OnBackRequested, HandleBackRequested);
            m_EventBinder.Bind(rulesMenuPanel.OnRulebookRequested, HandleRulebookRequested);
            m_EventBinder.Bind(rulesMenuPanel.OnTutorialRequested, HandleTutorialRequested);
        }

        // -----------------------------------------------------------------
        private void HandleTutorialRequested()
        {
            // Drops the menu bindings before hiding the menu. RulesMenuPanelLoaded binds them
            // again when the menu returns, so without this the handlers would be bound twice.
            m_EventBinder.UnBindAll();
            HTUIManager.GetHTInstance().HidePanel(EPanelId.RulesMenu, false);

            HTUIManager.GetHTInstance().ShowPanel(EPanelId.TutorialPanel, TutorialPanelLoaded);
        }

        // -----------------------------------------------------------------
        private void HandleRulebookRequested()
        {
            m_EventBinder.UnBindAll();
            // Same reasoning as for the tutorial: the bindings are cleared so the menu's return
            // does not stack a second set.
            HTUIManager.GetHTInstance().HidePanel(EPanelId.RulesMenu, false);

            HTUIManager.GetHTInstance().ShowPanel(EPanelId.RuleBookPanel, RulebookPanelLoaded);
        }

        // -----------------------------------------------------------------
        private void RulebookPanelLoaded (UIPanel panel)
        {
            var rPanel = panel as RuleBookPanel;
            // A local binder, kept reachable only by the lambda that captures it. The back handler
            // unbinds it first, so the subscription ends with its first use. OnLeave does not
            // touch this binder.
            var binder = new EventBinder();
            binder.Bind(rPanel.OnBackRequested, () =>{
                binder.UnBindAll();
                rPanel.Hide(true, null);
                // Showing the rules menu again runs RulesMenuPanelLoaded, which rebinds
                // m_EventBinder.
                HTUIManager.GetHTInstance().ShowPanel(EPanelId.RulesMenu, RulesMenuPanelLoaded);
            });
        }

        // -----------------------------------------------------------------
        private void TutorialPanelLoaded (UIPanel panel)
        {
            var tPanel = panel as TutorialPanel;
            // Uses the same local-binder pattern as the rulebook panel.
            var binder = new EventBinder();
            binder.Bind(tPanel.OnBackRequested, () =>{
                binder.UnBindAll();
                tPanel.Hide(true, null);
                HTUIManager.GetHTInstance().ShowPanel(EPanelId.RulesMenu, RulesMenuPanelLoaded);
            });
        }

        // -----------------------------------------------------------------
        private void HandleBackRequested()
        {
            // Back leaves this state for the root menu, and OnLeave then cleans up.
            Owner.GoToState(EMainMenuState.MainMenu_Init);
        }

        // -----------------------------------------------------------------
        public override void OnLeave()
        {
            base.OnLeave();

            // Releases the menu bindings. A subpanel that is open at this moment keeps its own
            // binder.
            m_EventBinder.UnBindAll();
            HTUIManager.GetHTInstance().HidePanel(EPanelId.RulesMenu, false);
        }
    }
}
