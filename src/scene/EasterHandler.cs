using drataVio.models;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// Shows the Easter event's entry while the user has the event; null hides it.
	/// </summary>
	public class EasterHandler : MonoBehaviour
	{
		public GameObject entry;

		public void SetData(User.EasterEvent data)
		{
			entry.SetActive(data != null);
		}
	}
}
