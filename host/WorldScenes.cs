using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.View;

namespace HexTactics.Host
{
	/// <summary>
	/// The world scenes as the editor's "Generate Grid" and the scene files left them, the in-game panels of
	/// GlobalScene (HUD, leave confirmation, results), and the board part of `show` and `tap`.
	/// </summary>
	public static class WorldScenes
	{
		static readonly Color s_Red = new Color(0.85f, 0.2f, 0.25f);
		static readonly Color s_Blue = new Color(0.1f, 0.8f, 1f);
		static readonly string[] s_Sides = { "RED", "BLUE" };

		// What `show` reads off the screen: the HUD's texts and the radial menu's items.
		static Text[] s_Energy, s_EnergyToCollect, s_PlayerNames;
		static Text s_TurnLabel, s_PassLabel;
		static ActionView[] s_ActionViews;
		static RadialMenuItem[] s_RadialItems;

		/// <summary>
		/// Every world: scene, hex or grid, size (grid columns, or hex radius), grid rows, grid links by corner too,
		/// crystals (grid x, y or hex cube x, y pairs). HQs sit at the two ends of the middle row with a unit in front
		/// of each, and the crystals mirror onto themselves, so both sides start alike; the units stand far enough apart
		/// that the second player's larger starting energy can't reach the first player's HQ in its first turn. The number in
		/// GridWorld_4 / HexWorld_4 is the generator's: links by side only (4 neighbours) / radius 4.
		/// </summary>
		static readonly (string Scene, bool Hex, int Size, int Rows, bool ByVertex, int[] Crystals)[] s_Worlds =
		{
			(GameConsts.GridWorldScene, false, 7, 5, true, new[] { 3, 0, 3, 4 }),
			(GameConsts.GridWorldScene_4, false, 7, 5, false, new[] { 3, 0, 3, 4 }),
			(GameConsts.HexWorldScene, true, 3, 0, false, new[] { -1, 2, 1, -2 }),
			(GameConsts.HexWorldScene_4, true, 4, 0, false, new[] { -1, 2, 1, -2 }),
			("GridCampaign_1", false, 6, 3, true, new[] { 2, 0, 3, 2 }),
			("GridCampaign_2", false, 7, 5, true, new[] { 3, 2 }),
			("GridCampaign_3", false, 7, 7, true, new[] { 3, 1, 3, 5 }),
			("GridCampaign_4", false, 9, 5, false, new[] { 4, 0, 4, 4 }),
			("GridCampaign_5", false, 9, 7, true, new[] { 4, 1, 4, 3, 4, 5 }),
			("HexCampaign_6", true, 3, 0, false, new[] { 0, 0 }),
			("HexCampaign_7", true, 3, 0, false, new[] { 0, 0, -1, 2, 1, -2 }),
			("HexCampaign_8", true, 4, 0, false, new[] { 0, 0, -2, 4, 2, -4 }),
		};

		public static void Register()
		{
			foreach (var w in s_Worlds)
			{
				Func<int, int, int> id = (x, y) => w.Hex ? HexId(w.Size, x, y) : x * 100 + y;
				int left = w.Hex ? -w.Size : 0, right = w.Hex ? w.Size : w.Size - 1, mid = w.Hex ? 0 : w.Rows / 2;
				var hqs = new[] { id(left, mid), id(right, mid) };
				var units = new[] { id(left + 1, mid), id(right - 1, mid) };
				var crystals = Enumerable.Range(0, w.Crystals.Length / 2).Select(i => id(w.Crystals[2 * i], w.Crystals[2 * i + 1])).ToArray();
				EngineHost.RegisterScene(w.Scene, () =>
				{
					if (w.Hex)
					{
						BuildWorld<HexGridGenerator>(6, hqs, units, crystals, gen =>
						{
							SceneKit.Set(gen, "m_Size", w.Size);
							gen.GenerateGrid();
						});
					}
					else
					{
						BuildWorld<GridWorldGenerator>(w.ByVertex ? 8 : 4, hqs, units, crystals, gen =>
						{
							SceneKit.Set(gen, "m_XSize", w.Size);
							SceneKit.Set(gen, "m_YSize", w.Rows);
							SceneKit.Set(gen, "m_NeighbourByVertex", w.ByVertex);
							gen.GenerateGrid();
						});
					}
				});
			}
		}

