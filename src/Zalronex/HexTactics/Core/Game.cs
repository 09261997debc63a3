using Zalronex.Core;
using Zalronex.HexTactics.Core.AI;
using Zalronex.HexTactics.Core.Commands;

namespace Zalronex.HexTactics.Core
{
	/// <summary>
	/// Events raised by the game model for the view. A cloned game gets its own instance, which
	/// nothing listens to.
	/// </summary>
	public class GameEvents
	{
		public Event<Player> OnTurnStarted = new Event<Player>();
		public Event<Unit> OnUnitSpawned = new Event<Unit>();
		public Event<Unit> OnUnitDestroyed = new Event<Unit>();
		public Event<Unit, Location> OnUnitMoved = new Event<Unit, Location>();
		public Event<EnergyGenerationInfo> OnEnergyGeneration = new Event<EnergyGenerationInfo>();
		public Event<GameResults> OnGameEnded = new Event<GameResults>();
	}

	/// <summary>
	/// The game model: world, players, turns, actions and the command queue that changes them.
	/// Clone and TrimToGame copy the model only, so the AI can simulate it on its own thread.
	/// </summary>
	public class Game
	{
		public bool ShowCancelButtons;
		public bool IsSimulation;
		public AISimulationParams AISimulationParams = new AISimulationParams();
		public GameEvents Events = new GameEvents();

		private WorldDefinition m_WorldDefinition;

		public Game()
		{
			GameWorld = new GameWorld(this);
			PlayersManager = new PlayersManager(this);
			TurnsManager = new TurnsManager(this);
			CommandsManager = new CommandsManager(this);
			PlayerActionsManager = new PlayerActionsManager(this);
		}

		public GameWorld GameWorld { get; private set; }
		public PlayersManager PlayersManager { get; private set; }
		public TurnsManager TurnsManager { get; private set; }
		public CommandsManager CommandsManager { get; private set; }
		public PlayerActionsManager PlayerActionsManager { get; private set; }

		/// <summary>
		/// Null while the game is on.
		/// </summary>
		public GameResults GameResults { get; private set; }

		public void SetupFromDefinition(GameDefinition definition)
		{
			m_WorldDefinition = definition.WorldDefinition;
			GameWorld.CreateFromDefinition(definition.WorldDefinition);
			PlayersManager.SetupPlayers(definition);
			TurnsManager.ForceStartingPlayer(definition.StartingPlayer);
		}

		/// <summary>
		/// Queues the opening: starting energy of a new game, the first turn and its first choice.
		/// </summary>
		public void StartGame()
		{
			CommandsManager.PushCommand(InitPlayersCommand.GetInstance())
				.PushCommand(StartNextTurnCommand.GetInstance())
				.PushCommand(RecalculateEnergyToCollectCommand.GetInstance())
				.PushCommand(RequestTurnChoiceCommand.GetInstance());
		}

		/// <summary>
		/// Called once a frame; runs one queued command.
		/// </summary>
		public void Update()
		{
			CommandsManager.Update();
		}

		public void GameEnded(GameResults results)
		{
			GameResults = results;
		}

		/// <summary>
		/// The player to move now is the starting player of the restored game.
		/// </summary>
		public GameDefinition GetGameDefinition()
		{
			GameDefinition definition = new GameDefinition();
			definition.WorldDefinition = m_WorldDefinition;
			definition.Players = PlayersManager.GetPlayersDefinition();
			definition.StartingPlayer = TurnsManager.m_ActivePlayer;
			return definition;
		}

		/// <summary>
		/// A copy only ever runs simulations, so it is marked as one and starts with an empty queue.
		/// </summary>
		public Game Clone()
		{
			Game clone = new Game();
			clone.IsSimulation = true;
			clone.ShowCancelButtons = ShowCancelButtons;
			clone.m_WorldDefinition = m_WorldDefinition;
			clone.GameWorld = GameWorld.Clone(clone);
			clone.PlayersManager = PlayersManager.Clone(clone);
			clone.CopyStateFrom(this);
			return clone;
		}

		/// <summary>
		/// Brings this copy back to the state of game, reusing its objects.
		/// </summary>
		public void TrimToGame(Game game)
		{
			GameWorld.TrimTo(game.GameWorld);
			PlayersManager.TrimTo(game.PlayersManager);
			CommandsManager.Clear();
			CopyStateFrom(game);
		}

		void CopyStateFrom(Game game)
		{
			TurnsManager.m_ActivePlayer = game.TurnsManager.m_ActivePlayer;
			PlayerActionsManager.CopyFrom(game.PlayerActionsManager);
			AISimulationParams.CopyFrom(game.AISimulationParams);
			GameResults = null;
			if (game.GameResults != null)
			{
				GameResults = new GameResults() { WinningPlayer = PlayersManager.GetPlayer(game.GameResults.WinningPlayer.PlayerId) };
			}
		}
	}
}
