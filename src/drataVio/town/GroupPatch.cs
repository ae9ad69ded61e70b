/*
 * Holds the background, middle and foreground sprite renderers of one patch.
 */
using UnityEngine;

namespace drataVio.town {

	public class GroupPatch : MonoBehaviour {
		
		public SpriteRenderer background;
		public SpriteRenderer middle;
		public SpriteRenderer foreground;
	}
}
