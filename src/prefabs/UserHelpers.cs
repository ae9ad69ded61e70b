/*
 * Opens the full-screen profile page for a user, from a profile or a bare id, always with groupID
 * 0.
 */
using drataVio.models.profiles;
using prefabs.profile;

namespace prefabs
{
    public static class UserHelpers
    {
        public static void DisplayProfile(IUserProfile profile)
        {
            // Goes through the id overload, so both entry points set up the page the same way.
            DisplayProfile(profile.userID);
        }

        public static void DisplayProfile(int userID)
        {
            Fullscreen.Show<ProfilePageController>(p =>
            {
                p.userID = userID;
                p.groupID = 0;
            });
        }
    }
}
