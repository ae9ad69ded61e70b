using prefabs;

namespace drataVio.sharedUI
{
    // The e-mail verification window; the player must answer it, so the back key does not close it.
    public class VerifyEmail : FullscreenWindow
    {
        public override bool IsEscapable()
        {
            return false;
        }
    }
}
