using drataVio.models;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// Shows the advent calendar event's entry while the user has the event; null hides it.
	/// </summary>
	public class AdventHandler : MonoBehaviour
	{
		public GameObject entry;

		public void SetData(User.AdventCalendarEvent data)
		{
			entry.SetActive(data != null);
		}
	}
}
