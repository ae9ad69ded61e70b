using System.Linq;
using UnityEngine;

namespace town.citizens
{
    /// <summary>
    /// A node that links on to the nodes in nextWayPoints.
    /// </summary>
    public abstract class ACitizenWayPoint : ICitizenWayPoint
    {
        public ICitizenWayPoint[] nextWayPoints;

        public override Vector3 Position => transform.position;

        /// <summary>
        /// A random next node; the one the citizen came from is taken only when it is the only
        /// link, so walks don't turn back where they could go on.
        /// </summary>
        public override ICitizenWayPoint GetNext(ICitizenWayPoint prev)
        {
            var choices = nextWayPoints.Where(wp => wp != prev).ToArray();
            if (choices.Length == 0)
            {
                choices = nextWayPoints;
            }
            return choices.Length == 0 ? null : choices[Random.Range(0, choices.Length)];
        }
    }
}
