// Stands in for the Unity engine core (UnityEngine): Object lifetime, GameObject / Component / Transform
// hierarchy, Behaviour / MonoBehaviour messages and coroutines, Instantiate, the frame loop a host drives
// (EngineHost), Time, Application, Debug and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		readonly int m_InstanceId = --s_NextId;
		internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return m_InstanceId; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && m_Destroyed; }
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.s_Destroys.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Engine.s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (var c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, false, position, rotation); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Pending;   // built in a scene whose Awake pass has not run yet
		internal Engine.SceneData m_Scene;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Scene = Engine.s_Building ?? Engine.s_Active;
			m_Pending = Engine.s_Building != null;
			if (m_Scene != Engine.s_Prefabs) Engine.s_Objects.Add(this);
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return m_ActiveSelf && !m_Destroyed && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); } }
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(m_Scene); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				// A RectTransform takes the place of the plain Transform, as on UI objects.
				if (type.IsInstanceOfType(m_Transform)) return m_Transform;
				var t = (Transform)Activator.CreateInstance(type, true);
				t.m_GameObject = this;
				t.TakeOver(m_Transform);
				m_Components[m_Components.IndexOf(m_Transform)] = t;
				m_Transform = t;
				return t;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.Added(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool inactive)
		{
			if (!inactive && !go.activeInHierarchy) return;
			list.AddRange(go.m_Components.Where(c => !c.m_Destroyed).OfType<T>());
			foreach (var ch in go.m_Transform.m_Children) Collect(ch.gameObject, list, inactive);
		}
		public T GetComponentInParent<T>()
		{
			for (var t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		internal void TakeOver(Transform old)
		{
			m_LocalPosition = old.m_LocalPosition; m_LocalRotation = old.m_LocalRotation; m_LocalScale = old.m_LocalScale;
			m_Parent = old.m_Parent;
			if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(old)] = this;
			foreach (var c in old.m_Children) { c.m_Parent = this; m_Children.Add(c); }
			old.m_Children.Clear();
			old.m_Destroyed = true;
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		internal Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent) return;
			for (var t = p; t != null; t = t.m_Parent) if (t == this) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position; Quaternion rot = rotation;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null)
			{
				p.m_Children.Add(this);
				Engine.SetScene(gameObject, p.gameObject.m_Scene);
			}
			if (worldPositionStays) { position = pos; rotation = rot; }
			if (was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				t = t.m_Children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled != value) { m_Enabled = value; Engine.EnabledChanged(this); } }
		}
		public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_OnEnabled, m_Started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = this };
			co.m_Stack.Push(routine);
			Engine.s_Coroutines.Add(co);
			Engine.Step(co);
			return co;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var co in Engine.s_Coroutines) if (co.m_Owner == this && co.m_Root == routine) co.m_Done = true;
		}
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal IEnumerator m_Root { get { return m_Stack.Count == 0 ? null : m_Stack.ToArray()[m_Stack.Count - 1]; } }
		internal bool m_Done;
		internal object m_Wait;        // null: next frame; WaitForSeconds; WaitForEndOfFrame; Coroutine; AsyncOperation
		internal float m_Until;
		internal int m_Frame;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		internal void Complete() { isDone = true; }
	}

	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
		/// <summary>
		/// Advances only by the step a host passes to EngineHost.Frame, scaled by timeScale, so it
		/// follows the host's frames and not the real clock as in Unity; realtimeSinceStartup is
		/// the only value here read from a real clock.
		/// </summary>
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
	}

	public static class Application
	{
		/// <summary>
		/// Fixed at true here; in Unity it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Ends nothing here: it saves the preferences and sets QuitRequested, which only cuts
		/// EngineHost.RunFor short, where a built Unity player closes.
		/// </summary>
		public static void Quit() { PlayerPrefs.Save(); EngineHost.QuitRequested = true; }
	}

	public static class Debug
	{
		/// <summary>
		/// All three write to standard output, errors and exceptions with a text prefix, where
		/// Unity writes to its log and console with a stack trace.
		/// </summary>
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)] public abstract class PropertyAttribute : Attribute { }
	/// <summary>
	/// Tooltip, Header, Range and ContextMenu drop their arguments here, while Unity's keep them,
	/// Range as its min and max fields.
	/// </summary>
	public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type;
		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}

	/// <summary>What the engine's player loop is to a host: scenes by name, frames, quit, reset.</summary>
	public static class EngineHost
	{
		public static void RegisterScene(string name, Action build) { Engine.s_SceneBuilders[name] = build; }
		public static void Frame(float deltaTime = 1f / 30f) { Engine.Frame(deltaTime); }
		public static void RunFor(float seconds, float deltaTime = 1f / 30f)
		{
			for (float t = 0; t < seconds - deltaTime * 0.001f && !QuitRequested; t += deltaTime) Frame(deltaTime);
		}
		public static bool QuitRequested { get; internal set; }
		public static void Reset() { Engine.Reset(); }
		/// <summary>Builds a prefab (an asset, as in the project window): objects made in build are not live, get no
		/// messages and are not found; Instantiate copies them into the scene.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			var outer = Engine.s_Building;
			Engine.s_Building = Engine.s_Prefabs;
			try { return build(); }
			finally { Engine.s_Building = outer; }
		}
		public static IEnumerable<GameObject> AllObjects { get { return Engine.s_Objects.Where(o => !o.m_Destroyed).ToArray(); } }
	}

	internal static class Engine
	{
		internal sealed class SceneData
		{
			internal string m_Name;
			internal bool m_Loaded;
			internal readonly int m_Handle = ++s_NextHandle;
		}
		static int s_NextHandle;

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<(Object, float)> s_Destroys = new List<(Object, float)>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
		internal static readonly List<SceneData> s_Scenes = new List<SceneData>();
		internal static SceneData s_Active, s_Building;
		internal static readonly SceneData s_Prefabs = new SceneData();
		internal static readonly List<Action> s_Pending = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

		// ---- messages ----
		internal static object Send(MonoBehaviour mb, string message)
		{
			var key = (mb.GetType(), message);
			if (!s_Messages.TryGetValue(key, out var m))
			{
				for (var t = mb.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				s_Messages[key] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(mb, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || mb.gameObject.m_Pending || !mb.gameObject.activeInHierarchy) return;
			if (!mb.m_Awoken) { mb.m_Awoken = true; Send(mb, "Awake"); }
			if (mb.enabled && !mb.m_OnEnabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) { mb.m_OnEnabled = true; Send(mb, "OnEnable"); }
		}
		static void Sleep(MonoBehaviour mb)
		{
			if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Send(mb, "OnDisable"); }
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && c.gameObject.m_Scene != s_Prefabs) { s_Behaviours.Add(mb); Wake(mb); }
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.m_Awoken) return;
			if (mb.enabled) Wake(mb); else Sleep(mb);
		}

		static List<GameObject> Subtree(GameObject go, bool onlyActiveSelf)
		{
			var list = new List<GameObject>();
			void Walk(GameObject g)
			{
				if (onlyActiveSelf && !g.m_ActiveSelf && g != go) return;
				list.Add(g);
				foreach (var c in g.m_Transform.m_Children.ToArray()) Walk(c.gameObject);
			}
			Walk(go);
			return list;
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (var g in Subtree(go, true))
				foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToArray())
				{
					if (nowActive) Wake(mb);
					else { Sleep(mb); StopCoroutines(mb); }
				}
		}

		internal static void SetScene(GameObject go, SceneData scene)
		{
			foreach (var g in Subtree(go, false)) g.m_Scene = scene;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (var co in s_Coroutines) if (co.m_Owner == mb) co.m_Done = true;
		}

		// ---- lifetime ----
		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.m_Destroyed) return;
			if (o is GameObject go)
			{
				var all = Subtree(go, false);
				foreach (var g in all) foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToArray()) Sleep(mb);
				foreach (var g in all) foreach (var c in g.m_Components.ToArray()) DestroyComponent(c);
				go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
				go.m_Transform.m_Parent = null;
				foreach (var g in all) g.m_Destroyed = true;
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb) Sleep(mb);
				DestroyComponent(c);
				c.gameObject.m_Components.Remove(c);
			}
			else o.m_Destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb);
				if (mb.m_Awoken) Send(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
		}

		// ---- coroutines ----
		internal static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				var e = co.m_Stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.m_Done = true; return; }
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y is YieldInstruction ? y : null;
				co.m_Frame = Time.frameCount;
				if (y is WaitForSeconds w) co.m_Until = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			switch (co.m_Wait)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= co.m_Until;
				case Coroutine c: return !endOfFrame && c.m_Done;
				case AsyncOperation op: return !endOfFrame && op.isDone;
				default: return !endOfFrame && co.m_Frame < Time.frameCount;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in s_Coroutines.ToArray())
				if (!co.m_Done && (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)) co.m_Done = true;
				else if (!co.m_Done && Ready(co, endOfFrame)) Step(co);
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		// ---- frame ----
		internal static void Frame(float dt)
		{
			Time.frameCount++;
			Time.unscaledTime += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;

			var pending = s_Pending.ToArray();
			s_Pending.Clear();
			foreach (var p in pending) p();

			int count = s_Behaviours.Count;
			for (int i = 0; i < count; i++)
			{
				var mb = s_Behaviours[i];
				if (mb.m_OnEnabled && !mb.m_Started && !mb.m_Destroyed)
				{
					mb.m_Started = true;
					if (Send(mb, "Start") is IEnumerator routine && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
				}
			}
			Call("Update", count);
			RunCoroutines(false);
			Call("LateUpdate", count);
			RunCoroutines(true);

			foreach (var d in s_Destroys.ToArray())
				if (d.Item2 <= Time.time) { s_Destroys.Remove(d); DestroyNow(d.Item1); }
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			Input.EndFrame();
		}

		static void Call(string message, int count)
		{
			for (int i = 0; i < count && i < s_Behaviours.Count; i++)
			{
				var mb = s_Behaviours[i];
				if (mb.m_OnEnabled && mb.m_Started && !mb.m_Destroyed) Send(mb, message);
			}
		}

		internal static void Reset()
		{
			foreach (var go in s_Objects.ToArray()) if (go.m_Transform.m_Parent == null) DestroyNow(go);
			s_Objects.Clear(); s_Behaviours.Clear(); s_Destroys.Clear(); s_Coroutines.Clear();
			s_SceneBuilders.Clear(); s_Scenes.Clear(); s_Pending.Clear();
			s_Active = s_Building = null;
			SceneManagement.SceneManager.ClearEvents();
			AssetBundles.AssetBundleManager.s_Assets.Clear();
			EventSystems.EventSystem.current = null;
			Input.Clear();
			PlayerPrefs.s_Values = null;
			nn.hid.Npad.s_Styles.Clear();
			Time.time = Time.deltaTime = Time.unscaledTime = 0;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			EngineHost.QuitRequested = false;
		}

		// ---- scenes ----
		internal static SceneData Build(string name)
		{
			if (!s_SceneBuilders.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been registered.");
			var scene = new SceneData { m_Name = name };
			s_Scenes.Add(scene);
			if (s_Active == null) s_Active = scene;
			int first = s_Objects.Count;
			var outer = s_Building;
			s_Building = scene;
			try { build(); }
			finally { s_Building = outer; }
			// As the engine does after reading a scene file: Awake / OnEnable object by object.
			var built = s_Objects.Skip(first).Where(g => g.m_Pending).ToList();
			foreach (var g in built) g.m_Pending = false;
			foreach (var g in built)
				foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
			scene.m_Loaded = true;
			return scene;
		}

		internal static void Unload(SceneData scene)
		{
			foreach (var go in s_Objects.ToArray())
				if (go.m_Scene == scene && !go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
			scene.m_Loaded = false;
			s_Scenes.Remove(scene);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				var assetMap = new Dictionary<object, object> { { original, copy } };
				CopyFields(original, copy, assetMap);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			var outer = s_Building;
			s_Building = null;
			var pairs = new List<(Component, Component)>();
			GameObject root;
			try { root = CopyTree(srcGo, map, pairs); }
			finally { s_Building = outer; }
			root.name = srcGo.name + "(Clone)";
			// The copies wait (inactive to the message pump) until every field is in place.
			foreach (var g in map.Values.OfType<GameObject>()) g.m_Pending = true;
			foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
			var t = root.m_Transform;
			if (parent == null || worldStays) { position = position ?? srcGo.m_Transform.position; rotation = rotation ?? srcGo.m_Transform.rotation; }
			if (parent != null) t.SetParent(parent, false);
			else SetScene(root, outer ?? s_Active);
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;
			foreach (var g in Subtree(root, false)) g.m_Pending = outer != null;
			if (outer == null)
				foreach (var g in Subtree(root, true))
					foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name) { m_ActiveSelf = src.m_ActiveSelf };
			map[src] = go;
			foreach (var c in src.m_Components)
			{
				if (c.m_Destroyed) continue;
				Component copy;
				if (c is Transform)
				{
					copy = go.m_Transform;
					if (c.GetType() != copy.GetType()) copy = go.AddComponent(c.GetType());
				}
				else
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.m_GameObject = go;
					go.m_Components.Add(copy);
					if (copy is MonoBehaviour mb) s_Behaviours.Add(mb);
				}
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (var ch in src.m_Transform.m_Children)
			{
				var child = CopyTree(ch.gameObject, map, pairs);
				child.m_Transform.m_Parent = go.m_Transform;
				go.m_Transform.m_Children.Add(child.m_Transform);
			}
			return go;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && Serializable(f.FieldType))
						yield return f;
		}

		internal static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Events.UnityEventBase ev) return ev.Copy(map);
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList list && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in list) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (!Serializable(t)) return v;
			var copy = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
			CopyFields(v, copy, map);
			return copy;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	using UnityEngine.Events;

	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal readonly Engine.SceneData m_Data;
		internal Scene(Engine.SceneData data) { m_Data = data; }
		public string name { get { return m_Data?.m_Name; } }
		public bool isLoaded { get { return m_Data != null && m_Data.m_Loaded; } }
		public int handle { get { return m_Data == null ? 0 : m_Data.m_Handle; } }
		public bool IsValid() { return m_Data != null && Engine.s_Scenes.Contains(m_Data); }
		public static bool operator ==(Scene a, Scene b) { return a.m_Data == b.m_Data; }
		public static bool operator !=(Scene a, Scene b) { return a.m_Data != b.m_Data; }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return handle; }
	}

	/// <summary>Scenes are built by the callbacks a host registers (EngineHost.RegisterScene). Loads and unloads
	/// happen at the start of a later frame; events come in the engine's order.</summary>
	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; }

		public static Scene GetActiveScene() { return new Scene(Engine.s_Active); }
		public static Scene GetSceneByName(string name) { return new Scene(Engine.s_Scenes.FirstOrDefault(s => s.m_Name == name)); }

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) throw new ArgumentException("SceneManager.SetActiveScene failed; scene '" + scene.name + "' is not loaded and therefore cannot be set active");
			SetActive(scene.m_Data);
			return true;
		}

		static void SetActive(Engine.SceneData data)
		{
			var prev = Engine.s_Active;
			if (prev == data) return;
			Engine.s_Active = data;
			activeSceneChanged?.Invoke(new Scene(prev), new Scene(data));
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!Engine.s_SceneBuilders.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
				return null;
			}
			var op = new AsyncOperation();
			Engine.s_Pending.Add(() =>
			{
				var old = mode == LoadSceneMode.Single ? Engine.s_Scenes.ToArray() : new Engine.SceneData[0];
				var prevActive = Engine.s_Active;
				foreach (var s in old) Engine.Unload(s);
				if (mode == LoadSceneMode.Single) Engine.s_Active = null;
				var scene = Engine.Build(sceneName);
				foreach (var s in old) sceneUnloaded?.Invoke(new Scene(s));
				if (Engine.s_Active != prevActive) activeSceneChanged?.Invoke(new Scene(prevActive), new Scene(Engine.s_Active));
				op.Complete();
				sceneLoaded?.Invoke(new Scene(scene), mode);
			});
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			// This stub does not check for the last loaded scene, which Unity refuses to unload;
			// here that scene is unloaded and the active scene becomes none.
			if (!scene.IsValid()) return null;
			var op = new AsyncOperation();
			Engine.s_Pending.Add(() =>
			{
				if (!Engine.s_Scenes.Contains(scene.m_Data)) { op.Complete(); return; }
				Engine.Unload(scene.m_Data);
				if (Engine.s_Active == scene.m_Data) SetActive(Engine.s_Scenes.FirstOrDefault(s => s.m_Loaded));
				sceneUnloaded?.Invoke(scene);
				op.Complete();
			});
			return op;
		}
	}
}
