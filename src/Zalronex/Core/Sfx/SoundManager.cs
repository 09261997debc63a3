/*
 * Plays named sound events through the SoundManagerEntry children found in Awake, with a volume
 * for each channel. A start or stop event finds the first entry whose Event equals the name and
 * calls its Play or Stop with the event's transition. Unknown names and entries without an
 * AudioSource are ignored. SetChannelVolume stores the new volume and notifies every entry, and
 * Play passes the channel's current volume.
 */
namespace Zalronex.Core.Sfx
{
    using System.Collections.Generic;
    using UnityEngine;
    using Zalronex.Core;
    
    public class SoundEventSelectorAttribute : PropertyAttribute
    {

    }

    public class SoundEvent
    {
        public const string UNDEFINED = "Undefined";
		public const string UI_BUTTON_SELECTED = "UI_BUTTON_SELECTED";
		public const string UI_BUTTON_SUBMITED = "UI_BUTTON_SUBMITED";
        
        public static List<string> AllEvents;

        /// <summary>
        /// Lists the three name constants in declaration order, built once when the type is first
        /// used.
        /// </summary>
        static SoundEvent()
        {
            AllEvents = new List<string>();
            AllEvents.Add(UNDEFINED);
            AllEvents.Add(UI_BUTTON_SELECTED);
            AllEvents.Add(UI_BUTTON_SUBMITED);
        }
    }

    public class SoundManager : Singleton<SoundManager>
    {
        [SerializeField]
        float m_SoundFadeTime = 0.5f;

        SoundManagerEntry[] m_Entries;
        float[] m_VolumeForChannel;


        protected override void Awake()
        {
            base.Awake();
            // Only entries under this object at Awake are known; FindEntry never finds children
            // added later.
            m_Entries = GetComponentsInChildren<SoundManagerEntry>();
            for (int i = 0; i < m_Entries.Length; i++)
            {
                m_Entries[i].SetOwner(this);
            }
            // Indexed by the ESoundChannel integer value, so only 0 and 1 are valid in
            // GetChannelVolume and SetChannelVolume.
            m_VolumeForChannel = new float[]
            {
                1.0f, //ingame
                1.0f //ui
            };
        }

        public void SendStartEvent(string eventName)
        {
            // Builds a parameter with only Event set, so Transition keeps its default value.
            SendStartEvent(new SoundEventParam() { Event = eventName });
        }

        public void SendStartEvent(SoundEventParam ev)
        {
            SendStartEvent(ref ev);
        }

        public void SendStartEvent(ref SoundEventParam ev)
        {
            var entry = FindEntry(ev.Event);
            Play(entry, ref ev);
        }

        public void SendStopEvent(SoundEventParam ev)
        {
            SendStopEvent(ref ev);
        }

        public void SendStopEvent(ref SoundEventParam ev)
        {
            var entry = FindEntry(ev.Event);

            if(entry == null || entry.AudioSource == null)
            {
                return;
            }
            entry.Stop(ev.Transition);
        }
            
        void Play(SoundManagerEntry entry,ref SoundEventParam ev)
        {
            if(entry == null || entry.AudioSource == null)
            {
                return;
            }

            entry.Play(GetChannelVolume(entry.Channel), ev.Transition);
        }

        SoundManagerEntry FindEntry(string ev)
        {
            for (int i = 0; i < m_Entries.Length; i++)
            {
                if(m_Entries[i].Event == ev)
                {
                    return m_Entries[i];
                }
            }
            return null;
        }

        public float GetChannelVolume(ESoundChannel channel)
        {
            return m_VolumeForChannel[(int)channel];
        }

        public void SetChannelVolume(ESoundChannel channel, float value)
        {
            m_VolumeForChannel[(int)channel] = value;
            for (int i = 0; i < m_Entries.Length; i++)
            {
                // Every entry is notified, including those on other channels.
                m_Entries[i].OnChannelVolumeUpdated(channel, value);
            }
        }

        public float SoundFadeTime
        {
            get
            {
                return m_SoundFadeTime;
            }
        }
    }
}
