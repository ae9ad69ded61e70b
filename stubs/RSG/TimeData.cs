// Replacement of the RSG C-Sharp-Promise library: what a PromiseTimer predicate is given.
namespace RSG
{
    public struct TimeData
    {
        public float elapsedTime;
        public float deltaTime;
    }
}