		/// <summary>The id HexGridGenerator gives the tile at cube coordinates (x, y, -x-y): its index in loop order.</summary>
		static int HexId(int size, int cx, int cy)
		{
			int index = 0;
			for (int x = -size; x <= size; x++)
			{
				for (int y = -size; y <= size; y++)
				{
					if (Math.Abs(x + y) > size)
					{
						continue;
					}
					if (x == cx && y == cy)
					{
						return index;
					}
					index++;
				}
			}
			return -1;
		}

		/// <summary>
		/// A world scene: params, the generator with its location prefab (faces and energy slots toward each of the
		/// <paramref name="sides"/> neighbour directions) and layout (location ids), GameView, GameRunner, the pawn
		/// and marker prefabs, one player controller per human seat and the camera.
		/// <paramref name="generate"/> sets the generator's size and does what the editor's "Generate Grid" did.
		/// </summary>
		internal static T BuildWorld<T>(int sides, int[] hqs, int[] units, int[] crystals, Action<T> generate) where T : BaseWorldGenerator
		{
			var viewParams = SceneKit.Add<ViewGlobalParams>(SceneKit.Obj("ViewGlobalParams"));
			viewParams.Params = new GameViewParams
			{
				LocationViewParams = new LocationViewParams
				{
					LocationDefaultColor = new Color(0.5f, 0.5f, 0.5f),
					LocationDetailsColor = Color.white,
					LocationDetailsColorForPlayer = new[] { s_Red, s_Blue }
				},
				InputViewParams = new InputViewParams(),
				UIParams = new UIParams()
			};

			var world = SceneKit.Obj("World");
			var gen = SceneKit.Add<T>(world);
			SceneKit.Set(gen, "m_LocationPrefab", LocationPrefab(sides));
			SceneKit.Set(gen, "m_Locations", new List<LocationView>());
			SceneKit.Set(gen, "m_LocationsRoot", SceneKit.Obj("Locations", world.transform).transform);
			var players = new List<PlayerDefinition>();
			for (int i = 0; i < 2; i++)
			{
				players.Add(new PlayerDefinition { PlayerId = i, HQLocationId = hqs[i], Units = new List<UnitDefinition> { new UnitDefinition { LocationId = units[i] } } });
			}
			SceneKit.Set(gen, "m_Players", players);
			SceneKit.Set(gen, "Crystals", crystals.Select(c => new CrystalDefinition { LocationId = c }).ToList());

			var energyView = SceneKit.Add<EnergyGenerationView>(SceneKit.Obj("EnergyGenerationView"));
			SceneKit.Set(energyView, "m_GenerationMarkerPrefabs", s_Sides.Select(side => EngineHost.Prefab(() => SceneKit.Obj("EnergyMarker_" + side))).ToArray());
			SceneKit.Set(energyView, "m_GenerationStaticMarkerPrefabs", s_Sides.Select(side => EngineHost.Prefab(() => SceneKit.Obj("StaticMarker_" + side))).ToArray());
			var gameView = SceneKit.Add<GameView>(world);
			SceneKit.Set(gameView, "m_EnergyGenerationView", energyView);

			var runner = SceneKit.Add<GameRunner>(SceneKit.Obj("GameRunner"));
			SceneKit.Set(runner, "m_BaseWorldGenerator", gen);
			SceneKit.Set(runner, "m_GameView", gameView);
			SceneKit.Set(runner, "m_Controllers", new EPlayerControllerType[2]);

			var factory = SceneKit.Add<PawnsFactory>(SceneKit.Obj("PawnsFactory"));
			var spawn = new List<PlayersSpawnPrefabs>();
			for (int i = 0; i < 2; i++)
			{
				spawn.Add(new PlayersSpawnPrefabs { Unit = UnitPrefab(s_Sides[i]), HQ = HQPrefab(s_Sides[i]) });
			}
			SceneKit.Set(factory, "m_Player", spawn);
			SceneKit.Set(factory, "m_Crystal", EngineHost.Prefab(() => SceneKit.Obj("Crystal")).AddComponent<CrystalView>());

			// Two seats can be human (versus), so two controllers, each with its own selector.
			var seats = new UnityPlayerControllerImpl[2];
			for (int i = 0; i < 2; i++)
			{
				var go = SceneKit.Obj("UnityPlayerController_" + s_Sides[i]);
				var selector = SceneKit.Add<LocationSelector>(go);
				SceneKit.Set(selector, "m_SelectColor", new Color(1f, 0.9f, 0.3f));
				SceneKit.Set(selector, "m_HighlightColor", Color.white);
				SceneKit.Set(selector, "m_AvailableColor", new Color(0.4f, 1f, 0.4f));
				SceneKit.Set(selector, "m_HighlightBlinkGradient", new Gradient());
				seats[i] = SceneKit.Add<UnityPlayerControllerImpl>(go);
				SceneKit.Set(seats[i], "m_LocationSelector", selector);
			}
			SceneKit.Set(SceneKit.Add<UnityPlayersController>(SceneKit.Obj("UnityPlayersController")), "m_PlayersControllers", seats);

			var cam = SceneKit.Add<Camera>(SceneKit.Obj("Main Camera"));
			cam.orthographic = true;
			cam.transform.position = new Vector3(0f, 10f, 0f);

			// What the editor's "Generate Grid" left in the scene; then the locations are named by id and the
			// camera frames the board.
			generate(gen);
			float extent = 1f;
			foreach (var loc in gen.GetComponentsInChildren<LocationView>())
			{
				loc.name = "Location_" + loc.LocationId;
				var p = loc.transform.position;
				extent = Mathf.Max(extent, Mathf.Max(Mathf.Abs(p.z), Mathf.Abs(p.x) * Screen.height / Screen.width));
			}
			cam.orthographicSize = extent + 1f;
			SceneExtras.DecorateWorld(cam);
			return gen;
		}

