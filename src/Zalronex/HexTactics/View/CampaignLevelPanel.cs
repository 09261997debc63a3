/*
 * One level slot on the campaign screen. Setup shows its contents with the level image, name and
 * player color, and stores the index and the owner panel. Play starts that level through the
 * owner. While the slot's button is the event system's selection, the owner is told about it every
 * frame.
 */
namespace Zalronex.HexTactics.View
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    internal class CampaignLevelPanel : MonoBehaviour
    {
        public Text m_LevelName, m_PlayerColorName;
        public Image m_LevelGrid;
        public GameObject m_Contents;
        public Button m_Button;
        public Color m_BlueColor, m_RedColor;
        private int m_LevelIndex;
        private CampaignPanelUI m_Owner;

        public void DisablePanel()
        {
            m_Contents.SetActive(false);
        }

        public void EnableAndSetupPanel(Sprite levelImage, string levelName, bool isBlue, int index, CampaignPanelUI owner)
        {
            m_Contents.SetActive(true);
            m_LevelGrid.sprite = levelImage;
            m_LevelName.text = levelName;
            m_PlayerColorName.text = isBlue ? "Blue" : "Red";
            m_PlayerColorName.color = isBlue ? m_BlueColor : m_RedColor;
            m_LevelIndex = index;
            m_Owner = owner;
        }

        public void UI_Play()
        {
            m_Owner.PlayLevel(m_LevelIndex, false);
        }

        /// <summary>
        /// This is reported on every frame while the button is selected, not only when the
        /// selection changes.
        /// </summary>
        private void Update ()
        {
            if (EventSystem.current.currentSelectedGameObject == m_Button.gameObject)
            {
                m_Owner.OnPanelSelected(m_LevelIndex);
            }
        }
    }
}
