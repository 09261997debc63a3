/*
 * Plays whole games through the host: each test hands a command script to Play, the script reads
 * the board between commands, and the asserts run after Play returns on values the script
 * captured. A bare Screen() call before "show" discards what earlier commands printed, so the next
 * Screen() returns only the listing. PlayToTheEnd and Pick stand in for a human side: while the
 * human's controller is inactive the loop waits, otherwise Pick's choice is typed as tap, click,
 * tap, and a turn with no fitting choice is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

namespace HexTactics.Tests
{
	/// <summary>
	/// Games played from the menus through the host, as a player types the commands; the scripts look at
	/// the board between commands, as the player looks at the screen.
	/// </summary>
	[Collection("Engine")]
	public class PlayTests : HostSession
	{
		/// <summary>
		/// Looked up on every access, so after a restart or a next level it names the game then
		/// running, not the one the test began with.
		/// </summary>
		static Game Game { get { return GameRunner.GetInstance().Game; } }

		/// <summary>Waits out the other side's turns and plays the human's until the game has a result.</summary>
		static IEnumerable<string> PlayToTheEnd()
		{
			// The result is checked each time the iterator resumes, after the host ran the last
			// command; the 300 cap lets Play return even if the game never ends.
			for (int i = 0; i < 300 && Game.GameResults == null; i++)
			{
				var human = GameRunner.GetInstance().GetActivePlayerUnityController();
				// A null or inactive controller means no human can act now, so a second of game
				// time passes before looking again.
				if (human == null || !human.IsActive())
				{
					yield return "wait 1";
					continue;
				}
				// Choices are read afresh each pass, after the previous action was carried out.
				var choice = Pick(human.PlayerController.Player, human.Choices);
				if (choice == null)
				{
					// Holding Pass for one second ends the human's turn when the plan finds
					// nothing to do.
					yield return "hold Pass_p0 1";
					continue;
				}
				// Pick returns the acting unit's location id, not its pawn, because the host
				// selects by tapping locations.
				yield return "tap " + choice.Value.Unit;
				yield return "click " + choice.Value.Action;
				yield return "tap " + choice.Value.Target;
			}
		}

		/// <summary>
		/// The human's plain plan: take the enemy HQ, else strike or stop a unit next to the own HQ, else kill
		/// what it can, else spawn closest to the enemy HQ (no further than the unit stands).
		/// </summary>
		static (int Unit, EPlayerAction Action, int Target)? Pick(Player me, List<TurnChoice> choices)
		{
			Game game = me.Game;
			Player enemy = game.PlayersManager.GetOtherPlayer(me.PlayerId);
			// Distance in scene positions between the view of a location id and the enemy HQ's
			// location, used only to rank spawn targets.
			Func<int, float> toEnemy = id => (GameRunner.GetInstance().World.FindLocation(id).transform.position - GameRunner.GetInstance().World.FindLocation(enemy.HQ.Location.LocationId).transform.position).magnitude;
			Func<TurnChoice, Unit> src = c => game.GameWorld.GetPawn<Unit>(c.SourceUnit);
			Func<TurnChoice, BasePawn> dst = c => game.GameWorld.PawnsInLocations[c.Target];
			Func<TurnChoice, bool> foe = c => dst(c) is Unit u && u.Owner != me;
			// An enemy unit standing on a location adjacent to this player's own HQ.
			Func<TurnChoice, bool> atHome = c => foe(c) && ((Unit)dst(c)).Location.Neighbours.Contains(me.HQ.Location);
			// The ?? chain sets the priority; within a rule the first matching choice wins. The
			// kill rule holds when the attacker's level reaches the target's health, e.g. a level
			// 2 unit against a health 2 unit. Spawns must land no farther from the enemy HQ than
			// the spawning unit, nearest first; OrderBy is stable, so ties keep the choices'
			// order.
			var best = choices.FirstOrDefault(c => c.Action == EPlayerAction.Attack && dst(c) is PlayerHQ)
				?? choices.FirstOrDefault(c => c.Action == EPlayerAction.Attack && atHome(c))
				?? choices.FirstOrDefault(c => c.Action == EPlayerAction.Disable && atHome(c))
				?? choices.FirstOrDefault(c => c.Action == EPlayerAction.Attack && foe(c) && src(c).Level >= ((Unit)dst(c)).Health)
				?? choices.Where(c => c.Action == EPlayerAction.Spawn && toEnemy(c.Target) <= toEnemy(src(c).Location.LocationId))
					.OrderBy(c => toEnemy(c.Target)).FirstOrDefault();
			return best == null ? ((int, EPlayerAction, int)?)null : (src(best).Location.LocationId, best.Action, best.Target);
		}

		[Fact]
		public void CampaignWinUnlocksTheNextLevelAndNextLevelStartsIt()
		{
			string results = null, next = null;
			Play(Script());
			IEnumerable<string> Script()
			{
				yield return "click SinglePlayer";
				yield return "click Easy";
				yield return "click Play";
				foreach (var c in PlayToTheEnd())
				{
					yield return c;
				}
				// The wait gives the results panel time to come up before the screen is read.
				yield return "wait 4";
				Screen();
				yield return "show";
				results = Screen();
				yield return "click NextLevel";
				yield return "wait 2";
				yield return "show";
				next = Screen();
			}

			Assert.Contains("== GameResultsPanel\n  RED\n  WINS AGAINST\n  BLUE\n", results);
			Assert.Contains("[NextLevel] NEXT LEVEL", results);
			// Winning the first level stores "1", the same index that NEXT LEVEL then loads as
			// GridCampaign_2.
			Assert.Equal("1", PlayerPrefs.GetString("LastUnlockedLevel"));
			Assert.Contains("board (GridCampaign_2)", next);
			Assert.Equal(1, Singleton<GlobalGameController>.GetInstance().m_CampaignLevelIndex);
		}

		[Fact]
		public void TwoBotsPlayEachOtherToAResult()
		{
			string results = null;
			Play(Script());
			IEnumerable<string> Script()
			{
				yield return "click SinglePlayer";
				yield return "click Debug";
				yield return "click Play";
				// Debug starts a game with no human side, so the steps below only wait.
				yield return "wait 1";
				// No human side to deselect for: the shown CANCEL button does nothing.
				yield return "click Deselect";
				// The bots think on their own threads, in real time.
				for (var clock = System.Diagnostics.Stopwatch.StartNew(); clock.Elapsed.TotalMinutes < 3 && Game.GameResults == null;)
				{
					// Waits in one-second steps until a result or three minutes of real time,
					// since the bots run on their own threads.
					yield return "wait 1";
				}
				yield return "wait 4";
				Screen();
				yield return "show";
				results = Screen();
			}

			Player winner = Game.GameResults.WinningPlayer;
			// The winner ends with a unit beside the loser's HQ, where the winning attack came
			// from.
			Assert.Contains(winner.Units, u => u.Location.Neighbours.Contains(Game.PlayersManager.GetOtherPlayer(winner.PlayerId).HQ.Location));
			Assert.Contains("== GameResultsPanel\n  " + (winner.PlayerId == 0 ? "RED" : "BLUE") + "\n  WINS AGAINST\n", results);
			// The panel's numbers must match the GameStats counters for rounds and the winner's
			// actions.
			Assert.Contains("ROUNDS\n  " + GameStats.GetInstance().m_Turns + "\n", results);
			Assert.Contains("ACTIONS\n  " + GameStats.GetInstance().m_Actions[winner.PlayerId] + "\n", results);
		}

		[Fact]
		public void VersusHandsTheTurnOverBetweenThePads()
		{
			var seen = new List<string>();
			bool sparkling = true;
			Play(Script());
			IEnumerable<string> Script()
			{
				yield return "click Multiplayer";
				yield return "click Play";
				yield return "wait 2";
				// A location highlighted in red's turn and unhighlighted in blue's stops its red sparkles.
				var spot = GameRunner.GetInstance().World.FindLocation(304);
				// Highlighted during red's turn; it is unhighlighted below only after the turn has
				// passed to blue.
				spot.SetHighlighted(true);
				// Traced: pad 1's Accept in red's turn selects nothing, pad 0's Accept selects the
				// unit at 102, Cancel drops it, the first Pass hold hands over to blue, the second
				// hold by pad 0 changes nothing in blue's turn, and pad 1's Accept selects blue's
				// unit at 502.
				foreach (var c in new[] { "press Accept_p1", "press Accept_p0", "press Cancel_p0", "hold Pass_p0 1", "hold Pass_p0 1", "press Accept_p1" })
				{
					yield return c;
					Screen();
					yield return "show";
					seen.Add(Screen());
				}
				spot.SetHighlighted(false);
				sparkling = spot.transform.Find("SelectionRed").GetComponent<ParticleSystem>().isPlaying;
			}

			Assert.Contains("hud: RED TURN (player 1)", seen[0]);
			Assert.DoesNotContain("unit at", seen[0]);
			Assert.Contains("unit at 102 selected", seen[1]);
			Assert.DoesNotContain("unit at", seen[2]);
			Assert.Contains("hud: BLUE TURN (player 2)", seen[3]);
			Assert.Contains("hud: BLUE TURN (player 2)", seen[4]);
			Assert.Contains("unit at 502 selected", seen[5]);
			Assert.False(sparkling);
		}

		[Fact]
		public void RestartReloadsTheSameWorldAfresh()
		{
			string before = null, after = null;
			bool moved = false;
			BasePawn emptied = null;
			Play(Script());
			IEnumerable<string> Script()
			{
				yield return "click SinglePlayer";
				yield return "click Easy";
				yield return "click Play";
				yield return "wait 2";
				yield return "tap 101";
				yield return "click Spawn";
				// With the offered locations cleared, the stick moves the cursor freely again.
				var selector = GameRunner.GetInstance().GetActivePlayerUnityController().LocationSelector;
				var cursor = selector.m_CurrentSelection;
				selector.ClearAvailables();
				yield return "axis AxisHorizontal_p0 1";
				yield return "axis AxisHorizontal_p0 0";
				// The cursor counts as moved only if the axis commands changed the selection after
				// the offered locations were cleared.
				moved = selector.m_CurrentSelection != cursor;
				// Completes the Spawn started from 101, placing a unit at 102.
				yield return "tap 102";
				// The new unit attacks the first one, which is destroyed.
				yield return "tap 102";
				yield return "click Attack";
				yield return "tap 101";
				// Read straight after the attack, before the pause screen opens.
				emptied = GameRunner.GetInstance().World.FindLocation(101).PawnInside;
				// Exit opens the leave confirmation while the board is still listed, which is what
				// "before" captures.
				yield return "press Exit_p0";
				Screen();
				yield return "show";
				before = Screen();
				yield return "click RestartGame";
				yield return "wait 2";
				yield return "show";
				after = Screen();
			}

			Assert.Contains("== LeaveGameConfirm", before);
			Assert.True(moved);
			Assert.Null(emptied);
			Assert.Contains("102: player 1's unit", before);
			Assert.DoesNotContain("101: player 1's unit", before);
			Assert.Contains("board (GridCampaign_1)", after);
			Assert.DoesNotContain("LeaveGameConfirm", after);
			Assert.DoesNotContain("102: player 1's unit", after);
			// After the restart the red player is back to its starting energy, with no unit at
			// 102.
			Assert.Contains("player 1 PLAYER: energy 3 (+2 next turn)", after);
		}

		[Fact]
		public void LeaveAsksFirstThenReturnsToTheCampaignScreen()
		{
			var seen = new List<string>();
			Play(Script());
			IEnumerable<string> Script()
			{
				yield return "click SinglePlayer";
				yield return "click Easy";
				yield return "click Play";
				yield return "wait 2";
				// Traced: Exit opens the confirmation with Resume focused, Resume closes it,
				// Accept selects the unit at 101, Exit reopens it, and LeaveGame goes to the
				// campaign screen with no board.
				foreach (var c in new[] { "press Exit_p0", "click Resume", "press Accept_p0", "press Exit_p0", "click LeaveGame" })
				{
					yield return c;
					Screen();
					yield return "show";
					seen.Add(Screen());
				}
			}

			Assert.Contains("== LeaveGameConfirm\n  LEAVE THE GAME?\n> [Resume] RESUME\n", seen[0]);
			Assert.DoesNotContain("LeaveGameConfirm", seen[1]);
			Assert.Contains("unit at 101 selected", seen[2]);
			Assert.Contains("== LeaveGameConfirm", seen[3]);
			Assert.StartsWith("== CampaignPanel", seen[4]);
			Assert.DoesNotContain("board", seen[4]);
		}

		[Fact]
		public void AUnitKilledNextToAnHQWithoutSideFacesLeavesTheBoardPlayable()
		{
			string after = null;
			Play(Script());
			IEnumerable<string> Script()
			{
				// Red spawns its way to BLUE's unit beside BLUE's HQ, while BLUE passes.
				foreach (var c in new[] { "click Multiplayer", "click Play", "wait 2", "tap 102", "click Spawn", "tap 202", "tap 202", "click Spawn", "tap 302",
					"click Pass", "wait 2", "click Pass", "wait 2", "click Pass", "wait 2", "click Pass", "wait 2", "tap 302", "click Spawn", "tap 402",
					"click Pass", "wait 2", "click Pass", "wait 2" })
				{
					// The scripted moves leave red units in a line from 102 to 402 and blue's unit
					// at 502, beside blue's HQ at 602.
					yield return c;
				}
				// The HQ tile made without side faces: no face points at any neighbour.
				HexTactics.Host.SceneKit.Set(GameRunner.GetInstance().World.FindLocation(602).Appereance, "m_Faces", new LocationAppereanceFace[0]);
				// The attack from 402 kills blue's unit at 502; the asserts check that 502 is
				// listed empty and red is still asked for a move.
				yield return "tap 402";
				yield return "click Attack";
				yield return "tap 502";
				Screen();
				yield return "show";
				after = Screen();
			}

			Assert.Contains(" 2:HQ1      102:1L1     202:1L1     302:1L1     402:1L1z    >502        602:HQ2\n", after);
			Assert.Contains("hud: RED TURN (player 1), waiting for your move", after);
		}
	}
}
