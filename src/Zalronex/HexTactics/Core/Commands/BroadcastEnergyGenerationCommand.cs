/*
 * Finds the active units of the active player that stand next to that player's HQ and next to each
 * crystal in the game world, and raises OnEnergyGeneration with the result. BuildEntry returns an
 * entry for a source only when at least one such unit is adjacent, so sources without one are left
 * out. Instances come from a static pool: GetInstance reuses the last released command or creates
 * a new one, and ReleaseInstance puts it back.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    // Utilized by EnergyGenerationStrategy
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class EnergyGenerationInfoEntry
    {
        /// <summary>
        /// The crystal, or the player's HQ, whose neighbouring locations were scanned.
        /// </summary>
        public Crystal GenerationSource;
        /// <summary>
        /// Qualifying units in neighbour order. This list is never empty when the entry is built by
        /// BuildEntry.
        /// </summary>
        public List<Unit> Targets = new List<Unit>();
    }

    // Utilized by EnergyGenerationStrategy
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class EnergyGenerationInfo
    {
        /// <summary>
        /// PlayerId of the player whose turn it was when the info was built.
        /// </summary>
        public int                          GeneratingPlayer;
        /// <summary>
        /// Holds the HQ entry first, if there is one, followed by crystal entries in world order.
        /// </summary>
        public List<EnergyGenerationInfoEntry>  Entries = new List<EnergyGenerationInfoEntry>();
    }

    // Command that broadcasts information about ongoing energy generation for the current player
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class BroadcastEnergyGenerationCommand : BaseCommand
    {
        // ********************************************************************************

        // Executes command leaving result in specified game
        public override void Execute(Game game)
        {
            var player = game.TurnsManager.ActivePlayer;

            // A new info object is made on each execution, so listeners never share data with an
            // earlier broadcast.
            var genInfo = new EnergyGenerationInfo();
            genInfo.GeneratingPlayer = player.PlayerId;
            // Get info for HQ
            var hqEntry = BuildEntry(player.HQ, player.PlayerId, game.GameWorld);
            // A null entry means no qualifying unit is next to the HQ.
            if (hqEntry != null)
                genInfo.Entries.Add(hqEntry);
            
            // Generate for all the crystals
            var crystals = game.GameWorld.Crystals;
            for (int i = 0; i < crystals.Count; i++)
            {
                var entry = BuildEntry(crystals[i], player.PlayerId, game.GameWorld);
                if (entry != null)
                    genInfo.Entries.Add(entry);
            }

            // The event is raised even when Entries is empty.
            game.Events.OnEnergyGeneration.Invoke(genInfo);
        }

        // Generates info about single crystal
        private EnergyGenerationInfoEntry BuildEntry(Crystal crystal, int activePlayerId, GameWorld gw)
        {
            var location = crystal.Location;
            EnergyGenerationInfoEntry entry = null;
            for (int n = 0; n < location.Neighbours.Count; n++)
            {
                // The neighbour's LocationId indexes PawnsInLocations. Empty locations and pawns
                // that are not a Unit both give null and are skipped.
                var unit = gw.PawnsInLocations[location.Neighbours[n].LocationId] as Unit;
                // For example, neighbours holding an own active unit, an enemy unit and an own
                // inactive unit give one target.
                if (unit != null && unit.IsActive && unit.Owner.PlayerId == activePlayerId)
                {
                    // The entry is created on the first match, so a source with no matches returns
                    // null.
                    if (entry == null)
                    {
                        entry = new EnergyGenerationInfoEntry();
                        entry.GenerationSource = crystal;
                    }

                    entry.Targets.Add(unit);
                }
            }

            return entry;
        }

        // ********************************************************************************
        // Pool instance management
        // ********************************************************************************

        // Returns new instance from pool or creates one
        public static BroadcastEnergyGenerationCommand GetInstance()
        {
            // Pool is empty - create new instance
            if (s_Pool.Count == 0)
                return new BroadcastEnergyGenerationCommand();

            // Give from pool
            var lastIndex = s_Pool.Count - 1;
            // Taking from the end means RemoveAt shifts no elements.
            var instance = s_Pool[lastIndex];
            s_Pool.RemoveAt(lastIndex);
            return instance;
        }

        // Releases current instance back to pool
        public override void ReleaseInstance()
        {
            // The pool has no size limit, so every released instance is kept for later reuse.
            s_Pool.Add(this);
        }

        /// <summary>
        /// A static pool shared by every use of this command type.
        /// </summary>
        private static readonly List<BroadcastEnergyGenerationCommand> s_Pool = new List<BroadcastEnergyGenerationCommand>();
    }
}
