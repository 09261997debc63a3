using UnityEngine;

namespace Zalronex.HexTactics.View
{
    internal class PlatformVisibilitySwitcher : MonoBehaviour
    {
        [SerializeField]
        bool m_HideInProduction = false;

        [Header("Select platforms where this object will be active:")]
        [SerializeField]
        bool m_Android = true;
        [SerializeField]
        bool m_IOS = true;
        [SerializeField]
        bool m_NintendoSwitch = true;
        [SerializeField]
        bool m_PC = true;
        [SerializeField]
        bool m_UnityEditor = true;

        void Start()
        {
            // Starts hidden, so the object stays inactive unless the flag of the platform it runs
            // on shows it. A build for none of the named platforms counts as PC.
            Hide();
#if UNITY_EDITOR
            if (m_UnityEditor)
#elif UNITY_ANDROID
            if (m_Android)
#elif UNITY_IOS
            if (m_IOS)
#elif UNITY_SWITCH
            if (m_NintendoSwitch)
#else
            if (m_PC)
#endif
            {
                Show();
            }
            // Checked last so it overrides Show; it applies whenever the flag is set.
            if(m_HideInProduction)
            {
                Hide();
            }
        }

        void Show()
        {
            gameObject.SetActive(true);
        }
        void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
