using System.Collections.Generic;
using HexTactics.Host;
using UnityEngine;
using Xunit;
using Zalronex.HexTactics.View;

namespace HexTactics.Tests
{
	/// <summary>
	/// The host started as `dotnet run --project host` starts it, fed typed commands.
	/// </summary>
	[Collection("Engine")]
	public class MenuTests : HostSession
	{
		/// <summary>Runs the commands through the host; returns what each command printed.</summary>
		List<string> Run(params string[] commands)
		{
			var printed = new List<string>();
			Play(Script());
			IEnumerable<string> Script()
			{
				Screen();
				foreach (var c in commands)
				{
					yield return c;
					printed.Add(Screen());
				}
			}
			return printed;
		}

		[Fact]
		public void MainMenuLeadsToTheCampaignPanel()
		{
			var o = Run("show", "click SinglePlayer", "show", "click Easy", "show");
			Assert.StartsWith("== MainMenu", o[0]);
			Assert.Contains("[SinglePlayer] SINGLE PLAYER", o[0]);
			Assert.Equal("", o[1]);
			Assert.Contains("== SinglePlayerMenu", o[2]);
			Assert.DoesNotContain("== MainMenu", o[2]);
			Assert.Contains("[Easy] EASY", o[2]);
			Assert.Contains("== CampaignPanel", o[4]);
			Assert.Contains("SINGLE PLAYER - EASY", o[4]);
			Assert.Contains("[Play] LEVEL 1 Red", o[4]);
			Assert.Contains("LOCKED", o[4]);
		}

		[Fact]
		public void RulesPagesRuleBookTutorialPagesAndCreditsComeBackToTheirMenus()
		{
			var o = Run("click Rules", "show", "click Next", "axis AxisHorizontal_p0 1", "axis AxisHorizontal_p0 0", "show",
				"click RuleBook", "show", "click Back", "click TutorialPages", "axis AxisHorizontal_p0 1", "axis AxisHorizontal_p0 0",
				"show", "press Cancel_p0", "show", "click Back", "show", "click Credits", "press Cancel_p0", "show",
				"press Submit", "press Submit", "show");
			Assert.Contains("== RulesMenu\n  THE GOAL\n", o[1]);
			Assert.DoesNotContain("[Previous]", o[1]);
			Assert.Contains("  ENERGY\n", o[5]);
			Assert.Contains("[Previous]", o[5]);
			Assert.Contains("== RuleBookPanel\n  RULE BOOK\n", o[7]);
			Assert.Contains("WINNING: attack the enemy HQ", o[7]);
			Assert.Contains("== TutorialPanel\n  SPAWN\n  2/8\n", o[12]);
			Assert.Contains("== RulesMenu\n  ENERGY\n", o[14]);
			Assert.Contains("== MainMenu", o[16]);
			Assert.DoesNotContain("RulesMenu", o[16]);
			Assert.Contains("> [Credits] CREDITS", o[19]);
			Assert.Contains("> [Credits] CREDITS", o[22]); // Submit opened the credits again, BACK closed them
		}

		/// <summary>
		/// A world scene opened on its own, as the editor opens it (no menu set the game's settings), and what a
		/// scene file may hold besides: an object shown per platform, a hex board of radius 5.
		/// </summary>
		[Fact]
		public void AWorldSceneOpenedOnItsOwnStartsAndBuildsWhatItsFileHolds()
		{
			GameObject readout = null;
			List<LocationView> hex = null;
			Play(Script());
			IEnumerable<string> Script()
			{
				GameRunner.s_Settings = null;
				Zalronex.Core.Singleton<Zalronex.Core.SceneManager>.GetInstance().LoadScene(GameConsts.HexWorldScene);
				yield return "wait 2";
				// An object shown on the PC but not on Android.
				readout = SceneKit.Obj("Readout");
				SceneKit.Set(readout.AddComponent(GlobalScene.Internal("PlatformVisibilitySwitcher")), "m_Android", false);
				// The hex generator at radius 5, with the scene's location prefab.
				var gen = SceneKit.Add<HexGridGenerator>(SceneKit.Obj("Hex5"));
				var prefab = typeof(BaseWorldGenerator).GetField("m_LocationPrefab", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				SceneKit.Set(gen, "m_LocationPrefab", prefab.GetValue(GameRunner.GetInstance().World));
				SceneKit.Set(gen, "m_Locations", hex = new List<LocationView>());
				SceneKit.Set(gen, "m_LocationsRoot", SceneKit.Obj("Locations", gen.transform).transform);
				SceneKit.Set(gen, "m_Size", 5);
				gen.GenerateGrid();
				yield return "wait 1";
			}
			Assert.Equal(0, GameRunner.GetInstance().Game.TurnsManager.m_ActivePlayer); // the game started, red to move
			Assert.True(readout.activeSelf);
			Assert.Equal(91, hex.Count);
			// Tiles stand 1.1 apart; each links only the tiles beside it.
			Assert.All(hex, l => Assert.All(l.Neighbours, n => Assert.True((n.transform.position - l.transform.position).magnitude < 1.2f)));
		}
	}
}
