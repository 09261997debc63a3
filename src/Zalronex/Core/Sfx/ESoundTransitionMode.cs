/*
 * Whether a sound change is instant or smooth.
 */
namespace Zalronex.Core.Sfx
{
    public enum ESoundTransitionMode
    {
        Instant,
        Smooth
    }
}
