using drataVio.core.actions;
using UnityEngine;

namespace battle.play {
	/// <summary>
	/// The view of a running battle.
	/// </summary>
	public class BattlePlayController : MonoBehaviour {
		private GetBattleInfo.Result _battle;

		public void SetData(GetBattleInfo.Result result) {
			_battle = result;
		}
	}
}
