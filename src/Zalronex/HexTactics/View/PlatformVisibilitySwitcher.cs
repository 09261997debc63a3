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
            // Starts hidden, so the object stays inactive unless the flag check below shows it.
            Hide();
            if (m_Android)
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
