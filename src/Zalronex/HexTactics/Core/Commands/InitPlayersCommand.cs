/*
 * Gives the first two players their opening energy when both still hold the -1 default from
 * PlayerDefinition.PlayerEnergy.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class InitPlayersCommand : BaseCommand
    {
        private static List<InitPlayersCommand> s_Pool = new List<InitPlayersCommand>();

        private InitPlayersCommand()
        {
        }

        public override void Execute(Game game)
        {
            // Both values must be -1: if either energy was set by the definition, neither player
            // is changed, so energies given in a definition are kept.
            if (game.PlayersManager.Players[0].Energy == -1 && game.PlayersManager.Players[1].Energy == -1)
            {
                // Players[0] gets 3 and Players[1] gets 6. Only indexes 0 and 1 are read, so the
                // game needs at least two players.
                game.PlayersManager.Players[0].Energy = 3;
                game.PlayersManager.Players[1].Energy = 6;
            }
        }

        public static InitPlayersCommand GetInstance()
        {
            if (s_Pool.Count == 0)
            {
                return new InitPlayersCommand();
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
