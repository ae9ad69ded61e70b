/*
 * Draws editor gizmos for a citizen spawn point: a green sphere one unit above it and a line to
 * each next waypoint. When the point is selected the sphere is brighter and the lines are white.
 */
using models;
using UnityEngine;

namespace town.citizens
{
    public class CitizenSpawnPoint: ACitizenWayPoint
    {
        private void OnDrawGizmos()
        {
            Gizmos.color = VikColor.GREEN_A64;
            Gizmos.DrawSphere(transform.position + Vector3.up, 0.5f);
            // nextWayPoints comes from the ACitizenWayPoint base.
            foreach (var wp in nextWayPoints)
            {
                Gizmos.color = VikColor.GREEN_A64;
                Gizmos.DrawLine(transform.position + Vector3.up, wp.Position + Vector3.up);
            }
        }
        
        private void OnDrawGizmosSelected()
        {
            Gizmos.color = VikColor.GREEN;
            Gizmos.DrawSphere(transform.position + Vector3.up, 0.5f);
            foreach (var wp in nextWayPoints)
            {
                Gizmos.color = VikColor.WHITE;
                Gizmos.DrawLine(transform.position + Vector3.up, wp.Position + Vector3.up);
            }
        }
    }
}
