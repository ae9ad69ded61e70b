/*
 * Base of all profile kinds; Accept lets a view reach the concrete kind through its Visit
 * overloads.
 */
namespace drataVio.models.profiles
{
    public interface IProfile
    {
        void Accept(IProfileView view);
    }
}
