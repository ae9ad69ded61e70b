/*
 * Shows a BattleTargetModel's name in txtTargetName when SetData is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace battle.start {
	/// <summary>
	/// The pre-battle view.
	/// </summary>
	public class BattleStartController : MonoBehaviour {
		public Text txtTargetName;

		public void SetData(BattleTargetModel target) {
			txtTargetName.text = target.name;
		}
	}
}
