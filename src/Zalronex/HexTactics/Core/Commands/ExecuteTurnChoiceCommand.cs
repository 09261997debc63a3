/*
 * Applies one chosen turn option by resolving the unit and target cell from the choice's ids,
 * queuing payment of the action's cost and running the action. It then queues an income projection
 * refresh and, outside simulation leaves, a request for the next choice.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;
using Zalronex.HexTactics.Core.AI;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class ExecuteTurnChoiceCommand : BaseCommand
    {
        private TurnChoice m_Choice;

        private static List<ExecuteTurnChoiceCommand> s_Pool = new List<ExecuteTurnChoiceCommand>();

        private ExecuteTurnChoiceCommand(TurnChoice choice)
        {
            m_Choice = choice;
        }

        public override void Execute(Game game)
        {
            var choice = m_Choice;
            // A null choice makes the command do nothing.
            if (choice != null)
            {
                Execute(choice, game);
            }
        }

        public void Execute(TurnChoice choice, Game game)
        {
            var unit = game.GameWorld.GetPawn<Unit>(choice.SourceUnit);
            var destination = game.GameWorld.Locations[choice.Target];
            var owner = unit.Owner;
            // The cost is read before the action runs and is queued as a ConsumeEnergyCommand
            // charged to the unit's owner.
            int cost = game.PlayerActionsManager.GetCost(choice.Action);
            game.CommandsManager.PushCommand(ConsumeEnergyCommand.GetInstance(cost, owner));
            // Runs immediately rather than being queued, so any commands the action pushes, such
            // as the unit deactivation in BasePlayerAction, land between the energy payment and
            // the recalculation.
            game.PlayerActionsManager[choice.Action].Execute(unit, destination);
            game.CommandsManager.PushCommand(RecalculateEnergyToCollectCommand.GetInstance());
            // At a simulation leaf no next choice is requested, which ends the chain of choices
            // there.
            if (!game.AISimulationParams.IsSimulationLeaf)
            {
                game.CommandsManager.PushCommand(RequestTurnChoiceCommand.GetInstance());
            }
        }

        public static ExecuteTurnChoiceCommand GetInstance(TurnChoice choice)
        {
            if (s_Pool.Count == 0)
            {
                return new ExecuteTurnChoiceCommand(choice);
            }

            int i = s_Pool.Count - 1;
            var instance = s_Pool[i];
            instance.m_Choice = choice;
            s_Pool.RemoveAt(i);
            return instance;
        }

        public override void ReleaseInstance()
        {
            s_Pool.Add(this);
        }
    }
}
