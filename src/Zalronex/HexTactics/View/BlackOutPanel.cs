/*
 * Fades a set of UI graphics over the screen to cover transitions, and blocks all input while the
 * panel is up. Show makes the graphics transparent, shows the panel, blocks input and fades up.
 * Hide fades down, and then PostLoadingBlock waits a further delay before it actually hides the
 * panel and releases input. Both entry points stop running coroutines first, so only the latest
 * fade drives the alpha. The callback fires when a fade finishes, before that extra delay.
 */
using UnityEngine;

using UnityEngine.UI;

using Zalronex.HexTactics.Visuals;

using Zalronex.Core;
using Zalronex.Core.UI;

using System.Collections.Generic;

namespace Zalronex.HexTactics.View
{
    /// <summary>
    /// Used to facilitate the wonderful fades between menu and game.
    /// </summary>
    public class BlackOutPanel : UIPanel
    {
        [SerializeField] private AnimationCurve m_FadeCurve;

        [SerializeField] private Graphic[] m_ElementsToFade;

        /// <summary>
        /// The input module to block all input when the panel goes over the screen to undo that. We need to do this because of controller navigation.
        /// </summary>
        [SerializeField] private SwitchEnabledInputModule m_InputModule;

        [SerializeField] private float m_FadeInTime = 1.0f;
        [SerializeField] private float m_FadeOutTime = 1.0f;
        [SerializeField] private float m_PostLoadingBlockTime = 1.0f;

        public override void Show(System.Action<UIPanel> callback = null)
        {
            this.SetVisibility(0.0f);
            base.Show();
            this.StopAllCoroutines();
            this.StartCoroutine(FadeElements(fadeIn: true, callback: callback));

            m_InputModule.m_BlockAllInput = true;
        }

        public override void Hide(bool instant = true, System.Action<UIPanel> callback = null)
        {
            // An inactive panel cannot run coroutines, so it is hidden at once; the callback is
            // not passed on in this case.
            if (this.isActiveAndEnabled == false)
            {
                base.Hide(instant);
                return;
            }

            this.SetVisibility(1.0f);
            this.StopAllCoroutines();
            this.StartCoroutine(FadeElements(fadeIn: false, callback: callback));
        }

        private System.Collections.IEnumerator FadeElements(bool fadeIn, System.Action<UIPanel> callback = null)
        {
            var origin = fadeIn ? 0.0f : 1.0f;
            var target = fadeIn ? 1.0f : 0.0f;

            var fadeTime = fadeIn ? m_FadeInTime : m_FadeOutTime;

            // If we already have a level loaded, load game requests are instant
            if (Singleton<GlobalGameController>.GetInstance().m_LevelSwitchInProgress)
            {
                fadeTime = 0.0f;
            }

            // dt / fadeTime runs from 0 toward 1, and the curve maps it to progress. LerpUnclamped
            // lets curve values outside 0..1 overshoot. With a zero fade time the loop is skipped
            // and the target alpha is set directly.
            for (var dt = 0.0f; dt < fadeTime; dt += Time.deltaTime)
            {
                var time = m_FadeCurve.Evaluate(dt / fadeTime);

                var visibility = Mathf.LerpUnclamped(origin, target, time);
                this.SetVisibility(visibility);

                yield return new WaitForEndOfFrame();
            }

            this.SetVisibility(target);

            if (fadeIn == false)
            {
                // Input stays blocked and the panel stays shown until PostLoadingBlock has waited
                // m_PostLoadingBlockTime.
                StartCoroutine(PostLoadingBlock());
            }

            callback.SafeInvoke(this);
        }

        private System.Collections.IEnumerator PostLoadingBlock()
        {
            yield return new WaitForSeconds(m_PostLoadingBlockTime);
            base.Hide();
            m_InputModule.m_BlockAllInput = false;
        }

        private void SetVisibility(float alpha)
        {
            // Only alpha changes; each graphic keeps its own RGB.
            for (var i = 0; i < m_ElementsToFade.Length; ++i)
            {
                m_ElementsToFade[i].color = new Color(m_ElementsToFade[i].color.r
                                                        , m_ElementsToFade[i].color.g
                                                        , m_ElementsToFade[i].color.b
                                                        , alpha);
            }
        }
    }
}
