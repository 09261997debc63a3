/*
 * Crystal subtype with an owning player; GameWorld gives each world copy its own HQ object instead
 * of sharing it.
 */
using Zalronex.HexTactics.Core;

namespace Zalronex.HexTactics.Core
{
    public class PlayerHQ : Crystal
    {
        public Player Owner { get; set; }

        public override BasePawn CreateInstance()
        {
            return new PlayerHQ();
        }
    }
}
