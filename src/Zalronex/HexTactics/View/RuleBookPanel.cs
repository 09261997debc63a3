/*
 * Shows a rulebook text asset in a text field that scrolls between two fixed vertical positions.
 * Show loads the text with each literal <br> turned into a newline and sets the target to the top.
 * On each visible frame, Update reads Cancel and the vertical axis, then moves the text toward the
 * target at a fixed speed.
 */
using Zalronex.Core;
using Zalronex.Core.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zalronex.HexTactics.View
{
    public class RuleBookPanel : UIPanel
    {
        /// <summary>
        /// Anchored Y values of the two scroll ends; the text only rests at one of them.
        /// </summary>
        [SerializeField] private float m_TopYPosition = -77.0f;
        [SerializeField] private float m_DownYPosition = 78.0f;
        [SerializeField] private float m_ScrollSpeed = 100.0f;

        [SerializeField] private TextAsset m_RuleBook;
        [SerializeField] private Text m_RulebookTextField;
        [SerializeField] private GameObject m_ArrowUp;
        [SerializeField] private GameObject m_ArrowDown;

        private RectTransform m_TextRectTransform;
        private float m_WantedYPosition;

        public Event OnBackRequested = new Event();

        protected override void Awake()
        {
            base.Awake();
            m_TextRectTransform = m_RulebookTextField.rectTransform;
        }

        public override void Show(Action<UIPanel> callback = null)
        {
            base.Show(callback);
            m_WantedYPosition = m_TopYPosition;
            m_RulebookTextField.text = m_RuleBook.text.Replace("<br>", "\n");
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

            // Only player 0's stick scrolls: a negative value targets m_DownYPosition, a positive
            // one targets m_TopYPosition, and anything within 0.2 keeps the current target.
            float val = Input.GetAxis("AxisVertical_p0");
            if (Mathf.Abs(val) < 0.2f)
                return;

            if (val < 0)
                m_WantedYPosition = m_DownYPosition;
            else
                m_WantedYPosition = m_TopYPosition;
        }

        void UpdateScroll()
        {
            Vector2 pos = m_TextRectTransform.anchoredPosition;
            // At 100 units per second, the default travel from -77 to 78, 155 units, takes about
            // 1.55 s.
            float y = Mathf.MoveTowards(pos.y, m_WantedYPosition, m_ScrollSpeed * Time.deltaTime);
            pos.y = y;
            m_TextRectTransform.anchoredPosition = pos;

            // Exact comparisons hold because MoveTowards returns the target itself on arrival;
            // both arrows stay hidden mid-scroll and only the arrow for the way back shows at an
            // end.
            m_ArrowUp.SetActive(y == m_DownYPosition);
            m_ArrowDown.SetActive(y == m_TopYPosition);
        }
    }
}
