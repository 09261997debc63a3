/*
 * Plain crystal pawn; CreateInstance lets cloning produce a Crystal, not a base instance.
 */
using Zalronex.HexTactics.Core;

namespace Zalronex.HexTactics.Core
{
    public class Crystal : BasePawn
    {
        public override BasePawn CreateInstance()
        {
            return new Crystal();
        }
    }
}
