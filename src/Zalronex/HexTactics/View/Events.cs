/*
 * Holds a view-level event that carries a UnityPlayerControllerImpl; GameRunner owns one instance
 * of it.
 */
using Zalronex.Core;

namespace Zalronex.HexTactics.View
{
	public class Events
	{
		public Event<UnityPlayerControllerImpl> OnTurnStateChanged = new Event<UnityPlayerControllerImpl>();
	}
}
