using System.Collections.Generic;

namespace Zalronex.HexTactics.Core.AI
{
	/// <summary>
	/// Set by the AI on its simulated games. A leaf asks for no further choice after an action;
	/// the Ignore flags leave whole action kinds out of the offered choices.
	/// </summary>
	public class AISimulationParams
	{
		public bool IsSimulationLeaf;
		public bool IgnoreLevelUp;
		public bool IgnoreSpawn;
		public bool IgnoreDisable;
		public bool IgnoreMove;

		public void CopyFrom(AISimulationParams other)
		{
			IsSimulationLeaf = other.IsSimulationLeaf;
			IgnoreLevelUp = other.IgnoreLevelUp;
			IgnoreSpawn = other.IgnoreSpawn;
			IgnoreDisable = other.IgnoreDisable;
			IgnoreMove = other.IgnoreMove;
		}
	}
}

namespace Zalronex.HexTactics.Core
{
	/// <summary>
	/// States the AI has already expanded, told apart by the units of the given player and of
	/// the other one.
	/// </summary>
	public class SimulatedStates
	{
		HashSet<(long, long)> m_ExpandedStates;

		public void Init()
		{
			m_ExpandedStates = new HashSet<(long, long)>();
		}

		public void ClearExpandedStates()
		{
			m_ExpandedStates.Clear();
		}

		public int CountExpandedStates()
		{
			return m_ExpandedStates.Count;
		}

		/// <summary>
		/// True when the state was not seen before; it is then remembered.
		/// </summary>
		public bool AddIfStatedNotYetSimulated(Game game, int playerId)
		{
			PlayersManager players = game.PlayersManager;
			return m_ExpandedStates.Add((players.GetHash(playerId), players.GetHash(players.GetOtherPlayer(playerId).PlayerId)));
		}
	}

	/// <summary>
	/// Simulated games kept for reuse; a game handed out is first made equal to the parent.
	/// </summary>
	public class GameInstancePool
	{
		List<Game> m_Pool;

		public void Init()
		{
			m_Pool = new List<Game>();
		}

		public Game GetObjectForGame(Game parent)
		{
			if (m_Pool.Count == 0)
			{
				return parent.Clone();
			}

			int last = m_Pool.Count - 1;
			Game game = m_Pool[last];
			m_Pool.RemoveAt(last);
			game.TrimToGame(parent);
			return game;
		}

		public void GiveBack(Game game)
		{
			m_Pool.Add(game);
		}
	}
}
