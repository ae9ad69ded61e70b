using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui.overlay.animated
{
    // The scene's reward overlay that AnimatedOverlay shows.
    public class AnimatedOverlayController : MonoBehaviour
    {
        public Text text;
    }
}
