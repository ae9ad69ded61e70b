/*
 * Read-only access to a group profile: its id and image string.
 */
namespace drataVio.models.profiles
{
    public interface IGroupProfile : IProfile
    {
        int groupID { get; }
        string image { get; }
    }
}
