/*
 * Game-flow state for a running match. On enter it publishes its GameRunnerSettings statically,
 * loads the world scene they name and clears the controller's level-switch flag. On leave it hides
 * the game HUD.
 */
using Zalronex.Core.StateMachine;

namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;

    public class GameState : BaseState<EGameState>
    {
        public GameState() : base(EGameState.Game)
        {

        }


        public GameRunnerSettings GameSettings { get; set; }



        public override void OnEnter()
        {
            base.OnEnter();

            // Published before the scene load is requested, so code in the loaded world can read
            // the settings from GameRunner. GameSettings has to be assigned before entry, as
            // GlobalGameController does.
            GameRunner.s_Settings = GameSettings;
            Singleton<Zalronex.Core.SceneManager>.GetInstance().LoadScene(GameSettings.WorldName);
            // Ends the level switch that HandleNextLevelRequest in GlobalGameController started.
            Singleton<GlobalGameController>.GetInstance().m_LevelSwitchInProgress = false;
        }



        public override void OnLeave()
        {
            base.OnLeave();

            HTUIManager.GetHTInstance().HidePanel(EPanelId.GameHUD, true);
        }
    }
}
