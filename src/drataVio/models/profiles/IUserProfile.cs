/*
 * Read-only access to a user profile: its id and image string.
 */
namespace drataVio.models.profiles
{
    public interface IUserProfile : IProfile
    {
        int userID { get; }
        string image { get; }
    }
}
