/*
 * Turns mouse and touch input into two effects. Quick swipes fire one of four inspector events by
 * direction, and a sticky drag moves a UI panel with the pointer along the enabled axes, then
 * slides it back. Each frame Update runs the sticky mouse, sticky touch, touch swipe and mouse
 * swipe handlers in that order. Touch and mouse share one swipe start and one m_SwipeInProgress
 * flag. They also share the sticky state: whether a drag is active, where it began and the panel's
 * rest offset.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace Zalronex.HexTactics.View
{
    public class SwipeController : MonoBehaviour
    {
        public enum ESwipeDirection
        {
            UP = 0,
            DOWN = 1,
            LEFT = 2,
            RIGHT = 3
        }

        #region Inspector variables
        [SerializeField]
        private RectTransform m_UIObjectToMoveOnStickyTouch;

        [Header("Swipe settings:")]
        [SerializeField]
        private float m_MaxSwipeDuration = 0.3f;
        /// <summary>
        /// Measured in screen pixels, since positions come straight from mouse and touch input.
        /// </summary>
        [SerializeField]
        private float m_MinSwipeDistance = 300;

        [Header("Sticky Touch settings:")]
        [SerializeField]
        private bool m_StickyTouch = true;
        [SerializeField]
        private bool m_StickyTouchHorizontal = true;
        [SerializeField]
        private bool m_StickyTouchVertical = false;
        /// <summary>
        /// Seconds the panel takes to slide back to its rest offset.
        /// </summary>
        [SerializeField]
        private float m_StickyTouchReturnTime = 0.5f;

        [Header("Events on swipes:")]
        [SerializeField]
        private UnityEvent m_OnSwipeUpEvent;
        [SerializeField]
        private UnityEvent m_OnSwipeDownEvent;
        [SerializeField]
        private UnityEvent m_OnSwipeLeftEvent;
        [SerializeField]
        private UnityEvent m_OnSwipeRightEvent;

        #endregion

        #region private members
        /// <summary>
        /// Set when a press begins and cleared once a swipe fires or the mouse is released; while
        /// it is set the pointer is tested every frame.
        /// </summary>
        bool m_SwipeInProgress;

        Vector2 m_TouchStartPos;
        float m_TouchStartTime;

        Vector3 m_StickyTouchPanelOriginalPosition;
        bool m_MouseAlreadyPressed;
        Vector3 m_StickyTouchStartPos;

        bool m_SwipeEventInvoked;
        #endregion

        #region mono events
        void Update()
        {
            UpdateStickyMouse();
            UpdateStickyTouch();
            UpdateSwipe();

            UpdateMouseSwipe();
        }

        void UpdateStickyTouch()
        {
            if (!m_StickyTouch)
            {
                return;
            }

            for (int i = 0; i < Input.touches.Length; i++)
            {
                switch (Input.touches[i].phase)
                {
                    case TouchPhase.Began:
                        // Each new touch restarts the drag, stopping any slide back in progress.
                        OnStickyTouchStart();
                        break;
                    // A cancelled touch also ends the sticky drag and starts the panel's return.
                    case TouchPhase.Canceled:
                        OnStickyTouchEnd();
                        break;
                    case TouchPhase.Ended:
                        OnStickyTouchEnd();
                        break;
                }

                // The drag follows the mouse position on each pass over the touch list.
                if (m_MouseAlreadyPressed)
                {
                    OnStickyTouch(Input.mousePosition);
                }
            }
        }

        void UpdateStickyMouse()
        {
            if (!m_StickyTouch)
            {
                return;
            }

            // The guard keeps a press that arrives during an active drag from resetting its start
            // point.
            if (Input.GetMouseButtonDown(0) && !m_MouseAlreadyPressed)
            {
                OnStickyTouchStart();
            }

            if (m_MouseAlreadyPressed)
            {
                OnStickyTouch(Input.mousePosition);
            }

            if (Input.GetMouseButtonUp(0))
            {
                OnStickyTouchEnd();
            }
        }

        void UpdateMouseSwipe()
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnTouchBegan(Input.mousePosition);
            }

            if (Input.GetMouseButtonUp(0))
            {
                OnTouchEnded();
                m_SwipeEventInvoked = false;
            }

            if (m_SwipeInProgress)
            {
                HandleSwipe(Input.mousePosition);
            }
        }

        void UpdateSwipe()
        {
            for (int i = 0; i < Input.touches.Length; i++)
            {
                // A stationary touch also calls OnTouchBegan, so a finger that pauses restarts the
                // swipe from where it rests and gets a fresh time window.
                switch (Input.touches[i].phase)
                {
                    case TouchPhase.Began:
                        OnTouchBegan(Input.touches[i].position);
                        break;
                    case TouchPhase.Stationary:
                        OnTouchBegan(Input.touches[i].position);
                        break;
                    case TouchPhase.Ended:
                        m_SwipeEventInvoked = false;
                        break;
                }

                if (m_SwipeInProgress)
                {
                    HandleSwipe(Input.touches[i].position);
                }
            }
        }
        #endregion

        #region private methods
        IEnumerator RestoreStickyTouchPosition()
        {
            // This delays the slide back by one frame; it does not skip it.
            if (m_SwipeEventInvoked)
            {
                yield return 0;
            }

            float dt = 0.0f;
            while (dt < m_StickyTouchReturnTime)
            {
                // Lerping from the current offset each frame, rather than from a fixed start,
                // makes the panel ease out: with a 0.5 second return, a frame at 0.25 seconds
                // covers half the remaining gap.
                Vector3 returnVector = Vector3.Lerp(m_UIObjectToMoveOnStickyTouch.offsetMin, m_StickyTouchPanelOriginalPosition, dt / m_StickyTouchReturnTime);
                m_UIObjectToMoveOnStickyTouch.offsetMin = returnVector;
                m_UIObjectToMoveOnStickyTouch.offsetMax = returnVector;

                yield return new WaitForSeconds(0);

                dt += Time.deltaTime;
            }

            // Snaps to the rest offset because the loop ends before the fraction reaches 1.
            m_UIObjectToMoveOnStickyTouch.offsetMin = m_StickyTouchPanelOriginalPosition;
            m_UIObjectToMoveOnStickyTouch.offsetMax = m_StickyTouchPanelOriginalPosition;

            yield return 0;
        }

        ESwipeDirection GetSwipeDirection(Vector3 swipeVector)
        {
            // The axis with the larger magnitude wins, ties go vertical and a zero vector counts
            // as UP; for example (300,-100) is RIGHT and (-50,-400) is DOWN.
            if (Mathf.Abs(swipeVector.x) > Mathf.Abs(swipeVector.y))
            {
                if (swipeVector.x >= 0)
                {
                    return ESwipeDirection.RIGHT;
                }
                else
                {
                    return ESwipeDirection.LEFT;
                }
            }
            else
            {
                if (swipeVector.y >= 0)
                {
                    return ESwipeDirection.UP;
                }
                else
                {
                    return ESwipeDirection.DOWN;
                }
            }
        }

        void OnStickyTouchStart()
        {
            // Halts a running slide back so it does not fight the new drag.
            this.StopAllCoroutines();
            m_MouseAlreadyPressed = true;
            m_StickyTouchStartPos = Input.mousePosition;
            // Only offsetMin is kept as the rest point and is later written to both offsets, so
            // the panel keeps its size only if its two offsets start equal, as a stretched panel
            // at zero offsets does.
            m_StickyTouchPanelOriginalPosition = m_UIObjectToMoveOnStickyTouch.offsetMin;
        }

        void OnStickyTouchEnd()
        {
            StartCoroutine(RestoreStickyTouchPosition());
            m_MouseAlreadyPressed = false;
        }

        void OnStickyTouch(Vector3 touchPosition)
        {
            // Example: the drag started at (200,300) and the pointer is now at (260,340); with
            // only horizontal enabled the panel shifts by (60,0).
            Vector3 swipeVector = touchPosition - m_StickyTouchStartPos;

            if (!m_StickyTouchHorizontal)
            {
                swipeVector.x = 0;
            }

            if (!m_StickyTouchVertical)
            {
                swipeVector.y = 0;
            }

            m_UIObjectToMoveOnStickyTouch.offsetMin = swipeVector + m_StickyTouchPanelOriginalPosition;
            m_UIObjectToMoveOnStickyTouch.offsetMax = swipeVector + m_StickyTouchPanelOriginalPosition;
        }

        void OnTouchBegan(Vector2 touchPosition)
        {
            // The press position and time are the origin for the distance and duration tests in
            // HandleSwipe.
            m_SwipeInProgress = true;
            m_TouchStartPos = touchPosition;
            m_TouchStartTime = Time.time;
        }

        void OnTouchEnded()
        {
            m_SwipeInProgress = false;
        }

        void HandleSwipe(Vector2 touchPosition)
        {
            float swipeDuration = Time.time - m_TouchStartTime;

            // Example: a press starts at (100,500) at time 1.0; at 1.2 the pointer is at
            // (450,520), about 350.6 pixels in 0.2 seconds, which beats 300 and 0.3, so RIGHT
            // fires.
            Vector3 swipeVector = touchPosition - m_TouchStartPos;
            float swipeDistance = swipeVector.magnitude;
            if (swipeDistance > m_MinSwipeDistance && swipeDuration < m_MaxSwipeDuration)
            {
                // Clearing the flag makes each press fire at most one swipe; once the duration
                // passes the limit, this press can no longer fire.
                m_SwipeInProgress = false;

                switch (GetSwipeDirection(swipeVector))
                {
                    case ESwipeDirection.DOWN:
                        m_OnSwipeDownEvent.Invoke();
                        break;
                    case ESwipeDirection.UP:
                        m_OnSwipeUpEvent.Invoke();
                        break;
                    case ESwipeDirection.LEFT:
                        m_OnSwipeLeftEvent.Invoke();
                        break;
                    case ESwipeDirection.RIGHT:
                        m_OnSwipeRightEvent.Invoke();
                        break;
                }
            }
        }
        #endregion
    }
}
