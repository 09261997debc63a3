using UnityEngine;

namespace Zalronex.Core.Sfx
{
    // Container for Unity's AudioSource that brings additional 
    // functionality in terms of interactive sound playback and
    // FMOD-like grouping in channels
    public class SoundManagerEntry : MonoBehaviour
    {
        // Sound event name (associated with AudioSource)
        [SoundEventSelector] public string Event;

        // Channel to which this sound belongs to
        public ESoundChannel Channel;
        // Flag that indicates whether this sound should be restarted if it was played again
        // Such situation might occur if you send the same sound event from different places of the code
        // For instance - you might receive the same event from health module that player's health is low and from the other place in the code - that ammo is low so you might show warning messages
        [SerializeField] private bool m_RestartOnReCall = true;

        // Channel volume
        private float m_ChannelVolume;

        // Current value of the fade volume
        private float m_CurrentVolumeFadeValue;
        // Target value of the fade volume
        private float m_TargetVolumeFadeValue;

        // Internal helpers
        private SoundManager m_Owner;
        // Computational helper - stores volume fader coroutine if exists
        private Coroutine m_VolumeFade;

        // Base volume of the AudioSource container
        public float BaseVolume { get; private set; }
        // Active AudioSource instance
        public AudioSource AudioSource { get; private set; }

        /// <summary>
        /// Cached once, so the fade and channel multipliers always scale the volume set on the
        /// AudioSource in the inspector, not the last value written.
        /// </summary>
        private void Awake()
        {
            // Requires an AudioSource on the same GameObject; every other method reads it through
            // this property.
            AudioSource = this.GetComponent<AudioSource>();
            BaseVolume = AudioSource.volume;
        }

        // Sets owner
        public void SetOwner(SoundManager owner)
        {
            // The owner supplies SoundFadeTime to the fade coroutine, so this must be set before
            // any non-instant Play or Stop.
            m_Owner = owner;
        }

        // Updates AudioSource container volume in accordance to new channel settings
        public void OnChannelVolumeUpdated(ESoundChannel channel, float newVolume)
        {
            // Update only if channel was changed
            if (channel == Channel)
            {
                // The channel volume is stored even while silent, so a later fade or Play uses the
                // new value.
                m_ChannelVolume = newVolume;
                AudioSource.volume = CalculateVolume();
            }
        }

        // Stops sound playback
        public void Stop(ESoundTransitionMode transition)
        {
            if (transition == ESoundTransitionMode.Instant)
            {
                // Zeroing the fade value means the next fade-in starts from silence instead of the
                // old level.
                m_CurrentVolumeFadeValue = 0;
                AudioSource.Stop();
            }
            else
            {
                // Stop current fader if it is fading soundration
                if (m_VolumeFade != null)
                {
                    // Finalizing snaps to the previous target before the new fade, so the new fade
                    // starts from a settled value and not a half-faded one.
                    StopCoroutine(m_VolumeFade);
                    FinalizeVolumeFade();
                }

                m_VolumeFade = StartCoroutine(Co_VolumeFade(0));
            }
        }

        // Plays sound
        public void Play(float channelVolume, ESoundTransitionMode transition)
        {
            // If we just need to play sound and don't touch
            // if it is already playing (unless it is fading out)
            if (AudioSource.isPlaying && !m_RestartOnReCall && (m_VolumeFade == null || m_TargetVolumeFadeValue != 0)) return;

            // Stored before the transition branch so both instant and faded playback multiply by
            // the same channel volume.
            m_ChannelVolume = channelVolume;

            if (transition == ESoundTransitionMode.Instant)
            {
                // Instant playback ends a running fade and sets the fade value to full, for
                // example base 0.8 and channel 0.5 give volume 0.4.
                if (m_VolumeFade != null)
                    StopCoroutine(m_VolumeFade);
                m_VolumeFade = null;
                m_CurrentVolumeFadeValue = 1;
                AudioSource.volume = CalculateVolume();
            }
            else
            {
                // If we already in the fading process we need to kill
                // that coroutine because obviously we want to fade-in right here
                if (m_VolumeFade != null)
                {
                    StopCoroutine(m_VolumeFade);
                    // If the previous fade was a fade-out, finalizing stops the source; the Play
                    // call below restarts it.
                    FinalizeVolumeFade();
                }
                
                m_VolumeFade = StartCoroutine(Co_VolumeFade(1));
            }

            // Runs after the fade coroutine starts, so playback begins at the current fade value
            // and rises from there.
            AudioSource.Play();
        }

        // Volume fader coroutine
        private System.Collections.IEnumerator Co_VolumeFade(float targetValue)
        {
            // Setup
            m_TargetVolumeFadeValue = targetValue;
            // The fade starts from wherever the volume currently is, so a fade-in after a
            // half-finished fade-out does not jump.
            float srcBlendVal = m_CurrentVolumeFadeValue;

            // Fading process
            var elapsed = 0f;
            // If SoundFadeTime is zero or less the loop never runs and the fade finalizes at once.
            while (elapsed < m_Owner.SoundFadeTime)
            {
                // Compute value
                var lerp = elapsed / m_Owner.SoundFadeTime;
                // For example, halfway through a fade from 0 to 1 the fade value is 0.5.
                m_CurrentVolumeFadeValue = Mathf.Lerp(srcBlendVal, targetValue, lerp);

                // Apply
                AudioSource.volume = CalculateVolume();

                // Yeild
                yield return null;

                // Update loop variables
                elapsed += Time.deltaTime;
            }

            // Make sure we are in perfect 0 / 1 alpha
            FinalizeVolumeFade();
        }

        // Finalizes volume fade
        private void FinalizeVolumeFade()
        {
            // Shared by normal completion and interrupted fades, it always lands exactly on the
            // target and clears the coroutine handle.
            m_CurrentVolumeFadeValue = m_TargetVolumeFadeValue;
            AudioSource.volume = CalculateVolume();
            m_VolumeFade = null;

            // If we just faded-out sound to zero - we need to stop playback
            if (m_CurrentVolumeFadeValue == 0)
                AudioSource.Stop();
        }

        // Calculates AudioContainer volume from the set of predefined values accordingly
        private float CalculateVolume()
        {
            // A product of three factors: any factor at 0 silences the source.
            return m_CurrentVolumeFadeValue * BaseVolume * m_ChannelVolume;
        }
    }
}
