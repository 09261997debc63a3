/*
 * A lazily created single instance holds the counts for a game: a turn total plus, for each of two
 * players, how many units were spawned, destroyed, lost and upgraded and how many actions were
 * taken. The static Add methods ignore simulated games and otherwise raise one counter on the
 * shared instance. Reset swaps in fresh zeroed arrays, and GetStatsLog formats the current values
 * as text.
 */
using UnityEngine;
using Zalronex.Util;
namespace Zalronex.HexTactics.Core
{
    // This class collects game stats
    public class GameStats
    {
        public int GameInstances;
        /// <summary>
        /// Stays null until the first GetInstance call creates the object.
        /// </summary>
        private static GameStats instance = null;
        public int m_Turns { get; private set; }
        public int[] m_Spawned { get; private set; }
        public int[] m_Destroyed { get; private set; }
        public int[] m_Lost { get; private set; }
        public int[] m_Upgraded { get; private set; }
        public int[] m_Actions { get; private set; }

        /// <summary>
        /// The constructor is private, so objects come only from GetInstance, and Reset builds the
        /// arrays before any Add method can index them.
        /// </summary>
        private GameStats()
        {
            Reset();
        }

        public static GameStats GetInstance()
        {
            if (instance == null)
            {
                instance = new GameStats();
            }
            return instance;
        }

        public static void AddTurn(Game game)
        {
            // A game with IsSimulation set leaves every count unchanged, so only real play is
            // counted.
            if (game.IsSimulation) return;

            GetInstance().m_Turns += 1;
        }

        public static void AddSpawned(int playerIndex, Game game)
        {
            if (game.IsSimulation) return;
            // The arrays have length 2 after Reset, so index 2 or more is reported here.
            if (playerIndex >= GetInstance().m_Spawned.Length)
            {
                Debug.LogError("Wrong player index: " + playerIndex);
            }
            GetInstance().m_Spawned[playerIndex] += 1;
        }

        public static void AddDestroyed(int playerIndex, Game game)
        {
            if (game.IsSimulation) return;
            if (playerIndex >= GetInstance().m_Destroyed.Length)
            {
                Debug.LogError("Wrong player index: " + playerIndex);
            }
            GetInstance().m_Destroyed[playerIndex] += 1;
        }

        public static void AddLost(int playerIndex, Game game)
        {
            if (game.IsSimulation) return;
            if (playerIndex >= GetInstance().m_Lost.Length)
            {
                Debug.LogError("Wrong player index: " + playerIndex);
            }
            GetInstance().m_Lost[playerIndex] += 1;
        }

        public static void AddUpgraded(int playerIndex, Game game)
        {
            if (game.IsSimulation) return;
            if (playerIndex >= GetInstance().m_Upgraded.Length)
            {
                Debug.LogError("Wrong player index: " + playerIndex);
            }
            GetInstance().m_Upgraded[playerIndex] += 1;
        }

        public static void AddAction(int playerIndex, Game game)
        {
            if (game.IsSimulation) return;
            if (playerIndex >= GetInstance().m_Actions.Length)
            {
                Debug.LogError("Wrong player index: " + playerIndex);
            }
            GetInstance().m_Actions[playerIndex] += 1;
        }

        /// <summary>
        /// New arrays replace the old ones instead of being cleared, so an array read earlier
        /// through a property keeps its old counts.
        /// </summary>
        public void Reset()
        {
            m_Turns = 0;
            m_Spawned = new int[2];
            m_Spawned[0] = 0;
            m_Spawned[1] = 0;
            m_Destroyed = new int[2];
            m_Destroyed[0] = 0;
            m_Destroyed[1] = 0;
            m_Lost = new int[2];
            m_Lost[0] = 0;
            m_Lost[1] = 0;
            m_Upgraded = new int[2];
            m_Upgraded[0] = 0;
            m_Upgraded[1] = 0;
            m_Actions = new int[2];
            m_Actions[0] = 0;
            m_Actions[1] = 0;
        }

        /// <summary>
        /// Index 0 is shown as P1 and index 1 as P2; for example, after AddSpawned(0, g) twice and
        /// AddSpawned(1, g) once on a non-simulated game, the line reads "Spawns: P1[2]; P2[1]".
        /// </summary>
        public static string GetStatsLog()
        {
            GameStats gameStats = GameStats.GetInstance();
            return "Stats: \n" +
                   "Turns: " + gameStats.m_Turns + "\n" +
                   "Spawns: P1[" + gameStats.m_Spawned[0] + "]; P2[" + gameStats.m_Spawned[1] + "]" + "\n" +
                   "Destroyed: P1[" + gameStats.m_Destroyed[0] + "]; P2[" + gameStats.m_Destroyed[1] + "]" + "\n" +
                   "Lost: P1[" + gameStats.m_Lost[0] + "]; P2[" + gameStats.m_Lost[1] + "]" + "\n" +
                   "Upgraded: P1[" + gameStats.m_Upgraded[0] + "]; P2[" + gameStats.m_Upgraded[1] + "]" + "\n" +
                   "Actions: P1[" + gameStats.m_Actions[0] + "]; P2[" + gameStats.m_Actions[1] + "]";
        }
    }
}
