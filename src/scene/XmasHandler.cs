using drataVio.models;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// Shows the Christmas event's entry while the user has the event; null hides it.
	/// </summary>
	public class XmasHandler : MonoBehaviour
	{
		public GameObject entry;

		public void SetData(User.XmasEvent data)
		{
			entry.SetActive(data != null);
		}
	}
}
