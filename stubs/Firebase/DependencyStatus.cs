// Stand-in of the Firebase SDK: the result of its dependency check.
namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }
}
