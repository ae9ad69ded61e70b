/*
 * Generic-town camera controller whose only own member is an empty Start.
 */
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using scene;
using Random = UnityEngine.Random;

namespace drataVio.town {
	public class GenericTownCameraController : ACameraController {

		void Start() {
			
		}

	}
}
