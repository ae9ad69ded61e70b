/*
 * Shows either the finished building or its bare ground, never both.
 */
using UnityEngine;

namespace town.environment
{
	public class SideBuilding : MonoBehaviour
	{
		[SerializeField]
		private GameObject ground;

		[SerializeField]
		private GameObject building;

		public void SetStatus(bool built)
		{
			ground.SetActive(!built);
			this.building.SetActive(built);
		}
	}
}
