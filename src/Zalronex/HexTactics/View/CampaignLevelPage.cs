/*
 * Exposes the two row objects of one campaign level page, assigned in the inspector.
 */
namespace Zalronex.HexTactics.View
{
    using UnityEngine;
    internal class CampaignLevelPage : MonoBehaviour
    {
        public GameObject m_Row1, m_Row2;
    }
}
