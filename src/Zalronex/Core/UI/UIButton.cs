/*
 * A Unity UI Button that raises its own OnSelectionChanged event on select and deselect, and asks
 * the SoundManager singleton to start a sound on select and on submit. Deselect raises the event
 * with false but plays no sound.
 */
using Zalronex.Core.Sfx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zalronex.Core.UI
{
    public class UIButton : Button
    {
        public Event<UIButton, bool> OnSelectionChanged = new Event<UIButton, bool>();

        /// <summary>
        /// Both sound parameters are static, so every button passes the same two instances by ref
        /// to SendStartEvent.
        /// </summary>
        private static SoundEventParam s_SelectedSoundEvent = new SoundEventParam() { Event = SoundEvent.UI_BUTTON_SELECTED };
        private static SoundEventParam s_SubmitedSoundEvent = new SoundEventParam() { Event = SoundEvent.UI_BUTTON_SUBMITED };

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);

            OnSelectionChanged.Invoke(this, true);

            // GetInstance returns null when no SoundManager exists in the scene, and the sound is
            // then skipped.
            var sm = Singleton<SoundManager>.GetInstance();
            if (sm != null)
            {
                sm.SendStartEvent(ref s_SelectedSoundEvent);
            }
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);

            OnSelectionChanged.Invoke(this, false);
        }

        public override void OnSubmit(BaseEventData eventData)
        {
            base.OnSubmit(eventData);

            var sm = Singleton<SoundManager>.GetInstance();
            if (sm != null)
            {
                sm.SendStartEvent(ref s_SubmitedSoundEvent);
            }
        }
    }
}
