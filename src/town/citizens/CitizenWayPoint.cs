/*
 * Draws editor gizmos for a citizen waypoint: a small blue sphere above it and a line to each next
 * waypoint. Lines that lead to a despawner are red so route ends stand out. When the waypoint is
 * selected, the sphere is brighter and all the lines are white.
 */
using models;
using UnityEngine;

namespace town.citizens
{
    public class CitizenWayPoint : ACitizenWayPoint
    {
        private void OnDrawGizmos()
        {
            Gizmos.color = VikColor.BLUE_A64;
            Gizmos.DrawSphere(transform.position + Vector3.up, 0.25f);
            foreach (var wp in nextWayPoints)
            {
                Gizmos.color = wp is CitizenDespawner ? VikColor.RED_A64 : VikColor.BLUE_A64;
                Gizmos.DrawLine(transform.position + Vector3.up, wp.Position + Vector3.up);
            }
        }
        
        private void OnDrawGizmosSelected()
        {
            Gizmos.color = VikColor.BLUE;
            Gizmos.DrawSphere(transform.position + Vector3.up, 0.25f);
            foreach (var wp in nextWayPoints)
            {
                Gizmos.color = VikColor.WHITE;
                Gizmos.DrawLine(transform.position + Vector3.up, wp.Position + Vector3.up);
            }
        }
    }
}
