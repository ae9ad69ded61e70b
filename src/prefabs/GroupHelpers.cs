/*
 * Opens the full-screen profile page for a group, setting userID to 0 and groupID to the group's
 * id.
 */
using drataVio.models.profiles;
using prefabs.profile;

namespace prefabs
{
    public static class GroupHelpers
    {
        public static void DisplayProfile(IGroupProfile profile)
        {
            Fullscreen.Show<ProfilePageController>(p =>
            {
                p.userID = 0;
                p.groupID = profile.groupID;
            });
        }
    }
}