		/// <summary>
		/// The location prefab: the three looks (inactive until InitView picks one), a face and an energy slot
		/// toward each neighbour direction, the lifes view, the selection particles and the collider.
		/// </summary>
		static LocationView LocationPrefab(int sides)
		{
			return EngineHost.Prefab(() =>
			{
				var go = SceneKit.Obj("Location");
				SceneKit.Add<Collider>(go);
				var view = SceneKit.Add<LocationView>(go);
				SceneKit.Set(view, "m_Neighbours", new List<LocationView>());

				var slots = new Transform[sides];
				for (int i = 0; i < sides; i++)
				{
					slots[i] = SceneKit.Obj("EnergySlot_" + i, go.transform).transform;
					slots[i].localPosition = Direction(i, sides) * 0.4f;
				}
				SceneKit.Set(view, "m_EnergyGenerationSlot", slots);

				var lifes = SceneKit.Add<UnitLifesView>(SceneKit.Obj("Lifes", go.transform));
				SceneKit.Set(lifes, "m_LifesRenderer", Renderer<SkinnedMeshRenderer>(lifes.gameObject, 1));
				SceneKit.Set(view, "m_UnitLifesView", lifes);

				SceneKit.Set(view, "m_DefaultAppereance", Look<DefaultLocationAppereance>(go.transform, "Default", 0));
				SceneKit.Set(view, "m_NextToCrystalAppereance", Look<NextToCrystalLocationAppereance>(go.transform, "NextToCrystal", sides));
				SceneKit.Set(view, "m_UnderCrystalAppereance", Look<UnderCrystalLocationAppereance>(go.transform, "UnderCrystal", sides));
				SceneKit.Set(view, "m_SelectionParticlesRed", SceneKit.Add<ParticleSystem>(SceneKit.Obj("SelectionRed", go.transform)));
				SceneKit.Set(view, "m_SelectionParticlesBlue", SceneKit.Add<ParticleSystem>(SceneKit.Obj("SelectionBlue", go.transform)));
				return go;
			}).GetComponent<LocationView>();
		}

		/// <summary>Material 0 is the main colour, 1 the details, then one edge material per face.</summary>
		static T Look<T>(Transform location, string name, int faces) where T : BaseLocationAppereance
		{
			var go = SceneKit.Obj(name, location);
			go.SetActive(false);
			var look = SceneKit.Add<T>(go);
			SceneKit.Set(look, "m_Renderer", Renderer<MeshRenderer>(go, 2 + faces));
			if (!(look is UnderCrystalLocationAppereance))
			{
				SceneKit.Set(look, "m_DetailsMaterialIndex", 1);
			}
			if (faces > 0)
			{
				var list = new LocationAppereanceFace[faces];
				for (int i = 0; i < faces; i++)
				{
					list[i] = SceneKit.Add<LocationAppereanceFace>(SceneKit.Obj("Face_" + i, go.transform));
					list[i].transform.localPosition = Direction(i, faces) * 0.5f;
					SceneKit.Set(list[i], "m_EdgeMaterialIndex", 2 + i);
				}
				SceneKit.Set(look, "m_Faces", list);
			}
			return look;
		}

