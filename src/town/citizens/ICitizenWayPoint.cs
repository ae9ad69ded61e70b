using UnityEngine;

namespace town.citizens
{
    /// <summary>
    /// A node of the citizens' walk graph.
    /// </summary>
    public abstract class ICitizenWayPoint : MonoBehaviour
    {
        public abstract Vector3 Position { get; }

        /// <summary>
        /// The node to walk to after coming from prev; null ends the walk.
        /// </summary>
        public abstract ICitizenWayPoint GetNext(ICitizenWayPoint prev);
    }
}
