/*
 * Exposes one IPlayerPrefs backed by Unity PlayerPrefs, created and initialized on the first read
 * of PlayerPrefs. PortablePrefsDeinitializator calls Deinitialize when that component is
 * destroyed. Deinitialize keeps the instance, so a later read returns the same object without
 * initializing it again.
 */
namespace Zalronex.Core
{
    using Zalronex.Core.Internal;
    using UnityEngine;

    public class PortablePlayerPrefs
    {
        static IPlayerPrefs s_Prefs;
       
        private static void Initialize()
        {
            s_Prefs = new UnityPlayerPrefs();
            s_Prefs.Initialize();
            
        }

        public static void Deinitialize()
        {
            if (s_Prefs != null)
            {
                s_Prefs.Deinitialize();
            }
        }

        public static IPlayerPrefs PlayerPrefs
        {
            get
            {
                if (s_Prefs == null)
                {
                    Initialize();
                }
                return s_Prefs;
            }
        }
    }

    public class PortablePrefsDeinitializator : MonoBehaviour
    {
        void OnDestroy()
        {
            PortablePlayerPrefs.Deinitialize();
        }
    }
}
