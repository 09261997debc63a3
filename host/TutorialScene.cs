using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

namespace HexTactics.Host
{
	/// <summary>
	/// "GridWorld_Tutorial_mobile": a small grid world whose GameRunner holds the tutorial's events and their
	/// steps as the scene file linked them; the tutorial's overlays in the HUD; and the tutorial part of `show`.
	/// Sprites are blank placeholders named after what their picture tells the player.
	/// </summary>
	public static class TutorialScene
	{
		static Image s_Middle, s_Bottom, s_Fade;

		public static void Register()
		{
			EngineHost.RegisterScene("GridWorld_Tutorial_mobile", Build);
		}

		/// <summary>
		/// A 5 x 3 grid (ids x * 100 + y, corners linked): red HQ at 1 with its unit at 101, blue HQ at 401
		/// with its unit at 301, crystals at 200 and 202, so 201 lies between both crystals.
		/// </summary>
		static void Build()
		{
			var world = WorldScenes.BuildWorld<GridWorldGenerator>(8, new[] { 1, 401 }, new[] { 101, 301 }, new[] { 200, 202 }, gen =>
			{
				SceneKit.Set(gen, "m_XSize", 5);
				SceneKit.Set(gen, "m_YSize", 3);
				gen.GenerateGrid();
			});
			// The events find the locations through the world generator above them, so the runner is under it.
			var runner = Object.FindObjectOfType<GameRunner>();
			runner.transform.SetParent(world.transform);
			runner.tutorialWrongAudioClip = new AudioClip { name = "TutorialWrongMove" };
			SceneKit.Add<AudioSource>(runner.gameObject).clip = runner.tutorialWrongAudioClip;

			var begin = Event<GameEventTutorialBegin>(runner);
			var turns = new GameEvent[] { Event<GameEventTutorialTurn1>(runner), Event<GameEventTutorialTurn2>(runner),
				Event<GameEventTutorialTurn3>(runner), Event<GameEventTutorialTurn4>(runner), Event<GameEventTutorialTurn5>(runner) };
			var ai = Event<GameEventTutorialAIMoves>(runner).transform;
			runner.firstGameEvent = begin;
			begin.nextAction = (GameEventTutorialTurn1)turns[0];
			begin.ShowBanerDuration = 5f;
			new Chain(begin).Add<StepShowInfoModal>("HEX TACTICS - TUTORIAL", true);

			// Turn 1: the unit, the commands, the figures, the energy, a spawn between the crystals, the pass.
			var c = new Chain(turns[0]);
			c.Add<StepWelcome>("WELCOME, COMMANDER", true).ShowInfoDuration = 4f;
			c.Add<StepSelectPawn>("SELECT YOUR UNIT");
			c.Add<StepHighlightCommands>("THESE ARE YOUR COMMANDS", false, 2f);
			c.Add<StepHighlightPlayersStats>("YOUR ENERGY AND YOUR OPPONENT'S", false, 2f, "REDStats", "BLUEStats");
			c.Add<StepHighlightEnergy>("UNITS NEXT TO CRYSTALS AND THE HQ COLLECT ENERGY", false, 2f).CrystalsLocationID = new[] { 200, 202 };
			c.Add<StepSelectSpawn>("CHOOSE SPAWN", false, -1f, "RadialMenu/Spawn/Icon");
			c.Add<StepSpawnPawn>("SPAWN A UNIT BETWEEN THE CRYSTALS");
			c.Add<StepSpawnSuccess>("WELL DONE: THE NEW UNIT COLLECTS ENERGY");
			c.Add<StepPressNextTurn>("HOLD PASS TO END YOUR TURN", false, -1f, "TurnStateView/Pass/Label");
			c.AI<StepAISpawn>(ai, 301, 302);
			c.Pass(ai, turns[1]);

			// Turn 2: the goal, then a level-up of the unit between the crystals.
			c = new Chain(turns[1]);
			c.Add<StepGameGoalShowInfo>("TAKE THE ENEMY HQ TO WIN", true, 2f).OpponentsCrystalLocationID = 401;
			c.Add<StepFocusOnLocation>(null).LocationID = 101;
			c.Add<StepHighlightLevelUp>("LEVEL UP MAKES A UNIT STRONGER", false, 2f).ActionToHighlight = EPlayerAction.LevelUp;
			c.Add<StepSelectAction>("CHOOSE LEVEL UP", false, -1f, "RadialMenu/LevelUp/Icon").ActionToSelect = EPlayerAction.LevelUp;
			c.Add<StepAction>("LEVEL UP YOUR UNIT BETWEEN THE CRYSTALS").ActionLocationID = 201;
			c.Add<StepActionSuccess>("A LEVEL 2 UNIT COLLECTS TWICE THE ENERGY");
			c.Add<StepPressNextTurn>("HOLD PASS TO END YOUR TURN", false, -1f, "TurnStateView/Pass/Label");
			c.AI<StepAIAttack>(ai, 302, 201);
			c.AI<StepAILevelUp>(ai, 301, 301);
			c.Pass(ai, turns[2]);

			// Turn 3: an attack that destroys the weaker enemy unit.
			c = new Chain(turns[2]);
			c.Add<StepHighlightAttack>("AN ATTACK TAKES AS MANY LEVELS AS THE ATTACKER HAS", false, 2f).ActionToHighlight = EPlayerAction.Attack;
			c.Add<StepSelectPawn>("SELECT YOUR UNIT BETWEEN THE CRYSTALS").LocationIDPawn = 201;
			c.Add<StepSelectAction>("CHOOSE ATTACK", false, -1f, "RadialMenu/Attack/Icon").ActionToSelect = EPlayerAction.Attack;
			c.Add<StepAction>("ATTACK THE LEVEL 1 ENEMY UNIT").ActionLocationID = 302;
			c.Add<StepActionSuccess>("DESTROYED!");
			c.Add<StepPressNextTurn>("HOLD PASS TO END YOUR TURN", false, -1f, "TurnStateView/Pass/Label");
			c.AI<StepAIAction>(ai, 301, 302).ActionToProceed = EPlayerAction.Spawn;
			c.Pass(ai, turns[3]);

			// Turn 4: the level 2 enemy unit is too strong to attack, so it is disabled.
			c = new Chain(turns[3]);
			c.Add<StepHighlightDisable>("DISABLE STOPS A UNIT FOR ONE TURN", false, 2f).ActionToHighlight = EPlayerAction.Disable;
			c.Add<StepSelectPawn>("SELECT YOUR UNIT BETWEEN THE CRYSTALS").LocationIDPawn = 201;
			c.Add<StepSelectAction>("CHOOSE DISABLE", false, -1f, "RadialMenu/Disable/Icon").ActionToSelect = EPlayerAction.Disable;
			c.Add<StepAction>("DISABLE THE LEVEL 2 ENEMY UNIT").ActionLocationID = 301;
			c.Add<StepActionSuccess>("IT CANNOT ACT OR COLLECT ENERGY THIS TURN");
			c.Add<StepPressNextTurn>("HOLD PASS TO END YOUR TURN", false, -1f, "TurnStateView/Pass/Label");
			c.AI<StepAIAction>(ai, 302, 201).ActionToProceed = EPlayerAction.Disable;
			c.Pass(ai, turns[4]);

			// Turn 5: the enemy's disable, then the end.
			c = new Chain(turns[4]);
			c.Add<StepStartAnalyzeCommands>("THE ENEMY DISABLED YOUR UNIT: IT IS BACK AFTER YOUR PASS").LocationToHighlightID = 201;
			c.Add<StepFinalInfo>("YOU ARE READY TO PLAY!", true).ShowAMenuButton = 5f;
		}

