/*
 * Town view whose nested states drive a battle through a GenericBattleController, each passing
 * that controller's view and camStartState to its base. Entering the start state hides windows,
 * shows the start HUD and fills the start view with the target. Entering the play state shows the
 * play HUD and fills the play view with the battle result.
 */
using battle;
using drataVio.core.actions;
using prefabs;
using scene;
using scene.ui;

namespace drataVio.town {
	public class GenericTownController : AView {
		public GenericTownCameraController cameraController;

		protected override void DoInit() {}

		public override ACameraController GetCamera() {
			return cameraController;
		}

		public sealed class BattleStartState : AViewState {
			private readonly BattleTargetModel _target;
			private readonly GenericBattleController _battleController;

			public BattleStartState(GenericBattleController battleController, BattleTargetModel target) : base(
				battleController.view, battleController.camStartState) {
				_target = target;
				_battleController = battleController;
			}

			protected override void DoEnter(IViewState origin) {
				Window.HideSilently();
				Fullscreen.HideKeepingHistory();
				UiController.headUpDisplay.Show(HUDView.START);
				_battleController.ShowStart().SetData(_target);
			}

			protected override void DoLeave(IViewState target) {
				// Moving on to play keeps the start state's units and views in place, while any
				// other exit hides the views, removes the units and shows feedback.
				if (target is BattlePlayState) return;
				_battleController.HideViews();
				_battleController.Clear();
				prefabs.Feedback.Show();
			}
		}

		public sealed class BattlePlayState : AViewState {
			private readonly GetBattleInfo.Result _result;
			private readonly GenericBattleController _battleController;

			public BattlePlayState(GenericBattleController battleController, GetBattleInfo.Result result) : base(
				battleController.view, battleController.camStartState) {
				_result = result;
				_battleController = battleController;
			}

			protected override void DoEnter(IViewState origin) {
				// Coming from the start state, windows and fullscreen are already hidden, so only
				// other origins hide them here.
				if (!(origin is BattleStartState)) {
					Window.HideSilently();
					Fullscreen.HideKeepingHistory();
				}
				UiController.headUpDisplay.Show(HUDView.PLAY);
				_battleController.ShowPlay().SetData(_result);
			}

			protected override void DoLeave(IViewState target) {
				_battleController.HideViews();
				_battleController.Clear();
				prefabs.Feedback.Show();
			}
		}
	}
}
