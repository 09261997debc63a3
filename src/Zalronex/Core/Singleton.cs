using UnityEngine;

namespace Zalronex.Core
{
	// A generic singleton class designed to work on any component
	//
	// Awake() and OnDestroy() are flagged for virtual usage if you need. 
    public class Singleton<T> : MonoBehaviour
		where T : Singleton<T>
    {
		// Instance of the singleton
		protected static T m_Instance;

        /// <summary>
        /// The last instance to wake becomes the cached one; an earlier instance is replaced.
        /// </summary>
        protected virtual void Awake()
        {
			// Assign
			m_Instance = (T)this;
        }

		// Make sure we clean it up when done
		protected virtual void OnDestroy()
		{
			// Clears the cache even when a different instance is the cached one.
			m_Instance = null;
		}

        /// <summary>
        /// Returns an instance of this singleton.
        /// While playing, the cached instance is returned and looked up in the Scene if it is missing.
        /// Outside of play mode the Scene is searched on every call.
        /// </summary>
        /// <returns>An instance of this singleton class found in the Scene, or null.</returns>
        public static T GetInstance()
        {
			if (Application.isPlaying == true)
			{
				if (m_Instance == null)
				{
					// Lazy scene lookup covers calls made before this object's Awake has run.
					m_Instance = (T)FindObjectOfType(typeof(T));
				}

				return m_Instance;
			}
			else
			{
				// In edit mode Awake has not run, so nothing is cached and each call searches the
				// scene.
				return (T)FindObjectOfType(typeof(T));
			}
        }
    }
}
