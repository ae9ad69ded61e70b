namespace prefabs.profile
{
    // The profile window of a user or a group; it is shown for the ids set here.
    public class ProfilePageController : FullscreenWindow
    {
        public int userID;
        public int groupID;
    }
}