		/// <summary>Direction i of n on the ground plane: 6 for hex tiles, 8 (sides and corners) or 4 for squares.</summary>
		static Vector3 Direction(int i, int n)
		{
			float a = i * 2f * Mathf.PI / n;
			Vector3 d = new Vector3((float)Math.Cos(a), 0f, (float)Math.Sin(a));
			return n == 8 && i % 2 == 1 ? d * Mathf.Sqrt(2f) : d;
		}

		static R Renderer<R>(GameObject go, int materials) where R : Renderer
		{
			var r = SceneKit.Add<R>(go);
			var list = new Material[materials];
			for (int i = 0; i < materials; i++)
			{
				list[i] = new Material();
			}
			r.materials = list;
			return r;
		}

		static UnitView UnitPrefab(string side)
		{
			return EngineHost.Prefab(() =>
			{
				var go = SceneKit.Obj("Unit_" + side);
				var view = SceneKit.Add<UnitView>(go);
				var model = SceneKit.Obj("Model", go.transform);
				SceneKit.Set(view, "m_MeshRenderer", Renderer<SkinnedMeshRenderer>(model, 2));
				var fly = SceneKit.Add<FlyController>(go);
				SceneKit.Set(fly, "m_FlyRoot", model.transform);
				SceneKit.Set(view, "m_FlyController", fly);
				SceneKit.FillArt(view);
				return go;
			}).GetComponent<UnitView>();
		}

		static HQView HQPrefab(string side)
		{
			return EngineHost.Prefab(() =>
			{
				var go = SceneKit.Obj("HQ_" + side);
				var view = SceneKit.Add<HQView>(go);
				SceneKit.Add<AudioSource>(go);
				SceneKit.Set(view, "m_ExplosionParticles", SceneKit.Add<ParticleSystem>(SceneKit.Obj("Explosion", go.transform)));
				SceneKit.Set(view, "m_Crystal", SceneKit.Obj("Crystal", go.transform));
				SceneKit.Set(view, "m_Ring", SceneKit.Obj("Ring", go.transform));
				SceneKit.Set(view, "m_DestroyedCrystal", SceneKit.Obj("DestroyedCrystal", go.transform));
				return go;
			}).GetComponent<HQView>();
		}

		/// <summary>The HUD's "AI is thinking" notice with its progress bar and its cancel button.</summary>
		static Button AINotice(Transform hud)
		{
			var go = SceneKit.Obj("AIStateNotyfication", hud);
			var root = SceneKit.Obj("AIThinking", go.transform);
			SceneKit.Add<CanvasGroup>(root);
			var notice = SceneKit.Add<AIStateNotyfication>(go);
			SceneKit.Set(notice, "m_Root", root);
			SceneKit.Set(notice, "m_AIProgress", SceneKit.Add<Image>(SceneKit.Obj("Progress", root.transform)));
			SceneKit.Set(notice, "m_AIText", GlobalScene.Txt(root.transform, "Text", "AI IS THINKING"));
			var stop = GlobalScene.Btn(root.transform, "StopAI", "STOP", notice.UI_CancelThinking);
			SceneKit.Set(notice, "m_CancelButton", (Button)stop);
			return stop;
		}

		// -----------------------------------------------------------------
		// GlobalScene's in-game panels --------------------------------------
		// -----------------------------------------------------------------

		/// <summary>
		/// GameHUD, LeaveGameConfirm and GameResultsPanel: UIPanels that the global HTUIManager finds by
		/// name, so they live in GlobalScene under its UI root.
		/// </summary>
		public static void BuildGamePanels(Transform uiRoot)
		{
			BuildHUD(uiRoot);
			BuildLeaveConfirm(uiRoot);
			BuildResults(uiRoot);
		}