		static T Event<T>(GameRunner runner) where T : GameEvent
		{
			return SceneKit.Add<T>(SceneKit.Obj(typeof(T).Name, runner.transform));
		}

		/// <summary>Steps added in turn, each linked to the one before it (nextStep / prevStep).</summary>
		class Chain
		{
			readonly GameEvent m_Event;
			GameEventTutorialStep m_Last;

			public Chain(GameEvent gameEvent)
			{
				m_Event = gameEvent;
			}

			/// <summary>A step with its picture (middle or bottom), the delay of its OK button and the HUD objects it lights.</summary>
			public T Add<T>(string picture, bool middle = false, float ok = -1f, params string[] highlight) where T : GameEventTutorialStep
			{
				return Add<T>(m_Event.transform, picture, middle, ok, highlight);
			}

			T Add<T>(Transform parent, string picture, bool middle, float ok, string[] highlight) where T : GameEventTutorialStep
			{
				var step = SceneKit.Add<T>(SceneKit.Obj(typeof(T).Name, parent));
				var sprite = picture == null ? null : new Sprite { name = picture };
				step.centerInfoSprite = middle ? sprite : null;
				step.bottomInfoSprite = middle ? null : sprite;
				step.ShowAOkButton = ok;
				step.m_HighlightUIObjectsNames = highlight;
				if (m_Last == null)
				{
					m_Event.firstStep = step;
				}
				else
				{
					m_Last.nextStep = step;
					step.prevStep = m_Last;
				}
				m_Last = step;
				return step;
			}

