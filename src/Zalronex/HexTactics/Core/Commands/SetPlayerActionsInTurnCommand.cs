/*
 * Overwrites a player's ActionsInThisTurn with a value captured when GetInstance is called, so the
 * change takes effect only when the command is executed, not when it is created.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class SetPlayerActionsInTurnCommand : BaseCommand
    {
        private int m_ActionsToSet;
        private Player m_Player;

        private static List<SetPlayerActionsInTurnCommand> s_Pool = new List<SetPlayerActionsInTurnCommand>();

        private SetPlayerActionsInTurnCommand(Player player, int actionsToSet)
        {
            m_Player = player;
            m_ActionsToSet = actionsToSet;
        }

        public override void Execute(Game game)
        {
            // Replaces rather than adds: pushing it with 2 leaves the count at 2 whatever it was
            // before. StartNextTurnCommand separately resets the new active player's count to 0.
            m_Player.ActionsInThisTurn = m_ActionsToSet;
        }

        public static SetPlayerActionsInTurnCommand GetInstance(Player player, int actionsToSet)
        {
            if (s_Pool.Count == 0)
            {
                return new SetPlayerActionsInTurnCommand(player, actionsToSet);
            }

            int i = s_Pool.Count - 1;
            var instance = s_Pool[i];
            instance.m_Player = player;
            instance.m_ActionsToSet = actionsToSet;
            s_Pool.RemoveAt(i);
            return instance;
        }

        public override void ReleaseInstance()
        {
            s_Pool.Add(this);
        }
    }
}
