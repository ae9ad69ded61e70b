using UnityEngine;

namespace scene {
    /// <summary>
    /// Drives the pose of one view's camera, which sits on the same GameObject.
    /// </summary>
    public abstract class ACameraController : MonoBehaviour {
        /// <summary>
        /// Until a state is set, a snapshot keeps no animation speed and is locked.
        /// </summary>
        private CameraState _current = new CameraState(Vector3.zero, Quaternion.identity, 60f, 0f);

        public CameraState GetState() {
            return new CameraState(GetComponent<Camera>(), _current);
        }

        public void SetState(CameraState state) {
            var camera = GetComponent<Camera>();
            camera.transform.localPosition = state.position;
            camera.transform.localRotation = state.rotation;
            camera.fieldOfView = state.fieldOfView;
            _current = state;
        }
    }
}
