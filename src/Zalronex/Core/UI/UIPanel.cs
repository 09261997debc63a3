using UnityEngine;
using UnityEngine.EventSystems;

namespace Zalronex.Core.UI
{
    // Foundation for all UI objects that behave like windows - they are shown and hidden with a fade
    // and receive interaction focus from the UIManager
    public class UIPanel : MonoBehaviour
    {
        // A reference to an UI element which will be the first selected by default.
        // We don't get this automatically because a panel might have multiple elements that can be selected first.
        [SerializeField] protected GameObject m_FirstSelected;
        // This panel will pause gameplay while shown.
        [SerializeField] private bool m_PausesGameplay;

        public Event<UIPanel> OnBecomeVisible = new Event<UIPanel>();

        public Event<UIPanel> OnBecomeInvisible = new Event<UIPanel>();

        // This used by UI manager to fade a panel. In practice we neved have about a panel that need a different speed from anothers...
        [SerializeField] private float m_OverrideDefaultVisibilityTransitionTime = -1;

        // CanvasGroup is all we need to fade a panel by adjusting its alpha.
        private CanvasGroup m_CanvasGroup;
        private UIManager m_Owner;

        protected virtual void Awake()
        {
            m_CanvasGroup = GetComponent<CanvasGroup>();
            // Alpha starts at 0 on wake, so a panel is always invisible until shown.
            CurrentAlpha = 0;
            // A panel with no pending Show is turned off at once.
            if (m_TargetAlpha == 0)
                gameObject.SetActive(false);
        }

        // Whether or not this UI has anything to interact with.
        public bool IsInteractable => m_FirstSelected != null;

        // Indicate if we're currently interacting with this panel
        public bool HasInteractionFocus { get; private set; }

        public void Initialize(UIManager owner)
        {
            m_Owner = owner;
        }

        public virtual void Show(System.Action<UIPanel> callback = null)
        {
            Debug.Log(string.Format("Show() {0}", this));
            if (m_PausesGameplay)
            {
                // Time scale is set even if the panel is already visible; OnHidden puts it back to
                // 1.
                Time.timeScale = 0;
            }

            // An already visible panel calls the callback at once and does not wait for a fade.
            if (IsVisible)
            {
                callback?.Invoke(this);
                return;
            }

            // Start fading the panel in
            m_TargetAlpha = 1;

            // The callback binding can be async
            gameObject.SetActive(true);
            // The callback fires on the next full show and is then cleared, so it runs only once.
            if (callback != null)
                OnBecomeVisibleInternal.Bind(callback);
        }

        public void GainInteractionFocus()
        {
            HasInteractionFocus = true;
            if (m_FirstSelected != null)
            {
                // Panels with no first selected element stay non-interactable even when focused.
                m_CanvasGroup.interactable = true;
                EventSystem.current.SetSelectedGameObject(m_FirstSelected);
            }
        }

        public void LostInteractionFocus()
        {
            HasInteractionFocus = false;
            // Clearing the selection stops the panel losing focus from still receiving navigation
            // input.
            EventSystem.current.SetSelectedGameObject(null);
            m_CanvasGroup.interactable = false;
        }

        /// <summary>
        /// Defaults to instant, while UIManager.HidePanel defaults to a fade.
        /// </summary>
        public virtual void Hide(bool instant = true, System.Action<UIPanel> callback = null)
        {
            if (IsHidden)
            {
                callback?.Invoke(this);
                return;
            }

            // Without the instant branch the hide finishes on the next Update.
            m_TargetAlpha = 0;

            if (callback != null)
                OnBecomeInvisibleInternal.Bind(callback);

            // This allow to turn a panel off immediately instead of fading it
            if (instant)
            {
                HideImpl();
            }
        }

        public float CurrentAlpha
        {
            set
            {
                // The stored alpha is whole numbers only, so only 0 and 1 count as visible states.
                m_CurrentAlpha = (int)value;
                m_CanvasGroup.alpha = value;
            }
        }

        /// <summary>
        /// Visible needs both an active object and a full alpha; hidden needs only a zero alpha.
        /// </summary>
        public bool IsVisible => gameObject.activeSelf && m_CurrentAlpha == 1;
        public bool IsHidden => m_CurrentAlpha == 0;

        // A LERP target for fading effect
        private int m_CurrentAlpha = 0;
        private int m_TargetAlpha = 0;

        // Event relay
        private Event<UIPanel> OnBecomeVisibleInternal = new Event<UIPanel>();
        private Event<UIPanel> OnBecomeInvisibleInternal = new Event<UIPanel>();

        protected virtual void Update()
        {
            UpdateVisibility();
            if (IsCancelButtonPressed())
            {
                ReturnToPreviousMenu();
            }
        }

        // Checks the cancel buttons of both players
        protected virtual bool IsCancelButtonPressed()
        {
            // Reads the cancel buttons of two players; both axis names must exist in the input
            // settings.
            return Input.GetButtonUp("Cancel_p0") || Input.GetButtonUp("Cancel_p1");
        }

        // Called when cancel was pressed - override to leave this panel
        protected virtual void ReturnToPreviousMenu()
        {
        }

        // Driven by Update
        private void UpdateVisibility()
        {
            if (m_CurrentAlpha != m_TargetAlpha)
            {
                Debug.Log(string.Format("UpdateVisibility() {0} {1} {2}", this, m_CurrentAlpha, m_TargetAlpha));
                // The alpha jumps straight to its target, so the show or hide callbacks fire on
                // the first Update after the change.
                CurrentAlpha = m_TargetAlpha;

                if (m_CurrentAlpha == m_TargetAlpha)
                {
                    // Finished fading
                    if (m_TargetAlpha == 1)
                    {
                        ShowImpl();
                    }
                    else if (m_TargetAlpha == 0)
                    {
                        HideImpl();
                    }
                }
            }
        }

        // Actual perks and attributes of panel visibility
        private float VisibilityTransitionSpeed
            => m_OverrideDefaultVisibilityTransitionTime <= 0
                ? m_Owner.DefaultVisibilityTransitionSpeed
                : 1 / m_OverrideDefaultVisibilityTransitionTime;

        private void ShowImpl()
        {
            // OnShown runs first, then the one-shot callbacks, then the public event.
            OnShown();
            OnBecomeVisibleInternal.Invoke(this);
            OnBecomeVisibleInternal.Clear();
            OnBecomeVisible.Invoke(this);
        }

        private void HideImpl()
        {
            // OnHidden runs before the alpha reset and events, which lets it restore the time
            // scale first.
            OnHidden();
            CurrentAlpha = 0;
            m_TargetAlpha = 0;
            OnBecomeInvisibleInternal.Invoke(this);
            OnBecomeInvisibleInternal.Clear();
            OnBecomeInvisible.Invoke(this);

            // Deactivating happens last, after listeners such as UIManager have moved focus.
            gameObject.SetActive(false);
        }

        protected virtual void OnShown()
        {
        }

        protected virtual void OnHidden()
        {
            if (m_PausesGameplay)
            {
                Time.timeScale = 1;
            }
        }
    }
}
