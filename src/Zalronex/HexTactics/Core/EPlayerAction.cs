/*
 * Five player actions numbered from zero, from Spawn up to Move at 4.
 */
namespace Zalronex.HexTactics.Core
{
    public enum EPlayerAction
    {
        Spawn = 0,
        LevelUp,
        Attack,
        Disable,
        Move
    }
}
