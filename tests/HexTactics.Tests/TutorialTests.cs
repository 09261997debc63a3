using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

namespace HexTactics.Tests
{
	/// <summary>
	/// The tutorial from the main menu's Tutorial button, typed into the host as a player would.
	/// </summary>
	[Collection("Engine")]
	public class TutorialTests : HostSession
	{
		/// <summary>
		/// What the player types at each step (';' between commands) and what `show` then prints ('|' between
		/// lines; '!' for a line it must not print). A wrong choice is refused: the prompt stays and the sound plays.
		/// </summary>
		static readonly (string Keys, string Shows)[] s_Walk =
		{
			("wait 1;click Tutorial", "GameEventTutorialBegin|picture (TutorialInfoMiddle): HEX TACTICS - TUTORIAL"),
			("wait 3", "picture (TutorialInfoMiddle): WELCOME, COMMANDER"),
			("wait 4", "picture (TutorialInfoBottom): SELECT YOUR UNIT|locations marked: 101"),
			("tap 101;wait 2", "THESE ARE YOUR COMMANDS|commands marked: Attack, Disable, LevelUp, Move, Spawn|A: OK"),
			("press Accept_p0;wait 2", "YOUR ENERGY AND YOUR OPPONENT'S|lit on the HUD: REDStats, BLUEStats|A: OK"),
			("press Accept_p0;wait 2", "UNITS NEXT TO CRYSTALS AND THE HQ COLLECT ENERGY|locations marked: 200, 202"),
			("press Accept_p0", "CHOOSE SPAWN|lit on the HUD: RadialMenu/Spawn/Icon"),
			("press Accept_p0", "SPAWN A UNIT BETWEEN THE CRYSTALS|locations marked: 201"),
			("tap 201", "WELL DONE|201: player 1's unit, level 1|player 1 RED: energy 2"),
			("wait 4", "HOLD PASS TO END YOUR TURN"),
			("hold Pass_p0 1;wait 3", "GameEventTutorialTurn2|TAKE THE ENEMY HQ TO WIN|locations marked: 401|302: player 2's unit, level 1"),
			("press Accept_p0;wait 2", "LEVEL UP MAKES A UNIT STRONGER|unit at 101 selected|commands marked: LevelUp|A: OK"),
			("press Accept_p0", "CHOOSE LEVEL UP"),
			("click Attack", "CHOOSE LEVEL UP|sound: TutorialWrongMove"),
			("click LevelUp", "LEVEL UP YOUR UNIT BETWEEN THE CRYSTALS|locations marked: 201"),
			("tap 101", "LEVEL UP YOUR UNIT BETWEEN THE CRYSTALS|sound: TutorialWrongMove|!101: player 1's unit, level 2"),
			("tap 201", "A LEVEL 2 UNIT COLLECTS TWICE THE ENERGY|201: player 1's unit, level 2"),
			("wait 4;hold Pass_p0 1;wait 3", "GameEventTutorialTurn3|AN ATTACK TAKES|201: player 1's unit, level 1|301: player 2's unit, level 2"),
			("press Accept_p0", "SELECT YOUR UNIT BETWEEN THE CRYSTALS"),
			("tap 101", "SELECT YOUR UNIT BETWEEN THE CRYSTALS|sound: TutorialWrongMove|!unit at 101 selected"),
			("tap 201;click Attack", "ATTACK THE LEVEL 1 ENEMY UNIT|locations marked: 302"),
			("tap 301", "ATTACK THE LEVEL 1 ENEMY UNIT|sound: TutorialWrongMove|301: player 2's unit, level 2"),
			("tap 302", "DESTROYED!|!302: player 2's unit"),
			("wait 4;hold Pass_p0 1;wait 3", "GameEventTutorialTurn4|DISABLE STOPS A UNIT|302: player 2's unit, level 1"),
			("press Accept_p0;tap 201;click Disable;tap 301", "IT CANNOT ACT|301: player 2's unit, level 2, health 2, used"),
			("wait 4;hold Pass_p0 1;wait 3", "GameEventTutorialTurn5|THE ENEMY DISABLED YOUR UNIT|201: player 1's unit, level 1, health 1, used|locations marked: 201"),
			("wait 9", "picture (TutorialInfoMiddle): YOU ARE READY TO PLAY!|A: BACK TO THE MENU|screen faded"),
			("press Accept_p0", "== MainMenu|[Tutorial] TUTORIAL|!GameHUD"),
		};

		[Fact]
		public void TutorialLeadsFromItsBannerThroughEveryStepBackToTheMainMenu()
		{
			Play(Walk());
			Assert.Contains("[Tutorial] TUTORIAL", m_Screen.ToString());
		}

		/// <summary>
		/// The turn one event that counts its messages in State (no scene holds it): picking its pawn again once they
		/// have started (State 3 to 7) leaves State alone, so OnSelected does not start them a second time.
		/// </summary>
		[Fact]
		public void TurnOneTestEventStartsItsMessagesOnlyOnTheFirstPickOfItsPawn()
		{
			EngineHost.Reset();
			var turn1 = new GameObject("Turn1").AddComponent<GameEventTutorialTurn1Test>();
			var pawn = new Unit { Location = new Location(101) };
			turn1.State = 0;
			Assert.True(turn1.TrySelected(pawn));
			Assert.Equal(1, turn1.State);
			turn1.State = 5;
			Assert.True(turn1.TrySelected(pawn));
			Assert.Equal(5, turn1.State);
			EngineHost.Reset();
		}

		IEnumerable<string> Walk()
		{
			foreach (var (keys, shows) in s_Walk)
			{
				Screen();
				foreach (var key in keys.Split(';'))
				{
					yield return key;
				}
				yield return "show";
				string shown = Screen();
				foreach (var line in shows.Split('|'))
				{
					if (line.StartsWith("!"))
					{
						Assert.DoesNotContain(line.Substring(1), shown);
					}
					else
					{
						Assert.True(shown.Contains(line), "after `" + keys + "` the screen lacks \"" + line + "\":\n" + shown);
					}
				}
			}
		}
	}
}
