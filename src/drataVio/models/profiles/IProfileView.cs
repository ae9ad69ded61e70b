namespace drataVio.models.profiles
{
    /// <summary>
    /// A visitor that handles each kind of profile.
    /// </summary>
    public interface IProfileView
    {
        void Visit(IUserProfile profile);
        void Visit(IGroupProfile profile);
        void Visit(INpcProfile profile);
        void Visit(IAdminProfile profile);
    }
}
