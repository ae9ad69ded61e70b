/*
 * Battle controller for special events. ShowStart and ShowPlay hide both views before enabling
 * one, IsActive reports whether either is visible, and ResetCamera puts the camera into the town
 * default state.
 */
using drataVio.core;
using scene;
using UnityEngine;

namespace battle {

	public class SpecialEventBattleController : ABattleController {

		public override battle.play.BattlePlayController ShowPlay() {
			HideViews();
			battlePlay.gameObject.SetActive(true);
			return battlePlay;
		}

		public override start.BattleStartController ShowStart() {
			HideViews();
			battleStart.gameObject.SetActive(true);
			return battleStart;
		}

		public override void HideViews() {
			battlePlay.SetActive(false);
			battleStart.SetActive(false);
		}

		public override void Clear() {
			// Clear only removes units, and the views stay as they are until HideViews runs.
			RemoveAllUnits();
		}

		public override bool IsActive() {
			return battlePlay.gameObject.activeSelf || battleStart.gameObject.activeSelf;
		}

		public override void ResetCamera() {
			view.GetCamera().SetState(drataVio.town.TownCameraController.STATE_DEFAULT);
		}
	}
}
