/*
 * Stores a snapshot of the running match as JSON under one prefs key and reads it back.
 * SaveGameState has GameStateSave.FetchGameState gather the game definition, per-action costs,
 * controller types and active scene name from the GameRunner instance, then writes the serialized
 * text. GetSavedGame gives null when nothing is stored or the text does not parse.
 */
using System;
using UnityEngine;
using Zalronex.HexTactics.Core;
using static Zalronex.Core.PortablePlayerPrefs;

namespace Zalronex.HexTactics.View
{
    public class GameSaver
    {
        /// <summary>
        /// Every save overwrites the previous one under this key.
        /// </summary>
        private const string SAVE_KEY = "SaveData";

        /// <summary>
        /// Saves game state to let player continue the match later
        /// </summary>
        static public void SaveGameState()
        {
            GameStateSave save = GameStateSave.FetchGameState();
            string json = JsonUtility.ToJson(save);

            // Written out in full because the using of UnityEngine also brings
            // UnityEngine.PlayerPrefs into scope.
            Zalronex.Core.PortablePlayerPrefs.PlayerPrefs.SetString(SAVE_KEY, json);
        }

        /// <summary>
        /// Gets saved game
        /// </summary>
        static public GameStateSave GetSavedGame()
        {
            var jsonData = Zalronex.Core.PortablePlayerPrefs.PlayerPrefs.GetString(SAVE_KEY);

            if (string.IsNullOrEmpty(jsonData))
            {
                return null;
            }

            GameStateSave save = null;
            // JsonUtility throws on malformed text; the error is logged and null is returned.
            try
            {
                save = JsonUtility.FromJson<GameStateSave>(jsonData);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }

            return save;
        }
    }

    /// <summary>
    /// Marked serializable so JsonUtility can write and read its public fields.
    /// </summary>
    [Serializable]
    public class GameStateSave
    {
        public GameDefinition GameDefinition;
        public EPlayerControllerType[] Controllers;
        public string GameSceneName;
        /// <summary>
        /// ActionsCosts[i] holds the cost of AvailableActions[i], so the costs only line up with
        /// actions listed in that same order.
        /// </summary>
        public int[] ActionsCosts;

        /// <summary>
        /// Tries to colect all required data to restore Game State later.
        /// </summary>
        /// <returns>Saved game state</returns>
        static public GameStateSave FetchGameState()
        {
            GameStateSave save = new GameStateSave();
            var runner = GameRunner.GetInstance();
            CollectGameDefinition(save, runner.Game);
            CollectActionsData(save, runner.Game);
            CollectPlayersData(save, runner);

            // Records whichever scene is active at save time.
            save.GameSceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

            return save;
        }

        private static void CollectGameDefinition(GameStateSave save, Game game)
        {
            save.GameDefinition = game.GetGameDefinition();
        }

        private static void CollectActionsData(GameStateSave save, Game game)
        {
            var actionsManager = game.PlayerActionsManager;
            var avalableActions = actionsManager.AvailableActions;
            save.ActionsCosts = new int[avalableActions.Length];

            for (int i = 0; i < avalableActions.Length; i++)
            {
                save.ActionsCosts[i] = actionsManager.GetCost(avalableActions[i]);
            }
        }

        private static void CollectPlayersData(GameStateSave save, GameRunner gameRunner)
        {
            save.Controllers = gameRunner.Controllers;
        }
    }
}
