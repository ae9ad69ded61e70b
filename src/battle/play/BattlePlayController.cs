using drataVio.core.actions;
using UnityEngine;

namespace battle.play {
	/// <summary>
	/// The view of a running battle.
	/// </summary>
	public class BattlePlayController : MonoBehaviour {
		// GetBattleInfo.Result holds no battle data to show.
		public void SetData(GetBattleInfo.Result result) {
		}
	}
}
