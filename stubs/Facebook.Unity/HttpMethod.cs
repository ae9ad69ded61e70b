// Stand-in of the Facebook SDK: the method of a Graph API query.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET
    }
}
