using UnityEngine;

namespace battle {
	/// <summary>
	/// Draws a squad: one figure per unit, as far as the figures go.
	/// </summary>
	public class UnitController : MonoBehaviour {
		public GameObject[] figures;

		public void SetData(UnitModel model) {
			for (var i = 0; i < figures.Length; i++) {
				figures[i].SetActive(i < model.num);
			}
		}
	}
}
