using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zalronex.Core;
using Zalronex.Core.Sfx;
using Zalronex.Core.UI;
using Zalronex.HexTactics.View;
using CoreSceneManager = Zalronex.Core.SceneManager;
using InputManager = Zalronex.HexTactics.View.InputManager;
using Side = Zalronex.HexTactics.View.CampaignLevelInfo.EPlayerSide;

namespace HexTactics.Host
{
	/// <summary>Registers a builder for every scene name the code loads.</summary>
	public static class Scenes
	{
		public static void RegisterAll()
		{
			EngineHost.RegisterScene("GlobalScene", GlobalScene.Build);
			EngineHost.RegisterScene(GameConsts.MainMenuScene, GlobalScene.BuildMainMenu);
			WorldScenes.Register();
			TutorialScene.Register();
		}
	}

	/// <summary>
	/// The always-loaded GlobalScene (managers, event system, sound, every UI panel) and the MainMenu scene,
	/// which is also the first scene: it holds GameInitializer, whose start loads the GlobalScene.
	/// </summary>
	public static class GlobalScene
	{
		/// <summary>
		/// Campaign levels (scene, on-screen name, side): five grid worlds, then three hex worlds. Their scenes
		/// are built by WorldScenes.Register like the other worlds.
		/// </summary>
		public static readonly (string Scene, string Title, Side Side)[] CampaignLevels =
		{
			("GridCampaign_1", "LEVEL 1", Side.RED), ("GridCampaign_2", "LEVEL 2", Side.BLUE),
			("GridCampaign_3", "LEVEL 3", Side.RED), ("GridCampaign_4", "LEVEL 4", Side.BLUE),
			("GridCampaign_5", "LEVEL 5", Side.RED), ("HexCampaign_6", "LEVEL 6", Side.BLUE),
			("HexCampaign_7", "LEVEL 7", Side.RED), ("HexCampaign_8", "LEVEL 8", Side.BLUE),
		};

		/// <summary>The multiplayer worlds (WorldPanelUI labels the first seven GRID, the rest HEX).</summary>
		public static readonly string[] Worlds =
		{
			GameConsts.GridWorldScene, GameConsts.GridWorldScene_4, "GridCampaign_1", "GridCampaign_2", "GridCampaign_3",
			"GridCampaign_4", "GridCampaign_5", GameConsts.HexWorldScene, GameConsts.HexWorldScene_4, "HexCampaign_6",
			"HexCampaign_7", "HexCampaign_8",
		};

		static readonly string[] s_InputIcons =
		{
			"controls_a", "contorls_b", "controls_x", "controls_plus", "controls_minus",
			"controls_strzalka_prawa", "controls_strzalka_dol", "controls_strzalka_gora",
		};

		/// <summary>HTUIManager's panels, in its order (the host's `show` walks them).</summary>
		public static UIPanel[] Panels { get; private set; }

		public static void BuildMainMenu()
		{
			var init = SceneKit.Add<GameInitializer>(SceneKit.Obj("GameInitializer"));
			SceneKit.Set(init, "m_StartingState", EGameState.MainMenu);
		}

