/*
 * Tests the five turn actions (spawn, level up, attack, disable, move) on a four-column strip,
 * each with two seated DummyAIControllers. A test builds a tailored definition, starts the game,
 * then picks offered choices through BasePlayerController.MakeTurnChoice. After every step it
 * drains the CommandsManager queue, so state changes and the next offered choices are in place
 * before asserting. Costs are read from PlayerActionsManager; counters come from the GameStats
 * singleton, which TestGame.Create resets for each game.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.Core.Commands;

namespace HexTactics.Tests
{
	/// <summary>
	/// The action rules as the game runs them: RequestTurnChoiceCommand offers the choices to the
	/// seated controllers, ExecuteTurnChoiceCommand (or PlayerPassCommand) carries one out.
	/// Map (TestGame.Strip(4)): 0-2-4-6 over 1-3-5-7; player 0's HQ at 0, player 1's at 7.
	/// Neighbours: 1:{0,3} 2:{0,3,4,5} 3:{0,1,2,5} 4:{2,5,6,7} 5:{2,3,4,7} 6:{4,7}.
	/// </summary>
	[Collection("Engine")]
	public class ActionRulesTests : HostSession
	{
		/// <summary>
		/// Each controller's Choices holds what was last offered to that player; every helper below
		/// reads from it.
		/// </summary>
		readonly DummyAIController[] m_Players = { new DummyAIController(), new DummyAIController() };
		Game m_Game;

		/// <summary>
		/// Health equals level, so a unit starts at full health: U(4, 5) is a level 5 unit with 5
		/// health, and one level 1 hit leaves it at 4.
		/// </summary>
		static UnitDefinition U(int location, int level = 1, bool active = true)
		{
			return new UnitDefinition { LocationId = location, Level = level, Health = level, IsActive = active };
		}

		/// <summary>
		/// The given lists replace the Strip's default units. With energy -1 the players start on 3
		/// and 6 energy, as the first test asserts.
		/// </summary>
		void Start(UnitDefinition[] player0, UnitDefinition[] player1, int energy = -1)
		{
			GameDefinition definition = TestGame.Strip(4);
			definition.Players[0].Units = player0.ToList();
			definition.Players[1].Units = player1.ToList();
			definition.Players[0].PlayerEnergy = definition.Players[1].PlayerEnergy = energy;
			m_Game = TestGame.Create(definition);
			m_Game.PlayersManager.Players[0].SetupController(m_Players[0]);
			m_Game.PlayersManager.Players[1].SetupController(m_Players[1]);
			m_Game.StartGame();
			// Running the start commands now means the first player's choices are already offered
			// when the test looks.
			m_Game.CommandsManager.ExecuteAll();
		}

		Unit At(int location)
		{
			// The as cast yields null both for an empty location and for a pawn that is not a
			// Unit.
			return m_Game.GameWorld.PawnsInLocations[location] as Unit;
		}

		int[] Offered(int player, EPlayerAction action, int from)
		{
			// Targets are sorted so they compare with ascending arrays; At(from) must hold a unit,
			// or reading PawnId throws once any choice is checked.
			return m_Players[player].Choices.Where(c => c.Action == action && c.SourceUnit == At(from).PawnId).Select(c => c.Target).OrderBy(t => t).ToArray();
		}

		void Choose(int player, EPlayerAction action, int from, int to)
		{
			// Single throws unless exactly one offered choice matches, so a move the rules do not
			// offer fails right here.
			TurnChoice choice = m_Players[player].Choices.Single(c => c.Action == action && c.SourceUnit == At(from).PawnId && c.Target == to);
			BasePlayerController.MakeTurnChoice(m_Game, choice);
			m_Game.CommandsManager.ExecuteAll();
		}

		void Pass()
		{
			// A null choice is a pass.
			BasePlayerController.MakeTurnChoice(m_Game, null);
			m_Game.CommandsManager.ExecuteAll();
		}

		int Cost(EPlayerAction action)
		{
			return m_Game.PlayerActionsManager.GetCost(action);
		}

		[Fact]
		public void SpawnChargesItsRisingCostAndUnusedActionsGetCheaperOnPass()
		{
			Start(new[] { U(1) }, new[] { U(6) });
			Player player0 = m_Game.PlayersManager.Players[0];

			// Starting energy 3 / 6; only the empty neighbour (not the HQ) is offered for a spawn.
			Assert.Equal(3, player0.Energy);
			Assert.Equal(6, m_Game.PlayersManager.Players[1].Energy);
			Assert.Equal(new[] { 3 }, Offered(0, EPlayerAction.Spawn, 1));
			Assert.Equal(new[] { 1 }, Offered(0, EPlayerAction.LevelUp, 1));
			Assert.Empty(Offered(0, EPlayerAction.Attack, 1));

			Choose(0, EPlayerAction.Spawn, 1, 3);
			Assert.Equal(1, At(3).Level);
			Assert.Same(player0, At(3).Owner);
			Assert.False(At(1).IsActive);
			Assert.Equal(2, player0.Energy);
			// The first spawn cost 1 (energy 3 to 2) and the cost then rises by one per use: the
			// next spawn costs 2 (2 to 0) and leaves the cost at 3.
			Assert.Equal(2, Cost(EPlayerAction.Spawn));
			Assert.Equal(1, GameStats.GetInstance().m_Spawned[0]);
			// The spent unit offers nothing; the new one can act at once.
			Assert.DoesNotContain(m_Players[0].Choices, c => c.SourceUnit == At(1).PawnId);
			Assert.Equal(new[] { 2, 5 }, Offered(0, EPlayerAction.Spawn, 3));

			Choose(0, EPlayerAction.Spawn, 3, 5);
			Assert.Equal(0, player0.Energy);
			Assert.Equal(3, Cost(EPlayerAction.Spawn));
			Assert.Empty(m_Players[0].Choices);

			// A pass collects energy from active units next to the HQ (none now: both are spent),
			// wakes the units and makes every action not used this turn cheaper, down to 1.
			Pass();
			Assert.Equal(0, player0.Energy);
			Assert.True(At(1).IsActive && At(3).IsActive);
			// Spawn was used this turn so it stays at 3, while the unused attack falls to the
			// floor of 1.
			Assert.Equal(3, Cost(EPlayerAction.Spawn));
			Assert.Equal(1, Cost(EPlayerAction.Attack));
			Assert.Same(m_Game.PlayersManager.Players[1], m_Game.TurnsManager.ActivePlayer);
			Pass();
			// Player 1 did not spawn during its turn, so its pass lowers the spawn cost from 3 to
			// 2. Its active unit at 6 sits next to its HQ at 7 and yields one energy.
			Assert.Equal(2, Cost(EPlayerAction.Spawn));
			Assert.Equal(6 + 1, m_Game.PlayersManager.Players[1].Energy);
		}

		[Fact]
		public void LevelUpRaisesOwnUnitsBelowMaxAndALevel5UnitStaysActive()
		{
			Start(new[] { U(1), U(2, 2), U(3, 5) }, new[] { U(5) });

			// The unit at 1 can only raise itself: 0 is the HQ and the level 5 unit at 3 is
			// already at the maximum.
			Assert.Equal(new[] { 1 }, Offered(0, EPlayerAction.LevelUp, 1));
			Assert.Equal(new[] { 1, 2 }, Offered(0, EPlayerAction.LevelUp, 3));

			Choose(0, EPlayerAction.LevelUp, 3, 2);
			Assert.Equal(3, At(2).Level);
			Assert.True(At(3).IsActive);
			// The cost went from 1 to 2, so the second level-up below spends the last 2 of the
			// starting 3 energy.
			Assert.Equal(2, Cost(EPlayerAction.LevelUp));

			Choose(0, EPlayerAction.LevelUp, 1, 1);
			Assert.Equal(2, At(1).Level);
			Assert.False(At(1).IsActive);
			Assert.Equal(2, GameStats.GetInstance().m_Upgraded[0]);
		}

		[Fact]
		public void AttackDealsTheAttackersLevelAndTakingTheEnemyHQEndsTheGame()
		{
			// With 10 energy, the two attacks cost 1 and then 2. The level 3 unit at 5 removes the
			// 2-health unit at 2 in one hit.
			Start(new[] { U(3), U(5, 3), U(6) }, new[] { U(2, 2), U(4, 5) }, 10);
			Player player0 = m_Game.PlayersManager.Players[0];
			var ended = new List<GameResults>();
			m_Game.Events.OnGameEnded.Bind(ended.Add);

			// Own units and the enemy HQ are targets too.
			Assert.Equal(new[] { 2, 3, 4, 7 }, Offered(0, EPlayerAction.Attack, 5));

			Choose(0, EPlayerAction.Attack, 6, 4);
			Assert.Equal(5, At(4).Level);
			Assert.Equal(4, At(4).Health);

			Choose(0, EPlayerAction.Attack, 5, 2);
			Assert.Null(m_Game.GameWorld.PawnsInLocations[2]);
			Assert.Single(m_Game.PlayersManager.Players[1].Units);
			Assert.Equal(1, GameStats.GetInstance().m_Destroyed[0]);
			Assert.Equal(1, GameStats.GetInstance().m_Lost[1]);
			Assert.Equal(10 - 1 - 2, player0.Energy);

			// Two passes hand the turn back to player 0 and wake the unit at 5, which then hits
			// the HQ at 7.
			Pass();
			Pass();
			Choose(0, EPlayerAction.Attack, 5, 7);
			Assert.Same(player0, m_Game.GameResults.WinningPlayer);
			Assert.Same(m_Game.GameResults, Assert.Single(ended));
			Assert.Empty(m_Players[0].Choices);
		}

		[Fact]
		public void DisableStopsAnActiveEnemyUnitUntilItsOwnerPasses()
		{
			// The unit at 2 starts inactive, so Disable is offered only against the active unit at
			// 5.
			Start(new[] { U(1), U(3) }, new[] { U(2, 1, false), U(5) });

			Assert.Equal(new[] { 5 }, Offered(0, EPlayerAction.Disable, 3));

			Choose(0, EPlayerAction.Disable, 3, 5);
			Assert.False(At(5).IsActive);
			Pass();
			// Both of player 1's units are inactive, so nothing is offered until it passes.
			Assert.Empty(m_Players[1].Choices);
			Pass();
			Assert.True(At(5).IsActive && At(2).IsActive);
		}

		[Fact]
		public void OnlyALevel5UnitMovesOnceAndOnlyTheLiveGameReportsIt()
		{
			Start(new[] { U(1), U(3, 5) }, new[] { U(6) });
			var moved = new List<Location>();
			m_Game.Events.OnUnitMoved.Bind((unit, location) => moved.Add(location));

			// The level 1 unit is offered no move; only the level 5 unit is.
			Assert.Empty(Offered(0, EPlayerAction.Move, 1));
			Assert.Equal(new[] { 2, 5 }, Offered(0, EPlayerAction.Move, 3));

			// A simulated copy moves its own unit and raises nothing.
			Game simulation = m_Game.Clone();
			// The clone needs its own controllers so that commands run on it can offer choices.
			simulation.PlayersManager.RegisterController(0, new DummyAIController());
			simulation.PlayersManager.RegisterController(1, new DummyAIController());
			var simulationMoved = new List<Location>();
			simulation.Events.OnUnitMoved.Bind((unit, location) => simulationMoved.Add(location));
			BasePlayerController.MakeTurnChoice(simulation, m_Players[0].Choices.First(c => c.Action == EPlayerAction.Move && c.Target == 5));
			simulation.CommandsManager.ExecuteAll();
			Assert.IsType<Unit>(simulation.GameWorld.PawnsInLocations[5]);
			Assert.Empty(simulationMoved);
			// The simulated move leaves the live board untouched.
			Assert.Null(At(5));

			Choose(0, EPlayerAction.Move, 3, 5);
			Assert.Null(At(3));
			Assert.True(At(5).Moved && At(5).IsActive);
			Assert.Equal(5, Assert.Single(moved).LocationId);
			// A unit that has moved, though still active, is not offered another move.
			Assert.Empty(Offered(0, EPlayerAction.Move, 5));
		}
	}
}
