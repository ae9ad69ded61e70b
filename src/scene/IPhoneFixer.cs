/*
 * Holds panel and camera references assigned in the Unity inspector.
 */
using UnityEngine;

namespace scene {
    public class IPhoneFixer : MonoBehaviour {

        [SerializeField]
        private RectTransform[] panelsToFix;

        [SerializeField]
        private Camera[] camsToFix;
    }
}
