/*
 * Credits the active player with energy from their units standing next to their HQ and next to
 * each crystal. The counting routine, CountEnergyToCollect, is public so that other commands can
 * project income without changing Energy.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;
using UnityEngine;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class CollectEnergyCommand : BaseCommand
    {
        private static List<CollectEnergyCommand> s_Pool = new List<CollectEnergyCommand>();


        private CollectEnergyCommand()
        {
        }

        public override void Execute(Game game)
        {
            var player = game.TurnsManager.ActivePlayer;
            int energyCollected = CountEnergyToCollect(game, player);
            player.Energy += energyCollected;
        }

        /// <summary>
        /// The HQ and every crystal are summed independently, so a unit adjacent to both the HQ and
        /// a crystal, or to two crystals, is counted once per site.
        /// </summary>
        public static int CountEnergyToCollect(Game game, Player player)
        {
            int energyCollected = 0;

            // collect energy from HQ
            energyCollected += CountEnergyForLocation(player, player.HQ.Location, game.GameWorld);

            // collect energy from crystals
            var crystals = game.GameWorld.Crystals;
            for (int c = 0; c < crystals.Count; c++)
            {
                energyCollected += CountEnergyForLocation(player, crystals[c].Location, game.GameWorld);
            }

            return energyCollected;
        }

        /// <summary>
        /// Adds the Level of each active unit owned by player on a neighbouring cell. The
        /// location's own cell is not checked, and non-Unit pawns or empty cells add 0. Example:
        /// neighbours holding the player's active units of level 1 and 2, plus an inactive level 3
        /// unit, give 3.
        /// </summary>
        private static int CountEnergyForLocation(Player player, Location location, GameWorld gw)
        {
            var pawns = gw.PawnsInLocations;
            int count = 0;
            for (int n = 0; n < location.Neighbours.Count; n++)
            {
                var pawn = pawns[location.Neighbours[n].LocationId] as Unit;

                if (pawn != null && pawn.IsActive && pawn.Owner.PlayerId == player.PlayerId)
                {
                    count += pawn.Level;
                }
            }

            return count;
        }

        public static CollectEnergyCommand GetInstance()
        {
            if (s_Pool.Count == 0)
            {
                return new CollectEnergyCommand();
            }

            int i = s_Pool.Count - 1;
            var instance = s_Pool[i];
            s_Pool.RemoveAt(i);
            return instance;
        }

        public override void ReleaseInstance()
        {
            s_Pool.Add(this);
        }
    }
}
