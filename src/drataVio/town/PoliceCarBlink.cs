/*
 * Starts with red off and blue on, then swaps both lights every half second so that exactly one is
 * lit at a time.
 */
using UnityEngine;

namespace drataVio.town {

	public class PoliceCarBlink : MonoBehaviour {

		public Light redLight;
		public Light blueLight;

		void Start () {
			redLight.enabled = false;
			blueLight.enabled = true;

			InvokeRepeating("BlinkingRed", 0.0f, 0.5f);
		}
		
		void BlinkingRed () {
			redLight.enabled = !redLight.enabled;
			blueLight.enabled = !blueLight.enabled;
		}
	}
}
