/*
 * The top-level game state for the main menu, holding its own nested state machine of menu
 * substates. The constructor registers the init, single-player, world choose, rules and campaign
 * substates, each with a back-reference to this object. The substates use that reference for the
 * shared difficulty mode and for OnSinglePlayerGameRequested. Entering loads the main menu scene
 * and, once it has loaded, picks the first substate from two entry flags set by
 * GlobalGameController. Leaving shuts the nested machine down.
 */
using Zalronex.Core.StateMachine;

namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;

    public class MainMenuState : BaseState<EGameState>
    {
        // -----------------------------------------------------------------
        // Fields ----------------------------------------------------------
        // -----------------------------------------------------------------
        public MainMenu_SinglePlayerState.ESingleMode m_SinglePlayerMode;

        private MainMenu_InitState m_MainMenu_InitState;
        private MainMenu_SinglePlayerState m_MainMenu_SinglePlayerState;
        private MainMenu_WorldChooseState m_MainMenu_WorldChooseState;
        private MainMenu_MultiplayerState m_MainMenu_MultiplayerState;
        private MainMenu_RulesState m_MainMenu_RulesState;
        private MainMenu_Campaign m_MainMenu_Campaign;

        // -----------------------------------------------------------------
        // Properties ------------------------------------------------------
        // -----------------------------------------------------------------
        public BaseStateMachine<EMainMenuState> MainMenuStateMachine { get; private set; }

        /// <summary>
        /// Raised by the substates with ready-to-play settings. GlobalGameController.Awake binds it
        /// to the handler that enters the game state.
        /// </summary>
        public Event<GameRunnerSettings> OnSinglePlayerGameRequested = new Event<GameRunnerSettings>();

        /// <summary>
        /// Entry flags, read once in MainMenuSceneLoaded and then cleared. If both are set, the
        /// single-player flag wins.
        /// </summary>
        public bool m_GoToSinglePlayerOnEnter;
        public bool m_GoToMultiPlayerOnEnter;

        // -----------------------------------------------------------------
        // Constructors ----------------------------------------------------
        // -----------------------------------------------------------------
        public MainMenuState() : base(EGameState.MainMenu)
        {
            // The substates are created once here and reused on every entry into this state.
            MainMenuStateMachine = new BaseStateMachine<EMainMenuState>();

            // -----------------------------------------------------------------
            // Add States ------------------------------------------------------
            // -----------------------------------------------------------------
            MainMenuStateMachine.AddState(m_MainMenu_InitState = new MainMenu_InitState(this));
            MainMenuStateMachine.AddState(m_MainMenu_SinglePlayerState = new MainMenu_SinglePlayerState(this));
            MainMenuStateMachine.AddState(m_MainMenu_WorldChooseState = new MainMenu_WorldChooseState(this));
            MainMenuStateMachine.AddState(m_MainMenu_RulesState = new MainMenu_RulesState(this));
            MainMenuStateMachine.AddState(m_MainMenu_Campaign = new MainMenu_Campaign(this));
        }

        // -----------------------------------------------------------------
        public override void OnEnter()
        {
            base.OnEnter();
            // Choosing a substate waits for the scene-load callback, so the menu panels are shown
            // after the menu scene has loaded.
            Singleton<Zalronex.Core.SceneManager>.GetInstance().LoadScene(GameConsts.MainMenuScene, MainMenuSceneLoaded,false);
        }

        // -----------------------------------------------------------------
        private void MainMenuSceneLoaded(string sceneName)
        {
            // go to state logic
            if (m_GoToSinglePlayerOnEnter)
            {
                // The single-player flag opens the campaign page directly, for example after
                // HandleNextLevelRequest or at the end of a campaign match.
                MainMenuStateMachine.GoToState(EMainMenuState.MainMenu_Campaign);
            }
            else if (m_GoToMultiPlayerOnEnter)
            {
                // Set after a non-campaign, non-tutorial match, so the player lands back on world
                // choice.
                MainMenuStateMachine.GoToState(EMainMenuState.MainMenu_WorldChoose);
            }
            else
            {
                // The default, also taken after a tutorial, since BackToMenuFromGame sets neither
                // flag then.
                MainMenuStateMachine.GoToState(EMainMenuState.MainMenu_Init);
            }

            // reset the flags in case users navigate through menus and loading screen doesn't reload
            m_GoToSinglePlayerOnEnter = false;
            m_GoToMultiPlayerOnEnter = false;
        }

        // -----------------------------------------------------------------
        public override void OnLeave()
        {
            // OnLeave runs when the top-level machine moves to the game state.
            base.OnLeave();

            // -----------------------------------------------------------------
            // Shutdown --------------------------------------------------------
            // -----------------------------------------------------------------
            MainMenuStateMachine.Shutdown();
        }
    }
}
