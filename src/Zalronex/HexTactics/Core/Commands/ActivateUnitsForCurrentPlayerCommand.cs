using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    // Command that re-activates all units of the current player
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class ActivateUnitsForCurrentPlayerCommand : BaseCommand
    {
        // Hide constructor to use Get/Release API
        private ActivateUnitsForCurrentPlayerCommand()
        {
        }

        // Executes command leaving result in specified game
        public override void Execute(Game game)
        {
            // Uses whichever player is active when the command executes, not when it was queued.
            var player = game.TurnsManager.ActivePlayer;

            // Re-activate every unit of the active player
            for (var a = 0; a < player.Units.Count; a++)
            {
                var unit = player.Units[a];
                // The reenable event is raised only for units that were inactive, so active units
                // get no repeat notice.
                if (!unit.IsActive)
                {
                    game.GameWorld.InvokePawnReenabled(unit.Location, unit);
                }
                // Every unit ends ready for a new turn, whatever it did before.
                unit.IsActive = true;
                unit.Moved = false;
            }
        }

        // ********************************************************************************
        // Pool instance management
        // ********************************************************************************

        // Returns new instance from pool or creates one
        public static ActivateUnitsForCurrentPlayerCommand GetInstance()
        {
            // Pool is empty - create new instance
            if (s_Pool.Count == 0)
                return new ActivateUnitsForCurrentPlayerCommand();

            // Give from pool
            var lastIndex = s_Pool.Count - 1;
            // Taking from the end avoids shifting the list.
            var instance = s_Pool[lastIndex];
            s_Pool.RemoveAt(lastIndex);
            return instance;
        }

        // Releases current instance back to pool
        public override void ReleaseInstance()
        {
            // Nothing stops the same instance from being added twice if released twice.
            s_Pool.Add(this);
        }

        private static readonly List<ActivateUnitsForCurrentPlayerCommand> s_Pool = new List<ActivateUnitsForCurrentPlayerCommand>();
    }
}
