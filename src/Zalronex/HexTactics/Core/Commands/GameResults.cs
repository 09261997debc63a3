/*
 * Carries the outcome of a finished game, namely its winning player.
 */
namespace Zalronex.HexTactics.Core.Commands
{
    public class GameResults
    {
        public Player WinningPlayer;
    }
}
