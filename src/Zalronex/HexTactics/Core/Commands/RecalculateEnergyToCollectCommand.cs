/*
 * Refreshes every player's EnergyToCollect with the income CollectEnergyCommand would give them
 * now, without changing anyone's Energy.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class RecalculateEnergyToCollectCommand : BaseCommand
    {
        private static List<RecalculateEnergyToCollectCommand> s_Pool = new List<RecalculateEnergyToCollectCommand>();

        private RecalculateEnergyToCollectCommand()
        {
        }

        public override void Execute(Game game)
        {
            var players = game.PlayersManager.Players;
            // Every player is recomputed, since the count depends on each unit's position and
            // IsActive flag, which commands can change for either side.
            for (int p = 0; p < players.Count; p++)
            {
                var player = players[p];
                // Example: the player's active units of level 2 beside the HQ and level 1 beside a
                // crystal store 3.
                var energyToCollect = CollectEnergyCommand.CountEnergyToCollect(game, player);
                player.EnergyToCollect = energyToCollect;
            }
        }

        public static RecalculateEnergyToCollectCommand GetInstance()
        {
            if (s_Pool.Count == 0)
            {
                return new RecalculateEnergyToCollectCommand();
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
