/*
 * Raises a captured unit's Level by one when executed, reusing instances through the same static
 * pool as the other commands.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class LevelUpCommand : BaseCommand
    {
        private Unit m_Unit;

        private static List<LevelUpCommand> s_Pool = new List<LevelUpCommand>();

        private LevelUpCommand(Unit unit)
        {
            m_Unit = unit;
        }

        public override void Execute(Game game)
        {
            // No upper bound is applied here; BasePlayerAction compares Level against
            // Unit.MAX_LEVEL to decide whether the acting unit is deactivated.
            m_Unit.Level++;
        }

        public static LevelUpCommand GetInstance(Unit unit)
        {
            if (s_Pool.Count == 0)
            {
                return new LevelUpCommand(unit);
            }

            int i = s_Pool.Count - 1;
            var instance = s_Pool[i];
            instance.m_Unit = unit;
            s_Pool.RemoveAt(i);
            return instance;
        }

        public override void ReleaseInstance()
        {
            s_Pool.Add(this);
        }
    }
}
