using UnityEngine;

namespace scene
{
	/// <summary>
	/// A single ship mesh.
	/// Animation controller says a Portship is waiting, entering, or leaving,
	/// and the Portship shows the PortshipModel matching its type and action.
	/// </summary>
	public class PortshipModel : MonoBehaviour
	{
		#region Inspector fields

		/// <summary>
		/// Type and action together select this model. Each pair needs one model per Portship.
		/// </summary>
		public PortshipType type;

		public PortshipAction action;

		public Vector3 offset = Vector3.zero;

		#endregion
	}
}
