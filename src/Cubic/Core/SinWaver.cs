using UnityEngine;

namespace Cubic.Core
{
    // Sin-motion imitation for selected objects
    // Transit-capable (works incrementally so you can change sin params and object movement will be gentle and non-jerky)
    public class SinWaver : MonoBehaviour
    {
        // Specifies on-set object list
        [SerializeField] private Transform[] m_ToWave;

        // Current device time
        private float m_WaveTime;
        // Local direction target- precalulated for convenience
        private Vector3 m_Direction;
        // Original object values before wave efect - zero time
        private Vector3[] m_Originals;

        // Amplitude of sin wave - (m_Direction * m_Amplitude)
        [SerializeField] private float m_Amplitude = 1.0f;
        // Speed of the object in sin wave, m/s
        [SerializeField] private float m_Speed = 1.0f;
        // Shows which direction is selected
        [SerializeField] private Vector3 m_WaveDirection = Vector3.up;

        /// <summary>
        /// Normalizing keeps the amplitude in world units regardless of the length of the
        /// configured direction.
        /// </summary>
        private void Awake()
        {
            // Calculation of local direction
            m_Direction = m_WaveDirection.normalized;
        }

        /// <summary>
        /// Originals are captured in Start, after every Awake, so positions set during other
        /// objects' Awake are used as the rest pose.
        /// </summary>
        private void Start()
        {
            // Filling how alication for original values
            m_Originals = new Vector3[m_ToWave.Length];
            for (int i = 0; i < m_ToWave.Length; i++)
            {
                var wave = m_ToWave[i];
                m_Originals[i] = wave.localPosition;
            }
        }

        /// <summary>
        /// The offset is applied to the stored originals instead of added to the current position,
        /// so errors never build up.
        /// </summary>
        private void Update()
        {
            // Positional calculation (direction * amplitude * sinus of ellapsed time multiplied by speed)
            var offset = m_Direction * m_Amplitude * Mathf.Sin(m_Speed * m_WaveTime);

            // Every alocal position to every wave in scene
            for (int i = 0; i < m_ToWave.Length; i++)
            {
                // For example, an amplitude of 2 moves each object between 2 units below and 2
                // units above its original local position.
                m_ToWave[i].localPosition = m_Originals[i] + offset;
            }
            // Calculation of sinus vawe
            m_WaveTime += Time.deltaTime;
        }
    }
}
