/*
 * Switches a unit's IsActive flag and tells the game world, which raises either a pawn-disabled or
 * a pawn-reenabled notification for the unit's cell.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class SetUnitActiveCommand : BaseCommand
    {
        private Unit m_Unit;
        private bool m_Active;

        private static List<SetUnitActiveCommand> s_Pool = new List<SetUnitActiveCommand>();

        private SetUnitActiveCommand(Unit unit, bool active)
        {
            m_Unit = unit;
            m_Active = active;
        }

        public override void Execute(Game game)
        {
            // The flag is set before the notification so listeners read the new state. The
            // notification fires even when the flag already had that value.
            m_Unit.IsActive = m_Active;
            if (!m_Active)
            {
                // BasePlayerAction.Execute pushes this command with false after a successful
                // action by a unit below Unit.MAX_LEVEL.
                game.GameWorld.InvokePawnDisabled(m_Unit.Location, m_Unit);
            }
            else
            {
                game.GameWorld.InvokePawnReenabled(m_Unit.Location, m_Unit);
            }
        }

        public static SetUnitActiveCommand GetInstance(Unit unit, bool active)
        {
            if (s_Pool.Count == 0)
            {
                return new SetUnitActiveCommand(unit, active);
            }

            int i = s_Pool.Count - 1;
            var instance = s_Pool[i];
            instance.m_Unit = unit;
            instance.m_Active = active;
            s_Pool.RemoveAt(i);
            return instance;
        }

        public override void ReleaseInstance()
        {
            s_Pool.Add(this);
        }
    }
}
