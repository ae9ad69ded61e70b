// Stand-in of the Facebook SDK: the answer of a Graph API query.
using UnityEngine;

namespace Facebook.Unity
{
    public interface IGraphResult
    {
        Texture2D Texture { get; }
    }
}
