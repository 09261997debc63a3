/*
 * Animates a pawn flying between tiles with a small state machine that Update drives each frame.
 * StartFly lifts m_FlyRoot from Down to a hover height, and the pawn then bobs there on a sine
 * wave. MoveTo slides the whole object to a tile's world position while it keeps bobbing. On
 * arrival it lowers m_FlyRoot back to the height it had when StartFly ran. Vertical motion changes
 * m_FlyRoot's local position and horizontal motion changes this object's transform, so the two do
 * not interfere. MoveTo also pauses the GameRunner for the estimated flight time.
 */
using UnityEngine;

using Zalronex.HexTactics.Core;
using Zalronex.Core;

namespace Zalronex.HexTactics.View
{
    public class FlyController : MonoBehaviour
    {
        [SerializeField]
        private Transform m_FlyRoot;

        /// <summary>
        /// Hover lift above the starting local height; at UP_SPEED 0.3 per second the climb takes
        /// 0.5 s.
        /// </summary>
        private const float FLY_HIEGHT = 0.15f;
        private const float FLY_AMPLITUDE = 0.03f;
        /// <summary>
        /// Angular rate of the bob in radians per second, so one full bob lasts 2π / 1.5 ≈ 4.2 s.
        /// </summary>
        private const float FLY_CYCLE_SPEED = 1.5f;

        const float UP_SPEED = 0.3f;
        const float DOWN_SPEED = 0.3f;
        const float FLY_SPEED = 1f;

        enum EFlyState
        {
            Down,
            MoveUp,
            Cycle,
            MoveTo,
            MoveDown,
        }

        private float m_BaseHeight;
        private float m_UpHeight;

        /// <summary>
        /// Starts as Down, the enum's first value, so StartFly works on a fresh component.
        /// </summary>
        private EFlyState m_State;

        private float m_CycleTime;

        private Transform m_Transform;

        private Vector3 m_TargetPosition;


        void Awake()
        {
            m_Transform = transform;
        }

        public void StartFly()
        {
            // Only a grounded pawn can take off; calls made while airborne are ignored and keep
            // the first base height.
            if (m_State != EFlyState.Down)
                return;

            m_State = EFlyState.MoveUp;

            m_BaseHeight = m_FlyRoot.localPosition.y;
            m_UpHeight = m_BaseHeight + FLY_HIEGHT;
        }

        public void Land()
        {

        }

        public void MoveTo(Location newLocation)
        {
            var tileView = Singleton<GameRunner>.GetInstance().World.FindLocation(newLocation.LocationId);
            m_TargetPosition = tileView.transform.position;
            
            // Travel time at FLY_SPEED of 1 unit per second: a tile 2 units away gives 2 s, which
            // becomes 2.5 s after the extra half second below.
            float dt = (m_Transform.position - m_TargetPosition).magnitude / FLY_SPEED;

            //Add some more to make sure the pawn is landed in place
            dt += 0.5f;
            Singleton<GameRunner>.GetInstance().Pause();
            Singleton<TimerManager>.GetInstance().SetTimer(dt,  () =>
            {
                var runner = Singleton<GameRunner>.GetInstance();
                if (runner != null)
                    runner.UnPause();
            });

            //Player is paused while pawn moves, resume once movement is done
            

            m_State = EFlyState.MoveTo;
        }

        void Update()
        {
            if (m_State == EFlyState.Down)
            {

            }
            else if (m_State == EFlyState.MoveUp)
            {
                UpdateMoveUp();
            }
            else if (m_State == EFlyState.Cycle)
            {
                UpdateCycle();
            }
            else if (m_State == EFlyState.MoveTo)
            {
                UpdateMoveTo();
            }
            else if (m_State == EFlyState.MoveDown)
            {
                UpdateMoveDown();
            }
        }

        void UpdateMoveTo()
        {
            Vector3 position = m_Transform.position;

            position = Vector3.MoveTowards(position, m_TargetPosition, Time.deltaTime * FLY_SPEED);
            m_Transform.position = position;

            UpdateCycle();

            // Exact comparison works because MoveTowards returns the target itself once it is
            // within one step.
            if (position == m_TargetPosition)
            {
                m_State = EFlyState.MoveDown;
            }
        }

        void UpdateMoveUp()
        {
            Vector3 localPosition = m_FlyRoot.localPosition;
            float height = m_FlyRoot.localPosition.y;

            height = Mathf.MoveTowards(height, m_UpHeight, Time.deltaTime * UP_SPEED);
            localPosition.y = height;

            m_FlyRoot.localPosition = localPosition;

            if (height == m_UpHeight)
            {
                m_State = EFlyState.Cycle;
                // Resetting the phase makes the sine start at zero, so the bob continues from
                // m_UpHeight without a jump.
                m_CycleTime = 0;
            }
        }

        void UpdateMoveDown()
        {
            Vector3 localPosition = m_FlyRoot.localPosition;
            float height = m_FlyRoot.localPosition.y;

            height = Mathf.MoveTowards(height, m_BaseHeight, Time.deltaTime * DOWN_SPEED);
            localPosition.y = height;

            m_FlyRoot.localPosition = localPosition;

            // Uses the same exact-arrival rule as UpdateMoveTo, and landing also clears the bob
            // phase.
            if (height == m_BaseHeight)
            {
                m_State = EFlyState.Down;
                m_CycleTime = 0;
            }
        }

        private void UpdateCycle()
        {
            float height = m_UpHeight + FLY_AMPLITUDE * Mathf.Sin(m_CycleTime * FLY_CYCLE_SPEED);

            Vector3 localPosition = m_FlyRoot.localPosition;
            localPosition.y = height;
            m_FlyRoot.localPosition = localPosition;

            m_CycleTime += Time.deltaTime;
        }
    }
}
