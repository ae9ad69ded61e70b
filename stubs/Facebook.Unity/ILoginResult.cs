// Stand-in of the Facebook SDK: the answer of a login.
namespace Facebook.Unity
{
    public interface ILoginResult
    {
        AccessToken AccessToken { get; }
    }
}
