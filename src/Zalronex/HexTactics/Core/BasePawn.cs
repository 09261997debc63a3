/*
 * Abstract board piece; ClonePawn builds a blank instance of the concrete subtype through
 * CreateInstance, then CopyTo fills it in and places it in the target world.
 */
using Zalronex.HexTactics.Core;

namespace Zalronex.HexTactics.Core
{
	public abstract class BasePawn
	{
		public Location Location { get; set; }
		public int PawnId { get; set; }

		public BasePawn ClonePawn(GameWorld gw)
		{
			BasePawn ret = CreateInstance();
			CopyTo(ret, gw);

			return ret;
		}

		public abstract BasePawn CreateInstance();

		public virtual void CopyTo(BasePawn pawn, GameWorld gw)
		{
			pawn.PawnId = PawnId;
			if (Location != null)
			{
				// The location is looked up by id in gw, so the copy occupies that world's cell
				// and not the source world's.
				gw.Locations[Location.LocationId].AddPawn(pawn, gw);
			}
		}
	}
}
