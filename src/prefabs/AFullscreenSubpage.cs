using UnityEngine;

namespace prefabs
{
    // One subpage of a fullscreen window, with its title.
    public abstract class AFullscreenSubpage : MonoBehaviour
    {
        public abstract string GetTitle();
    }
}
