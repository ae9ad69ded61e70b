// Replacement of the RSG C-Sharp-Promise library: the state of a promise.
namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }
}
