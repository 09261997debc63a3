/*
 * A singleton that owns the top-level state machine with its main-menu and game states, and routes
 * UI requests between them. Awake builds the machine, binds the main menu's game request and
 * enters StartingState. Results panels and the leave-game panel hook their restart and next-level
 * events in through the Inject methods. Each handler sets either the next GameState settings or
 * the main menu's entry flags, then switches state inside the callback passed to
 * ShowLoadingScreen. The campaign and tutorial flags are read on the way back to the menu and
 * reset there.
 */
namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;
    using Zalronex.Core.StateMachine;
    using Zalronex.Core.UI;
    using UnityEngine;

    public class GlobalGameController : Singleton<GlobalGameController>
    {
        [SerializeField]
        public AudioSource m_MainAudioSource;
        [SerializeField]
        public AudioClip passClip;

        /// <summary>
        /// BackToMenuFromGame reads these two flags to choose the menu page, then resets both to
        /// false.
        /// </summary>
        public bool m_IsCampaign;
        public bool m_IsTutorial;
        public int m_CampaignLevelIndex;
        public int m_CampaignPlayerId;

        public bool m_StartOnNextCampaignLevel;
        public bool m_FinalCampaignLevel;
        /// <summary>
        /// Set true by HandleNextLevelRequest and cleared by GameState.OnEnter.
        /// </summary>
        public bool m_LevelSwitchInProgress;
        public bool m_GamePaused;

        public MainMenu_SinglePlayerState.ESingleMode m_CampaignDifficultySetting;

        public BaseStateMachine<EGameState> GameStateMachine { get; private set; }

        /// <summary>
        /// Static, so it can be changed before Awake runs. Awake enters this state once both states
        /// are registered.
        /// </summary>
        public static EGameState StartingState = EGameState.MainMenu;

        // -----------------------------------------------------------------
        // States ----------------------------------------------------------
        // -----------------------------------------------------------------
        private MainMenuState m_MainMenuState = new MainMenuState();
        private GameState m_GameState = new GameState();

        private EventBinder m_EventBinder = new EventBinder();

        // -----------------------------------------------------------------
        protected override void Awake()
        {
            base.Awake();
            var prefs = PortablePlayerPrefs.PlayerPrefs;

            Singleton<InputManager>.GetInstance().InitManager();

            GameStateMachine = new BaseStateMachine<EGameState>();

            // Bound before any state is entered, so a game request raised as soon as the menu
            // opens still reaches HandleSinglePlayerGameRequested.
            m_EventBinder.Bind<GameRunnerSettings> (m_MainMenuState.OnSinglePlayerGameRequested, HandleSinglePlayerGameRequested);

            GameStateMachine.AddState(m_MainMenuState);
            GameStateMachine.AddState(m_GameState);

            // Called after both AddState calls, so the starting state is already registered with
            // the machine.
            GameStateMachine.GoToState(StartingState);
        }

        // -----------------------------------------------------------------
        public void InjectRestartEvent (GameResultsPanel gameResultsPanel)
        {
            // Bindings made by the Inject methods stay in m_EventBinder until OnDestroy calls
            // UnBindAll.
            m_EventBinder.Bind<GameRunnerSettings> (gameResultsPanel.OnRestartRequested, HandleRestartRequest);
        }

        // -----------------------------------------------------------------
        public void InjectNextLevelEvent (GameResultsPanel gameResultsPanel)
        {
            m_EventBinder.Bind <GameRunnerSettings > (gameResultsPanel.OnNextLevelRequested, HandleNextLevelRequest);
        }

        // -----------------------------------------------------------------
        public void InjectRestartEvent (LeaveGameConfirmPanel leaveGameConfirmPanel)
        {
            m_EventBinder.Bind<GameRunnerSettings>(leaveGameConfirmPanel.OnRestartRequested, HandleRestartRequest);
        }

        // -----------------------------------------------------------------
        private void HandleNextLevelRequest (GameRunnerSettings gameSettings)
        {
            // Sets the flags and then reuses BackToMenuFromGame. m_GoToSinglePlayerOnEnter makes
            // the menu open on the campaign page, and m_StartOnNextCampaignLevel is left set for
            // menu code to read.
            m_LevelSwitchInProgress = true;
            m_MainMenuState.m_GoToSinglePlayerOnEnter = true;
            m_StartOnNextCampaignLevel = true;
            BackToMenuFromGame();
        }

        // -----------------------------------------------------------------
        private void HandleRestartRequest (GameRunnerSettings gameSettings)
        {
            // Inputs are torn down before the reload. GameState is then re-entered with the same
            // settings. The extra true arguments go to SceneManager.LoadScene and GoToState.
            Singleton<InputManager>.GetInstance().DestroyInputs();

            HTUIManager.GetHTInstance().ShowLoadingScreen((p) =>{
                Singleton<Zalronex.Core.SceneManager>.GetInstance().LoadScene(gameSettings.WorldName, null, true);
                m_GameState.GameSettings = gameSettings;
                GameStateMachine.GoToState (EGameState.Game, true);
            });
        }

        private void HandleSinglePlayerGameRequested(GameRunnerSettings gameSettings)
        {
            // The settings are stored before the loading screen is requested, so GameState.OnEnter
            // finds them when the state switch runs.
            m_GameState.GameSettings = gameSettings;
            HTUIManager.GetHTInstance().ShowLoadingScreen((p) =>
            {
                GameStateMachine.GoToState(EGameState.Game, true);
            });

        }



        public void BackToMenuFromGame()
        {
            // Example: a campaign match sets the single-player flag, so MainMenuState opens the
            // campaign page. A non-campaign match sets the multiplayer flag, which opens world
            // choice. A tutorial sets neither flag, whatever m_IsCampaign holds, so the menu opens
            // on the init page.
            if (m_IsCampaign && !m_IsTutorial)
            {
                m_MainMenuState.m_GoToSinglePlayerOnEnter = true;
            }
            else if(!m_IsCampaign && !m_IsTutorial)
            {
                m_MainMenuState.m_GoToMultiPlayerOnEnter = true;
            }

            Singleton<InputManager>.GetInstance().DestroyInputs();

            HTUIManager.GetHTInstance().ShowLoadingScreen((p) =>
            {
                GameStateMachine.GoToState(EGameState.MainMenu);

                // Both flags are reset only after the state change, once the check above has
                // already used them.
                m_IsCampaign = false;
                m_IsTutorial = false;
            });
        }

        public void PlayGenericClickSound()
        {
            m_MainAudioSource.PlayOneShot(passClip);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Releases every binding made in Awake and through the Inject methods.
            m_EventBinder.UnBindAll();
        }
    }
}
