/*
 * Pages through rule pages, showing one page GameObject at a time with its matching title, and
 * raises events for back, rulebook and tutorial requests. On each visible frame, Update shows the
 * next and previous buttons only when a neighbouring page exists, dims their icon and text
 * graphics, then reads player 0's horizontal axis to flip pages. Both back paths reset to the
 * first page before raising OnBackRequested.
 */
using Zalronex.Core;
using Zalronex.Core.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
    public class RulesManuUIPanel : UIPanel
    {

        public Text titleObject;
        /// <summary>
        /// Parallel to titles, which needs at least as many entries as this array.
        /// </summary>
        public GameObject[] pageList;
        public String[] titles;

        public Event OnBackRequested = new Event();
        public Event OnRulebookRequested = new Event();
        public Event OnTutorialRequested = new Event();

        public Button nextButton;
        public Button previousButton;
        public Graphic nextIcon;
        public Graphic prevIcon;
        public Graphic nextText;
        public Graphic prevText;

        /// <summary>
        /// Blocks further flips until the stick returns within 0.2, so one push turns one page.
        /// </summary>
        private bool nextPageLock;
        private int selectedPageIndex;


        public void UI_BackClicked()
        {
            showPage(0);
            OnBackRequested.Invoke();
        }

        public void UI_RulebookClicked()
        {
            OnRulebookRequested.Invoke();
        }

        public void UI_TutorialClicked()
        {
            OnTutorialRequested.Invoke();
        }

        protected override void ReturnToPreviousMenu()
        {
            showPage(0);
            OnBackRequested.Invoke();
        }

        public void showNextPage()
        {
            if (selectedPageIndex >= pageList.Length - 1)
                return;
            showPage(selectedPageIndex + 1);
        }

        public void showPreviousPage()
        {
            if (selectedPageIndex <= 0)
                return;
            showPage(selectedPageIndex - 1);
        }

        /// <summary>
        /// Hides the current page before switching, so if only the starting page was active exactly
        /// one page stays active. There is no bounds check here, so callers keep pageIndex inside
        /// pageList.
        /// </summary>
        public void showPage(int pageIndex)
        {
            pageList[selectedPageIndex].SetActive(false);
            selectedPageIndex = pageIndex;
            pageList[selectedPageIndex].SetActive(true);

            titleObject.text = titles[selectedPageIndex];
        }

        void UpdateInput()
        {
            float val = Input.GetAxis("AxisHorizontal_p0");
            if (val < -0.2f && !nextPageLock)
            {
                nextPageLock = true;
                showPreviousPage();
            }
            else if (val > 0.2f && !nextPageLock)
            {
                nextPageLock = true;
                showNextPage();
            }


            if (Mathf.Abs(val) <= 0.2)
                nextPageLock = false;

        }

        /// <summary>
        /// Keeps the RGB values and sets alpha to 0.2 when grayed out and to 1 otherwise;
        /// unassigned graphics are skipped.
        /// </summary>
        void GrayOutGraphic(bool isGrayedOut, Graphic graphic)
        {
            if (graphic == null) return;
            graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, isGrayedOut ? 0.2f : 1f);
        }

        protected override void Update()
        {
            base.Update();
            if (!IsVisible) return;

            bool hasNext = selectedPageIndex < (pageList.Length - 1);
            bool hasPrev = selectedPageIndex > 0;

            nextButton.gameObject.SetActive(hasNext);
            previousButton.gameObject.SetActive(hasPrev);

            GrayOutGraphic(!hasNext, nextIcon);
            GrayOutGraphic(!hasPrev, prevIcon);
            GrayOutGraphic(!hasNext, nextText);
            GrayOutGraphic(!hasPrev, prevText);

            UpdateInput();
        }
    }
}
