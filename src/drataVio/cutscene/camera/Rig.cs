using UnityEngine;

namespace drataVio.cutscene.camera
{
    /// <summary>
    /// The camera rig a cutscene moves.
    /// </summary>
    public class Rig : MonoBehaviour
    {
    }
}
