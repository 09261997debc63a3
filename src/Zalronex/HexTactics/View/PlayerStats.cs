/*
 * Shows one player's energy and energy to collect, refreshing the texts whenever that player's
 * data changes, until the component is destroyed.
 */
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
    public class PlayerStats : MonoBehaviour
    {
        [SerializeField] Text m_PlayerNameText = null;
        [SerializeField] Text m_EnergyText = null;
        [SerializeField] Text m_EnergyToCollectText = null;

        private Player m_Player;
        private EventBinder m_EventBinder = new EventBinder();

        public void InitView(Player player)
        {
            m_Player = player;

            // Bound before the first UpdateStats call, so any later change to the player's data
            // refreshes the texts.
            m_EventBinder.Bind<Player>(m_Player.OnPlayerDataChanged, (Player pl) =>
            {
                UpdateStats();
            });

            UpdateStats();
        }

        private void HandleIsActiveChanged(bool prev, VerboseValue<bool> newVal)
        {
            // A FontStyle of 0 is Normal. A true value switches all three texts to bold.
            FontStyle fontStyle = 0;
            if (newVal.Value) fontStyle = FontStyle.Bold;
            m_PlayerNameText.fontStyle = fontStyle;
            m_EnergyText.fontStyle = fontStyle;
            m_EnergyToCollectText.fontStyle = fontStyle;
        }

        private void UpdateStats()
        {
            m_EnergyText.text = m_Player.Energy.ToString();
            // Shown with a leading plus sign, so 3 appears as +3.
            m_EnergyToCollectText.text = "+" + m_Player.EnergyToCollect;
        }

        void OnDestroy()
        {
            m_EventBinder.UnBindAll();
        }
    }
}
