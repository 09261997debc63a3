/*
 * Drives one entry of a radial menu, which has a glow image behind it and content made of an icon,
 * a thunder icon and a cost label. Highlighting runs a coroutine that fades the glow's alpha and
 * crossfades the content color over 0.25 seconds, tinting the glow with the active player's color.
 * IsActive sets the content color at once instead. Presses go to the RadialMenuController found at
 * or above this object in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Zalronex.HexTactics.View
{
    public class RadialMenuItem : MonoBehaviour
    {
        const float HIGHLIGHT_TRANSITION_TIME = 0.25f;
        #region Inspector variables

        [SerializeField]
        private Color contentSelectionColor = Color.black;
        [SerializeField]
        private Color contentDefaultColor = Color.white;

        [SerializeField]
        private Image m_HighlightedImage;

        [SerializeField]
        private Image m_Icon;

        [SerializeField]
        private Image m_ThunderIcon;

        [SerializeField]
        private Text m_CostLabel;

        #endregion

        #region Private members

        private bool m_IsHighlighted;
        private RadialMenuController m_RadialMenuController;

        #endregion

        #region Mono events

        void Awake()
        {
            m_IsHighlighted = false;
            // The glow starts invisible.
            SetAlpha(0);
            // GetComponentInParent checks this object itself before its parents.
            m_RadialMenuController = GetComponentInParent<RadialMenuController>();
        }

        #endregion

        #region Public stuff

        public void SetHighlighted(bool highlighted, bool clearing = false)
        {
            // Repeated calls with the same state do nothing, so a fade already running is not
            // restarted.
            if (highlighted == m_IsHighlighted)
            {
                return;
            }

            // Without global view params the disabled color can't be read; the call is dropped and
            // the highlight flag stays unchanged.
            if (ViewGlobalParams.GetInstance() == null)
            {
                return;
            }

            m_IsHighlighted = highlighted;
            this.StopAllCoroutines();
            float alpha = highlighted ? 1f : 0f;
            // Highlighted content turns black; otherwise it turns white if the item is active or
            // being cleared, else the disabled color.
            Color color = highlighted ? Color.black : m_IsActive || clearing ? Color.white : ViewGlobalParams.GetInstance().Params.UIParams.RadialMenuDisabledColor;
            this.StopAllCoroutines();
            StartCoroutine(Co_ChangeHighlightVisuals(alpha, color));
        }

        IEnumerator Co_ChangeHighlightVisuals(float targetAlpha, Color targetColor, bool donNotChangeOriginColor = false)
        {
            // By default the fade starts from the inverse of the target: highlighting goes from
            // alpha 0 to 1 and from white content to black, and unhighlighting does the reverse.
            float srcAplha = 1.0f - targetAlpha;
            Color srcColor = new Color(1.0f - targetColor.r, 1.0f - targetColor.g, 1.0f - targetColor.b);

            if (donNotChangeOriginColor)
            {
                // Clear uses this to fade from whatever the glow and label show now instead of
                // from the inverse.
                srcAplha = m_HighlightedImage.color.a;
                srcColor = m_CostLabel.color;
            }

            Color col = PlayerActivationView.GetInstance().ActivePlayerColor;
            // The glow takes the active player's hue with the starting alpha; only its alpha is
            // animated below.
            Color glowColor = new Color(col.r, col.g, col.b, srcAplha);
            m_HighlightedImage.color = glowColor;

            float dt = 0.0f;
            while (dt < HIGHLIGHT_TRANSITION_TIME)
            {
                // dt grows after each yield, so the first frame shows the start values; at 60
                // frames per second the fade lasts about 15 frames.
                float alpha = Mathf.Lerp(srcAplha, targetAlpha, dt / HIGHLIGHT_TRANSITION_TIME);
                // Content colors are built with alpha 1, so the fade never changes content
                // transparency.
                Color color = new Color(Mathf.Lerp(srcColor.r, targetColor.r, dt / HIGHLIGHT_TRANSITION_TIME), Mathf.Lerp(srcColor.g, targetColor.g, dt / HIGHLIGHT_TRANSITION_TIME), Mathf.Lerp(srcColor.b, targetColor.b, dt / HIGHLIGHT_TRANSITION_TIME));

                SetAlpha(alpha);
                SetContentColor(color);

                yield return null;
                dt += Time.deltaTime;
            }

            // Sets the exact targets, since the loop stops before the fraction reaches 1.
            SetAlpha(targetAlpha);
            SetContentColor(targetColor);

            yield return 0;
        }

        private void SetAlpha(float alpha)
        {
            Color color = m_HighlightedImage.color;
            color.a = alpha;
            m_HighlightedImage.color = color;
        }

        private void SetContentColor(Color color)
        {
            m_Icon.color = color;
            m_ThunderIcon.color = color;
            m_CostLabel.color = color;
        }

        public void Select()
        {
            Color col = PlayerActivationView.GetInstance().ActivePlayerColor;
            SetContentColor(Color.white);
        }

        bool m_IsActive;
        public bool IsActive
        {
            get { return m_IsActive; }
            set
            {
                // The content color is set at once; a highlight coroutine that is still running
                // overwrites it on its following frames.
                m_IsActive = value;

                Color c = Color.white;
                if(!m_IsActive)
                {
                    c = ViewGlobalParams.GetInstance().Params.UIParams.RadialMenuDisabledColor;
                }
                SetContentColor(c);
            }
        }

        /// <summary>
        /// Fades the glow out from its current alpha and leaves the item unhighlighted. The content
        /// is set white immediately, before the coroutine takes it as its start color.
        /// </summary>
        public void Clear()
        {
            m_IsHighlighted = false;
            this.StopAllCoroutines();
            SetContentColor(Color.white);
            StartCoroutine(Co_ChangeHighlightVisuals(0f, Color.white, true));
        }
        #endregion

        #region UI events

        public void UI_Pressed()
        {
            m_RadialMenuController.ChildSelected(this);
        }

        #endregion
    }
}