		public static void Build()
		{
			SceneKit.Set(SceneKit.Add<CoreSceneManager>(SceneKit.Obj("SceneManager")), "m_GlobalSceneName", "GlobalScene");
			SceneKit.Add<TimerManager>(SceneKit.Obj("TimerManager"));
			var events = SceneKit.Obj("EventSystem");
			SceneKit.Add<EventSystem>(events);
			var module = SceneKit.Add<SwitchEnabledInputModule>(events);
			SceneKit.Set(SceneKit.Add<InputManager>(SceneKit.Obj("InputManager")), "m_InputIcons", Array.ConvertAll(s_InputIcons, Sprite));

			var sound = SceneKit.Obj("SoundManager");
			foreach (var ev in new[] { SoundEvent.UI_BUTTON_SELECTED, SoundEvent.UI_BUTTON_SUBMITED })
			{
				var go = SceneKit.Obj(ev, sound.transform);
				SceneKit.Add<AudioSource>(go).clip = new AudioClip();
				SceneKit.Add<SoundManagerEntry>(go).Event = ev;
			}
			SceneKit.Add<SoundManager>(sound);

			var ui = SceneKit.Obj("UI");
			BuildBlackOut(ui.transform, module);
			BuildMainMenuPanel(ui.transform);
			var single = BuildSinglePlayer(ui.transform);
			BuildCampaign(ui.transform);
			BuildWorldMenu(ui.transform, single);
			BuildRules(ui.transform);
			BuildRuleBook(ui.transform);
			BuildTutorial(ui.transform);
			WorldScenes.BuildGamePanels(ui.transform);
			SceneExtras.DecorateMenuButtons(ui.transform);
			var panels = new List<UIPanel>();
			foreach (Transform c in ui.transform)
			{
				if (c.GetComponent<UIPanel>() != null)
				{
					panels.Add(c.GetComponent<UIPanel>());
				}
			}
			Panels = panels.ToArray();
			SceneKit.Set(SceneKit.Add<HTUIManager>(ui), "m_UIPanels", Panels);

			// Last, as its Awake enters the main menu, which needs the panels awake.
			var controller = SceneKit.Obj("GlobalGameController");
			var gc = SceneKit.Add<GlobalGameController>(controller);
			gc.m_MainAudioSource = SceneKit.Add<AudioSource>(controller);
			gc.passClip = new AudioClip();
			SceneKit.Add<PortablePrefsDeinitializator>(controller);
		}

		static void BuildBlackOut(Transform ui, SwitchEnabledInputModule module)
		{
			var p = Panel<BlackOutPanel>(ui, EPanelId.BlackOutUIPanel);
			var black = SceneKit.Add<Image>(SceneKit.Obj("Black", p.transform));
			black.color = Color.black;
			SceneKit.Set(p, "m_FadeCurve", Linear());
			SceneKit.Set(p, "m_ElementsToFade", new Graphic[] { black });
			SceneKit.Set(p, "m_InputModule", module);
		}

		static void BuildMainMenuPanel(Transform ui)
		{
			var p = Panel<MainMenuUIPanel>(ui, EPanelId.MainMenu);
			var logo = SceneKit.Obj("Logo", p.transform);
			SceneKit.Add<Image>(logo);
			var buttons = SceneKit.Obj("Buttons", p.transform).transform;
			var cont = Btn(buttons, "Continue", "CONTINUE", p.UI_ContinueClick);
			Btn(buttons, "Tutorial", "TUTORIAL", p.UI_Tutorial);
			var first = Btn(buttons, "SinglePlayer", "SINGLE PLAYER", p.UI_Singleplayer);
			Btn(buttons, "Multiplayer", "MULTIPLAYER", p.UI_Multiplayer);
			Btn(buttons, "Rules", "RULES", p.UI_Rules);
			var credits = Btn(buttons, "Credits", "CREDITS", p.UI_Credits);
			var sound = Btn(buttons, "Sound", "SOUND ON", p.UI_ToggleSound);
			Btn(buttons, "Exit", "EXIT", p.UI_Exit);
			var creditsPanel = SceneKit.Obj("CreditsPanel", p.transform);
			Txt(creditsPanel.transform, "Title", "CREDITS");
			Txt(creditsPanel.transform, "Text", "Programming, art and sound by the game's team");
			var creditsBack = Btn(creditsPanel.transform, "CreditsBack", "BACK", p.UI_CloseCredits);
			creditsPanel.SetActive(false);
			var backIcon = SceneKit.Obj("BackIconControls", p.transform);
			SceneKit.Add<Image>(backIcon);
			var mixer = new AudioMixer();
			mixer.SetFloat("MasterVolume", 0f);

			SceneKit.Set(p, "m_FirstSelected", first.gameObject);
			SceneKit.Set(p, "m_ContinueButton", cont.gameObject);
			SceneKit.Set(p, "m_CreditsPanel", creditsPanel);
			SceneKit.Set(p, "m_ButtonsPanel", buttons.gameObject);
			SceneKit.Set(p, "m_BackIconControls", backIcon);
			SceneKit.Set(p, "m_ButtonToBeReselectedAfterCredits", (Button)credits);
			SceneKit.Set(p, "m_CreditsBackButton", (Button)creditsBack);
			SceneKit.Set(p, "m_SoundToggleButtonText", sound.GetComponentInChildren<Text>());
			SceneKit.Set(p, "mixer", mixer);
			SceneKit.Set(p, "m_Logo", logo);
		}

