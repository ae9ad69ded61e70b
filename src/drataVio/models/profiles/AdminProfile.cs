/*
 * Admin profile with no data; Accept only passes itself to the view's Visit.
 */
namespace drataVio.models.profiles
{
    public class AdminProfile : IAdminProfile
    {
        public void Accept(IProfileView view)
        {
            view.Visit(this);
        }
    }
}
