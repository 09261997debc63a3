/*
 * Clears the used flag of each available player action, so the next turn starts with all of them
 * unused.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;
namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class MarkActionsAsNotUsedCommand : BaseCommand
    {

        private static List<MarkActionsAsNotUsedCommand> s_Pool = new List<MarkActionsAsNotUsedCommand>();

        private MarkActionsAsNotUsedCommand()
        {
        }

        public override void Execute(Game game)
        {
            var manager = game.PlayerActionsManager;
            var actions = manager.AvailableActions;
            // Only actions listed in AvailableActions are reset. PlayerPassCommand pushes this
            // after ReduceCostOfNotUsedActionsCommand, which reads these flags, so the cost
            // reduction sees which actions were used.
            for (int i = 0; i < actions.Length; i++)
            {
                manager.SetWasUsed(actions[i], false);
            }
        }

        public static MarkActionsAsNotUsedCommand GetInstance()
        {
            if (s_Pool.Count == 0)
            {
                return new MarkActionsAsNotUsedCommand();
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
