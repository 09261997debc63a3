using System;
using System.Collections.Generic;
using System.IO;
using HexTactics.Host;

namespace HexTactics.Tests
{
	/// <summary>
	/// A test with its own PlayerPrefs folder for its length; it can start the host, type a script's commands
	/// into it and look at what it printed.
	/// </summary>
	public abstract class HostSession : IDisposable
	{
		readonly string m_PrefsDir = Path.Combine(Path.GetTempPath(), "hextactics-test-" + Guid.NewGuid().ToString("N"));
		readonly string m_OldPrefsDir = Environment.GetEnvironmentVariable("HEXTACTICS_PREFS_DIR");
		protected readonly StringWriter m_Screen = new StringWriter();
		int m_Seen;

		protected HostSession()
		{
			Environment.SetEnvironmentVariable("HEXTACTICS_PREFS_DIR", m_PrefsDir);
		}

		public virtual void Dispose()
		{
			Environment.SetEnvironmentVariable("HEXTACTICS_PREFS_DIR", m_OldPrefsDir);
			if (Directory.Exists(m_PrefsDir))
			{
				Directory.Delete(m_PrefsDir, true);
			}
		}

		/// <summary>Starts the host and types the script's commands; the script runs on between commands.</summary>
		protected void Play(IEnumerable<string> script)
		{
			using (var lines = script.GetEnumerator())
			{
				Program.Run(new Typist(lines), m_Screen);
			}
		}

		/// <summary>What the host printed since the last look.</summary>
		protected string Screen()
		{
			string all = m_Screen.ToString(), news = all.Substring(m_Seen);
			m_Seen = all.Length;
			return news;
		}

		sealed class Typist : TextReader
		{
			readonly IEnumerator<string> m_Lines;
			public Typist(IEnumerator<string> lines) { m_Lines = lines; }
			public override string ReadLine() { return m_Lines.MoveNext() ? m_Lines.Current : null; }
		}
	}
}