		static void BuildHUD(Transform uiRoot)
		{
			var hud = GlobalScene.Panel<GameHUD>(uiRoot, EPanelId.GameHUD);
			var go = hud.gameObject;
			var t = go.transform;

			var activation = SceneKit.Add<PlayerActivationView>(SceneKit.Obj("PlayerActivationView", t));
			var frame = SceneKit.Add<Image>(SceneKit.Obj("Frame", t));
			s_TurnLabel = GlobalScene.Txt(t, "CurrentPlayer", "");
			s_Energy = new Text[2];
			s_EnergyToCollect = new Text[2];
			s_PlayerNames = new Text[2];
			var stats = new List<PlayerStats>();
			var statImages = new Image[2];
			for (int i = 0; i < 2; i++)
			{
				var s = SceneKit.Obj(s_Sides[i] + "Stats", t);
				statImages[i] = SceneKit.Add<Image>(s);
				var ps = SceneKit.Add<PlayerStats>(s);
				SceneKit.Set(ps, "m_PlayerNameText", s_PlayerNames[i] = GlobalScene.Txt(s.transform, "Name", s_Sides[i]));
				SceneKit.Set(ps, "m_EnergyText", s_Energy[i] = GlobalScene.Txt(s.transform, "Energy", "0"));
				SceneKit.Set(ps, "m_EnergyToCollectText", s_EnergyToCollect[i] = GlobalScene.Txt(s.transform, "EnergyToCollect", "+0"));
				stats.Add(ps);
			}
			SceneKit.Set(hud, "m_Stats", stats);
			SceneKit.Set(activation, "m_Text", s_TurnLabel);
			SceneKit.Set(activation, "m_CurrentPlayerLabel", s_TurnLabel);
			SceneKit.Set(activation, "m_RedPlayerLabel", s_PlayerNames[0]);
			SceneKit.Set(activation, "m_BluePlayerLabel", s_PlayerNames[1]);
			SceneKit.Set(activation, "m_PlayersColors", new[] { s_Red, s_Blue });
			SceneKit.Set(activation, "m_GraphicsToChangeColor", new List<Graphic> { frame });
			SceneKit.Set(activation, "m_TutorialColor", Color.green);
			SceneKit.Set(activation, "m_GameHUD", go);
			activation.Player0Stats = statImages[0];
			activation.Player1Stats = statImages[1];
			SceneKit.Set(hud, "m_PlayerActivationView", activation);

			// The radial menu: each item is also the ActionView showing its action's cost, so
			// PlayerActionsView lists them in EPlayerAction order.
			var radialGo = SceneKit.Obj("RadialMenu", t);
			var radial = SceneKit.Add<RadialMenuController>(radialGo);
			SceneKit.Set(radial, "m_RadialGlow", SceneKit.Add<Image>(SceneKit.Obj("Glow", radialGo.transform)));
			string[] slots = { "m_MidleItem", "m_UpRight", "m_DownRight", "m_DownLeft", "m_UpLeft" };
			EPlayerAction[] slotActions = { EPlayerAction.Spawn, EPlayerAction.LevelUp, EPlayerAction.Disable, EPlayerAction.Move, EPlayerAction.Attack };
			var buttons = new Button[5];
			s_RadialItems = new RadialMenuItem[5];
			s_ActionViews = new ActionView[5];
			for (int i = 0; i < 5; i++)
			{
				buttons[i] = GlobalScene.Btn(radialGo.transform, slotActions[i].ToString(), null, null);
				var item = buttons[i].gameObject;
				var ri = SceneKit.Add<RadialMenuItem>(item);
				var cost = GlobalScene.Txt(item.transform, "Cost", "");
				SceneKit.Set(ri, "m_HighlightedImage", SceneKit.Add<Image>(SceneKit.Obj("Highlight", item.transform)));
				SceneKit.Set(ri, "m_Icon", SceneKit.Add<Image>(SceneKit.Obj("Icon", item.transform)));
				SceneKit.Set(ri, "m_ThunderIcon", SceneKit.Add<Image>(SceneKit.Obj("Energy", item.transform)));
				SceneKit.Set(ri, "m_CostLabel", cost);
				buttons[i].onClick.AddListener(ri.UI_Pressed);
				var av = SceneKit.Add<ActionView>(item);
				SceneKit.Set(av, "m_BaseActionCost", cost);
				SceneKit.Set(radial, slots[i], ri);
				s_RadialItems[i] = ri;
				s_ActionViews[(int)slotActions[i]] = av;
			}
			// Pad navigation between the items: middle, up-right, down-right, down-left, up-left.
			Navigate(buttons[0], buttons[1], buttons[3], buttons[4], buttons[2]);
			Navigate(buttons[1], null, buttons[2], buttons[4], null);
			Navigate(buttons[2], buttons[1], null, buttons[3], null);
			Navigate(buttons[3], buttons[4], null, null, buttons[2]);
			Navigate(buttons[4], null, buttons[3], null, buttons[1]);
			SceneKit.Set(hud, "m_RadialMenuController", radial);
			var actions = SceneKit.Add<PlayerActionsView>(SceneKit.Obj("PlayerActionsView", t));
			SceneKit.Set(actions, "m_ActionsView", s_ActionViews);
			SceneKit.Set(hud, "m_PlayerActionsView", actions);

			// Pass (hold the pad's Pass, or click), deselect, and the menu button that asks to leave.
			var turnState = SceneKit.Add<TurnStateView>(SceneKit.Obj("TurnStateView", t));
			var pass = SceneKit.Add<PassController>(SceneKit.Obj("PassController", t));
			var passButton = GlobalScene.Btn(turnState.transform, "Pass", "PASS", turnState.UI_Pass);
			s_PassLabel = passButton.GetComponentInChildren<Text>();
			SceneKit.Set(pass, "m_PassMarker", SceneKit.Add<Image>(SceneKit.Obj("PassMarker", passButton.transform)));
			SceneKit.Set(pass, "m_ButtonLabelObject", s_PassLabel);
			SceneKit.Set(pass, "m_NormalPassLabel", "PASS");
			SceneKit.Set(pass, "m_AITurnPassLabel", "AI TURN");
			SceneKit.Set(pass, "m_AIStoppingLabel", "STOPPING AI");
			SceneKit.Set(pass, "m_AIPassingLabel", "PASSING");
			SceneKit.Set(hud, "m_PassController", pass);
			hud.cancelButton1 = GlobalScene.Btn(turnState.transform, "Deselect", "CANCEL", turnState.UI_Cancel).gameObject;
			hud.cancelButton2 = AINotice(t).gameObject;
			var menu = GlobalScene.Btn(t, "Menu", "MENU", hud.UI_Exit);
			// The active pad's button icons beside the controls they work.
			foreach (var (action, at) in new[] { (EHLInputActions.Accept, radialGo.transform), (EHLInputActions.Pass, passButton.transform),
				(EHLInputActions.Cancel, hud.cancelButton1.transform), (EHLInputActions.Exit, menu.transform) })
			{
				var icon = SceneKit.Add<InputView>(SceneKit.Obj("InputIcon", at));
				SceneKit.Set(icon, "m_ActionToShow", action);
				SceneKit.Set(icon, "m_Image", SceneKit.Add<Image>(icon.gameObject));
			}
			TutorialScene.BuildHud(hud);
		}

