/*
 * Battle controller with three mutually exclusive views: start, play and defense. HideViews
 * switches all three off before each Show method enables one, and IsActive is true while any of
 * them is visible. The fillFighters group is toggled separately through EnableFillFighters, and
 * neither the Show methods nor HideViews touch it. ResetCamera puts the camera into the town
 * default state.
 */
using UnityEngine;

using battle;
using battle.defense;
using battle.play;
using drataVio.core;
using scene;

namespace battle {
	public class TownBattleController : ABattleController {

		[Header("TownBattleController specific")]

		public BattleDefenseController battleDefense;

		public GameObject fillFighters;

		public override battle.start.BattleStartController ShowStart() {
			HideViews();
			battleStart.SetActive(true);
			return battleStart;
		}

		public override battle.play.BattlePlayController ShowPlay() {
			HideViews();
			battlePlay.SetActive(true);
			return battlePlay;
		}

		public BattleDefenseController ShowDefense() {
			HideViews();
			battleDefense.gameObject.SetActive(true);
			return battleDefense;
		}

		public void EnableFillFighters(bool enable) {
			fillFighters.SetActive(enable);
		}

		public override void HideViews() {
			battlePlay.SetActive(false);
			battleStart.SetActive(false);
			battleDefense.SetActive(false);
		}

		public override void Clear() {
			RemoveAllUnits();
		}

		public override bool IsActive() {
			return battlePlay.gameObject.activeSelf || battleStart.gameObject.activeSelf || battleDefense.gameObject.activeSelf;
		}

		public override void ResetCamera() {
			view.GetCamera().SetState(drataVio.town.TownCameraController.STATE_DEFAULT);
		}
	}
}
