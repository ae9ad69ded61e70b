using drataVio.models;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// Shows the Halloween event's entry while the user has the event; null hides it.
	/// </summary>
	public class HalloweenHandler : MonoBehaviour
	{
		public GameObject entry;

		public void SetData(User.HalloweenEvent data)
		{
			entry.SetActive(data != null);
		}
	}
}
