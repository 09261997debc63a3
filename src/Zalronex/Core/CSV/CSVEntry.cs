/*
 * One parsed CSV row. ParseLine splits on the separator and strips carriage returns and line feeds
 * from each field, so "a;b\r" gives "a" and "b". Quoted fields get no special handling.
 */
namespace Zalronex.Core.CSV
{
	public class CSVEntry
	{
		public string[] Values { get; private set; }

		public static CSVEntry ParseLine(string line, char separator)
		{
			CSVEntry ret = new CSVEntry();

			ret.Values = line.Split(separator);

			for(int i =0 ;i < ret.Values.Length; ++i)
			{
				ret.Values[i] = ret.Values[i].Replace("\r", string.Empty).Replace("\n", string.Empty);
			}

			return ret;
		}


		public int FindValue(string val)
		{
			// Returns -1 when no field equals the value.
			return System.Array.IndexOf(Values, val);
		}

		public string this[int idx]
		{
			get { return Values[idx]; }
			set { Values[idx] = value; }
		}
	}
}