		static void BuildLeaveConfirm(Transform uiRoot)
		{
			var panel = GlobalScene.Panel<LeaveGameConfirmPanel>(uiRoot, EPanelId.LeaveGameConfirm);
			var go = panel.gameObject;
			GlobalScene.Txt(go.transform, "Title", "LEAVE THE GAME?");
			var stay = GlobalScene.Btn(go.transform, "Resume", "RESUME", panel.UI_Cancel);
			GlobalScene.Btn(go.transform, "RestartGame", "RESTART", panel.UI_RestartGame);
			GlobalScene.Btn(go.transform, "LeaveGame", "LEAVE", panel.UI_LeaveGame);
			SceneKit.Set(panel, "m_FirstSelected", stay.gameObject);
		}

		/// <summary>The results popup: who won, a row per statistic (winner's figure, then loser's), the buttons.</summary>
		static void BuildResults(Transform uiRoot)
		{
			var panel = GlobalScene.Panel<GameResultsPanel>(uiRoot, EPanelId.GameResultsPanel);
			SceneKit.Set(panel, "m_Background", SceneKit.Add<Image>(SceneKit.Obj("Background", panel.transform)));
			var popup = SceneKit.Add<Image>(SceneKit.Obj("Popup", panel.transform));
			var p = popup.transform;
			SceneKit.Set(panel, "m_PopupPanel", popup);
			SceneKit.Set(panel, "m_WinnerLabel", SceneKit.Add<Image>(SceneKit.Obj("WinnerLabel", p)));
			SceneKit.Set(panel, "m_SideWinnerLabel", GlobalScene.Txt(p, "Winner", ""));
			GlobalScene.Txt(p, "Wins", "WINS AGAINST");
			SceneKit.Set(panel, "m_SideLoserLabel", GlobalScene.Txt(p, "Loser", ""));
			foreach (var stat in new[] { "Spawned", "Destroyed", "Lost", "Upgraded", "Actions" })
			{
				var row = SceneKit.Obj(stat, p).transform;
				GlobalScene.Txt(row, "Caption", stat.ToUpperInvariant());
				SceneKit.Set(panel, "m_Winner" + stat, GlobalScene.Txt(row, "Winner", ""));
				SceneKit.Set(panel, "m_Loser" + stat, GlobalScene.Txt(row, "Loser", ""));
			}
			var rounds = SceneKit.Obj("Rounds", p).transform;
			GlobalScene.Txt(rounds, "Caption", "ROUNDS");
			SceneKit.Set(panel, "m_Rounds", GlobalScene.Txt(rounds, "Value", ""));
			SceneKit.Set(panel, "m_Icons", new[] { SceneKit.Add<Image>(SceneKit.Obj("Icon", p)) });
			SceneKit.Set(panel, "m_MenuButton", SceneKit.Add<Image>(GlobalScene.Btn(p, "ResultsMenu", "MENU", panel.UI_LeaveGame).gameObject));
			SceneKit.Set(panel, "m_RestartButton", SceneKit.Add<Image>(GlobalScene.Btn(p, "ResultsRestart", "RESTART", panel.UI_RestartGame).gameObject));
			SceneKit.Set(panel, "m_NextLevelButton", SceneKit.Add<Image>(GlobalScene.Btn(p, "NextLevel", "NEXT LEVEL", panel.UI_NextLevel).gameObject));
			SceneKit.Set(panel, "m_RedWinnerLabel", new Sprite { name = "RED WINS" });
			SceneKit.Set(panel, "m_BlueWinnerLabel", new Sprite { name = "BLUE WINS" });
		}

