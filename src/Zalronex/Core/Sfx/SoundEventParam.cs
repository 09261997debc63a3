/*
 * A sound event name paired with its transition mode.
 */
namespace Zalronex.Core.Sfx
{
    public struct SoundEventParam
    {
        public string Event;
        public ESoundTransitionMode Transition;
    }
}
