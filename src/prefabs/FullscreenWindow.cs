using UnityEngine;

namespace prefabs
{
    // A window that Fullscreen shows.
    public class FullscreenWindow : MonoBehaviour
    {
        // The back key closes a window unless the player must answer it first.
        public virtual bool IsEscapable()
        {
            return true;
        }
    }
}
