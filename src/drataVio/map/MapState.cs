/*
 * Holds the map's view states. Default pairs the game's map view with a fixed camera 100 units
 * above the origin, pitched 90 degrees so it looks straight down, and does nothing on enter or
 * leave.
 */
using scene;
using UnityEngine;

namespace drataVio.map {
	public static class MapState {
		private static readonly CameraState CAMERA_DEFAULT =
			new CameraState(new Vector3(0f, 100f, 0f), Quaternion.Euler(90f, 0f, 0f), 40f, 1f);

		/// <summary>
		/// The whole map seen from above.
		/// </summary>
		public sealed class Default : AViewState {
			/// <summary>
			/// Reads GameController.instance when constructed, so that instance must exist first.
			/// </summary>
			public Default() : base(GameController.instance.map, CAMERA_DEFAULT) {}

			protected override void DoEnter(IViewState origin) {}

			protected override void DoLeave(IViewState target) {}
		}
	}
}
