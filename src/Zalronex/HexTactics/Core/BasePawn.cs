using Zalronex.HexTactics.Core;

namespace Zalronex.HexTactics.Core
{
	public abstract class BasePawn
	{
		public Location Location { get; set; }
		public int PawnId { get; set; }

		public BasePawn ClonePawn(GameWorld game)
		{
			BasePawn ret = CreateInstance();
			CopyTo(ret, game);

			return ret;
		}

		public abstract BasePawn CreateInstance();

		/// <summary>
		/// Places the copy into the target world's Location with the same id, not into the source
		/// Location.
		/// </summary>
		public virtual void CopyTo(BasePawn pawn, GameWorld game)
		{
			pawn.PawnId = PawnId;
			if (Location != null)
			{
				game.Locations[Location.LocationId].AddPawn(pawn, game);
			}
		}
	}
}
