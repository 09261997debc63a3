/*
 * Adjusts the main camera once at start for screens wider or narrower than 16:9, using the
 * captured original position and size as the base.
 */
namespace Zalronex.View
{
    using Zalronex.HexTactics;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class PlatformSpecificCamera : MonoBehaviour
    {
        private Vector3 m_OriginalCamPosition;

        private Vector3 m_OriginalLocalCamPosition;

        private float m_OriginalCamSize;

        private float m_TargetAspect = 1.7777778f; // 16/9;

        private float m_CameraOffsetMultiplier = 5.0f;

        private float m_CameraSidewaysOffset = 0.3f;

        private float m_CameraSizeMultiplier = 2.5f;

        private void Start()
        {
            var cam = Camera.main;

            m_OriginalCamPosition = cam.transform.position;
            m_OriginalLocalCamPosition = cam.transform.localPosition;
            m_OriginalCamSize = cam.orthographicSize;

            this.OffsetCameraByAspect();
        }

        private void OffsetCameraByAspect()
        {
            var cam = Camera.main;
            var width = (float)Screen.width;
            var height = (float)Screen.height;
            var aspect = width / height;
            // Positive for wider screens: at aspect 2.0 the difference is about .22, which shrinks
            // the orthographic size by about .56 and moves the camera about 1.1 forward and .07 to
            // the right.
            var aspectDif = aspect - m_TargetAspect;
            if (cam.orthographic)
            {
                cam.orthographicSize = m_OriginalCamSize - (aspectDif * m_CameraSizeMultiplier);
            }

            cam.transform.position = m_OriginalCamPosition + cam.transform.forward * (aspectDif * m_CameraOffsetMultiplier);

            // The sideways shift is along world x, unlike the forward push, which follows the
            // camera's own axis.
            cam.transform.position = new Vector3(cam.transform.position.x + aspectDif * m_CameraSidewaysOffset, cam.transform.position.y, cam.transform.position.z);
        }

        private void Update()
        {
        }
    }
}
