// Stands in for the Unity engine's services and plain components (UnityEngine, UnityEngine.Audio,
// UnityEngine.Serialization, UnityEngine.Assertions): Input set by a host, Screen, a top-down Camera,
// Physics against sphere Colliders, JsonUtility on System.Text.Json, PlayerPrefs in a file, assets
// (Sprite, AudioClip, TextAsset, Material) and audio / animation / particle / renderer components that keep
// the values set on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Named buttons and axes, mouse and touches, all set by a host; Down/Up edges last one frame.</summary>
	public static class Input
	{
		static readonly HashSet<string> s_Held = new HashSet<string>(), s_Down = new HashSet<string>(), s_Up = new HashSet<string>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static Touch[] s_Touches = new Touch[0];

		public static void SetButton(string name, bool down)
		{
			if (down && s_Held.Add(name)) s_Down.Add(name);
			else if (!down && s_Held.Remove(name)) s_Up.Add(name);
		}
		public static void SetAxis(string name, float value) { s_Axes[name] = value; }
		public static void SetMousePosition(Vector3 p) { mousePosition = p; }
		public static void SetMouseButton(int button, bool down) { SetButton("mouse " + button, down); }
		/// <summary>The touches of the next frame only.</summary>
		public static void SetTouches(Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

		public static bool GetButton(string name) { return s_Held.Contains(name); }
		public static bool GetButtonDown(string name) { return s_Down.Contains(name); }
		public static bool GetButtonUp(string name) { return s_Up.Contains(name); }
		public static float GetAxis(string name) { return s_Axes.TryGetValue(name, out var v) ? v : 0f; }
		internal static float GetAxisRaw(string name) { float v = GetAxis(name); return v > 0 ? 1f : v < 0 ? -1f : 0f; }
		public static bool GetMouseButtonDown(int button) { return GetButtonDown("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return GetButtonUp("mouse " + button); }
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); s_Touches = new Touch[0]; }
		internal static void Clear() { EndFrame(); s_Held.Clear(); s_Axes.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, unlike the engine, where Screen.width and
		/// Screen.height give the current window or display size. Camera's screen mapping also
		/// rests on these two numbers.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>A top-down camera looking along -Y from its position; orthographicSize is half the screen height
	/// in world units, whatever the projection flag says.</summary>
	public class Camera : Behaviour
	{
		[SerializeField] bool m_Orthographic = true;
		[SerializeField] float m_OrthographicSize = 5f;
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

		/// <summary>
		/// Returns the first enabled Camera on an active object, whatever its tag, unlike the
		/// engine, which looks only for an enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (var go in Engine.s_Objects)
					if (!go.m_Destroyed && go.activeInHierarchy)
						foreach (var c in go.m_Components) if (c is Camera cam && !cam.m_Destroyed && cam.enabled) return cam;
				return null;
			}
		}

		float UnitsPerPixel { get { return 2f * m_OrthographicSize / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y, c.z + (p.y - Screen.height / 2f) * k), Vector3.down);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3(Screen.width / 2f + (p.x - c.x) / k, Screen.height / 2f + (p.z - c.z) / k, c.y - p.y);
		}
	}

	/// <summary>A sphere of the given radius around its transform's position; what Physics rays hit.</summary>
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public float radius = 0.5f;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = Hits(ray, maxDistance).OrderBy(h => h.distance).FirstOrDefault();
			return hitInfo.collider != null;
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return Hits(new Ray(origin, direction), maxDistance).ToArray(); }

		static IEnumerable<RaycastHit> Hits(Ray ray, float maxDistance)
		{
			foreach (var go in Engine.s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (var c in go.m_Components.OfType<Collider>())
				{
					if (c.m_Destroyed || !c.enabled) continue;
					Vector3 oc = c.transform.position - ray.origin;
					float t = Vector3.Dot(oc, ray.direction), d2 = oc.sqrMagnitude - t * t, r2 = c.radius * c.radius;
					if (d2 > r2) continue;
					float hit = t - Mathf.Sqrt(r2 - d2);
					// A ray that starts inside a collider does not hit it, as in the engine.
					if (hit < 0f || hit > maxDistance) continue;
					yield return new RaycastHit { collider = c, distance = hit };
				}
			}
		}
	}

	/// <summary>Public and [SerializeField] fields of serializable types; enums as numbers.</summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return obj == null ? "" : Write(obj, obj.GetType()).ToJsonString(); }
		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrEmpty(json)) return default(T);
			return (T)Read(JsonNode.Parse(json), typeof(T));
		}

		static JsonNode Write(object v, Type t)
		{
			if (t == typeof(string)) return JsonValue.Create((string)v ?? "");
			if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
			if (t == typeof(bool)) return JsonValue.Create((bool)v);
			if (t == typeof(float)) return JsonValue.Create((float)v);
			if (t == typeof(double)) return JsonValue.Create((double)v);
			if (t.IsPrimitive) return JsonValue.Create(Convert.ToInt64(v));
			if (typeof(Object).IsAssignableFrom(t)) return new JsonObject { ["instanceID"] = v is Object o && o ? o.GetInstanceID() : 0 };
			Type e = Element(t);
			if (e != null)
			{
				var arr = new JsonArray();
				if (v != null) foreach (var x in (IEnumerable)v) arr.Add(Write(x, e));
				return arr;
			}
			if (v == null) v = Activator.CreateInstance(t, true);
			var obj = new JsonObject();
			foreach (var f in Engine.SerializedFields(t)) obj[f.Name] = Write(f.GetValue(v), f.FieldType);
			return obj;
		}

		static object Read(JsonNode n, Type t)
		{
			if (t == typeof(string)) return n?.GetValue<string>();
			if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsEnum) return Enum.ToObject(t, n.GetValue<long>());
			if (t == typeof(bool)) return n.GetValue<bool>();
			if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t);
			if (typeof(Object).IsAssignableFrom(t)) return null;
			Type e = Element(t);
			if (e != null)
			{
				var items = ((JsonArray)n).Select(x => Read(x, e)).ToList();
				if (t.IsArray) { var a = Array.CreateInstance(e, items.Count); for (int i = 0; i < a.Length; i++) a.SetValue(items[i], i); return a; }
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in items) l.Add(x);
				return l;
			}
			object v = Activator.CreateInstance(t, true);
			var obj = (JsonObject)n;
			foreach (var f in Engine.SerializedFields(t)) if (obj.TryGetPropertyValue(f.Name, out var fn)) f.SetValue(v, Read(fn, f.FieldType));
			return v;
		}

		static Type Element(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		}
	}

	/// <summary>Strings kept in &lt;dir&gt;/playerprefs.json, dir = env HEXTACTICS_PREFS_DIR or a folder under the
	/// system temp dir; read at first use, written by Save (and by Application.Quit).</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> s_Values;

		static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("HEXTACTICS_PREFS_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "hextactics-prefs");
				return Path.Combine(dir, "playerprefs.json");
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					string path = FilePath;
					s_Values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return s_Values;
			}
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save()
		{
			if (s_Values == null) return;
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(s_Values));
		}
	}

	public class Sprite : Object { }
	/// <summary>A blank clip lasts one second.</summary>
	public class AudioClip : Object
	{
		public float length = 1f;
	}
	public class TextAsset : Object
	{
		[SerializeField] string m_Text = "";
		public TextAsset() { }
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
	}

	public class Material : Object
	{
		[SerializeField] List<string> m_ColorNames = new List<string>();
		[SerializeField] List<Color> m_Colors = new List<Color>();
		public Material() { }
		public Material(Material source) { m_ColorNames.AddRange(source.m_ColorNames); m_Colors.AddRange(source.m_Colors); name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string name) { int i = m_ColorNames.IndexOf(name); return i < 0 ? new Color(0, 0, 0, 0) : m_Colors[i]; }
		public void SetColor(string name, Color value)
		{
			int i = m_ColorNames.IndexOf(name);
			if (i < 0) { m_ColorNames.Add(name); m_Colors.Add(value); } else m_Colors[i] = value;
		}
	}

	/// <summary>materials: the renderer's own copies of its shared materials, made at first use, as in the engine.</summary>
	public class Renderer : Component
	{
		[SerializeField] Material[] m_Materials = new Material[0];
		bool m_Instanced;
		public Material[] materials
		{
			get
			{
				if (!m_Instanced) { m_Materials = m_Materials.Select(m => m ? new Material(m) : null).ToArray(); m_Instanced = true; }
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); m_Instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] List<float> m_BlendShapeWeights = new List<float>();
		public float GetBlendShapeWeight(int index) { return index < m_BlendShapeWeights.Count ? m_BlendShapeWeights[index] : 0f; }
		public void SetBlendShapeWeight(int index, float value)
		{
			while (m_BlendShapeWeights.Count <= index) m_BlendShapeWeights.Add(0f);
			m_BlendShapeWeights[index] = value;
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Bools and triggers are only stored here, with no state machine reading them, so no state
		/// changes and a trigger is never used up, unlike the engine's Animator.
		/// </summary>
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		readonly HashSet<string> m_Triggers = new HashSet<string>();
		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public void SetTrigger(string name) { m_Triggers.Add(name); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (var ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) ps.isPlaying = true;
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			foreach (var ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) ps.isPlaying = false;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[SerializeField] float m_Volume = 1f;
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		bool m_Playing;
		float m_Started;
		/// <summary>True from Play until Stop or the end of the clip.</summary>
		public bool isPlaying { get { return m_Playing && clip != null && Time.time - m_Started < clip.length; } }
		public void Play() { m_Playing = true; m_Started = Time.time; }
		public void Stop() { m_Playing = false; }
		/// <summary>
		/// Plays nothing in this stub and leaves isPlaying as it was, unlike the engine, which
		/// plays the clip once on this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	/// <summary>Plain data: anchoredPosition, offsets and size; rect is the size around the pivot.</summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 offsetMin;
		public Vector2 offsetMax;
		public Vector2 sizeDelta;
		public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
	}
}

namespace UnityEngine.Audio
{
	/// <summary>Keeps the exposed float parameters set on it; GetFloat is false for one never set.</summary>
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
		/// <summary>
		/// Returns true for any name and stores the value under it, unlike the engine, which
		/// returns false for a parameter the mixer does not expose.
		/// </summary>
		public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return m_Params.TryGetValue(name, out value); }
	}
}

namespace UnityEngine.Serialization
{
	/// <summary>
	/// The old name is kept nowhere and JsonUtility here matches fields only by their current name,
	/// so data saved under a field's old name is not loaded, unlike the engine, which also reads it
	/// under the name given here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Assertions
{
	public static class Assert
	{
		/// <summary>
		/// Throws a plain Exception whenever the condition is false, unlike the engine, which by
		/// default only logs the failed assertion as an error and keeps going.
		/// </summary>
		public static void IsTrue(bool condition, string message = null) { if (!condition) throw new Exception("Assertion failed. " + message); }
	}
}

namespace UnityStandardAssets.ImageEffects
{
	// Stand-ins for the Standard Assets image effects: camera Behaviours with nothing to draw here.
	public class Bloom : UnityEngine.MonoBehaviour { }
	public class BloomOptimized : UnityEngine.MonoBehaviour { }
	public class Antialiasing : UnityEngine.MonoBehaviour { }
}
