using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Cubic.Core;
using HexTactics.Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zalronex.Core;
using Zalronex.Core.AI;
using Zalronex.Core.Localization;
using Zalronex.Core.Sfx;
using Zalronex.Core.UI;
using View = Zalronex.HexTactics.View;

namespace HexTactics.Tests
{
	/// <summary>
	/// The reusable framework (Zalronex.Core, Cubic.Core) that no game path reaches, through its public calls on the
	/// stand-in engine. Objects that a scene file would hold are built in a registered scene, so they wake with
	/// their fields set.
	/// </summary>
	[Collection("Engine")]
	public class LibraryTests : HostSession
	{
		readonly TextWriter m_Out = Console.Out;
		readonly StringWriter m_Log = new StringWriter();

		public LibraryTests()
		{
			EngineHost.Reset();
			Console.SetOut(m_Log);
		}

		public override void Dispose()
		{
			EngineHost.Reset();
			Console.SetOut(m_Out);
			base.Dispose();
		}

		/// <summary>The engine logs what its messages and coroutines throw; none of that may happen here.</summary>
		void NoErrors()
		{
			Assert.DoesNotMatch(new Regex("^(Error|Exception): ", RegexOptions.Multiline), m_Log.ToString());
		}

		static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return SceneKit.Add<T>(SceneKit.Obj(name, parent));
		}

		static void LoadScene(Action build)
		{
			EngineHost.RegisterScene("Library", build);
			UnityEngine.SceneManagement.SceneManager.LoadScene("Library");
			EngineHost.Frame();
		}

		// ---- behaviour trees ----

		static T Node<T>(AIBehTree tree, BehTreeNode parent, string name, params (string, object)[] fields) where T : BehTreeNode
		{
			T node = Add<T>(name, parent != null ? parent.transform : tree.transform);
			SceneKit.Set(node, "m_OwnerTree", tree);
			node.Parent = parent;
			if (parent != null)
			{
				parent.AddChild(node);
			}
			foreach (var f in fields)
			{
				SceneKit.Set(node, f.Item1, f.Item2);
			}
			return node;
		}

		static AIAgent Agent(string name, Vector3 position, AIBehTree treePrefab, Transform target)
		{
			AIAgent agent = Add<AIAgent>(name);
			agent.transform.position = position;
			SceneKit.Set(agent, "m_UsedBehTreePrefab", treePrefab);
			agent.BlackBoard.SetEntry("target", target);
			return agent;
		}

		static bool Active(AIAgent agent, string node)
		{
			return agent.transform.RecursiveFind(node).GetComponent<BehTreeNode>().IsActive;
		}

		/// <summary>What the agent's tree is doing: P the parallel part, 0 / 1 the random pick, N the near branch.</summary>
		static char State(AIAgent agent)
		{
			return Active(agent, "Both") ? 'P' : Active(agent, "Pick0") ? '0' : Active(agent, "Pick1") ? '1' : Active(agent, "Hold") ? 'N' : '-';
		}