		static SinglePlayerMenuUI BuildSinglePlayer(Transform ui)
		{
			var p = Panel<SinglePlayerMenuUI>(ui, EPanelId.SinglePlayerMenu);
			Txt(p.transform, "Title", "SINGLE PLAYER");
			var easy = Btn(p.transform, "Easy", "EASY", p.UI_EasyGame);
			Btn(p.transform, "Normal", "NORMAL", p.UI_NormalGame);
			Btn(p.transform, "Debug", "AI VS AI", p.UI_DebugGame);
			Btn(p.transform, "Back", "BACK", p.UI_Exit);
			SceneKit.Set(p, "m_FirstSelected", easy.gameObject);
			return p;
		}

		static void BuildCampaign(Transform ui)
		{
			var p = Panel<CampaignPanelUI>(ui, EPanelId.CampaignPanel);
			var label = Txt(p.transform, "Label", "SINGLE PLAYER");
			var pages = SceneKit.Obj("Pages", p.transform);
			var prev = Btn(p.transform, "Prev", "<", p.SlidePageRight);
			var next = Btn(p.transform, "Next", ">", p.SlidePageLeft);
			Btn(p.transform, "Back", "BACK", p.UI_Exit);

			var page = EngineHost.Prefab(() =>
			{
				var go = SceneKit.Obj("Page");
				SceneKit.Add<RectTransform>(go).sizeDelta = new Vector2(1280, 720);
				var view = go.AddComponent(Internal("CampaignLevelPage"));
				SceneKit.Set(view, "m_Row1", SceneKit.Obj("Row1", go.transform));
				SceneKit.Set(view, "m_Row2", SceneKit.Obj("Row2", go.transform));
				return go;
			});
			var level = EngineHost.Prefab(() => BuildLevelPanel());
			SceneKit.Set(p, "m_PagesContainer", pages);
			SceneKit.Set(p, "m_PageTemplate", page);
			SceneKit.Set(p, "m_LevelPanelPrefab", level);
			SceneKit.Set(p, "m_Levels", Array.ConvertAll(CampaignLevels, l => new CampaignLevelInfo
			{
				minimap = Sprite(l.Scene), grayedOutMinimap = Sprite(l.Scene + "_gray"), name = l.Scene,
				onScreenName = l.Title, playerSide = l.Side, isLocked = true,
			}));
			SceneKit.Set(p, "m_LabelObject", label);
			SceneKit.Set(p, "m_PrevButton", (Button)prev);
			SceneKit.Set(p, "m_NextButton", (Button)next);
		}

