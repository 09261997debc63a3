using System;
using System.Collections.Generic;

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

// Namespaces that files import but that hold nothing of their own.
namespace Zalronex.Tutorial { }
namespace Zalronex.HexTactics.Visuals { }
namespace Zalronex.Util { }
namespace Zalronex.HexTactics.SO { }
namespace Zalronex.HexTactics.Network { }