		[Fact]
		public void BehaviourTree_AgentsRunTheirOwnCopyOfTheTreePrefab()
		{
			LoadScene(() => Add<GlobalBlackBoard>("GlobalBlackBoard"));
			// Root -> event-aware selector: [near the target -> global lock "busy" -> copy target to "goal" -> wait 1 s]
			//                              or [sequence: parallel(wait 0.2 s, time-out 0.3 s over wait 10 s), random pick]
			AIBehTree prefab = EngineHost.Prefab(() =>
			{
				AIBehTree tree = Add<AIBehTree>("Tree");
				RootBTNode root = Node<RootBTNode>(tree, null, "Root");
				SceneKit.Set(tree, "m_RootNode", root);
				var select = Node<EventAwareSelectorBTNode>(tree, root, "Select", ("m_Events", new[] { "retarget" }));
				var near = Node<DistanceToTransformBTCondition>(tree, select, "Near", ("m_BBEntryName", "target"), ("m_Relation", EValueRelation.Less), ("m_Distance", 2f));
				var busy = Node<BoolBBLockBTDecorator>(tree, near, "Lock", ("m_BBEntryName", "busy"));
				var copy = Node<CopyPositionFromTransformBTDecorator>(tree, busy, "Copy", ("m_FromBBEntryName", "target"), ("m_ToBBEntryName", "goal"));
				Node<WaitBTNode>(tree, copy, "Hold", ("m_Timeout", 1f));
				var far = Node<SequenceBTNode>(tree, select, "Far");
				var both = Node<ParallelBTNode>(tree, far, "Both");
				Node<WaitBTNode>(tree, both, "Short", ("m_Timeout", 0.2f));
				var timeOut = Node<TimeOutBTDecorator>(tree, both, "TimeOut", ("m_TimeOut", 0.3f), ("m_StatusOnTimeout", ENodeStatus.Success));
				Node<WaitBTNode>(tree, timeOut, "Long", ("m_Timeout", 10f));
				var pick = Node<RandomSelectorBTNode>(tree, far, "Pick", ("m_NoRepeat", true));
				Node<WaitBTNode>(tree, pick, "Pick0", ("m_Timeout", 0.1f));
				Node<WaitBTNode>(tree, pick, "Pick1", ("m_Timeout", 0.1f));
				return tree.gameObject;
			}).GetComponent<AIBehTree>();
			Transform targetA = SceneKit.Obj("TargetA").transform, targetB = SceneKit.Obj("TargetB").transform;
			targetA.position = new Vector3(10, 0, 0);
			targetB.position = new Vector3(11, 0, 1);
			AIAgent a = Agent("A", Vector3.zero, prefab, targetA), b = Agent("B", new Vector3(10, 0, 0), prefab, targetB);
			GlobalBlackBoard global = GlobalBlackBoard.GetInstance();

			// B is near its target and takes the lock; A is far and runs the other branch.
			EngineHost.RunFor(0.2f);
			Assert.True(global.GetEntry<bool>("busy"));
			Assert.Equal(targetB.position, b.BlackBoard.GetEntry<Vector3>("goal"));
			Assert.Equal('N', State(b));
			Assert.Equal('P', State(a));
			Assert.Null(a.BlackBoard.GetEntry<object>("goal"));
			Assert.False(prefab.RootNode.Child.IsActive);

			// A's target comes near and A hears "retarget", but the lock stays B's until B's branch has run its course.
			targetA.position = new Vector3(1, 0, 0);
			targetB.position = new Vector3(30, 0, 0);
			a.SendAIEvent(new AIEventData { EventName = "retarget" });
			string trace = "";
			while (Time.time < 1.15f)
			{
				EngineHost.Frame();
				trace += State(a);
			}
			// Each run of the parallel part lasts its 0.3 s time-out, and the random pick never repeats itself.
			Assert.Matches("^P+([01])\\1{2,3}P{9,11}(?!\\1)[01]{3,4}P+$", trace);
			Assert.Null(a.BlackBoard.GetEntry<object>("goal"));
			Assert.Equal('P', State(b));
			Assert.False(global.GetEntry<bool>("busy"));

			// With the lock free, the next "retarget" moves A to the near branch at once.
			a.SendAIEvent(new AIEventData { EventName = "retarget" });
			EngineHost.Frame();
			Assert.Equal('N', State(a));
			Assert.True(global.GetEntry<bool>("busy"));
			Assert.Equal(targetA.position, a.BlackBoard.GetEntry<Vector3>("goal"));

			// While A holds the lock, C's tree: Root -> sequence [selector [copy "nothing" -> wait, sequence [wait 0.1 s,
			// lock "busy" -> wait]], wait "After"]. No Transform is stored as "nothing" and the lock is taken, so the
			// selector fails, "After" never runs and A keeps its lock.
			AIBehTree other = EngineHost.Prefab(() =>
			{
				AIBehTree tree = Add<AIBehTree>("Tree2");
				RootBTNode root = Node<RootBTNode>(tree, null, "Root");
				SceneKit.Set(tree, "m_RootNode", root);
				var outer = Node<SequenceBTNode>(tree, root, "Outer");
				var select = Node<SelectorBTNode>(tree, outer, "Select");
				var copy = Node<CopyPositionFromTransformBTDecorator>(tree, select, "Copy", ("m_FromBBEntryName", "nothing"), ("m_ToBBEntryName", "goal"));
				Node<WaitBTNode>(tree, copy, "Copied", ("m_Timeout", 1f));
				var steps = Node<SequenceBTNode>(tree, select, "Steps");
				Node<WaitBTNode>(tree, steps, "Step", ("m_Timeout", 0.1f));
				Node<WaitBTNode>(tree, Node<BoolBBLockBTDecorator>(tree, steps, "Lock", ("m_BBEntryName", "busy")), "Locked", ("m_Timeout", 1f));
				Node<WaitBTNode>(tree, outer, "After", ("m_Timeout", 1f));
				return tree.gameObject;
			}).GetComponent<AIBehTree>();
			AIAgent c = Agent("C", Vector3.zero, other, targetA);
			bool after = false, freed = false;
			for (float end = Time.time + 0.35f; Time.time < end; after |= Active(c, "After"), freed |= !global.GetEntry<bool>("busy"))
			{
				EngineHost.Frame();
			}
			Assert.False(after);
			Assert.False(freed);
			Assert.Equal('N', State(a));
			NoErrors();
		}

