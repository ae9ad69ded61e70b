/*
 * Moves one town citizen through a graph of waypoints. Init places the citizen at a spawn point
 * and fades it in over one second. It then repeatedly asks the current waypoint for the next one,
 * given the previous waypoint, and walks there. When a waypoint returns null, the chain rejects
 * and the Catch fades the citizen out and destroys it. Each citizen owns a promise timer that its
 * own Update advances.
 */
using drataVio.core;
using RSG;
using UnityEngine;
using UnityEngine.AI;

namespace town.citizens
{
    public class CitizenController : MonoBehaviour
    {
        private static readonly int ANIMATOR_SPEED = Animator.StringToHash("speed");
        
        private readonly IPromiseTimer _promiseTimer = new PromiseTimer();
        /// <summary>
        /// A counter shared by all citizens, bumped in each Init. It gives the first citizen 2 and
        /// wraps from 99 to 0. It supplies both the object name and the avoidance priority.
        /// </summary>
        private static int priority = 1;

        public NavMeshAgent navMeshAgent;
        public Animator animator;

        /// <summary>
        /// Passed to GetNext together with the current waypoint to choose the next one, and null
        /// right after spawning.
        /// </summary>
        private ICitizenWayPoint _previousWayPoint;
        private ICitizenWayPoint _currentWayPoint;

        
        private void Update()
        {
            _promiseTimer.Update(Time.deltaTime);
        }

        public void Init(CitizenSpawnPoint spawnPoint)
        {
            _currentWayPoint = spawnPoint;
            _previousWayPoint = null;
            priority = (priority + 1) % 100;
            name = "citizen " + priority;
            // Warp puts the agent directly on the spawn position instead of pathing there.
            navMeshAgent.Warp(spawnPoint.Position);
            navMeshAgent.avoidancePriority = priority;
            transform.rotation = spawnPoint.transform.rotation;
            // Every rejection, including the end of a route, reaches this Catch and fades the
            // citizen out.
            FadeIn().Then(WalkToNextWayPoint)
                .Catch(ex =>
                {
                    FadeOut();
                });
        }

        private IPromise WalkToNextWayPoint()
        {
            var nextWayPoint = _currentWayPoint.GetNext(_previousWayPoint);
            if (nextWayPoint == null)
            {
                // Rejecting skips the remaining Thens and ends the route through the Catch in
                // Init.
                return Promise.Rejected(null);
            }
            _previousWayPoint = _currentWayPoint;
            _currentWayPoint = nextWayPoint;
            navMeshAgent.SetDestination(nextWayPoint.Position);
            // Waits until path computation finishes before starting the walk animation.
            return _promiseTimer.WaitUntil(a => !navMeshAgent.pathPending)
                .Then(() =>
                {
                    animator.SetFloat(ANIMATOR_SPEED, Random.Range(0.9f, 1.1f));
                })
                .Then(_promiseTimer.WaitUntilFunc(a =>
                {
                    // Arrival is judged by straight-line distance to the waypoint's transform
                    // compared with the agent's stopping distance.
                    if (Vector3.Distance(transform.position, _currentWayPoint.transform.position) <= navMeshAgent.stoppingDistance)
                    {
                        return true;
                    }
                    
                    // If the agent has no path and none is being computed, the destination and
                    // walk speed are set again so the citizen keeps moving.
                    if (!navMeshAgent.hasPath && !navMeshAgent.pathPending)
                    {
                        navMeshAgent.SetDestination(_currentWayPoint.transform.position);
                        animator.SetFloat(ANIMATOR_SPEED, Random.Range(0.9f, 1.1f));
                    }
                    
                    return false;
                })
                ).Then(WalkToNextWayPoint);
        }

        /// <summary>
        /// Alpha equals elapsed time, so the citizen becomes opaque after one second.
        /// </summary>
        private IPromise FadeIn()
        {
            var smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            return _promiseTimer.WaitUntil(timeData =>
            {
                var color = new Color(1f, 1f, 1f, timeData.elapsedTime);
                foreach (var smr in smrs)
                {
                    smr.material.color = color;
                }
                return timeData.elapsedTime >= 1f;
            });
        }

        /// <summary>
        /// Alpha is 1 minus elapsed time. After one second the object is destroyed, and its own
        /// timer stops with it.
        /// </summary>
        private IPromise FadeOut()
        {
            var smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            return _promiseTimer.WaitUntil(timeData =>
            {
                var color = new Color(1f, 1f, 1f, 1f-timeData.elapsedTime);
                foreach (var smr in smrs)
                {
                    smr.material.color = color;
                }
                if (timeData.elapsedTime >= 1f)
                {
                    Destroy(gameObject);
                    return true;
                }
                return false;
            });
        }
    }
}
