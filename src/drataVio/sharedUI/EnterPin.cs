using prefabs;

namespace drataVio.sharedUI
{
    // The PIN entry window; the player must answer it, so the back key does not close it.
    public class EnterPin : FullscreenWindow
    {
        public override bool IsEscapable()
        {
            return false;
        }
    }
}