		// ---- input ----

		[Fact]
		public void InputLayer_EachSchemaMapsTheActionsToItsOwnInputs()
		{
			InputManager input = Add<InputManager>("Input");
			Assert.Same(input, InputManager.GetInstance());
			Controller pad = input.CreateController(EControllSchema.DefaultController);
			Controller topDown = input.CreateController(EControllSchema.JoyCon_1);
			Controller side = input.CreateController(EControllSchema.JoyCon_2);
			Input.SetAxis("LAnalogX", 0.25f);
			Input.SetAxis("LAnalogY", 0.5f);
			Input.SetAxis("RAnalogX", 0.1f);
			Input.SetAxis("RAnalogY", -0.75f);
			Input.SetAxis("LDPadRight", 1f);
			Input.SetButton("RDPadUp", true);
			Input.SetButton("RDPadLeft", true);
			Input.SetButton("Pause", true);

			Assert.Equal(0.25f, input.GetAxis(ref pad, InputControllerAction.LAnalogX));
			Assert.Equal(-0.5f, input.GetAxis(ref topDown, InputControllerAction.LAnalogX));
			Assert.Equal(0.25f, input.GetAxis(ref topDown, InputControllerAction.LAnalogY));
			Assert.Equal(-0.75f, input.GetAxis(ref side, InputControllerAction.LAnalogX));
			Assert.Equal(-0.1f, input.GetAxis(ref side, InputControllerAction.LAnalogY));
			// Top-down reads its D-pad actions from axes, which have no edges.
			Assert.True(input.GetButton(ref topDown, InputControllerAction.RDPadUp));
			Assert.False(input.GetButton(ref topDown, InputControllerAction.RDPadDown));
			Assert.Throws<Exception>(() => input.GetButtonDown(ref topDown, InputControllerAction.RDPadUp));
			// Side-scroll turns the right D-pad one step; an action no schema maps passes through.
			Assert.True(input.GetButtonDown(ref pad, InputControllerAction.RDPadUp));
			Assert.True(input.GetButtonDown(ref side, InputControllerAction.RDPadUp));
			Assert.True(input.GetButton(ref side, InputControllerAction.RDPadRight));
			Assert.False(input.GetButton(ref side, InputControllerAction.RDPadDown));
			Assert.True(input.GetButton(ref side, InputControllerAction.Pause));

			EngineHost.Frame();
			Input.SetButton("RDPadLeft", false);
			Assert.False(input.GetButtonDown(ref side, InputControllerAction.RDPadUp));
			Assert.True(input.GetButtonUp(ref side, InputControllerAction.RDPadUp));
			Assert.False(input.GetButtonUp(ref pad, InputControllerAction.RDPadUp));
			NoErrors();
		}

