/*
 * Rotates the active player in list order with wraparound. ActivateNextTurn deactivates the
 * current player, advances the index and fires OnTurnStarted. It then activates the new player and
 * records the turn, and outside simulation it also notifies GameRunner.
 */
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;
using Zalronex.Core;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core
{
	[Il2CppSetOption(Option.NullChecks, false)]
	[Il2CppSetOption(Option.ArrayBoundsChecks, false)]
	[Il2CppSetOption(Option.DivideByZeroChecks, false)]
	public class TurnsManager
	{
		Game m_Game;
		/// <summary>
		/// -1 means no turn has started yet, and ActivePlayer would throw if read in that state.
		/// </summary>
		public int m_ActivePlayer = -1;

		public TurnsManager(Game game)
		{
			m_Game = game;
		}
		
		public void ActivateNextTurn()
		{
			if (m_ActivePlayer >= 0)
			{
				m_Game.PlayersManager.Players[m_ActivePlayer].IsActive = false;
				m_Game.PlayersManager.Players[m_ActivePlayer].ActionRequestsInThisTurn = 100;
			}

			m_ActivePlayer++;
			m_ActivePlayer %= m_Game.PlayersManager.Players.Count;
					
			// Fires before IsActive is set, so listeners still see the new player as inactive.
			m_Game.Events.OnTurnStarted.Invoke(m_Game.PlayersManager.Players[m_ActivePlayer]);

			Player activePlayer = m_Game.PlayersManager.Players[m_ActivePlayer];
			activePlayer.IsActive = true;
			activePlayer.ActionRequestsInThisTurn = 0;

			GameStats.AddTurn(m_Game);
			if (!m_Game.IsSimulation)
			{
				Singleton<GameRunner>.GetInstance().OnActivateNextTurn();
			}
		}

		public Player ActivePlayer
		{
			get { return m_Game.PlayersManager.Players[m_ActivePlayer]; }
		}

        /// <summary>
        /// Sets the index one below the wanted player so the next increment lands on it;
        /// startingPlayer 0 gives -1.
        /// </summary>
        public void ForceStartingPlayer(int startingPlayer) {
            m_ActivePlayer = startingPlayer - 1;
        }
	}
}