		/// <summary>The campaign's level panel prefab: its button plays the level.</summary>
		static GameObject BuildLevelPanel()
		{
			var level = SceneKit.Obj("Level");
			var levelView = level.AddComponent(Internal("CampaignLevelPanel"));
			var contents = SceneKit.Obj("Contents", level.transform);
			var play = Btn(contents.transform, "Play", null, null);
			play.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), levelView, "UI_Play"));
			SceneKit.Set(levelView, "m_Contents", contents);
			SceneKit.Set(levelView, "m_Button", (Button)play);
			SceneKit.Set(levelView, "m_LevelGrid", SceneKit.Add<Image>(SceneKit.Obj("Grid", play.transform)));
			SceneKit.Set(levelView, "m_LevelName", Txt(play.transform, "Name", ""));
			SceneKit.Set(levelView, "m_PlayerColorName", Txt(play.transform, "Side", ""));
			SceneKit.Set(levelView, "m_BlueColor", new Color(0.2f, 0.4f, 1f));
			SceneKit.Set(levelView, "m_RedColor", new Color(1f, 0.25f, 0.2f));
			return level;
		}

		static void BuildWorldMenu(Transform ui, SinglePlayerMenuUI single)
		{
			var p = Panel<WorldPanelUI>(ui, EPanelId.WorldMenu);
			Txt(p.transform, "Title", "MULTIPLAYER");
			var image = SceneKit.Add<Image>(SceneKit.Obj("WorldMini", p.transform));
			var name = Txt(p.transform, "WorldName", "");
			Btn(p.transform, "Prev", "<", p.UI_PrevWorld);
			Btn(p.transform, "Next", ">", p.UI_NextWorld);
			var play = Btn(p.transform, "Play", "PLAY", p.UI_Play);
			var selector = SceneKit.Add<HorizontalSelector>(play.gameObject);
			SceneKit.Set(selector, "m_OnScrollLeft", SceneKit.Call(p.UI_PrevWorld));
			SceneKit.Set(selector, "m_OnScrollRight", SceneKit.Call(p.UI_NextWorld));
			Btn(p.transform, "Back", "BACK", p.UI_Exit);
			SceneKit.Set(p, "m_FirstSelected", play.gameObject);
			SceneKit.Set(p, "m_WorldText", name);
			SceneKit.Set(p, "m_WorldMiniImage", image);
			p.LevelMinis = Array.ConvertAll(Worlds, Sprite);
			p.singlePlayerMenuUI = single;
		}

		static void BuildRules(Transform ui)
		{
			var p = Panel<RulesManuUIPanel>(ui, EPanelId.RulesMenu);
			p.titleObject = Txt(p.transform, "Title", RulesPages[0].Title);
			var pages = SceneKit.Obj("Pages", p.transform).transform;
			p.pageList = Array.ConvertAll(RulesPages, r =>
			{
				var page = SceneKit.Obj("Page", pages);
				SceneKit.Add<Image>(page);
				Txt(page.transform, "Text", r.Text);
				page.SetActive(r.Title == RulesPages[0].Title);
				return page;
			});
			p.titles = Array.ConvertAll(RulesPages, r => r.Title);
			p.previousButton = Btn(p.transform, "Previous", "PREVIOUS", p.showPreviousPage);
			p.nextButton = Btn(p.transform, "Next", "NEXT", p.showNextPage);
			p.prevText = p.previousButton.GetComponentInChildren<Text>();
			p.nextText = p.nextButton.GetComponentInChildren<Text>();
			p.prevIcon = SceneKit.Add<Image>(SceneKit.Obj("Icon", p.previousButton.transform));
			p.nextIcon = SceneKit.Add<Image>(SceneKit.Obj("Icon", p.nextButton.transform));
			Btn(p.transform, "RuleBook", "RULE BOOK", p.UI_RulebookClicked);
			Btn(p.transform, "TutorialPages", "TUTORIAL", p.UI_TutorialClicked);
			var back = Btn(p.transform, "Back", "BACK", p.UI_BackClicked);
			SceneKit.Set(p, "m_FirstSelected", back.gameObject);
		}

		static void BuildRuleBook(Transform ui)
		{
			var p = Panel<RuleBookPanel>(ui, EPanelId.RuleBookPanel);
			var text = Txt(p.transform, "Text", "");
			var up = SceneKit.Obj("ArrowUp", p.transform);
			SceneKit.Add<Image>(up);
			var down = SceneKit.Obj("ArrowDown", p.transform);
			SceneKit.Add<Image>(down);
			var back = Btn(p.transform, "Back", "BACK", p.UI_BackClicked);
			var path = Path.Combine(AppContext.BaseDirectory, "Resources", "RuleBook.txt");
			SceneKit.Set(p, "m_RuleBook", new TextAsset(File.ReadAllText(path)) { name = "RuleBook" });
			SceneKit.Set(p, "m_RulebookTextField", text);
			SceneKit.Set(p, "m_ArrowUp", up);
			SceneKit.Set(p, "m_ArrowDown", down);
			SceneKit.Set(p, "m_FirstSelected", back.gameObject);
		}

		static void BuildTutorial(Transform ui)
		{
			var p = Panel<TutorialPanel>(ui, EPanelId.TutorialPanel);
			var title = Txt(p.transform, "Title", "");
			var root = SceneKit.Add<RectTransform>(SceneKit.Obj("Pages", p.transform));
			var counter = Txt(p.transform, "Counter", "");
			var prev = SceneKit.Obj("PrevArrow", p.transform);
			SceneKit.Add<Image>(prev);
			var next = SceneKit.Obj("NextArrow", p.transform);
			SceneKit.Add<Image>(next);
			var back = Btn(p.transform, "Back", "BACK", p.UI_BackClicked);
			var view = EngineHost.Prefab(() =>
			{
				var go = SceneKit.Obj("TutorialPage");
				go.SetActive(false);
				SceneKit.Set(SceneKit.Add<TutorialPageView>(go), "m_Image", SceneKit.Add<Image>(go));
				return go;
			});
			SceneKit.Set(p, "m_ViewPrefab", view.GetComponent<TutorialPageView>());
			SceneKit.Set(p, "m_PagesRoot", root);
			SceneKit.Set(p, "m_Pages", Array.ConvertAll(TutorialPages, t => new TutorialPageDefinition { Title = t, Page = Sprite(t) }));
			SceneKit.Set(p, "m_TitleText", title);
			SceneKit.Set(p, "m_PageCounter", counter);
			SceneKit.Set(p, "m_PrevArrow", prev);
			SceneKit.Set(p, "m_NextArrow", next);
			SceneKit.Set(p, "m_PageTransitionCurve", Linear());
			SceneKit.Set(p, "m_FirstSelected", back.gameObject);
		}

		static readonly (string Title, string Text)[] RulesPages =
		{
			("THE GOAL", "RED and BLUE each have an HQ. Attack the enemy HQ with a unit standing next to it and you win."),
			("UNITS", "Units have levels 1 to 5. A unit that acts is spent until you pass; a level 5 unit can act again."),
			("ENERGY", "Actions cost energy. When you pass, each of your active units next to your HQ or to a crystal gives energy equal to its level."),
			("ACTIONS", "Always on a location next to the unit: SPAWN a level 1 unit, LEVEL UP, ATTACK for the unit's level in damage, DISABLE an enemy unit, MOVE a level 5 unit."),
			("COSTS", "Each use makes an action 1 dearer; each turn it is not used makes it 1 cheaper, down to 1. Both players pay the same costs."),
		};

		static readonly string[] TutorialPages = { "SELECT A UNIT", "SPAWN", "LEVEL UP", "ATTACK", "DISABLE", "MOVE", "ENERGY", "PASS" };

		public static T Panel<T>(Transform ui, EPanelId id) where T : UIPanel
		{
			var go = SceneKit.Obj(id.ToString(), ui);
			SceneKit.Add<CanvasGroup>(go);
			return SceneKit.Add<T>(go);
		}

		/// <summary>A UIButton named <paramref name="name"/> with a label, its onClick calling <paramref name="click"/>.</summary>
		public static UIButton Btn(Transform parent, string name, string label, UnityAction click)
		{
			var b = SceneKit.Add<UIButton>(SceneKit.Obj(name, parent));
			if (label != null)
			{
				Txt(b.transform, "Label", label);
			}
			if (click != null)
			{
				b.onClick.AddListener(click);
			}
			return b;
		}

		public static Text Txt(Transform parent, string name, string text)
		{
			var t = SceneKit.Add<Text>(SceneKit.Obj(name, parent));
			t.text = text;
			return t;
		}

		static Sprite Sprite(string name)
		{
			return new Sprite { name = name };
		}

		static AnimationCurve Linear()
		{
			return new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
		}

		public static Type Internal(string name)
		{
			return typeof(GameInitializer).Assembly.GetType("Zalronex.HexTactics.View." + name);
		}
	}
}
