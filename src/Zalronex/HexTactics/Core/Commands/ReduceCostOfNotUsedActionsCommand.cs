/*
 * Lowers by one the cost of each available action that went unused during the turn that is ending;
 * used actions keep their cost.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;
namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class ReduceCostOfNotUsedActionsCommand : BaseCommand
    {
        private static List<ReduceCostOfNotUsedActionsCommand> s_Pool = new List<ReduceCostOfNotUsedActionsCommand>();

        private ReduceCostOfNotUsedActionsCommand()
        {
        }

        public override void Execute(Game game)
        {
            var manager = game.PlayerActionsManager;
            var actions = manager.AvailableActions;
            for (int i = 0; i < actions.Length; i++)
            {
                // Reads the flags set through ActionWasUsed in BasePlayerAction.Execute, so this
                // must run before MarkActionsAsNotUsedCommand resets them, which is the order
                // PlayerPassCommand pushes them in.
                if (!manager.GetWasUsed(actions[i]))
                {
                    // Example: an action of cost 4 left unused becomes 3; the step is always 1.
                    manager.ReduceCost(actions[i], 1);
                }
            }
        }

        public static ReduceCostOfNotUsedActionsCommand GetInstance()
        {
            if (s_Pool.Count == 0)
            {
                return new ReduceCostOfNotUsedActionsCommand();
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
