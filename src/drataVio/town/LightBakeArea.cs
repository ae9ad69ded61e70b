/*
 * Empty component whose only effect is its presence on an object.
 */
using UnityEngine;

namespace drataVio.town {

	public class LightBakeArea : MonoBehaviour {

	}
}
