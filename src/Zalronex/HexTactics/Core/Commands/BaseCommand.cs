namespace Zalronex.HexTactics.Core.Commands
{
    // Basic command decleration - should also be instantiated by each single command that is appear in game's command queue
    public abstract class BaseCommand
    {
        // Executes command with reference to provided game
        public abstract void Execute(Game game);

        // Use 'ReleaseInstance()' to release command back into pool so it will be re-usable later and don't clog memory
        public abstract void ReleaseInstance();
    }
}
