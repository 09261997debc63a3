using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zalronex.Core.UI;
using Zalronex.HexTactics.View;

namespace HexTactics.Host
{
	/// <summary>
	/// Stands in for the screen and the pointer: `show` prints the active panels (texts, buttons, the
	/// EventSystem's selection; objects slid a screen width aside are off screen) and the board; `click`
	/// clicks the active button with that name.
	/// </summary>
	public static class ScreenDump
	{
		struct Entry
		{
			public string Line;
			public Button Button;
			public string Id;
			public bool Header;
		}

		/// <summary>True while the loading screen (BlackOutUIPanel) is up.</summary>
		public static bool Loading
		{
			get
			{
				var panels = GlobalScene.Panels;
				var p = panels == null ? null : Array.Find(panels, x => x != null && x.name == nameof(EPanelId.BlackOutUIPanel));
				return p != null && p.gameObject.activeSelf;
			}
		}

		public static void Show(TextWriter output)
		{
			var selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
			foreach (var e in Walk())
			{
				output.WriteLine((e.Header ? "" : e.Button != null && e.Button.gameObject == selected ? "> " : "  ") + e.Line);
			}
			if (UnityEngine.Object.FindObjectOfType<GameRunner>() != null)
			{
				WorldScenes.ShowBoard(output);
				TutorialScene.Show(output);
			}
		}

		/// <summary>A pointer click on the active button whose GameObject is <paramref name="id"/> (NAME, or NAME#k for its k-th one).</summary>
		public static string Click(string id)
		{
			foreach (var e in Walk())
			{
				if (e.Button == null || e.Id != id)
				{
					continue;
				}
				var module = EventSystem.current != null ? EventSystem.current.GetComponent<SwitchEnabledInputModule>() : null;
				if (module != null && module.m_BlockAllInput)
				{
					return "input blocked: " + id;
				}
				for (var t = e.Button.transform; t != null; t = t.parent)
				{
					var group = t.GetComponent<CanvasGroup>();
					if (group != null && !group.interactable)
					{
						return "not interactable: " + id;
					}
				}
				e.Button.Select();
				e.Button.onClick.Invoke();
				return null;
			}
			return "no active button: " + id;
		}

		static IEnumerable<Entry> Walk()
		{
			var seen = new Dictionary<string, int>();
			foreach (var p in GlobalScene.Panels ?? new UIPanel[0])
			{
				if (p == null || !p.gameObject.activeSelf)
				{
					continue;
				}
				yield return new Entry { Line = "== " + p.name, Header = true };
				foreach (var e in Walk(p.transform, seen))
				{
					yield return e;
				}
			}
		}

		static IEnumerable<Entry> Walk(Transform parent, Dictionary<string, int> seen)
		{
			foreach (Transform c in parent)
			{
				var rect = c as RectTransform;
				if (!c.gameObject.activeSelf || (rect != null && Mathf.Abs(rect.offsetMin.x) >= Screen.width) || c.GetComponent<CanvasGroup>()?.alpha == 0f)
				{
					continue;
				}
				var button = c.GetComponent<Button>();
				if (button != null)
				{
					seen.TryGetValue(c.name, out int n);
					seen[c.name] = ++n;
					var id = n == 1 ? c.name : c.name + "#" + n;
					yield return new Entry { Button = button, Id = id, Line = "[" + id + "] " + string.Join(" ", Texts(c)) };
					continue;
				}
				var text = c.GetComponent<Text>();
				if (text != null && !string.IsNullOrEmpty(text.text))
				{
					foreach (var line in text.text.Split('\n'))
					{
						yield return new Entry { Line = line };
					}
				}
				foreach (var e in Walk(c, seen))
				{
					yield return e;
				}
			}
		}

		static IEnumerable<string> Texts(Transform t)
		{
			foreach (Transform c in t)
			{
				if (!c.gameObject.activeSelf)
				{
					continue;
				}
				var text = c.GetComponent<Text>();
				if (text != null && !string.IsNullOrEmpty(text.text))
				{
					yield return text.text;
				}
				foreach (var s in Texts(c))
				{
					yield return s;
				}
			}
		}
	}
}
