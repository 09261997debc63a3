/*
 * A board cell with an id and a neighbour list. Occupancy is stored in a GameWorld's
 * PawnsInLocations rather than here, so one Location object serves every world copy. AddPawn
 * replaces the occupant in a given world and keeps the pawn's Location back-reference in step.
 */
using System.Collections.Generic;
using Zalronex.Core;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class Location
    {
        public int LocationId { get; private set; }
        public List<Location> Neighbours { get; private set; }

        public Location(int id)
        {
            LocationId = id;
            Neighbours = new List<Location>();
        }

        public void AddNeighbour(Location neighbour)
        {
            Neighbours.Add(neighbour);
        }

        /// <summary>
        /// Re-adding the current occupant does nothing. The old occupant is unlinked and reported
        /// as removed only if it still points at this location, so a pawn that has already moved
        /// elsewhere keeps its new Location. No added event is raised here.
        /// </summary>
        public void AddPawn(BasePawn pawn, GameWorld gw)
        {
            BasePawn oldPawn = gw.PawnsInLocations[LocationId];
            if (oldPawn == pawn)
            {
                return;
            }

            if (oldPawn != null && oldPawn.Location == this)
            {
                oldPawn.Location = null;
                gw.InvokePawnRemoved(this, oldPawn);
            }

            gw.PawnsInLocations[LocationId] = pawn;

            if (pawn != null)
            {
                pawn.Location = this;
            }
        }
        /// <summary>
        /// Placing null clears the cell through the same unlinking path.
        /// </summary>
        public void RemovePawn(GameWorld gw)
        {
            AddPawn(null, gw);
        }

        /// <summary>
        /// Reads occupancy from the game's current world; a PlayerHQ also counts because it derives
        /// from Crystal.
        /// </summary>
        public bool IsNextToCrystal(Game game)
        {
            for (int i = 0; i < Neighbours.Count; i++)
            {
                Crystal crystal = game.GameWorld.PawnsInLocations[Neighbours[i].LocationId] as Crystal;
                if (crystal != null)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
