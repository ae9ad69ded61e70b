/*
 * Drives one spawned training-ground fighter, with every step returned as a promise that is
 * scheduled on the controller's shared promise timer. Init must run first: it stores the
 * controller, waypoints and look target, builds a Viking appearance and turns the fighter toward
 * the target. WalkToTheFight fades the fighter in and then walks it forward through the waypoints.
 * Fight and StopFighting switch the attack animation. WalkBack walks back down the same waypoint
 * list and then fades out and destroys the object. Walking in and walking out share
 * _currentWaypointIndex, so the walk back starts from wherever the walk in stopped.
 */
using RSG;
using drataVio.core;
using UnityEngine;
using UnityEngine.AI;

namespace battle.visualization
{
    public class TrainingGroundFighter : MonoBehaviour
    {
        private TrainingGroundFighterController _controller;
        private FillFighterGenerator _fighter;
        private Transform[] _waypoints;
        /// <summary>
        /// Index of the waypoint last targeted. It starts at 0 (the spawn-side point), reaches
        /// Length-1 after WalkIn, and WalkOut counts it back down.
        /// </summary>
        private int _currentWaypointIndex;
        private Transform _fightLookAt;
        private Animator _animator;
        private NavMeshAgent _navMeshAgent;
        
        public void Init(TrainingGroundFighterController controller, Transform[] wayPoints, Transform lookAt)
        {
            _controller = controller;
            _waypoints = wayPoints;
            _fightLookAt = lookAt;
            _fighter = GetComponent<FillFighterGenerator>();
            _animator = _fighter.GetComponent<Animator>();
            _navMeshAgent = _fighter.GetComponent<NavMeshAgent>();
            _fighter.transform.LookAt(_fightLookAt);
            _fighter.Generate(FillFighterGenerator.CharacterType.Viking, null);
        }
        
        public IPromise WalkToTheFight()
        {
            return FadeIn().Then(WalkIn);
        }

        public IPromise Fight()
        {
            _fighter.transform.LookAt(_fightLookAt);
            _animator.SetBool("isAttacking", true);
            _animator.SetTrigger("attack");
            return Promise.Resolved();
        }
        
        public IPromise WalkBack()
        {
            return WalkOut().Then(FadeOut);
        }

        /// <summary>
        /// Alpha grows by each frame's delta time, so the fade takes about one second. The last
        /// pass sets alpha to exactly 1 because the final step can overshoot, for example 0.98 +
        /// 0.05 = 1.03.
        /// </summary>
        private IPromise FadeIn()
        {
            var smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            var a = 0f;
            return _controller.promiseTimer.WaitUntil(timeData =>
            {
                a += timeData.deltaTime;
                foreach (var smr in smrs)
                {
                    smr.material.color = new Color(1f, 1f, 1f, a);
                }

                if (a < 1f)
                {
                    return false;
                }
                foreach (var smr in smrs)
                {
                    smr.material.color = new Color(1f, 1f, 1f, 1f);
                }
            
                return true;
            });
        }

        /// <summary>
        /// Each call advances one waypoint, waits for a path and then for arrival, and calls itself
        /// again. At the last waypoint it sets speed to 0 and resolves. With 3 waypoints the index
        /// goes 0→1→2, and the third call resolves.
        /// </summary>
        private IPromise WalkIn()
        {
            if (_currentWaypointIndex >= _waypoints.Length-1)
            {
                _animator.SetFloat("speed", 0);
                return Promise.Resolved();
            }
            
            _currentWaypointIndex++;
            _navMeshAgent.SetDestination(_waypoints[_currentWaypointIndex].position);
            
            // The wait for hasPath comes first so that the arrival check against remainingDistance
            // is not made before a path exists.
            return
                _controller.promiseTimer.WaitUntil(a => _navMeshAgent.hasPath)
                .Then(() =>
                {
                    _animator.SetFloat("speed", Random.Range(0.8f, 1f));
                })
                .Then(_controller.promiseTimer.WaitUntilFunc(a =>
                {
                    return _navMeshAgent.remainingDistance <= _navMeshAgent.stoppingDistance;
                })).Then(WalkIn);
        }
        
        /// <summary>
        /// The index is decremented before use, so the first target is the waypoint before the
        /// fight position. Once the index drops below 0 the recursion ends and FadeOut follows.
        /// </summary>
        private IPromise WalkOut()
        {
            _currentWaypointIndex--;
            if (_currentWaypointIndex < 0)
            {
                // A predicate that is always true resolves on the timer's next update rather than
                // at once.
                return _controller.promiseTimer.WaitUntil(timeData => true);
            }
            _navMeshAgent.SetDestination(_waypoints[_currentWaypointIndex].position);
            return
                _controller.promiseTimer.WaitUntil(a => _navMeshAgent.hasPath)
                .Then(() =>
                {
                    _animator.SetFloat("speed", Random.Range(0.8f, 1f));
                })
                .Then(_controller.promiseTimer.WaitUntilFunc(a =>
                {
                    return _navMeshAgent.remainingDistance <= _navMeshAgent.stoppingDistance;
                })).Then(WalkOut);
        }
        
        /// <summary>
        /// Alpha falls from 1 by delta time. Once it reaches 0 or below, the whole fighter object
        /// is destroyed, which ends WalkBack.
        /// </summary>
        private IPromise FadeOut()
        {
            var smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
            var a = 1f;
            return _controller.promiseTimer.WaitUntil(timeData =>
            {
                a -= timeData.deltaTime;
                foreach (var smr in smrs)
                {
                    smr.material.color = new Color(1f, 1f, 1f, a);
                }
                
                if (a > 0f)
                {
                    return false;
                }

                Destroy(gameObject);
                return true;
            });
        }

        public IPromise StopFighting()
        {
            _animator.SetBool("isAttacking", false);
            _animator.SetTrigger("stopAttacking");
            return Promise.Resolved();
        }
    }
}
