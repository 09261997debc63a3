/*
 * Parses CSV text with ';' separators into a header row and data rows, one row per line. A
 * trailing newline yields a final entry holding a single empty field.
 */
using System;
using System.Collections.Generic;

namespace Zalronex.Core.CSV
{
	public class CSVFile
	{
		public const char DEFAULT_SEPARATOR = ';';

		public CSVEntry Header { get; private set; }
		public List<CSVEntry> Entries { get; private set; }


		public void ReadFromString(string csvData)
		{
			string[] lines = csvData.Split('\n');
			if (lines.Length == 0) { return; }

			Header = CSVEntry.ParseLine(lines[0], DEFAULT_SEPARATOR);

			Entries = new List<CSVEntry>(lines.Length - 1);
			for(int i = 1;i < lines.Length; ++i)
			{
				Entries.Add(CSVEntry.ParseLine(lines[i], DEFAULT_SEPARATOR));
			}
		}
	}
}
