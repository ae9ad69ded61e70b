// Stand-in of the Facebook SDK: the callback of a login or a query.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);
}
