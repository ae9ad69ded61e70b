/*
 * Stores one integer level on its GameObject and has no behavior.
 */
using UnityEngine;

namespace drataVio.town {
	public class LightBakeObject : MonoBehaviour {
		public int level;
	}
}
