/*
 * Sound channels, with effects fixed at zero and music at one.
 */
namespace Zalronex.Core.Sfx
{
    public enum ESoundChannel
    {
        Sfx = 0,
        Music = 1
    }
}
