/*
 * Shows an on-screen notice while the AI is thinking, acting as the target of the AI controller's
 * callbacks. Start and end calls set a target alpha that the root canvas group fades toward each
 * frame, and progress reports fill an image. While the target alpha is 1, the text pulses in
 * opacity, and the stop button of either player sets a cancel flag that the AI side can read
 * through IsCancelled. The flag is cleared whenever thinking starts or ends.
 */
namespace Zalronex.HexTactics.View
{
    using Zalronex.Core;
    using Zalronex.HexTactics.Core;
    using UnityEngine;
    using UnityEngine.UI;

    public class AIStateNotyfication : Singleton<AIStateNotyfication>, IAIControllerInterface 
    {
        /// <summary>
        /// Seconds a fade from fully hidden to fully shown takes, since alpha moves by deltaTime
        /// divided by this each frame.
        /// </summary>
        private const float ALPHA_TRANSITION_TIME = .25f;

        [SerializeField]
        private GameObject m_Root;

        [SerializeField]
        private Image m_AIProgress;

        [SerializeField]
        private Text m_AIText;

        [SerializeField]
        private float m_TextAnimationSpeed = 6f;

        [SerializeField]
        private float m_TextAnimationAmp = .3f;

        [SerializeField]
        private Button m_CancelButton;

        private CanvasGroup m_CanvasGroup;

        private float m_TargetAlpha;

        private float m_ElapsedThinkingtime;

        private bool m_IsCancelled;

        protected override void Awake()
        {
            base.Awake();

            // The root must carry a CanvasGroup; the notice starts fully transparent with an empty
            // progress bar.
            m_CanvasGroup = m_Root.GetComponent<CanvasGroup>();
            m_CanvasGroup.alpha = 0f;

            m_TargetAlpha = 0f;

            m_AIProgress.fillAmount = 0f;
        }

        public void OnProgressReport(float progress)
        {
            m_AIProgress.fillAmount = progress;
        }

        public void OnThinkingEnded()
        {
            m_TargetAlpha = 0f;

            m_IsCancelled = false;
        }

        public void OnThinkingStarted()
        {
            m_IsCancelled = false;
            m_TargetAlpha = 1f;
            m_ElapsedThinkingtime = 0f;
        }

        public void Update()
        {
            this.UpdateGlobalAplha();

            // The fade keeps running after thinking ends, but pulsing and cancel input stop once
            // the target alpha drops to 0.
            if (IsAIThinking == false)
                return;

            this.UpdateTextAlpha();
            this.UpdateInputs();
        }

        private void UpdateInputs()
        {
            HandleStopInput();
        }

        private void UpdateTextAlpha()
        {
            var color = m_AIText.color;
            var val = m_TextAnimationAmp * Mathf.Sin(m_TextAnimationSpeed * m_ElapsedThinkingtime);
            // Alpha oscillates between 1 minus twice the amplitude and 1; with amplitude .3 it
            // ranges from .4 to 1.
            color.a = (1f - m_TextAnimationAmp) + val;
            m_AIText.color = color;
            m_ElapsedThinkingtime += Time.deltaTime;
        }

        public void HandleStopInput()
        {
            if (Input.GetButtonUp("Stop_p0") || Input.GetButtonUp("Stop_p1"))
            {
                UI_CancelThinking();
            }
        }

        public void UI_CancelThinking()
        {
            m_IsCancelled = true;
        }

        private void UpdateGlobalAplha()
        {
            var alpha = Mathf.MoveTowards(m_CanvasGroup.alpha, m_TargetAlpha, Time.deltaTime / ALPHA_TRANSITION_TIME);
            m_CanvasGroup.alpha = alpha;
        }

        private bool IsAIThinking
        {
            // Thinking is inferred from the target alpha, so this is true only between a start
            // call and an end call.
            get { return m_TargetAlpha == 1f; }
        }

        public bool IsCancelled
        {
            get { return m_IsCancelled; }
        }
    }

}
