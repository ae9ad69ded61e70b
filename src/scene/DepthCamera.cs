using UnityEngine;

namespace scene {
    /// <summary>
    /// Marks the camera that renders the scene depth for the depth-based water; PerformanceController
    /// switches it on or off.
    /// </summary>
    public class DepthCamera : MonoBehaviour {
    }
}
