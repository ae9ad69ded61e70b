/*
 * A serializable, read-only record of a camera's pose, field of view, animation speed and lock
 * flag, held and restored by view states.
 */
using System;
using UnityEngine;

namespace scene {
    [Serializable]
	public sealed class CameraState {
		[SerializeField] private Vector3 _position;
		[SerializeField] private Quaternion _rotation;
		[SerializeField] private float _fieldOfView;
		[SerializeField] private float _animationSpeed;
		[SerializeField] private bool _locked;

		/// <summary>
		/// Copies the camera's local position, rotation and field of view, but keeps speed and lock
		/// from the given state, so a snapshot keeps its configured behaviour.
		/// </summary>
		public CameraState(Camera camera, CameraState cameraState) {
			_position = camera.transform.localPosition;
			_rotation = camera.transform.localRotation;
			_fieldOfView = camera.fieldOfView;
			_animationSpeed = cameraState._animationSpeed;
			_locked = cameraState._locked;
		}

		/// <summary>
		/// States built directly are locked unless told otherwise.
		/// </summary>
		public CameraState(Vector3 position, Quaternion rotation, float fieldOfView, float animationSpeed,
			bool locked = true) {
			_position = position;
			_rotation = rotation;
			_fieldOfView = fieldOfView;
			_animationSpeed = animationSpeed;
			_locked = locked;
		}

		public Vector3 position => _position;

		public Quaternion rotation => _rotation;

		public float fieldOfView => _fieldOfView;

		public float animationSpeed => _animationSpeed;

		public bool locked => _locked;

        public override string ToString()
            => $"{_position} / {_rotation} / {_fieldOfView}";
    }
}
