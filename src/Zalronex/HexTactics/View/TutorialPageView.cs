/*
 * Shows one tutorial page by putting the given sprite into its Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
    public class TutorialPageView : MonoBehaviour
    {
        [SerializeField] private Image m_Image;

        public void SetImage(Sprite page)
        {
            m_Image.sprite = page;
        }
    }
}
