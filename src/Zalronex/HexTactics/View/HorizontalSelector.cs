/*
 * Turns horizontal stick or d-pad input from either player into left and right scroll events while
 * this object is selected in the event system. Each push past the threshold fires once. Another
 * scroll needs the summed axis to return within the threshold first.
 */
namespace Zalronex.HexTactics.View
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class HorizontalSelector : MonoBehaviour, ISelectHandler, IDeselectHandler, ICancelHandler
    {
        /// <summary>
        /// Applies to the sum of both players' axes, so opposite pushes cancel out: .8 from one
        /// player and -.8 from the other sum to 0, and nothing fires.
        /// </summary>
        static float s_ANALOG_THRESHOLD = .7f;
        private bool m_SwitchInProgress;
        private bool m_SwitchSelected;

        [SerializeField]
        private UnityEvent m_OnScrollLeft;

        [SerializeField]
        private UnityEvent m_OnScrollRight;

        private void SelectOptions()
        {
            float moveByDPad = Input.GetAxis("AxisHorizontal_p0") + Input.GetAxis("AxisHorizontal_p1");

            if (moveByDPad > s_ANALOG_THRESHOLD && !m_SwitchInProgress)
            {
                m_SwitchInProgress = true;
                InvokeScrollRight();
            }
            else if (moveByDPad < -s_ANALOG_THRESHOLD && !m_SwitchInProgress)
            {
                m_SwitchInProgress = true;
                InvokeScrollLeft();
            }

            // Returning within the threshold re-arms the switch; holding the stick never repeats
            // the scroll.
            if (Mathf.Abs(moveByDPad) <= s_ANALOG_THRESHOLD)
            {
                m_SwitchInProgress = false;
            }
        }

        private void InvokeScrollLeft()
        {
            // Unassigned events are skipped.
            if (m_OnScrollLeft != null)
            {
                m_OnScrollLeft.Invoke();
            }
        }

        private void InvokeScrollRight()
        {
            if (m_OnScrollRight != null)
            {
                m_OnScrollRight.Invoke();
            }
        }

        // PointerEventData and BaseEventData arguments is a must in event interfaces...
        public void OnSelect(BaseEventData eventData)
        {
            m_SwitchSelected =  true;
        }
        public void OnDeselect(BaseEventData eventData)
        {
            m_SwitchSelected = false;
        }
        /// <summary>
        /// Cancel stops input handling, just as losing selection does.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            m_SwitchSelected = false;
        }

        private void Update()
        {
            if (!m_SwitchSelected)
            {
                return;
            }

            this.SelectOptions();
        }
    }

}
