using UnityEngine;

namespace battle.defense {
	/// <summary>
	/// The defence view of a town battle, shown by TownBattleController.ShowDefense.
	/// </summary>
	public class BattleDefenseController : MonoBehaviour {
	}
}
