/*
 * A string-keyed store of arbitrary values. SetEntry overwrites any earlier value, and GetEntry
 * returns default(T) for a missing name, so a missing bool reads as false and a missing Transform
 * as null.
 */
using System.Collections.Generic;

namespace Zalronex.Core.AI
{
	public class BlackBoard
	{
		Dictionary<string, object> m_Entries = new Dictionary<string, object>();

		//--

		public void SetEntry(string entryName, object val)
		{
			m_Entries[entryName] = val;
		}

		public T GetEntry<T>(string entryName)
		{
			object oval = null;
			if (m_Entries.TryGetValue(entryName, out oval))
			{
				// The cast throws InvalidCastException if the stored value is not a T.
				return (T)oval;
			}

			return default(T);
		}
	}
}
