/*
 * Ends the active player's turn by queuing the turn-change sequence. In order, it pushes income
 * for the passing player, an energy broadcast outside simulations, unit activation, cost decay of
 * unused actions, the turn switch, a reset of used flags, the next choice request and a fresh
 * income projection.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class PlayerPassCommand : BaseCommand
    {
        private static List<PlayerPassCommand> s_Pool = new List<PlayerPassCommand>();

        private PlayerPassCommand()
        {
        }

        public override void Execute(Game game)
        {
            // CollectEnergyCommand credits TurnsManager.ActivePlayer, so it is pushed ahead of
            // StartNextTurnCommand to pay the player who is passing.
            game.CommandsManager.PushCommand(CollectEnergyCommand.GetInstance());
            if (!game.IsSimulation)
            {
                game.CommandsManager.PushCommand(BroadcastEnergyGenerationCommand.GetInstance());
            }
            // The chained pushes keep the listed order. ReduceCostOfNotUsedActionsCommand goes
            // ahead of MarkActionsAsNotUsedCommand because it reads the used flags that the latter
            // clears.
            game.CommandsManager.PushCommand(ActivateUnitsForCurrentPlayerCommand.GetInstance())
                .PushCommand(ReduceCostOfNotUsedActionsCommand.GetInstance())
                .PushCommand(StartNextTurnCommand.GetInstance())
                .PushCommand(MarkActionsAsNotUsedCommand.GetInstance())
                .PushCommand(RequestTurnChoiceCommand.GetInstance())
                .PushCommand(RecalculateEnergyToCollectCommand.GetInstance());
        }

        public static PlayerPassCommand GetInstance()
        {
            if (s_Pool.Count == 0)
            {
                return new PlayerPassCommand();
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
