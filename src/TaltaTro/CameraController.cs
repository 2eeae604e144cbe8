/*
 * Puts the camera at target's position plus offset and aims it at target in LateUpdate, after
 * objects have moved this frame.
 */
using UnityEngine;

namespace TaltaTro
{
    /// <summary>
    /// Keeps the camera at offset from its target, looking at it.
    /// </summary>
    public class CameraController : MonoBehaviour
    {
        private static CameraController _Instance;
        public static CameraController Instance
        {
            get
            {
                // Looked up by scene search on first use and then cached.
                if (_Instance == null)
                    _Instance = FindObjectOfType<CameraController>();
                return _Instance;
            }
        }

        public Transform target;
        public Vector3 offset = new Vector3(0, 8, -10);

        public void SetCameraTarget(Transform newTarget)
        {
            target = newTarget;
        }

        public void UpdateCam()
        {
            // offset is added in world axes, so turning the target does not swing the camera
            // around.
            transform.position = target.position + offset;
            transform.LookAt(target);
        }

        void LateUpdate()
        {
            UpdateCam();
        }
    }
}
