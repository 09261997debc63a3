/*
 * Moves a unit to a destination cell. It takes the pawn off its current location, places it on the
 * destination, notifies pawn-added listeners and marks the unit as moved.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class MoveUnitCommand : BaseCommand
    {
        private Unit m_Unit;
        private Location m_Destination;

        private static List<MoveUnitCommand> s_Pool = new List<MoveUnitCommand>();

        private MoveUnitCommand(Unit unit, Location destination)
        {
            m_Unit = unit;
            m_Destination = destination;
        }

        public override void Execute(Game game)
        {
            // The source cell is taken from the unit itself, so only the destination is stored in
            // the command.
            m_Unit.Location.RemovePawn(game.GameWorld);
            m_Destination.AddPawn(m_Unit, game.GameWorld);
            // Listeners are notified after placement, so they observe the unit at its new cell;
            // Moved is set last.
            game.GameWorld.InvokePawnAdded(m_Destination, m_Unit);
            m_Unit.Moved = true;
        }

        public static MoveUnitCommand GetInstance(Unit unit, Location destination)
        {
            if (s_Pool.Count == 0)
            {
                return new MoveUnitCommand(unit, destination);
            }

            int i = s_Pool.Count - 1;
            var instance = s_Pool[i];
            instance.m_Unit = unit;
            instance.m_Destination = destination;
            s_Pool.RemoveAt(i);
            return instance;
        }

        public override void ReleaseInstance()
        {
            s_Pool.Add(this);
        }
    }
}
