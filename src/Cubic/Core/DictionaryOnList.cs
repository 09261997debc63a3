using System;
using System.Collections.Generic;

namespace Cubic.Core
{
	/// <summary>
	/// A small map kept on two parallel lists and searched in order; keys keep their insertion
	/// order.
	/// </summary>
	public class DictionaryOnList<TKey, TValue>
	{
		List<TKey> m_Keys = new List<TKey>();
		List<TValue> m_Values = new List<TValue>();

		/// <summary>
		/// Reading a missing key throws; setting one adds it.
		/// </summary>
		public TValue this[TKey key]
		{
			get
			{
				int index = m_Keys.IndexOf(key);
				if (index < 0)
				{
					throw new KeyNotFoundException(key.ToString());
				}
				return m_Values[index];
			}
			set
			{
				int index = m_Keys.IndexOf(key);
				if (index < 0)
				{
					Add(key, value);
				}
				else
				{
					m_Values[index] = value;
				}
			}
		}

		public void Add(TKey key, TValue value)
		{
			if (m_Keys.Contains(key))
			{
				throw new ArgumentException("Key already added: " + key);
			}
			m_Keys.Add(key);
			m_Values.Add(value);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			int index = m_Keys.IndexOf(key);
			value = index < 0 ? default(TValue) : m_Values[index];
			return index >= 0;
		}

		public bool ContainsKey(TKey key)
		{
			return m_Keys.Contains(key);
		}

		public bool Remove(TKey key)
		{
			int index = m_Keys.IndexOf(key);
			if (index < 0)
			{
				return false;
			}
			m_Keys.RemoveAt(index);
			m_Values.RemoveAt(index);
			return true;
		}
	}
}