		// ---- localization ----

		static TextAsset Csv(string name, string text)
		{
			return new TextAsset(text) { name = name };
		}

		[Fact]
		public void Localization_TextsFollowTheLanguageChange()
		{
			LocalizationManager loc = null;
			Text title = null, quit = null;
			LoadScene(() =>
			{
				loc = Add<LocalizationManager>("Localization");
				SceneKit.Set(loc, "m_DatSource", ELocalizationDataSource.Resource);
				SceneKit.Set(loc, "m_LocalizationData", new[]
				{
					Csv("Texts.en-US", "KEY;NOTE;en-US\r\nTITLE;main menu;Hex Tactics\r\nQUIT;;Quit"),
					Csv("Texts.pl-PL", "KEY;NOTE;pl-PL\nTITLE;;Taktyka\nQUIT;;"),
					Csv("Texts.debug", "KEY;NOTE;debug\nTITLE;;#TITLE#\nQUIT;;#QUIT#"),
				});
				title = Add<Text>("Title");
				SceneKit.Set(SceneKit.Add<LocalizedUIText>(title.gameObject), "m_LocalizationKey", "TITLE");
				quit = Add<Text>("Quit");
				SceneKit.Set(SceneKit.Add<LocalizedUIText>(quit.gameObject), "m_LocalizationKey", "QUIT");
			});
			Assert.Same(loc, LocalizationManager.GetInstance());
			Assert.Equal("en-US", loc.CurrentLanguage);
			Assert.Equal(new[] { "en-US", "pl-PL" }, loc.AvailableLanguages.Distinct());
			Assert.Equal("Hex Tactics", title.text);
			Assert.Equal("Quit", quit.text);

			var heard = new List<string>();
			loc.OnLanguageChaged.Bind(heard.Add);
			loc.ChageLanguage("pl-PL");
			loc.ChageLanguage("pl-PL");
			Assert.Equal(new[] { "pl-PL" }, heard);
			Assert.Equal("Taktyka", title.text);
			Assert.Equal("<QUIT>", quit.text);
			Assert.Equal("<MISSING>", loc.GetLocalizedText("MISSING"));
			// A language without data becomes current and keeps the texts it had.
			loc.ChageLanguage("de-DE");
			Assert.Equal("de-DE", loc.CurrentLanguage);
			Assert.Equal("Taktyka", title.text);

			LocalizedUIText quitText = quit.GetComponent<LocalizedUIText>();
			quitText.LocalizationKey = "TITLE";
			Assert.Equal("Taktyka", quit.text);
			quitText.LocalizationKey = null;
			Assert.Equal("KEY NOT DEFINED", quit.text);
			NoErrors();
		}

		// ---- scenes and panels ----

