/*
 * Connects a Game to its scene objects. SetupView is called with the game and first initialises
 * every location view. It then attaches spawned unit, HQ and crystal pawns to the views of their
 * model locations and starts the energy generation view. Last, it binds handlers for destroyed
 * units and game end and opens the game HUD. The world generator is taken in Awake from the same
 * GameObject and is shared through WorldGenerator.
 */
using System.Collections.Generic;
using Zalronex.Core;
using Zalronex.Core.UI;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.Core.Commands;
using UnityEngine;

namespace Zalronex.HexTactics.View
{
	public class GameView : Singleton<GameView>
	{
		[SerializeField] private EnergyGenerationView m_EnergyGenerationView;

		private BaseWorldGenerator m_WorldGenerator;
		private Game m_Game;
		public bool ShowGameResultsPanel = true;

		private EventBinder m_EventBinder = new EventBinder();

		protected override void Awake()
		{
			base.Awake();
			// The BaseWorldGenerator must sit on this same GameObject. EnergyGenerationView reads
			// it from here through WorldGenerator.
			m_WorldGenerator = GetComponent<BaseWorldGenerator>();
		}

		public void SetupView(Game game)
		{
			m_Game = game;

			SetupLocations(game);
			SetupPlayers(game);
			SetupCrystals(game);

			m_EventBinder.Bind<Unit>(game.Events.OnUnitDestroyed, HandleUnitDestroyed);
			m_EventBinder.Bind<GameResults>(game.Events.OnGameEnded, HandleGameEnded);
			
			// The HUD is bound to the game only in the callback, once the panel has been shown.
			HTUIManager.GetHTInstance().ShowPanel(EPanelId.GameHUD, GameHudLoaded);
		}

		private void HandleGameEnded(GameResults gameResults)
		{
			if (ShowGameResultsPanel)
			{
				// The leave request is bound through m_EventBinder, so OnDestroy drops it together
				// with the game event handlers.
				HTUIManager.GetHTInstance().ShowPanel(EPanelId.GameResultsPanel, panel =>
				{
					GameResultsPanel gamePanel = panel as GameResultsPanel;
					gamePanel.Setup(gameResults);
					m_EventBinder.Bind(gamePanel.OnLeaveRequested, LeaveGame);
				});
			}
		}

		private void LeaveGame()
		{
			Singleton<GlobalGameController>.GetInstance().BackToMenuFromGame();
		}
		
		private void GameHudLoaded(UIPanel panel)
		{
			GameHUD gamePanel = panel as GameHUD;
			gamePanel.InitView(m_Game);
		}

		/// <summary>
		/// Each crystal view is attached to its location's view. The energy generation view is then
		/// initialised, and it reads the world generator already set in Awake.
		/// </summary>
		private void SetupCrystals(Game game)
		{
			for (int i = 0; i < game.GameWorld.Crystals.Count; ++i)
			{
				Crystal crystal = game.GameWorld.Crystals[i];
				CrystalView crystalView = Singleton<PawnsFactory>.GetInstance().GetSpawnedCrystal(crystal);
				LocationView location = m_WorldGenerator.FindLocation(crystal.Location.LocationId);
				location.AttachPawn(crystalView.Pawn);
			}

			m_EnergyGenerationView.InitView(game);
		}
		
		private void SetupPlayers(Game game)
		{
			for (int i = 0; i < game.PlayersManager.Players.Count; ++i)
			{
				SetupPlayerView(game, game.PlayersManager.Players[i]);
			}
		}

		/// <summary>
		/// Attaches each unit's view and then the HQ's view to the location views matching their
		/// model locations.
		/// </summary>
		private void SetupPlayerView(Game game, Player player)
		{
			for (int i = 0; i < player.Units.Count; ++i)
			{
				UnitView unitView = Singleton<PawnsFactory>.GetInstance().GetSpawnedUnit(player.Units[i]);
				LocationView location = m_WorldGenerator.FindLocation(player.Units[i].Location.LocationId);
				location.AttachPawn(unitView.Pawn);
			}

			HQView hqView = Singleton<PawnsFactory>.GetInstance().GetSpawnedHQ(player.HQ);
			LocationView loc = m_WorldGenerator.FindLocation(player.HQ.Location.LocationId);
			loc.AttachPawn(hqView.Pawn);
		}

		private void HandleUnitDestroyed(Unit unit)
		{
			Singleton<PawnsFactory>.GetInstance().DestroySpawnedUnit(unit);
		}

		/// <summary>
		/// Null entries in the location list are skipped. Every other location needs a matching
		/// view, whose InitView gets the location and the game.
		/// </summary>
		private void SetupLocations(Game game)
		{
			List<Location> locations = game.GameWorld.Locations;
			for (int i = 0; i < locations.Count; ++i)
			{
				Location location = locations[i];
				if (location == null)
				{
					continue;
				}

				LocationView view = m_WorldGenerator.FindLocation(location.LocationId);
				view.InitView(location, game);
			}
		}
		
		protected override void OnDestroy()
		{
			m_EventBinder.UnBindAll();
		}

		public BaseWorldGenerator WorldGenerator
		{
			get { return m_WorldGenerator; }
		}
	}
}
