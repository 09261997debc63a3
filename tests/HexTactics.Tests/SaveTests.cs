/*
 * Checks that a game left from the pause menu comes back unchanged in a new host session. The
 * first Play makes a spawn, passes, waits until the human can act again, records State and leaves;
 * the second Play clicks Continue and records State again. State is the game definition as JSON
 * followed by every action's cost, so equal strings mean the same units, levels, energies, player
 * to move and costs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

namespace HexTactics.Tests
{
	/// <summary>A game left through the pause menu, then continued from the main menu of a restarted host.</summary>
	[Collection("Engine")]
	public class SaveTests : HostSession
	{
		/// <summary>Units, levels, energies, player to move and action costs of the running game.</summary>
		static string State()
		{
			Game game = GameRunner.GetInstance().Game;
			return JsonUtility.ToJson(game.GetGameDefinition()) + string.Join(",", game.PlayerActionsManager.Actions.Select(a => a.Cost));
		}

		static bool HumansTurn()
		{
			var human = GameRunner.GetInstance().GetActivePlayerUnityController();
			return human != null && human.IsActive();
		}

		[Fact]
		public void LeftGameIsContinuedAfterARestartAsItWasLeft()
		{
			string left = null, continued = null;
			Play(LeaveAGame());
			// Holds what the opening "show" printed, before any game was saved, so CONTINUE must
			// be absent from it.
			string first = Screen();
			IEnumerable<string> LeaveAGame()
			{
				yield return "show";
				yield return "click SinglePlayer";
				yield return "click Easy";
				yield return "click Play";
				yield return "wait 2";
				yield return "tap 101";
				yield return "click Spawn";
				yield return "tap 102";
				yield return "hold Pass_p0 1";
				// State is taken only once the other side has moved and the turn is back, so both
				// recorded states belong to the human's turn.
				while (!HumansTurn())
				{
					yield return "wait 1";
				}
				left = State();
				yield return "press Exit_p0";
				yield return "click LeaveGame";
			}
			Play(Continue());
			IEnumerable<string> Continue()
			{
				yield return "show";
				yield return "click Continue";
				yield return "wait 2";
				continued = State();
			}

			Assert.DoesNotContain("[Continue]", first);
			// Screen() here returns what the continued session's "show" printed on its main menu.
			Assert.StartsWith("== MainMenu\n  [Continue] CONTINUE\n", Screen());
			Assert.Contains("\"LocationId\":102", left);
			Assert.Equal(left, continued);
			Assert.True(HumansTurn());
		}
	}
}
