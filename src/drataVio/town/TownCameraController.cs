using scene;
using UnityEngine;

namespace drataVio.town {
	public class TownCameraController : ACameraController {
		/// <summary>
		/// Looks down on the town from behind the harbour at 45 degrees.
		/// </summary>
		public static readonly CameraState STATE_DEFAULT =
			new CameraState(new Vector3(0f, 40f, -40f), Quaternion.Euler(45f, 0f, 0f), 40f, 1f);
	}
}
