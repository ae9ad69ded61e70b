using scene;

namespace drataVio.map {
	/// <summary>
	/// The world map.
	/// </summary>
	public class MapController : AView {
		public ACameraController cameraController;

		/// <summary>
		/// The camera pose that shows the group war region.
		/// </summary>
		public CameraState groupWarRegion;

		protected override void DoInit() {}

		public override ACameraController GetCamera() {
			return cameraController;
		}

		public void OpenGroupWarRegion() {
			cameraController.SetState(groupWarRegion);
		}
	}
}
