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

namespace Zalronex.Core
{
	public static class CommonExtensions
	{
		/// <summary>
		/// Calls the callback only when there is one.
		/// </summary>
		public static void SafeInvoke<T>(this Action<T> callback, T param)
		{
			if (callback != null)
			{
				callback(param);
			}
		}

		/// <summary>
		/// Adds the item only when the list does not hold it yet.
		/// </summary>
		public static void AddUnique<T>(this List<T> list, T item)
		{
			if (!list.Contains(item))
			{
				list.Add(item);
			}
		}
	}
}

namespace Zalronex.HexTactics.View
{
	/// <summary>
	/// Seat of a player; the value is the index into the controllers of a saved game.
	/// </summary>
	public enum EPlayerId
	{
		Player1 = 0,
		Player2
	}
}

// Namespaces that files import but that hold nothing of their own.
namespace Zalronex.Tutorial { }
namespace Zalronex.HexTactics.Visuals { }
namespace Zalronex.Util { }
namespace Zalronex.HexTactics.SO { }
namespace Zalronex.HexTactics.Network { }
