using prefabs;

namespace drataVio.sharedUI
{
    // The window that names a new account or logs in to an existing one; the player must answer it, so the back key does not close it.
    public class NameOrLogin : FullscreenWindow
    {
        public override bool IsEscapable()
        {
            return false;
        }
    }
}