			/// <summary>A scripted move of the tutorial AI, kept under the AI moves event.</summary>
			public T AI<T>(Transform moves, int from, int to) where T : GameEventTutorialStep
			{
				var step = Add<T>(moves, null, false, -1f, new string[0]);
				SceneKit.Set(step, "LocationID", from);
				SceneKit.Set(step, "TargetID", to);
				return step;
			}

			public void Pass(Transform moves, GameEvent next)
			{
				Add<StepAIPass>(moves, null, false, -1f, new string[0]).nextEvent = next;
			}
		}

		/// <summary>The HUD's tutorial overlays; each tutorial event shows and hides them.</summary>
		public static void BuildHud(GameHUD hud)
		{
			Overlay<TutorialText, Text>(hud);
			s_Middle = Overlay<TutorialInfoMiddle, Image>(hud);
			s_Bottom = Overlay<TutorialInfoBottom, Image>(hud);
			Overlay<TutorialInfoMiddleMenuButton, Image>(hud, "A: BACK TO THE MENU");
			Overlay<TutorialInfoBottomOkButton, Image>(hud, "A: OK");
			s_Fade = Overlay<TutorialInfoFade, Image>(hud);
			s_Fade.color = Color.black;
		}

		/// <summary>A hidden graphic under the HUD with its overlay component, which the HUD's field of that name holds.</summary>
		static G Overlay<T, G>(GameHUD hud, string label = null) where T : Component where G : Graphic
		{
			var graphic = SceneKit.Add<G>(SceneKit.Obj(typeof(T).Name, hud.transform));
			if (label != null)
			{
				GlobalScene.Txt(graphic.transform, "Label", label);
			}
			graphic.gameObject.SetActive(false);
			SceneKit.Set(hud, "m_" + typeof(T).Name, SceneKit.Add<T>(graphic.gameObject));
			return graphic;
		}

		/// <summary>
		/// What the tutorial puts on the screen besides its texts: the current event and step, the pictures, the
		/// HUD objects and commands it lights, the locations it marks, the fade and the wrong-move sound.
		/// </summary>
		public static void Show(TextWriter w)
		{
			GameRunner runner = GameRunner.GetInstance();
			if (runner == null || runner.currentGameEvent == null)
			{
				return;
			}
			GameEventTutorialStep step = runner.currentGameEvent.currentStep;
			w.WriteLine("tutorial: " + runner.currentGameEvent.name + (step != null ? " / " + step.name : ""));
			foreach (var image in new[] { s_Middle, s_Bottom })
			{
				if (image.gameObject.activeSelf && image.sprite != null)
				{
					w.WriteLine("  picture (" + image.name + "): " + image.sprite.name);
				}
			}
			var lit = step == null ? new string[0] : step.m_HighlightUIObjectsNames.Where(n => s_Middle.transform.parent.Find(n)?.GetComponent<Graphic>() != null);
			if (lit.Any())
			{
				w.WriteLine("  lit on the HUD: " + string.Join(", ", lit));
			}
			var commands = PlayerActivationView.GetInstance().tutorialIndicators;
			if (commands.Count > 0)
			{
				w.WriteLine("  commands marked: " + string.Join(", ", commands));
			}
			var marked = runner.World.GetComponentsInChildren<LocationView>().Where(l => l.HasState(LocationView.ELocationState.TutorialIndicator));
			if (marked.Any())
			{
				w.WriteLine("  locations marked: " + string.Join(", ", marked.Select(l => l.LocationId)));
			}
			if (s_Fade.gameObject.activeSelf)
			{
				w.WriteLine("  screen faded to " + Mathf.RoundToInt(s_Fade.color.a * 100f) + "%");
			}
			if (runner.GetComponent<AudioSource>().isPlaying)
			{
				w.WriteLine("  sound: " + runner.tutorialWrongAudioClip.name);
			}
		}
	}
}
