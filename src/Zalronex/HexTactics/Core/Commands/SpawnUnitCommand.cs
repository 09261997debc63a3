/*
 * Creates a new unit for an owner on a given cell. The game world makes the pawn, which is then
 * placed, registered with the owner at level 1, and announced to pawn-added and unit-spawned
 * listeners.
 */
using System.Collections.Generic;
using Unity.IL2CPP.CompilerServices;

namespace Zalronex.HexTactics.Core.Commands
{
    [Il2CppSetOption(Option.NullChecks, false)]
    [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    [Il2CppSetOption(Option.DivideByZeroChecks, false)]
    public class SpawnUnitCommand : BaseCommand
    {
        private Location m_Location;
        private Player m_Owner;

        private static List<SpawnUnitCommand> s_Pool = new List<SpawnUnitCommand>();

        private SpawnUnitCommand(Location location, Player owner)
        {
            m_Location = location;
            m_Owner = owner;
        }

        public override void Execute(Game game)
        {
            var unit = game.GameWorld.CreatePawn<Unit>();
            m_Location.AddPawn(unit, game.GameWorld);
            m_Owner.AddUnit(unit, true);
            // Level is set after placement and registration but before both notifications, so
            // listeners see a level 1 unit.
            unit.Level = 1;
            game.GameWorld.InvokePawnAdded(m_Location, unit);
            // The world-level pawn-added notification comes first, followed by
            // game.Events.OnUnitSpawned.
            game.Events.OnUnitSpawned.Invoke(unit);
        }
		
        public static SpawnUnitCommand GetInstance(Location location, Player owner)
        {
            if (s_Pool.Count == 0)
            {
                return new SpawnUnitCommand(location, owner);
            }

            int i = s_Pool.Count - 1;
            var instance = s_Pool[i];
            instance.m_Location = location;
            instance.m_Owner = owner;
            s_Pool.RemoveAt(i);
            return instance;
        }

        public override void ReleaseInstance()
        {
            s_Pool.Add(this);
        }
    }
}
