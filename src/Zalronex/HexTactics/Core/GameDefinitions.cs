/*
 * Serializable data describing a game's starting state. It holds the board as locations with
 * neighbour ids and crystal sites, the starting player value, and each player's HQ, energy and
 * units.
 */
using System;
using System.Collections.Generic;

namespace Zalronex.HexTactics.Core
{
    [Serializable]
    public class CrystalDefinition
    {
        public int LocationId;
    }

    [Serializable]
    public class GameDefinition
    {
        public WorldDefinition WorldDefinition;
        public List<PlayerDefinition> Players;
        public int StartingPlayer;
    }

    [Serializable]
    public class LocationDefinition
    {
        public int LocationId;
        public List<int> NeighboursIds;
    }

    [Serializable]
    public class PlayerDefinition
    {
        public int PlayerId;
        public int HQLocationId;
        /// <summary>
        /// -1 is the value InitPlayersCommand looks for; when both players keep it, they receive 3
        /// and 6.
        /// </summary>
        public int PlayerEnergy = -1;
        public List<UnitDefinition> Units;
    }

    [Serializable]
    public class UnitDefinition
    {
        public int LocationId;
        public bool Moved;
        /// <summary>
        /// Unless set otherwise, a unit starts at level 1, with health 1, and active.
        /// </summary>
        public int Level = 1;
        public int Health = 1;
        public bool IsActive = true;
    }

    [Serializable]
    public class WorldDefinition
    {
        public List<LocationDefinition> Locations;
        public List<CrystalDefinition> Crystals;
    }
}
