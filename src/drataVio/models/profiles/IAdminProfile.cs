/*
 * Adds no members to IProfile; it only marks one profile kind.
 */
namespace drataVio.models.profiles
{
    public interface IAdminProfile : IProfile
    {
    }
}
