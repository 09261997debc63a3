/*
 * Presents tutorial pages as a horizontal strip of spawned page views that slides one page width
 * per step. The first Show spawns a view for each definition under m_PagesRoot and records the
 * root's starting X. Input sets a wanted page and updates the title, counter and arrows at once.
 * UpdateScroll then eases the root from the current page's offset to the wanted one over
 * m_ScrollTime along the curve, and commits m_CurrentPage when the time is up.
 */
using Zalronex.Core;
using Zalronex.Core.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{

    /// <summary>
    /// Title and sprite for one tutorial page.
    /// </summary>
    [Serializable]
    public class TutorialPageDefinition
    {
        public string Title;
        public Sprite Page;
    }

    public class TutorialPanel : UIPanel
    {
        /// <summary>
        /// Horizontal distance per page: page n sits at the original root X minus n times this
        /// value.
        /// </summary>
        [SerializeField] private float m_RootShiftForPage = 300f;
        [SerializeField] private float m_ScrollTime = 0.5f;

        [SerializeField] private TutorialPageView m_ViewPrefab;
        [SerializeField] private RectTransform m_PagesRoot;
        [SerializeField] private TutorialPageDefinition[] m_Pages;

        [SerializeField] private Text m_TitleText;
        [SerializeField] private Text m_PageCounter;

        [SerializeField] private GameObject m_PrevArrow;
        [SerializeField] private GameObject m_NextArrow;

        [SerializeField] private AnimationCurve m_PageTransitionCurve;

        private float m_OriginalRootPosition;
        private int m_CurrentPage;
        private int m_WantedPage;
        /// <summary>
        /// Limits spawning and capturing the root X to the first Show; later shows keep the page
        /// reached before.
        /// </summary>
        private bool m_PagesSpawned;

        private float m_ElapsedTransitionTime;

        public Event OnBackRequested = new Event();

        public override void Show(Action<UIPanel> callback = null)
        {
            base.Show(callback);
            if (!m_PagesSpawned)
            {
                for (int i = 0; i < m_Pages.Length; i++)
                {
                    var instance = Instantiate(m_ViewPrefab, m_PagesRoot);
                    instance.gameObject.SetActive(true);
                    instance.SetImage(m_Pages[i].Page);
                }
                m_OriginalRootPosition = m_PagesRoot.anchoredPosition.x;
                // The counter is one-based, so page index 0 reads 1/N.
                m_PageCounter.text = string.Format("{0}/{1}", m_WantedPage + 1, m_Pages.Length);
                m_TitleText.text = m_Pages[m_WantedPage].Title;
                m_NextArrow.SetActive(true);
                m_PrevArrow.SetActive(false);
                m_PagesSpawned = true;
            }
        }



        public void UI_BackClicked()
        {
            OnBackRequested.Invoke();
        }

        protected override void ReturnToPreviousMenu()
        {
            OnBackRequested.Invoke();
        }

        protected override void Update()
        {
            base.Update();
            if (IsVisible)
            {
                UpdateInput();
                UpdateScroll();
            }
        }

        void UpdateInput()
        {
            if (Input.GetButtonUp("Cancel_p0") || Input.GetButtonUp("Cancel_p1"))
            {
                UI_BackClicked();
                return;
            }

            // A held stick keeps requesting pages, but ChangePage drops requests during a slide,
            // so holding moves one page per completed slide.
            float val = Input.GetAxis("AxisHorizontal_p0");
            if (Mathf.Abs(val) < 0.2f)
                return;

            if (val < 0)
            {
                ChangePage(m_CurrentPage - 1);
            }
            else
            {
                ChangePage(m_CurrentPage + 1);
            }
        }

        void ChangePage(int newIndex)
        {
            // Requests made while a slide is running are dropped.
            if (m_CurrentPage != m_WantedPage)
                return;

            // At either end the clamped index equals the current page, so UpdateScroll starts no
            // slide.
            m_WantedPage = Mathf.Clamp(newIndex, 0, m_Pages.Length - 1);
            m_TitleText.text = m_Pages[m_WantedPage].Title;
            m_PageCounter.text = string.Format("{0}/{1}", m_WantedPage + 1, m_Pages.Length);
            m_ElapsedTransitionTime = 0f;
            m_NextArrow.SetActive(m_WantedPage < m_Pages.Length - 1);
            m_PrevArrow.SetActive(m_WantedPage > 0);
        }

        void UpdateScroll()
        {
            if (m_CurrentPage == m_WantedPage)
                return;

            Vector2 pos = m_PagesRoot.anchoredPosition;

            // With a shift of 300 and an original X of 0, moving from page 1 to page 2 slides from
            // -300 to -600, blended by the curve's value at the elapsed fraction.
            float wantedPagePos = m_OriginalRootPosition - (m_WantedPage * m_RootShiftForPage);
            float curPagePos = m_OriginalRootPosition - ((m_CurrentPage) * m_RootShiftForPage);

            m_ElapsedTransitionTime += Time.deltaTime;
            float t = m_ElapsedTransitionTime / m_ScrollTime;
            float finalPos = 0f;
            // Once the elapsed time reaches m_ScrollTime, the root snaps to the exact target and
            // the page is committed, which lets ChangePage accept the next request.
            if (m_ElapsedTransitionTime < m_ScrollTime)
            {
                t = m_PageTransitionCurve.Evaluate(t);
                finalPos = Mathf.Lerp(curPagePos, wantedPagePos, t);
            }
            else
            {
                finalPos = wantedPagePos;
                m_CurrentPage = m_WantedPage;
            }

            pos.x = finalPos;
            m_PagesRoot.anchoredPosition = pos;

        }
    }
}
