using scene;
using town.environment;

namespace drataVio.town {
	/// <summary>
	/// The player's own town.
	/// </summary>
	public class TownController : AView {
		public TownCameraController cameraController;
		public EnvironmentController environment;

		protected override void DoInit() {}

		public override ACameraController GetCamera() {
			return cameraController;
		}

		/// <summary>
		/// Showing the own town lets its environment follow the user's and town's changes.
		/// </summary>
		public sealed class DefaultState : AViewState {
			public DefaultState() : base(GameController.instance.town, TownCameraController.STATE_DEFAULT) {}

			protected override void DoEnter(IViewState origin) {
				GameController.instance.town.environment.Register();
			}

			protected override void DoLeave(IViewState target) {}
		}
	}
}
