using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// The battle camera: once the battle starts it keeps looking at its target, and a camera walk
    /// moves it toward the target (zoom) or back to where it started.
    /// </summary>
    public class LookAtTargetWithDirenting : MonoBehaviour
    {
        public Transform target;

        /// <summary>
        /// How far a zoom walk moves the camera toward the target.
        /// </summary>
        public float zoomDistance = 200f;

        public float walkTime = 1f;

        private Vector3 _originPosition;

        private bool _isDirecting = false;

        void Awake()
        {
            _originPosition = transform.localPosition;
        }

        void LateUpdate()
        {
            if (_isDirecting && target != null)
            {
                transform.LookAt(target);
            }
        }

        public void StartCameraDirecting()
        {
            _isDirecting = true;
        }

        public void StartCameraWalk(bool isZoom)
        {
            Vector3 position = isZoom ? _originPosition + transform.localRotation * Vector3.forward * zoomDistance : _originPosition;
            iTween.MoveTo(gameObject, iTween.Hash("position", position, "islocal", true, "time", walkTime));
        }
    }
}
