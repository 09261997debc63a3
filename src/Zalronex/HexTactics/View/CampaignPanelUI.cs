/*
 * Drives the campaign level-select screen. It builds pages of level panels, unlocks levels from
 * saved progression, slides between pages and starts the chosen level. Awake computes the page
 * count, creates every page and panel, and loads progression. Show either jumps straight to the
 * next level when the global controller requests it, or refreshes unlocks and the difficulty label
 * and selects the last played level. Paging uses a shared horizontal offset that
 * SlidePageCoroutine interpolates and ReOffsetAllPages applies to every page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using Zalronex.Core;

using System;

using Zalronex.Core.UI;
using Zalronex.HexTactics.Visuals;
namespace Zalronex.HexTactics.View
{
    public class CampaignPanelUI : UIPanel
    {
        public const float c_SLIDER_FRAMERATE = 60.0f;
        /// <summary>
        /// Progress grows by 0.08 per step and is clamped, so a slide finishes on its 13th step (12
        /// × 0.08 = 0.96) after about 12 waits of 1/60 s.
        /// </summary>
        public const float c_SLIDER_SPEED = 0.08f;

        [SerializeField] private GameObject m_PagesContainer;
        [SerializeField] private GameObject m_PageTemplate;
        [SerializeField] private GameObject m_LevelPanelPrefab;
        [SerializeField] private CampaignLevelInfo[] m_Levels;
        [SerializeField] private Text m_LabelObject;
        [SerializeField] private Button m_PrevButton;
        [SerializeField] private Button m_NextButton;

        [SerializeField] private string m_MainLabel = "SINGLE PLAYER";
        [SerializeField] private string m_NormalLabel = "NORMAL";
        [SerializeField] private string m_EasyLabel = "EASY";

        public Event OnBackRequested = new Event();
        public Event<GameRunnerSettings> OnPlayGameRequested = new Event<GameRunnerSettings>();

        /// <summary>
        /// Index of the page in view; it changes only when a slide completes.
        /// </summary>
        private int m_Page;
        private int m_NumOfPages;

        /// <summary>
        /// Horizontal scroll in pixels. Page i sits at i × page width minus this value, so 0 shows
        /// page 0.
        /// </summary>
        private float m_CurrentPageOffset;
        private float m_OriginalPageOffset;
        private bool m_SlideInProgress = false;
        private int m_TargetPage;
        /// <summary>
        /// Slide progress from 0 to 1.
        /// </summary>
        private float m_SliderAlpha = 0.0f;

        private CampaignLevelPage[] m_Pages;

        /// <summary>
        /// Each page holds six panels in two rows of three.
        /// </summary>
        private int m_LevelsPerPage = 6;
        private int m_RowLength = 3;

        private int m_LastUnlockedLevel;
        private int m_LastPlayedLevel;
        private CampaignLevelPanel[] m_Panels;

        /// <summary>
        /// Set by SelectLastPlayedLevel so that the next OnPanelSelected call is ignored once
        /// instead of starting a slide.
        /// </summary>
        private bool m_SkipPanelSelectionEvent = false;

        protected override void Awake()
        {
            base.Awake();

            // Example: 14 levels at 6 per page gives ceil(2.33) = 3 pages. m_Panels has one entry
            // per level even though the pages hold 18 panel objects.
            m_NumOfPages = Mathf.CeilToInt((float)m_Levels.Length / m_LevelsPerPage);
            m_Panels = new CampaignLevelPanel[m_Levels.Length];
            this.CreatePages();
            this.LoadPlayerProgression();
        }

        public void GainInteractionFocus()
        {

        }

        public void LostInteractionFocus()
        {
        }

        private void LoadPlayerProgression()
        {
            var lastPlayedLevel = PortablePlayerPrefs.PlayerPrefs.GetString("LastPlayedLevel");
            var lastUnlockedLevel = PortablePlayerPrefs.PlayerPrefs.GetString("LastUnlockedLevel");

            // If the saved value does not parse, m_LastUnlockedLevel keeps its previous value,
            // which is 0 before any load.
            try
            {
                m_LastUnlockedLevel = int.Parse(lastUnlockedLevel);
            }
            catch (Exception)
            {
                Debug.Log("No saved campaign progression");
            }

            try
            {
                // The last played level falls back to 0, the first level, when it does not parse.
                m_LastPlayedLevel = int.Parse(lastPlayedLevel);
            }
            catch (Exception)
            {
                m_LastPlayedLevel = 0;
            }
        }

        public override void Show(System.Action<UIPanel> callback = null)
        {
            // When the controller asks to continue and a next level exists, the panel is never
            // shown. The callback runs and the next level plays with force, which ignores its
            // lock. After the last level the normal menu appears instead.
            if (Singleton<GlobalGameController>.GetInstance().m_StartOnNextCampaignLevel &&
                    Singleton<GlobalGameController>.GetInstance().m_CampaignLevelIndex + 1 < m_Levels.Length)
            {
                callback.SafeInvoke(this);
                this.PlayLevel(Singleton<GlobalGameController>.GetInstance().m_CampaignLevelIndex + 1, true);
                Singleton<GlobalGameController>.GetInstance().m_StartOnNextCampaignLevel = false;
                return;
            }

            base.Show(callback);
            this.LoadPlayerProgression();
            this.UnlockLevels();
            var label = m_MainLabel;

            // Example: EASY gives "SINGLE PLAYER - EASY"; any other setting gives the normal
            // label.
            label += Singleton<GlobalGameController>.GetInstance().m_CampaignDifficultySetting == MainMenu_SinglePlayerState.ESingleMode.EASY ? " - " + m_EasyLabel : " - " + m_NormalLabel;
            m_LabelObject.text = label;

            this.SelectLastPlayedLevel();
        }

        private void UnlockLevels()
        {
            // Levels 0 through m_LastUnlockedLevel are unlocked and their panels rebuilt, and the
            // loop returns at the first higher index. For example, a value of 2 unlocks levels 0,
            // 1 and 2.
            for (int i = 0; i < m_Levels.Length; i++)
            {
                if (m_LastUnlockedLevel < i) { return; }

                SetupLevelPanel(i, m_Panels[i], true); // forces the parameter unlock and sets it up
            }
        }

        private void CreatePages()
        {
            m_Pages = new CampaignLevelPage[m_NumOfPages];

            for (int page = 0; page < m_NumOfPages; page++)
            {
                var pageObject = Instantiate(m_PageTemplate, m_PagesContainer.transform);
                pageObject.name = "Page_" + (page + 1);
                m_Pages[page] = pageObject.GetComponent<CampaignLevelPage>();
                OffsetPage(page, m_Pages[page]);
                CreateLevels(page, m_Pages[page]);
            }
        }

        private void ReOffsetAllPages()
        {
            for (int page = 0; page < m_Pages.Length; page++)
            {
                OffsetPage(page, m_Pages[page]);
            }
        }

        private void OffsetPage(int pageIndex, CampaignLevelPage page)
        {
            var rectTransform = page.GetComponent<RectTransform>();
            // Example: with a page width of 800 and an offset of 800, page 0 sits at -800, page 1
            // at 0 and page 2 at 800, so page 1 is in view. Setting both offsetMin and offsetMax
            // moves the rect without resizing it.
            var offset = new Vector2((rectTransform.rect.width * pageIndex) - m_CurrentPageOffset, 0);
            rectTransform.offsetMax = offset;
            rectTransform.offsetMin = offset;
        }

        private void CreateLevels(int pageNum, CampaignLevelPage page)
        {
            var startIndex = pageNum * m_LevelsPerPage;
            // Every page always gets exactly m_LevelsPerPage panel objects.
            var endIndex = startIndex + m_LevelsPerPage;

            for (int levelId = startIndex; levelId < endIndex; levelId++)
            {
                // The first three slots of a page go to row 1 and the rest to row 2. Slots past
                // the last level still get a panel, which SetupLevelPanel disables.
                var parentRowTransform = (levelId - startIndex) > (m_RowLength - 1) ? page.m_Row2.transform : page.m_Row1.transform;

                var panelObject = Instantiate(m_LevelPanelPrefab, parentRowTransform);
                var panel = panelObject.GetComponent<CampaignLevelPanel>();

                SetupLevelPanel(levelId, panel);
            }
        }

        private void SetupLevelPanel(int levelIndex, CampaignLevelPanel panel, bool forceUnlock = false)
        {
            // Disabled slots are not stored, so m_Panels only ever holds panels for real levels.
            if (levelIndex >= m_Levels.Length)
            {
                panel.DisablePanel();
                return;
            }

            if (forceUnlock) { m_Levels[levelIndex].isLocked = false; }

            m_Panels[levelIndex] = panel;
            var level = m_Levels[levelIndex];
            var sprite = level.isLocked ? level.grayedOutMinimap : level.minimap;

            panel.EnableAndSetupPanel(sprite,
                                        level.isLocked ? "LOCKED" : level.onScreenName,
                                        level.playerSide == CampaignLevelInfo.EPlayerSide.BLUE,
                                        levelIndex,
                                        this);
        }

        public void OnPanelSelected(int levelIndex)
        {
            if (m_SkipPanelSelectionEvent)
            {
                m_SkipPanelSelectionEvent = false;
                return;
            }

            var levelPage = this.GetPageContainingLevel(levelIndex);
            // Selecting a panel on another page slides to that page, unless a slide is already
            // running.
            if (levelPage != m_Page && !m_SlideInProgress) { SlideToPage(levelPage); }
        }

        private int GetPageContainingLevel(int levelIndex)
        {
            // Example: level 7 at 6 per page lies on page 1.
            return Mathf.FloorToInt((float)levelIndex / m_LevelsPerPage);
        }

        public void SlidePageLeft()
        {
            this.SlidePage(true);
        }

        public void SlidePageRight()
        {
            this.SlidePage(false);
        }

        private void SlideToPage(int pageIndex, bool dontReselectPanel = false)
        {
            // The slide interpolates from the scroll offset captured at this moment. A slide still
            // running is stopped, and progress starts again from 0.
            this.StopAllCoroutines();
            // Progress restarts from 0, and the prev and next buttons are hidden at the first and
            // last pages.
            m_SliderAlpha = 0;
            m_OriginalPageOffset = m_CurrentPageOffset;
            m_SlideInProgress = true;
            m_NextButton.gameObject.SetActive(true);
            m_PrevButton.gameObject.SetActive(true);
            if (pageIndex <= 0) { m_PrevButton.gameObject.SetActive(false); }
            if (pageIndex >= m_Pages.Length - 1) { m_NextButton.gameObject.SetActive(false); }

            StartCoroutine(SlidePageCoroutine(pageIndex, dontReselectPanel));
        }

        private void SlidePage(bool isLeft)
        {
            if (isLeft)
            {
                // isLeft moves to the next, higher page, clamped at the last page. The other
                // direction moves to the previous page, clamped at 0.
                m_TargetPage = m_Pages.Length > m_Page + 1 ? m_Page + 1 : m_Page;
            }
            else
            {
                m_TargetPage = (m_Page - 1) > 0 ? m_Page - 1 : 0;
            }

            SlideToPage(m_TargetPage);
        }

        private float GetTargetPageOffset(int targetPage)
        {
            var rectTransform = m_Pages[targetPage].GetComponent<RectTransform>();
            return targetPage * rectTransform.rect.width;
        }

        private IEnumerator SlidePageCoroutine(int targetPage, bool dontReselectPanel = false)
        {
            while (true)
            {
                // The target offset is reread on every step, so a change in page width during a
                // slide is followed.
                var targetOffset = GetTargetPageOffset(targetPage);

                m_SliderAlpha += c_SLIDER_SPEED;
                m_SliderAlpha = (m_SliderAlpha > 1) ? (1) : (m_SliderAlpha);
                // Example: sliding from 0 toward 800, after three steps alpha is 0.24 and the
                // offset is 192.
                m_CurrentPageOffset = Mathf.Lerp(m_OriginalPageOffset, targetOffset, m_SliderAlpha);
                ReOffsetAllPages();

                // Comparing exactly with 1 works because the line above clamps progress to 1.
                if (m_SliderAlpha == 1)
                {
                    m_CurrentPageOffset = targetOffset;
                    m_SliderAlpha = 0;
                    m_SlideInProgress = false;
                    m_Page = targetPage;
                    // After a normal slide the first panel of the new page is selected.
                    // SelectLastPlayedLevel passes true so that its own selection is kept.
                    if (!dontReselectPanel) { this.SelectFirstPanelOnPage(); }
                    yield break;
                }

                yield return new WaitForSeconds(1 / c_SLIDER_FRAMERATE);
            }
        }

        private void SelectLastPlayedLevel()
        {
            var page = GetPageContainingLevel(m_LastPlayedLevel);
            m_SkipPanelSelectionEvent = true;
            // m_LastPlayedLevel must be a valid level index, because m_Panels is indexed with it.
            // Its button becomes the first selected object, and the slide does not reselect.
            m_FirstSelected = m_Panels[m_LastPlayedLevel].m_Button.gameObject;
            m_Panels[m_LastPlayedLevel].m_Button.Select();
            SlideToPage(page, true);
        }

        private void SelectFirstPanelOnPage()
        {
            // Example: page 2 starts at level 12. Every page starts at a real level, because the
            // page count is rounded up from the level count.
            var pageStartIndex = m_Page * m_LevelsPerPage;

            m_Panels[pageStartIndex].m_Button.Select();
        }

        public void PlayLevel(int levelIndex, bool force = false)
        {
            // Locked levels are refused unless force is set, as happens in the automatic
            // next-level start from Show.
            if (m_Levels[levelIndex].isLocked && !force)
            {
                Debug.Log("LOCKED");
                return;
            }
            PortablePlayerPrefs.PlayerPrefs.SetString("LastPlayedLevel", levelIndex.ToString());
            // The final flag is true only for the last index in m_Levels.
            Singleton<GlobalGameController>.GetInstance().m_FinalCampaignLevel =
                    levelIndex >= m_Levels.Length - 1;

            Singleton<GlobalGameController>.GetInstance().m_IsCampaign = true;
            Singleton<GlobalGameController>.GetInstance().m_CampaignLevelIndex = levelIndex;
            // The BLUE side gives player id 1, and every other side gives 0.
            Singleton<GlobalGameController>.GetInstance().m_CampaignPlayerId = m_Levels[levelIndex].playerSide == CampaignLevelInfo.EPlayerSide.BLUE ? 1 : 0;

            var settings = new GameRunnerSettings();

            // The settings carry only the world name, taken from the level info's name.
            settings.WorldName = m_Levels[levelIndex].name;

            OnPlayGameRequested.Invoke(settings);
        }

        public void UI_Exit()
        {
            OnBackRequested.Invoke();
        }

        protected override void ReturnToPreviousMenu()
        {
            this.OnBackRequested.Invoke();
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