		static void Navigate(Button b, Button up, Button down, Button left, Button right)
		{
			var n = b.navigation;
			n.selectOnUp = up;
			n.selectOnDown = down;
			n.selectOnLeft = left;
			n.selectOnRight = right;
			b.navigation = n;
		}

		// -----------------------------------------------------------------
		// show / tap --------------------------------------------------------
		// -----------------------------------------------------------------

		/// <summary>
		/// The board as the camera sees it (rows from the top, each location's id and what stands on it),
		/// the pawns in words, and the HUD's figures. Prints nothing outside a world scene.
		/// </summary>
		public static void ShowBoard(TextWriter w)
		{
			GameRunner runner = GameRunner.GetInstance();
			if (runner == null || runner.Game == null || runner.Game.GameWorld == null || runner.Game.PlayersManager == null)
			{
				return;
			}
			Game game = runner.Game;
			UnityPlayerControllerImpl human = game.TurnsManager.m_ActivePlayer >= 0 ? runner.GetActivePlayerUnityController() : null;
			var locations = runner.World.GetComponentsInChildren<LocationView>().ToList();
			float minX = locations.Min(l => l.transform.position.x);

			w.WriteLine("board (" + runner.World.gameObject.scene.name + "): > cursor, * selected, + target offered; C crystal, HQ1/HQ2, unit 1/2:Llevel/Hhealth, z = used");
			foreach (var row in locations.GroupBy(l => Mathf.RoundToInt(l.transform.position.z * 10f)).OrderByDescending(g => g.Key))
			{
				var line = new System.Text.StringBuilder();
				foreach (var loc in row.OrderBy(l => l.transform.position.x))
				{
					int col = Mathf.RoundToInt((loc.transform.position.x - minX) / 1.1f * 12f);
					line.Append(' ', Math.Max(1, col - line.Length));
					line.Append(Cell(loc, game, human));
				}
				w.WriteLine(line.ToString());
			}

			foreach (var crystal in game.GameWorld.Crystals)
			{
				w.WriteLine("  " + crystal.Location.LocationId + ": crystal");
			}
			foreach (var player in game.PlayersManager.Players)
			{
				w.WriteLine("  " + player.HQ.Location.LocationId + ": player " + (player.PlayerId + 1) + "'s HQ (" + s_Sides[player.PlayerId] + ")");
				foreach (var unit in player.Units)
				{
					w.WriteLine("  " + unit.Location.LocationId + ": player " + (player.PlayerId + 1) + "'s unit, level " + unit.Level + ", health " + unit.Health + (unit.IsActive ? ", active" : ", used"));
				}
			}

			if (game.TurnsManager.m_ActivePlayer < 0 || s_Energy == null)
			{
				w.WriteLine("hud: the game is starting");
				return;
			}
			// Input counts only once the game asks the human for a choice (not during the turn change).
			w.WriteLine("hud: " + s_TurnLabel.text + " (player " + (game.TurnsManager.ActivePlayer.PlayerId + 1) + ")"
				+ (game.GameResults != null ? ", game over" : human != null && human.IsActive() ? ", waiting for your move" : ""));
			for (int i = 0; i < 2; i++)
			{
				w.WriteLine("  player " + (i + 1) + " " + s_PlayerNames[i].text + ": energy " + s_Energy[i].text + " (" + s_EnergyToCollect[i].text + " next turn)");
			}
			w.WriteLine("  costs: " + string.Join(", ", s_ActionViews.Select(a => a.Action + " " + a.GetComponentInChildren<Text>().text)));
			if (human != null && human.SrcUnit != null)
			{
				// The highlighted item glows; the ones not offered are greyed (in brackets).
				w.WriteLine("  unit at " + human.SrcUnit.Location.LocationId + " selected; radial menu: " + string.Join(", ", s_RadialItems.Select(i =>
					(i.transform.Find("Highlight").GetComponent<Image>().color.a > 0.5f ? ">" : "") + (i.IsActive ? i.name : "(" + i.name + ")")))
					+ (human.Action != null ? "; chosen: " + human.Action.Action + ", pick a + location" : ""));
			}
			w.WriteLine("  pass button: " + s_PassLabel.text);
			var notice = AIStateNotyfication.GetInstance();
			var root = notice != null ? notice.transform.Find("AIThinking") : null;
			if (root != null && root.GetComponent<CanvasGroup>().alpha > 0f)
			{
				w.WriteLine("  AI IS THINKING " + Mathf.RoundToInt(root.Find("Progress").GetComponent<Image>().fillAmount * 100f) + "% (Stop_p0 / click StopAI plays what it has)");
			}
		}

