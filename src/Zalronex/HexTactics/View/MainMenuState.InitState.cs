/*
 * The root main-menu substate, which shows the main panel and dispatches its buttons. Once the
 * panel has loaded it binds seven events: exit, continue, quick match, single player, multiplayer,
 * rules and tutorial. Navigation buttons move the owning machine to another substate. Continue and
 * tutorial build game settings, hide the panel and raise MainMenuState.OnSinglePlayerGameRequested
 * from the hide callback. OnLeave drops every binding and hides the panel.
 */
using Zalronex.Core.StateMachine;
using Zalronex.Core.UI;
using UnityEngine;

namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;

    public class MainMenu_InitState : BaseState<EMainMenuState>
    {
        // -----------------------------------------------------------------
        // Fields ----------------------------------------------------------
        // -----------------------------------------------------------------
        private MainMenuState m_MainMenuState;

        private EventBinder m_EventBinder = new EventBinder();


        // -----------------------------------------------------------------
        // Constructors ----------------------------------------------------
        // -----------------------------------------------------------------
        public MainMenu_InitState(MainMenuState mainMenuState) : base(EMainMenuState.MainMenu_Init)
        {
            m_MainMenuState = mainMenuState;
        }



        // -----------------------------------------------------------------
        public override void OnEnter()
        {
            base.OnEnter();
            // The panel's events are bound in this callback because the panel exists only once it
            // has loaded.
            HTUIManager.GetHTInstance().ShowPanel(EPanelId.MainMenu, MainMenuPanelLoaded);
        }

        // -----------------------------------------------------------------
        private void MainMenuPanelLoaded(UIPanel panel)
        {
            MainMenuUIPanel mainMenuPanel = (panel as MainMenuUIPanel);
            m_EventBinder.Bind(mainMenuPanel.OnExitRequested, HandleExit);
            m_EventBinder.Bind<GameStateSave>(mainMenuPanel.OnContinueRequested, HandleContinue);
            m_EventBinder.Bind(mainMenuPanel.OnQuickMatchRequested, HandleQuickMatch);
            m_EventBinder.Bind(mainMenuPanel.OnSinglePlayerRequested, HandleSingleplayer);
            m_EventBinder.Bind(mainMenuPanel.OnMultiPlayerRequested, HandleMultiplayer);
            m_EventBinder.Bind(mainMenuPanel.OnRulesRequested, HandleRules);
            m_EventBinder.Bind<GameRunnerSettings>(mainMenuPanel.OnTutorialRequested, HandleTutorial);
        }

        // -----------------------------------------------------------------
        private void HandleExit()
        {
            // Application.Quit closes a built player. It has no effect inside the Unity editor.
            Application.Quit();
        }

        // -----------------------------------------------------------------
        private void HandleRules()
        {
            Owner.GoToState(EMainMenuState.MainMenu_Rules);
        }

        // -----------------------------------------------------------------
        private void HandleSingleplayer()
        {
            Owner.GoToState(EMainMenuState.MainMenu_SinglePlayer);
        }

        // -----------------------------------------------------------------
        private void HandleMultiplayer()
        {
            // The multiplayer button opens world choice, not MainMenu_MultiplayerState.
            Owner.GoToState(EMainMenuState.MainMenu_WorldChoose);
        }

        // -----------------------------------------------------------------
        private void HandleQuickMatch()
        {
        }

        // -----------------------------------------------------------------
        private void HandleContinue(GameStateSave gameSave)
        {
            // Rebuilds settings from the save: its scene name, each player's controller taken from
            // the save's Controllers indexed by EPlayerId (for example
            // Controllers[(int)EPlayerId.Player1] for player 1), and the save itself.
            var gameSettings = new GameRunnerSettings();

            gameSettings.WorldName = gameSave.GameSceneName;
            gameSettings.Player1Controller = gameSave.Controllers[(int) EPlayerId.Player1];
            gameSettings.Player2Controller = gameSave.Controllers[(int) EPlayerId.Player2];
            gameSettings.GameSave = gameSave;

            // The request is raised only after the main menu panel has finished hiding.
            HTUIManager.GetHTInstance().HidePanel(EPanelId.MainMenu, false, (p)=>
           {
               m_MainMenuState.OnSinglePlayerGameRequested.Invoke (gameSettings);
           });
        }

        // -----------------------------------------------------------------
        private void HandleTutorial(GameRunnerSettings settings)
        {
            // Overwrites whatever controllers the incoming settings held: human player 1 against
            // the tutorial AI.
            settings.Player1Controller = EPlayerControllerType.HumanController;
            settings.Player2Controller = EPlayerControllerType.TutorialAIController;

            HTUIManager.GetHTInstance().HidePanel(EPanelId.MainMenu, false, (p) =>
            {
                m_MainMenuState.OnSinglePlayerGameRequested.Invoke(settings);
            });
        }

        // -----------------------------------------------------------------
        public override void OnLeave()
        {
            base.OnLeave();

            // Releases the bindings made in MainMenuPanelLoaded, so re-entering binds them fresh.
            m_EventBinder.UnBindAll();
            HTUIManager.GetHTInstance().HidePanel(EPanelId.MainMenu, false);
        }
    }
}
