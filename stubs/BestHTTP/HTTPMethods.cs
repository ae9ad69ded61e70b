// Replacement of BestHTTP: the method of a request.
namespace BestHTTP
{
    public enum HTTPMethods
    {
        Post
    }
}
