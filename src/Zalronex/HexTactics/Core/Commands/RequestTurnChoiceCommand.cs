/*
 * Builds the list of legal turn choices for the active player and passes it to that player to pick
 * from. Each affordable, non-ignored action asks every active unit of the player for its targets.
 * Once the game has ended, the list stays empty.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;
using Zalronex.HexTactics.Core.AI;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class RequestTurnChoiceCommand : BaseCommand
    {
        private static List<RequestTurnChoiceCommand> s_Pool = new List<RequestTurnChoiceCommand>();

        private RequestTurnChoiceCommand()
        {
        }

        public override void Execute(Game game)
        {
            var player = game.TurnsManager.ActivePlayer;
            // The capacity of 40 only presizes the list; more choices may still be added.
            var choices = new List<TurnChoice>(40);
            // A non-null GameResults means the game is over; the player is still called, with an
            // empty list.
            if (game.GameResults == null)
            {
                CollectAllTurnChoices(choices, game, player);
            }

            player.RequestTurnChoice(choices);
        }

        private void CollectAllTurnChoices(List<TurnChoice> choices, Game game, Player player)
        {
            var manager = game.PlayerActionsManager;
            var actions = manager.AvailableActions;

            var currentPlayerEnergy = player.Energy;
            for (int a = 0; a < actions.Length; a++)
            {
                var cost = manager.GetCost(actions[a]);
                // A cost equal to the current energy is allowed: with 3 energy, a cost-3 action is
                // offered and a cost-4 action is skipped.
                if (cost > currentPlayerEnergy)
                {
                    continue;
                }
                // AISimulationParams can switch off each of these four action kinds, pruning them
                // from the list.
                if ((actions[a] == EPlayerAction.LevelUp && game.AISimulationParams.IgnoreLevelUp) ||
                    (actions[a] == EPlayerAction.Spawn && game.AISimulationParams.IgnoreSpawn) ||
                    (actions[a] == EPlayerAction.Disable && game.AISimulationParams.IgnoreDisable) ||
                    (actions[a] == EPlayerAction.Move && game.AISimulationParams.IgnoreMove))
                {
                    continue;
                }

                var action = manager[actions[a]];
                for (int u = 0; u < player.Units.Count; u++)
                {
                    var unit = player.Units[u];
                    // Inactive units, such as those disabled after acting, offer no targets.
                    if (!unit.IsActive)
                    {
                        continue;
                    }

                    action.CollectTargets(choices, game, unit);
                }
            }
        }

        public static RequestTurnChoiceCommand GetInstance()
        {
            if (s_Pool.Count == 0)
            {
                return new RequestTurnChoiceCommand();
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
