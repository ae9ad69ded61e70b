using scene;
using UnityEngine;

namespace battle {
	/// <summary>
	/// Base of the battle screens: the start and play views, the view whose camera they use, and
	/// the units spawned for the battle under this object.
	/// </summary>
	public abstract class ABattleController : MonoBehaviour {
		public play.BattlePlayController battlePlay;
		public start.BattleStartController battleStart;
		public AView view;
		public GameObject[] fillFightersToIgnore;

		public abstract play.BattlePlayController ShowPlay();

		public abstract start.BattleStartController ShowStart();

		public abstract void HideViews();

		public abstract void Clear();

		public abstract bool IsActive();

		public abstract void ResetCamera();

		protected void RemoveAllUnits() {
			foreach (var unit in GetComponentsInChildren<UnitController>()) {
				Destroy(unit.gameObject);
			}
		}
	}
}
