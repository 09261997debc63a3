/*
 * Finishes a match by wrapping the winner in a GameResults, then handing the results to the game
 * and to OnGameEnded listeners. Before that, it records campaign progress when a non-simulated
 * campaign game is won by the campaign player.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;
using Zalronex.Core;
using static Zalronex.Core.PortablePlayerPrefs;
using Zalronex.HexTactics.View;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class EndGameCommand : BaseCommand
    {
        private Player m_WinningPlayer;

        private static List<EndGameCommand> s_Pool = new List<EndGameCommand>();

        private EndGameCommand(Player winningPlayer)
        {
            m_WinningPlayer = winningPlayer;
        }

        public override void Execute(Game game)
        {
            var endGameResults = new GameResults() { WinningPlayer = m_WinningPlayer };

            // Simulated games never touch saved progress, whoever wins.
            if (!game.IsSimulation &&
                Singleton<GlobalGameController>.GetInstance().m_IsCampaign &&
                m_WinningPlayer.PlayerId == Singleton<GlobalGameController>.GetInstance().m_CampaignPlayerId)
            {
                SaveCampaignWin();
            }

            // game.GameEnded is called before the event fires, so listeners run after the game has
            // received its results.
            game.GameEnded(endGameResults);
            game.Events.OnGameEnded.Invoke(endGameResults);
        }

        private void SaveCampaignWin()
        {
            // The stored value is the next level index; for example, finishing campaign level
            // index 2 saves 3.
            int levelToSave = Singleton<GlobalGameController>.GetInstance().m_CampaignLevelIndex + 1;
            int lastUnlockedLevel = 0;

            var lastUnlockedLevelString = PlayerPrefs.GetString("LastUnlockedLevel");

            try
            {
                lastUnlockedLevel = int.Parse(lastUnlockedLevelString);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogError(e.Message);
            }

            // Progress only moves forward: with 5 stored, winning level index 2 (saving 3) writes
            // nothing.
            if (levelToSave > lastUnlockedLevel)
            {
                PlayerPrefs.SetString("LastUnlockedLevel", levelToSave.ToString());
            }
        }

        public static EndGameCommand GetInstance(Player winningPlayer)
        {
            if (s_Pool.Count == 0)
            {
                return new EndGameCommand(winningPlayer);
            }

            int i = s_Pool.Count - 1;
            var instance = s_Pool[i];
            instance.m_WinningPlayer = winningPlayer;
            s_Pool.RemoveAt(i);
            return instance;
        }

        public override void ReleaseInstance()
        {
            s_Pool.Add(this);
        }
    }
}
