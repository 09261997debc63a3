/*
 * Hands the turn to the next player and zeroes that player's ActionsInThisTurn.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class StartNextTurnCommand : BaseCommand
    {
        private static List<StartNextTurnCommand> s_Pool = new List<StartNextTurnCommand>();

        private StartNextTurnCommand()
        {
        }

        public override void Execute(Game game)
        {
            // ActivePlayer is read after ActivateNextTurn, so the reset hits the incoming player,
            // not the one who just passed. PlayerPassCommand pushes this after income collection
            // and cost reduction for the outgoing player.
            game.TurnsManager.ActivateNextTurn();
            game.TurnsManager.ActivePlayer.ActionsInThisTurn = 0;
        }

        public static StartNextTurnCommand GetInstance()
        {
            if (s_Pool.Count == 0)
            {
                return new StartNextTurnCommand();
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
