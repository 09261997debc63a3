/*
 * Holds the board state: a location graph indexed by id, an occupancy array holding one pawn per
 * location, and a pawn list indexed by PawnId in which removed pawns leave null holes. Setup
 * builds the locations first and then places the crystals, whose ids start at 0. Clone and TrimTo
 * copy this state for AI simulation. The location graph and the crystal list are shared between
 * copies, while occupancy and the pawn list belong to each copy. Plain crystals are shared by
 * reference and every other pawn is copied. TrimTo reuses Unit objects from a static pool instead
 * of allocating new ones, and pawn events fire only when the owning Game is not a simulation.
 */
using System;
using System.Collections.Generic;
using Zalronex.Core;
using Unity.IL2CPP.CompilerServices;
using UnityEngine;

namespace Zalronex.HexTactics.Core
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class GameWorld
    {
        public Event<Location, BasePawn> OnPawnAdded = new Event<Location, BasePawn>();
        public Event<Location, BasePawn> OnPawnRemoved = new Event<Location, BasePawn>();
        public Event<Location, BasePawn> OnPawnDisabled = new Event<Location, BasePawn>();
        public Event<Location, BasePawn> OnPawnReenabled = new Event<Location, BasePawn>();

        /// <summary>
        /// Indexed directly by LocationId; ids absent from the definition leave null entries.
        /// </summary>
        public List<Location> Locations;
        /// <summary>
        /// Occupant of each location, sized to the largest id plus one; kept apart from Location so
        /// each world copy has its own occupancy.
        /// </summary>
        public BasePawn[] PawnsInLocations;
        /// <summary>
        /// Index equals PawnId; removed pawns leave null holes that InsertPawn refills.
        /// </summary>
        List<BasePawn> m_Pawns;
        List<Crystal> m_Crystals = new List<Crystal>();
	    Game m_Game;
        /// <summary>
        /// Next PawnId to hand out: the lowest empty slot in m_Pawns, or Count when there is none.
        /// </summary>
        int m_PawnIdFactory;

        public GameWorld(Game game)
        {
            m_Game = game;   
        }

        /// <summary>
        /// Locations must exist before crystals can be placed into them.
        /// </summary>
        public void CreateFromDefinition(WorldDefinition definition)
        {
            SetupLocations(definition);
            SetupCrystals(definition);
        }

        /// <summary>
        /// Crystal i gets PawnId i, which matches its list index, so the id factory starts right
        /// after the last crystal.
        /// </summary>
        void SetupCrystals(WorldDefinition definition)
        {
            m_Pawns = new List<BasePawn>();

            for (int i = 0; i < definition.Crystals.Count; i++)
            {
                Crystal crystal = new Crystal();
                crystal.PawnId = i;

                m_Pawns.Add(crystal);
                Locations[definition.Crystals[i].LocationId].AddPawn(crystal, this);
                m_Crystals.Add(crystal);
            }

            m_PawnIdFactory = m_Pawns.Count;
        }

        /// <summary>
        /// All Location objects are created before any neighbours are linked, so a neighbour id may
        /// refer to a location defined later. Example: ids {0, 3, 7} give a Locations list of
        /// length 8 with nulls at the other indices.
        /// </summary>
        void SetupLocations(WorldDefinition definition)
        {
            int maxLocationId = 0;
            for (int i = 0; i < definition.Locations.Count; i++)
            {
                maxLocationId = Mathf.Max(definition.Locations[i].LocationId, maxLocationId);
            }

            Locations = new List<Location>();

            for (int i = 0; i <= maxLocationId; i++)
            {
                Locations.Add(null);
            }

            for (int i = 0; i < definition.Locations.Count; i++)
            {
                Location location = new Location(definition.Locations[i].LocationId);
                Locations[location.LocationId] = location;
            }

            for (int i = 0; i < definition.Locations.Count; i++)
            {
                LocationDefinition locationDef = definition.Locations[i];
                Location locationInGame = Locations[locationDef.LocationId];
                for (int j = 0; j < locationDef.NeighboursIds.Count; j++)
                {
                    Location neighbour = Locations[locationDef.NeighboursIds[j]];
                    locationInGame.AddNeighbour(neighbour);
                }
            }

            PawnsInLocations = new BasePawn[maxLocationId + 1];
        }

        /// <summary>
        /// Only clears the list slot; occupancy is left alone. Lowering the factory lets the next
        /// CreatePawn reuse this id, e.g. removing id 2 while the factory is 7 makes the next new
        /// pawn id 2.
        /// </summary>
        public void RemovePawn(int pawnId)
        {
            m_Pawns[pawnId] = null;
            m_PawnIdFactory = Mathf.Min(m_PawnIdFactory, pawnId);
        }

        /// <summary>
        /// Assigns an id only; the pawn is not placed on the board.
        /// </summary>
        public T CreatePawn<T>() where T : BasePawn, new()
        {
            T result = new T();
            InsertPawn(result);
            return result;
        }

        /// <summary>
        /// Appends when the factory equals Count; otherwise fills the hole and walks forward to the
        /// next null or to the end. Example: slots [A, null, C, null] with factory 1: the new pawn
        /// takes 1, then the factory skips C and stops at 3.
        /// </summary>
        void InsertPawn(BasePawn pawn)
        {
            pawn.PawnId = m_PawnIdFactory;

            if (m_PawnIdFactory == m_Pawns.Count)
            {
                m_Pawns.Add(pawn);
                m_PawnIdFactory++;
            }
            else
            {
                m_Pawns[m_PawnIdFactory] = pawn;

                while (m_PawnIdFactory < m_Pawns.Count && m_Pawns[m_PawnIdFactory] != null)
                {
                    m_PawnIdFactory++;
                }
            }
        }

        /// <summary>
        /// Returns null for an empty slot or a pawn not of type T; an id beyond the list throws.
        /// </summary>
        public T GetPawn<T>(int id) where T : BasePawn
        {
            return m_Pawns[id] as T;
        }

        /// <summary>
        /// Linear search by reference; returns -1 when the pawn is absent.
        /// </summary>
        public int _getIndexInPawnsList(BasePawn pawn)
        {
            for (int i = 0; i < m_Pawns.Count; i++)
            {
                if (m_Pawns[i] == pawn)
                {
                    return i;
                }
            }

            return -1;
        }

        public List<Crystal> Crystals
        {
            get { return m_Crystals; }
        }

        /// <summary>
        /// Only occupancy and the pawn list are new here; ClonePawns refills them in id order, so
        /// indices still match PawnIds.
        /// </summary>
        public GameWorld Clone(Game game)
        {
            GameWorld ret = new GameWorld(game);
            ret.m_Pawns = new List<BasePawn>(m_Pawns.Count);
            ret.m_PawnIdFactory = m_PawnIdFactory;
            ret.Locations = Locations;
            ret.PawnsInLocations = new BasePawn[PawnsInLocations.Length];
            ret.m_Crystals = m_Crystals;
            ClonePawns(ret);
            return ret;
        }

        /// <summary>
        /// Pool of Unit objects shared by every GameWorld: TrimTo fills it from the old pawn list
        /// and TrimPawns takes units back out of it.
        /// </summary>
        static List<Unit> s_PrevUnits = new List<Unit>();

        /// <summary>
        /// Makes this world match gw while reusing memory. The occupancy array is cleared and
        /// reused rather than reallocated, so both worlds need the same board size.
        /// </summary>
        public void TrimTo(GameWorld gw)
        {
            m_PawnIdFactory = gw.m_PawnIdFactory;

            for (int i = 0; i < m_Pawns.Count; i++)
            {
                Unit unit = m_Pawns[i] as Unit;
                if (unit != null)
                {
                    s_PrevUnits.Add(unit);
                }
            }
            m_Pawns = new List<BasePawn>(gw.m_Pawns.Count);

            Array.Clear(PawnsInLocations, 0, PawnsInLocations.Length);
            TrimPawns(gw);
        }

        void ClonePawns(GameWorld cloneTo)
        {
            for (int i = 0; i < m_Pawns.Count; i++)
            {
                BasePawn pawn = m_Pawns[i];
                if (pawn == null)
                {
                    cloneTo.m_Pawns.Add(null);
                }
                else
                {
                    // Plain crystals are shared and only their occupancy entry is written; HQs and
                    // units get new objects through ClonePawn, which also places them in cloneTo's
                    // occupancy.
                    Crystal crystal = pawn as Crystal;
                    if (crystal != null && !(crystal is PlayerHQ))
                    {
                        cloneTo.m_Pawns.Add(crystal);
                        cloneTo.PawnsInLocations[crystal.Location.LocationId] = crystal;
                    }
                    else
                    {
                        cloneTo.m_Pawns.Add(pawn.ClonePawn(cloneTo));
                    }
                }
            }
        }

        void TrimPawns(GameWorld trimTo)
        {
            for (int i = 0; i < trimTo.m_Pawns.Count; i++)
            {
                BasePawn pawn = trimTo.m_Pawns[i];
                if (pawn == null)
                {
                    m_Pawns.Add(null);
                    continue;
                }

                Crystal crystal = pawn as Crystal;
                Unit newUnit = pawn as Unit;
                PlayerHQ hq = pawn as PlayerHQ;

                if (crystal != null && hq == null)
                {
                    m_Pawns.Add(crystal);
                    PawnsInLocations[crystal.Location.LocationId] = crystal;
                }
                else if (hq != null)
                {
                    m_Pawns.Add(pawn.ClonePawn(this));
                }
                else
                {
                    // Takes the last pooled Unit if the pool has one, otherwise clones a fresh
                    // Unit; neither path copies Owner.
                    int lastIndex = s_PrevUnits.Count - 1;
                    if (lastIndex == -1)
                    {
                        m_Pawns.Add(pawn.ClonePawn(this));
                    }
                    else
                    {
                        Unit unit = s_PrevUnits[lastIndex];
                        s_PrevUnits.RemoveAt(lastIndex);
                        unit.TrimTo(newUnit, this);
                        m_Pawns.Add(unit);
                    }
                }
            }
            if (m_Pawns.Count != trimTo.m_Pawns.Count)
            {
                throw new Exception("Wrong");
            }
        }

        /// <summary>
        /// Occupancy belongs to each world, so the same location can hold different pawns in a
        /// clone.
        /// </summary>
        public BasePawn GetPawnInsideLocation(int locationId)
        {
            return PawnsInLocations[locationId];
        }

        public void SetPawnInsideLocation(int locationId, BasePawn pawn)
        {
            PawnsInLocations[locationId] = pawn;
        }

        public void InvokePawnRemoved(Location location, BasePawn pawn)
        {
            InvokePawnChanged(OnPawnRemoved, location, pawn);
        }

        public void InvokePawnAdded(Location location, BasePawn pawn)
        {
            InvokePawnChanged(OnPawnAdded, location, pawn);
        }

        public void InvokePawnDisabled(Location location, BasePawn pawn)
        {
            InvokePawnChanged(OnPawnDisabled, location, pawn);
        }

        public void InvokePawnReenabled(Location location, BasePawn pawn)
        {
            InvokePawnChanged(OnPawnReenabled, location, pawn);
        }

        /// <summary>
        /// Gate for all four pawn events: a simulated game raises none of them.
        /// </summary>
        void InvokePawnChanged(Event<Location, BasePawn> ev, Location location, BasePawn pawn)
        {
            if (!m_Game.IsSimulation)
            {
                ev.Invoke(location, pawn);
            }
        }
    }
}