		[Fact]
		public void ScenesAndPanels_TheFirstLoadFromTheGlobalSceneRunsAndOneHideGivesFocusBack()
		{
			// Started from the global scene, the menu's first load has nothing to unload and still loads the menu.
			Scenes.RegisterAll();
			UnityEngine.SceneManagement.SceneManager.LoadScene("GlobalScene");
			EngineHost.RunFor(1f);
			Assert.Equal(View.GameConsts.MainMenuScene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			var ui = View.HTUIManager.GetHTInstance();
			UIPanel menu = GlobalScene.Panels.First(p => p.name == "MainMenu"), rules = GlobalScene.Panels.First(p => p.name == "RulesMenu");
			Assert.True(menu.HasInteractionFocus);

			// A panel shown twice leaves with one hide and the panel below gets the focus back.
			ui.ShowPanel(View.EPanelId.RulesMenu);
			ui.ShowPanel(View.EPanelId.RulesMenu);
			EngineHost.Frame();
			ui.HidePanel(View.EPanelId.RulesMenu, true);
			Assert.False(rules.HasInteractionFocus);
			Assert.True(menu.HasInteractionFocus);
			Assert.Equal("SinglePlayer", EventSystem.current.currentSelectedGameObject.name);
			NoErrors();
		}

		// ---- asset bundles ----

		[Fact]
		public void AssetBundles_LoadsWaitForTheManifestAndAnswerThroughCallbacks()
		{
			TextAsset rules = Csv("rules", "rules");
			GameObject hud = EngineHost.Prefab(() => Add<AudioSource>("Hud").gameObject);
			global::AssetBundles.AssetBundleManager.RegisterAsset("texts", "rules", rules);
			global::AssetBundles.AssetBundleManager.RegisterAsset("ui", "hud", hud);
			var bundles = Add<Zalronex.Core.AssetBundles.AssetBundleManager>("AssetBundles");
			Assert.Same(bundles, Zalronex.Core.AssetBundles.AssetBundleManager.GetInstance());

			var got = new List<object>();
			bundles.LoadAsset<TextAsset>("texts", "rules", got.Add);
			bundles.LoadAssetComponent<AudioSource>("ui", "hud", got.Add);
			EngineHost.Frame();
			Assert.Empty(got);
			EngineHost.RunFor(0.2f);
			Assert.Equal(new object[] { rules, hud.GetComponent<AudioSource>() }, got);

			// Once the manifest is in, a load still answers on a later frame.
			bundles.LoadAsset<GameObject>("ui", "hud", got.Add);
			Assert.Equal(2, got.Count);
			EngineHost.RunFor(0.1f);
			Assert.Same(hud, got[2]);
			bundles.UnloadAssetBundle("ui");
			NoErrors();
		}

		// ---- pools, timers, events: the README example ----

		public class Spark : MonoBehaviour { }

		[Fact]
		public void ReadmeExample_PoolsHandObjectsOutAndTakeThemBack()
		{
			// README begin
			new GameObject("Pools").AddComponent<GlobalPoolsManager>();
			TimerManager timers = new GameObject("Timers").AddComponent<TimerManager>();
			Spark sparkPrefab = EngineHost.Prefab(() => new GameObject("Spark")).AddComponent<Spark>();
			var sparks = new PrefabsPool<Spark>(sparkPrefab, initialSize: 2);

			var sparkReturned = new Event<string>();
			sparkReturned.Bind(name => Debug.Log(name + " is back in the pool"));

			Spark spark = sparks.GetSpawnedPrefab();        // one of the two made up front, now active
			timers.SetTimer(0.5f, () => { sparks.GiveBack(spark); sparkReturned.Invoke(spark.name); });
			EngineHost.RunFor(1f);                          // logs "Spark(Clone) is back in the pool"
			// README end
			Assert.Contains("Spark(Clone) is back in the pool", m_Log.ToString());
			Assert.False(spark.gameObject.activeSelf);
			Assert.Same(spark, sparks.GetSpawnedPrefab());
			Assert.True(spark.gameObject.activeSelf);
			Spark other = sparks.GetSpawnedPrefab(), third = sparks.GetSpawnedPrefab();
			Assert.Equal(3, new[] { spark, other, third }.Distinct().Count());

			// Released objects go back to the global pool of their prefab, where another pool of it finds them.
			sparks.GiveBack(spark);
			sparks.GiveBack(other);
			sparks.ReleasePool();
			var made = new List<Spark>();
			var again = new PrefabsPool<Spark>(sparkPrefab, 0, (pool, s) => made.Add(s));
			Assert.Same(sparkPrefab, again.GetPrefab());
			Spark reused = again.GetSpawnedPrefab();
			Assert.True(reused == spark || reused == other);
			Assert.Equal(new[] { reused }, made);
			Assert.True(reused.gameObject.activeSelf);

			// A plain pool makes objects with its factory when it has no free one.
			int created = 0;
			var plain = new ObjectsPool();
			plain.Initialize(() => new GameObject("Plain" + ++created), 1);
			GameObject first = plain.GetObject();
			Assert.Equal("Plain1", first.name);
			Assert.True(first.activeSelf);
			Assert.Equal("Plain2", plain.GetObject().name);
			NoErrors();
		}

		[Fact]
		public void TimersAndExtensions_CallBackOnTimeAndFindChildrenDepthFirst()
		{
			TimerManager timers = Add<TimerManager>("Timers");
			Assert.Same(timers, TimerManager.GetInstance());
			var fired = new List<string>();
			timers.SetTimer(0.5f, () => fired.Add("timer"));
			timers.InvokeNextFrame(() => fired.Add("next frame"));
			Assert.Empty(fired);
			EngineHost.Frame();
			Assert.Equal(new[] { "next frame" }, fired);
			EngineHost.RunFor(0.4f);
			Assert.Single(fired);
			EngineHost.RunFor(0.2f);
			Assert.Equal(new[] { "next frame", "timer" }, fired);

			Transform root = SceneKit.Obj("Item").transform;
			Transform deep = SceneKit.Obj("Item", SceneKit.Obj("Mid", SceneKit.Obj("Branch", root).transform).transform).transform;
			SceneKit.Obj("Item", root);
			Assert.Same(deep, root.RecursiveFind("Item"));
			Assert.Null(deep.RecursiveFind("Item"));

			// A value left at its default, with no event made, still takes a new value.
			var flag = new VerboseValue<bool>();
			flag.Value = true;
			Assert.True(flag.Value);
			NoErrors();
		}

		// ---- sound ----

		static AudioSource SoundEntry(SoundManager snd, string ev, ESoundChannel channel, float volume)
		{
			AudioSource src = Add<AudioSource>(ev, snd.transform);
			src.volume = volume;
			src.clip = new AudioClip { length = 10f };
			SoundManagerEntry entry = SceneKit.Add<SoundManagerEntry>(src.gameObject);
			entry.Event = ev;
			entry.Channel = channel;
			return src;
		}

		[Fact]
		public void Sound_EventsPlayFadeAndFollowTheirChannelVolume()
		{
			SoundManager snd = null;
			AudioSource click = null, music = null;
			LoadScene(() =>
			{
				snd = Add<SoundManager>("Sound");
				click = SoundEntry(snd, SoundEvent.UI_BUTTON_SELECTED, ESoundChannel.Sfx, 0.8f);
				music = SoundEntry(snd, "MUSIC", ESoundChannel.Music, 1f);
			});
			Assert.Same(snd, SoundManager.GetInstance());
			snd.SetChannelVolume(ESoundChannel.Sfx, 0.5f);
			snd.SendStartEvent(SoundEvent.UI_BUTTON_SELECTED);
			snd.SendStartEvent("NOT_A_SOUND");
			Assert.True(click.isPlaying);
			Assert.Equal(0.4f, click.volume, 4);
			Assert.False(music.isPlaying);

			var smooth = new SoundEventParam { Event = "MUSIC", Transition = ESoundTransitionMode.Smooth };
			snd.SendStartEvent(smooth);
			Assert.True(music.isPlaying);
			Assert.Equal(0f, music.volume);
			EngineHost.RunFor(0.25f);
			Assert.InRange(music.volume, 0.4f, 0.6f);
			EngineHost.RunFor(0.35f);
			Assert.Equal(1f, music.volume);
			snd.SetChannelVolume(ESoundChannel.Music, 0.5f);
			Assert.Equal(0.5f, music.volume);
			Assert.Equal(0.4f, click.volume, 4);

			snd.SendStopEvent(smooth);
			EngineHost.RunFor(0.25f);
			Assert.True(music.isPlaying);
			Assert.InRange(music.volume, 0.2f, 0.3f);
			EngineHost.RunFor(0.35f);
			Assert.False(music.isPlaying);
			Assert.Equal(0f, music.volume);
			// An instant start during a smooth stop ends the fade-out: the music plays on at full volume.
			snd.SendStartEvent("MUSIC");
			snd.SendStopEvent(smooth);
			EngineHost.RunFor(0.25f);
			snd.SendStartEvent("MUSIC");
			EngineHost.RunFor(0.5f);
			Assert.True(music.isPlaying);
			Assert.Equal(0.5f, music.volume);
			snd.SendStopEvent(new SoundEventParam { Event = SoundEvent.UI_BUTTON_SELECTED });
			Assert.False(click.isPlaying);
			NoErrors();
		}

		// ---- Cubic.Core ----

		[Fact]
		public void CubicCore_RotatorTurnsAndSinWaverSwingsByTime()
		{
			Transform wheel = null, buoy = null;
			LoadScene(() =>
			{
				wheel = SceneKit.Obj("Wheel").transform;
				buoy = SceneKit.Obj("Buoy").transform;
				buoy.localPosition = new Vector3(1, 0, 5);
				Rotator rotator = Add<Rotator>("Rotator");
				SceneKit.Set(rotator, "m_ToRotate", new[] { wheel });
				SceneKit.Set(rotator, "m_SpeedDegrees", 90f);
				SceneKit.Set(rotator, "m_RotationAxis", Vector3.up);
				SceneKit.Set(rotator, "m_Space", Space.World);
				SinWaver waver = Add<SinWaver>("Waver");
				SceneKit.Set(waver, "m_ToWave", new[] { buoy });
				SceneKit.Set(waver, "m_Amplitude", 2f);
				SceneKit.Set(waver, "m_Speed", Mathf.PI);
				SceneKit.Set(waver, "m_WaveDirection", new Vector3(0, 0, 3));
			});
			// 16 updates: the wheel turned 16 frames' worth, the buoy got the offset of the 16th (time 0.5 s).
			EngineHost.RunFor(0.5f);
			float angle = 90f * Time.time * Mathf.Deg2Rad;
			Assert.Equal(Mathf.Sin(angle), wheel.forward.x, 4);
			Assert.Equal(Mathf.Cos(angle), wheel.forward.z, 4);
			Assert.Equal(7f, buoy.localPosition.z, 4);
			Assert.Equal(1f, buoy.localPosition.x, 4);

			Assert.True(EValueRelation.Less.Compare(1f, 2f));
			Assert.False(EValueRelation.Greater.Compare(1f, 2f));
			Assert.True(EValueRelation.Equal.Compare(2f, 2f));
			NoErrors();
		}

		// ---- scene-only components in the host's scenes (host/SceneExtras.cs) ----

		static T Named<T>(string name) where T : Component
		{
			return EngineHost.AllObjects.First(o => o.name == name && o.GetComponent<T>() != null).GetComponent<T>();
		}

		static void Swipe(float dx)
		{
			Input.SetMousePosition(new Vector3(640, 360, 0));
			Input.SetMouseButton(0, true);
			for (int i = 1; i <= 3; i++)
			{
				EngineHost.Frame();
				Input.SetMousePosition(new Vector3(640 + dx * i / 3, 360, 0));
			}
			EngineHost.Frame();
			Input.SetMouseButton(0, false);
			EngineHost.RunFor(1f);
		}

		[Fact]
		public void SceneExtras_ButtonsSoundCampaignPagesFollowADragAndTheWorldCameraFits()
		{
			Scenes.RegisterAll();
			UnityEngine.SceneManagement.SceneManager.LoadScene(View.GameConsts.MainMenuScene);
			EngineHost.RunFor(3f);
			AudioSource selected = Named<AudioSource>(SoundEvent.UI_BUTTON_SELECTED);
			selected.Stop();
			Button rules = Named<Button>("Rules");
			rules.Select();
			Assert.True(selected.isPlaying);
			rules.GetComponent<ButtonSounds>().OnPointerExit();
			Assert.Null(EventSystem.current.currentSelectedGameObject);

			Assert.Null(ScreenDump.Click("SinglePlayer"));
			EngineHost.RunFor(0.5f);
			Assert.Null(ScreenDump.Click("Easy"));
			EngineHost.RunFor(1f);
			var pages = (RectTransform)Named<View.CampaignPanelUI>(nameof(View.EPanelId.CampaignPanel)).transform.Find("Pages");
			RectTransform page1 = Named<RectTransform>("Page_1");
			// A slow drag: the pages follow the pointer sideways only, then ease back when let go.
			Input.SetMousePosition(new Vector3(800, 360, 0));
			Input.SetMouseButton(0, true);
			for (int i = 1; i <= 10; i++)
			{
				EngineHost.Frame();
				Input.SetMousePosition(new Vector3(800 - 20 * i, 360 + i, 0));
			}
			EngineHost.Frame();
			Assert.Equal(new Vector2(-200, 0), pages.offsetMin);
			Input.SetMouseButton(0, false);
			EngineHost.RunFor(0.6f);
			Assert.Equal(Vector2.zero, pages.offsetMin);
			Assert.Equal(0f, page1.offsetMin.x);
			// A touch drag that rests for a frame midway carries the pages on, and they ease back when let go.
			foreach (var (x, phase) in new[] { (800, TouchPhase.Began), (700, TouchPhase.Moved), (700, TouchPhase.Stationary), (600, TouchPhase.Moved), (600, TouchPhase.Ended) })
			{
				if (phase == TouchPhase.Ended)
				{
					Assert.Equal(new Vector2(-200, 0), pages.offsetMin);
				}
				Input.SetMousePosition(new Vector3(x, 360, 0));
				Input.SetTouches(new[] { new Touch { position = new Vector2(x, 360), phase = phase } });
				EngineHost.Frame();
			}
			EngineHost.RunFor(0.6f);
			Assert.Equal(Vector2.zero, pages.offsetMin);
			// A quick swipe to the left turns to the next page, one to the right back.
			Swipe(-450);
			Assert.Equal(-1280f, page1.offsetMin.x);
			Swipe(450);
			Assert.Equal(0f, page1.offsetMin.x);

			// The loading screen's text blinks on the way to the first level's world, where the camera's
			// anti-aliasing is off and the pads' readout runs.
			Assert.Null(ScreenDump.Click("Play"));
			Text loading = Named<Text>("Loading");
			float faintest = 1f;
			for (int i = 0; i < 120; i++)
			{
				EngineHost.Frame();
				faintest = Mathf.Min(faintest, loading.color.a);
			}
			Assert.InRange(faintest, 0.19f, 0.5f);
			Assert.False(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Antialiasing>().enabled);
			Assert.True(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled);
			Assert.EndsWith("LBS : \n", Named<Text>("GameStatsDebug").text);
			// A camera set to drop bloom turns both its bloom effects off.
			var bloomCamera = new GameObject("BloomCamera");
			bloomCamera.SetActive(false);
			var bloomOptimized = bloomCamera.AddComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();
			SceneKit.Set(bloomCamera.AddComponent<Zalronex.View.DisableImageEffectsOnMobile>(), "m_DisableBloom", true);
			bloomCamera.SetActive(true);
			Assert.False(bloomOptimized.enabled);
			NoErrors();
		}
	}
}
