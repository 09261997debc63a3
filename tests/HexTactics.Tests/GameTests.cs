using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using HexTactics.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

namespace HexTactics.Tests
{
	/// <summary>
	/// A live game on a strip of two rows of hexes, with the scene objects its own calls look up.
	/// </summary>
	static class TestGame
	{
		/// <summary>
		/// Location id = column * 2 + row. Player 0's HQ is at 0 with its unit at 1, player 1's HQ
		/// at the last location with its unit just before it; crystals at the given ids.
		/// </summary>
		public static GameDefinition Strip(int columns, params int[] crystals)
		{
			var locations = new List<LocationDefinition>();
			for (int c = 0; c < columns; c++)
			{
				for (int r = 0; r < 2; r++)
				{
					var n = new List<int>();
					if (c > 0) n.Add((c - 1) * 2 + r);
					if (c < columns - 1) n.Add((c + 1) * 2 + r);
					n.Add(c * 2 + 1 - r);
					int diagonal = r == 0 ? c + 1 : c - 1;
					if (diagonal >= 0 && diagonal < columns) n.Add(diagonal * 2 + 1 - r);
					locations.Add(new LocationDefinition { LocationId = c * 2 + r, NeighboursIds = n });
				}
			}
			int last = columns * 2 - 1;
			return new GameDefinition
			{
				WorldDefinition = new WorldDefinition { Locations = locations, Crystals = crystals.Select(id => new CrystalDefinition { LocationId = id }).ToList() },
				Players = new List<PlayerDefinition>
				{
					new PlayerDefinition { PlayerId = 0, HQLocationId = 0, Units = new List<UnitDefinition> { new UnitDefinition { LocationId = 1 } } },
					new PlayerDefinition { PlayerId = 1, HQLocationId = last, Units = new List<UnitDefinition> { new UnitDefinition { LocationId = last - 1 } } },
				},
			};
		}

		/// <summary>
		/// Builds the scene objects and the game, as GameRunner does before seating the controllers.
		/// The runner is there to be found (TurnsManager reports each turn to it) and is disabled,
		/// so the test drives the game itself.
		/// </summary>
		public static Game Create(GameDefinition definition)
		{
			EngineHost.Reset();
			GameStats.GetInstance().Reset();
			SceneKit.Add<Zalronex.HexTactics.View.InputManager>(SceneKit.Obj("InputManager"));
			SceneKit.Add<SceneGlobalGameController>(SceneKit.Obj("GlobalGameController"));
			SceneKit.Add<GameRunner>(SceneKit.Obj("GameRunner")).enabled = false;

			var go = SceneKit.Obj("AIStateNotyfication");
			go.SetActive(false);
			var notification = SceneKit.Add<AIStateNotyfication>(go);
			var root = SceneKit.Obj("Root", go.transform);
			SceneKit.Add<CanvasGroup>(root);
			SceneKit.Set(notification, "m_Root", root);
			SceneKit.Set(notification, "m_AIProgress", SceneKit.Add<Image>(SceneKit.Obj("Progress", go.transform)));
			SceneKit.Set(notification, "m_AIText", SceneKit.Add<Text>(SceneKit.Obj("Text", go.transform)));
			go.SetActive(true);

			var game = new Game();
			game.SetupFromDefinition(definition);
			return game;
		}
	}

	/// <summary>
	/// Holds the campaign flags EndGameCommand reads, without entering the menus as the real one
	/// does on Awake.
	/// </summary>
	class SceneGlobalGameController : GlobalGameController
	{
		protected override void Awake()
		{
			m_Instance = this;
		}
	}

	[Collection("Engine")]
	public class GameTests : HostSession
	{
		[Fact]
		public void RandomAIAgainstSmartAIPlaysUntilOneTakesTheOtherHQ()
		{
			var game = TestGame.Create(TestGame.Strip(5, 5));
			// As GameRunner.SetupControllers seats EasyAI and NormalAI.
			game.PlayersManager.Players[0].SetupController(new AIRandomPlayerController());
			game.PlayersManager.Players[1].SetupController(new SmartAIPlayerController(Singleton<AIStateNotyfication>.GetInstance()));
			game.StartGame();
			var watch = Stopwatch.StartNew();
			while (game.GameResults == null && watch.Elapsed.TotalSeconds < 120)
			{
				game.Update();
				EngineHost.Frame();
			}

			Assert.NotNull(game.GameResults);
			Player winner = game.GameResults.WinningPlayer;
			Player loser = game.PlayersManager.GetOtherPlayer(winner.PlayerId);
			Assert.Contains(winner.Units, u => u.Location.Neighbours.Contains(loser.HQ.Location));

			// Stopped at once, the SmartAI plans nothing, yet still takes the forced choice: its
			// unit at 2 next to the enemy HQ at 0 attacks it (TestGame.Strip(2): 0-2 over 1-3).
			GameDefinition definition = TestGame.Strip(2);
			definition.StartingPlayer = 1;
			game = TestGame.Create(definition);
			var waiting = new DummyAIController();
			game.PlayersManager.Players[0].SetupController(waiting);
			game.PlayersManager.Players[1].SetupController(new SmartAIPlayerController(Singleton<AIStateNotyfication>.GetInstance()));
			game.StartGame();
			for (watch.Restart(); game.GameResults == null && waiting.Choices == null && watch.Elapsed.TotalSeconds < 10;)
			{
				game.Update();
				Singleton<AIStateNotyfication>.GetInstance().UI_CancelThinking();
				EngineHost.Frame();
			}
			Assert.Equal(1, game.GameResults?.WinningPlayer.PlayerId);
		}

		/// <summary>
		/// The opponent (player 0) to move on TestGame.Strip(5): 0-2-4-6-8 over 1-3-5-7-9. Its unit
		/// at 3 takes the AI's HQ at 9 with its third reply: a spawn at 5, one at 7, the attack.
		/// </summary>
		[Fact]
		public void SmartAIScoresTheOpponentsThirdReplyAfterAnyKindOfSecond()
		{
			GameDefinition definition = TestGame.Strip(5);
			definition.Players[0].Units[0].LocationId = 3;
			definition.Players[0].PlayerEnergy = 10;
			var game = TestGame.Create(definition);
			var opponent = new DummyAIController();
			game.PlayersManager.Players[0].SetupController(opponent);
			game.PlayersManager.Players[1].SetupController(new DummyAIController());
			game.StartGame();
			game.CommandsManager.ExecuteAll();

			var ai = new SmartAIPlayerController(Singleton<AIStateNotyfication>.GetInstance());
			MethodInfo worstReply = typeof(SmartAIPlayerController).GetMethod("CalculateValueForAIOpponent", BindingFlags.NonPublic | BindingFlags.Instance);
			Assert.Equal((float)GameEvaluationFunction.LOSE_VALUE, worstReply.Invoke(ai, new object[] { game, 1, 0, opponent.Choices, 0 }));
			// Each of the three reply levels gave its borrowed game copy back to the pool.
			object pool = typeof(SmartAIPlayerController).GetField("m_GameInstancePool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ai);
			Assert.Equal(3, ((List<Game>)pool.GetType().GetField("m_Pool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pool)).Count);
		}
	}
}
