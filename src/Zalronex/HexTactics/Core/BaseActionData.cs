/*
 * One action's record: a used flag, a cost and the implementing BasePlayerAction.
 */
namespace Zalronex.HexTactics.Core
{
    public struct BaseActionData
    {
        public bool WasUsed;
        public int Cost;
        public BasePlayerAction Impl;
    }
}
