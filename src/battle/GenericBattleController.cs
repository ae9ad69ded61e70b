/*
 * Battle controller that swaps between a start view and a play view, hiding both first so that one
 * is on at a time. The fillFightersToIgnore objects are hidden along with the start view and shown
 * along with the play view. ResetCamera returns the camera to camStartState.
 */
using drataVio.core;
using scene;
using UnityEngine;

namespace battle {

	public class GenericBattleController : ABattleController {
		public CameraState camStartState;

		public override battle.play.BattlePlayController ShowPlay() {
			HideViews();

			foreach(GameObject toIgnore in fillFightersToIgnore) {
				toIgnore.SetActive(true);
			}

			battlePlay.SetActive(true);
			return battlePlay;
		}

		public override start.BattleStartController ShowStart() {
			HideViews();

			foreach(GameObject toIgnore in fillFightersToIgnore) {
				toIgnore.SetActive(false);
			}

			battleStart.SetActive(true);
			return battleStart;
		}		

		public override void HideViews() {
			battlePlay.SetActive(false);
			battleStart.SetActive(false);
		}

		public override void Clear() {
			RemoveAllUnits();
		}

		public override bool IsActive() {
			return battlePlay.gameObject.activeSelf || battleStart.gameObject.activeSelf;
		}

		public override void ResetCamera() {
			view.GetCamera().SetState(camStartState);
		}	
	}
}
