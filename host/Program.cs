using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

namespace HexTactics.Host
{
	/// <summary>
	/// Plays the engine player's part: builds the scenes, runs the frame loop and stands in for the devices
	/// and the screen with typed commands (click, press, hold, axis, tap, wait, show, quit).
	/// </summary>
	public static class Program
	{
		/// <summary>Game time run after each command, so UI transitions settle.</summary>
		const float c_SettleTime = 0.5f;
		/// <summary>Longest wait for the loading screen to go.</summary>
		const float c_MaxLoadingTime = 20f;
		/// <summary>The first scene: the main menu, holding GameInitializer.</summary>
		const string c_FirstScene = Zalronex.HexTactics.View.GameConsts.MainMenuScene;

		public static int Main(string[] args)
		{
			// The engine's log goes to standard error, the screen (`show`) to standard output.
			var screen = Console.Out;
			Console.SetOut(Console.Error);
			Run(Console.In, screen);
			return 0;
		}

		/// <summary>Starts the game from its first scene and runs the commands read from <paramref name="input"/>.</summary>
		public static void Run(TextReader input, TextWriter output)
		{
			EngineHost.Reset();
			Scenes.RegisterAll();
			UnitySceneManager.LoadScene(c_FirstScene);
			// The scene manager hides the loading screen 0.5 s after a scene has loaded; the player's first input
			// comes after that.
			EngineHost.RunFor(c_SettleTime);
			Settle();
			string line;
			while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
			{
				var args = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
				if (args.Length == 0 || args[0].StartsWith("#"))
				{
					continue;
				}
				if (args[0] == "quit")
				{
					break;
				}
				string error;
				try
				{
					error = Execute(args[0], args.Length > 1 ? args[1].Trim() : "", output);
				}
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
				{
					error = "bad arguments: " + line;
				}
				if (error != null)
				{
					output.WriteLine(error);
				}
				Settle();
			}
			if (EngineHost.QuitRequested)
			{
				output.WriteLine("application quit");
			}
		}

		static string Execute(string command, string arg, TextWriter output)
		{
			var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (command)
			{
				case "show":
					ScreenDump.Show(output);
					return null;
				case "click":
					return ScreenDump.Click(arg);
				case "press":
					Input.SetButton(arg, true);
					EngineHost.Frame();
					Input.SetButton(arg, false);
					EngineHost.Frame();
					return null;
				case "hold":
					Input.SetButton(parts[0], true);
					EngineHost.RunFor(Number(parts[1]));
					Input.SetButton(parts[0], false);
					EngineHost.Frame();
					return null;
				case "axis":
					Input.SetAxis(parts[0], Number(parts[1]));
					return null;
				case "tap":
					WorldScenes.Tap(int.Parse(arg, CultureInfo.InvariantCulture));
					return null;
				case "wait":
					EngineHost.RunFor(Number(arg));
					return null;
				default:
					return "unknown command: " + command;
			}
		}

		static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>Runs frames for a short while, and on while the loading screen is up.</summary>
		static void Settle()
		{
			EngineHost.RunFor(c_SettleTime);
			for (float t = 0; t < c_MaxLoadingTime && !EngineHost.QuitRequested && ScreenDump.Loading; t += 1f / 30f)
			{
				EngineHost.Frame();
			}
		}
	}
}
