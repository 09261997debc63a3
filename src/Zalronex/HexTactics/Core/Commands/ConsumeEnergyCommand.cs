/*
 * Subtracts a fixed amount of energy from a chosen player when executed. The amount and the player
 * are captured when GetInstance is called, and instances are recycled through a static pool.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class ConsumeEnergyCommand : BaseCommand
    {
        private int m_Energy;
        private Player m_Player;

        private static List<ConsumeEnergyCommand> s_Pool = new List<ConsumeEnergyCommand>();

        private ConsumeEnergyCommand(int energy, Player player)
        {
            m_Energy = energy;
            m_Player = player;
        }

        public override void Execute(Game game)
        {
            // Energy is not clamped here, so a cost above the current Energy leaves it negative.
            // RequestTurnChoiceCommand only offers actions whose cost is at most the player's
            // Energy.
            m_Player.Energy -= m_Energy;
        }

        public static ConsumeEnergyCommand GetInstance(int energy, Player player)
        {
            if (s_Pool.Count == 0)
            {
                return new ConsumeEnergyCommand(energy, player);
            }

            int i = s_Pool.Count - 1;
            var instance = s_Pool[i];
            instance.m_Energy = energy;
            instance.m_Player = player;
            s_Pool.RemoveAt(i);
            return instance;
        }

        public override void ReleaseInstance()
        {
            s_Pool.Add(this);
        }
    }
}
