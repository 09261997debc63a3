using UnityEngine;

namespace Cubic.Core
{
    // Makes object rotate about its axis
    public class Rotator : MonoBehaviour
    {
        // Target to rotate
        [SerializeField] private Transform[] m_ToRotate;
        // Speed of rotation 
        [SerializeField] private float m_SpeedDegrees;
        // Rotation axis 
        [SerializeField] private Vector3 m_RotationAxis;
        // Rotation space
        [SerializeField] private Space m_Space;

        /// <summary>
        /// Scaling by deltaTime makes the speed degrees per second, for example 90 at 60 fps gives
        /// 1.5 degrees per frame.
        /// </summary>
        private void Update()
        {
            // Count rotation angle
            float angle = m_SpeedDegrees * Time.deltaTime;
            // Apply it
            foreach (Transform rotTran in m_ToRotate) rotTran.Rotate(m_RotationAxis, angle, m_Space);
        }
    }
}