		static string Cell(LocationView loc, Game game, UnityPlayerControllerImpl human)
		{
			string mark = loc.HasState(LocationView.ELocationState.Highlighted) ? ">" : "";
			mark += loc.HasState(LocationView.ELocationState.Selected) ? "*" : "";
			mark += loc.HasState(LocationView.ELocationState.Available) ? "+" : "";
			BasePawn pawn = game.GameWorld.GetPawnInsideLocation(loc.LocationId);
			string what = "";
			if (pawn is PlayerHQ hq)
			{
				what = ":HQ" + (hq.Owner.PlayerId + 1);
			}
			else if (pawn is Crystal)
			{
				what = ":C";
			}
			else if (pawn is Unit unit)
			{
				what = ":" + (unit.Owner.PlayerId + 1) + "L" + unit.Level + (unit.Level == Unit.MAX_LEVEL ? "H" + unit.Health : "") + (unit.IsActive ? "" : "z");
			}
			return mark + loc.LocationId + what;
		}

		/// <summary>
		/// A tap on a board location: the pointer goes over it (through the camera), the button is down for a
		/// frame and up the next; then the finger lifts, so the pointer leaves the board.
		/// </summary>
		public static void Tap(int locationId)
		{
			GameRunner runner = GameRunner.GetInstance();
			LocationView loc = runner != null ? runner.World.FindLocation(locationId) : null;
			if (loc == null)
			{
				throw new ArgumentException("no location " + locationId + " on the board");
			}
			Input.SetMousePosition(Camera.main.WorldToScreenPoint(loc.transform.position));
			Input.SetMouseButton(0, true);
			EngineHost.Frame();
			Input.SetMouseButton(0, false);
			EngineHost.Frame();
			Input.SetMousePosition(new Vector3(-1f, -1f, 0f));
		}
	}
}
