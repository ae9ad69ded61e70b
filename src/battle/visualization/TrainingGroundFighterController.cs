/*
 * Runs a repeating training-ground show. After a delay, a random left fighter walks in, then a
 * right one. Both attack for _fightTime, stop, and after a one-second pause walk back out, left
 * first. Update starts the next round once the previous one finishes. This controller owns the
 * promise timer that its fighters also schedule on. The timer is created lazily in Update and
 * dropped on disable, so a fresh timer runs after the controller is re-enabled.
 */
using RSG;
using System.Linq;
using UnityEngine;

namespace battle.visualization
{
    public class TrainingGroundFighterController : MonoBehaviour
    {
        /// <summary>
        /// Seconds to wait at the start of each round before the first fighter spawns.
        /// </summary>
        [SerializeField] private float _delayTime = 10;
        /// <summary>
        /// Seconds both fighters keep attacking before they stop.
        /// </summary>
        [SerializeField] private float _fightTime = 30;
        
        [SerializeField] private TrainingGroundFighter[] _fighterPrefabs;
        [SerializeField] private Transform _fighterContainer;
        [SerializeField] private Transform _spawnPoint;
        [SerializeField] private Transform[] _waypointsLeft;
        [SerializeField] private Transform[] _waypointsRight;

        /// <summary>
        /// Shared with the spawned fighters through Init; it advances only in this Update.
        /// </summary>
        public IPromiseTimer promiseTimer;

        private TrainingGroundFighter _fighterLeft;
        private TrainingGroundFighter _fighterRight;
        private bool _isRunning = false;
        private IPromise _pending;

        private void Update()
        {
            // Creates the timer on the first frame, and again after CleanUp has set it to null.
            if (promiseTimer == null)
            {
                promiseTimer = new PromiseTimer();
            }
            promiseTimer.Update(Time.deltaTime);
            
            if (_isRunning)
            {
                return;
            }

            // Starts a round whenever none is running, which means on the first frame and after
            // each completed round.
            _pending = StartLoop();
        }

        private void OnDisable()
        {
            CleanUp();
        }

        /// <summary>
        /// Destroys every fighter under the container. If a round was pending, it also cancels the
        /// round and discards the timer; the old timer is no longer updated, so none of its
        /// remaining waits fire.
        /// </summary>
        private void CleanUp()
        {
            foreach (var fighterController in _fighterContainer.transform.GetComponentsInChildren<TrainingGroundFighter>())
            {
                Destroy(fighterController.gameObject);
            }
            _isRunning = false;
            if (promiseTimer == null || _pending == null)
            {
                return;
            }
            promiseTimer.Cancel(_pending);
            promiseTimer = null;
            _pending = null;
        }

        /// <summary>
        /// The steps run strictly in sequence. _isRunning is set at the start so Update does not
        /// start a second round meanwhile, and any rejection is caught and logged.
        /// </summary>
        private IPromise StartLoop()
        {
            _isRunning = true;
            return
                promiseTimer.WaitFor(_delayTime)
                    .Then(EntranceLeft)
                    .Then(EntranceRight)
                    .Then(Fight)
                    .Then(Outro)
                    .Then(() =>
                    {
                        _isRunning = false;
                        return Promise.Resolved();
                    })
                    .Catch(exception =>
                    {
                        Debug.Log(exception);
                    });
        }

        private IPromise EntranceLeft()
        {
            // Each fighter faces the last waypoint of the opposite side, which is where its
            // opponent ends up.
            _fighterLeft = Spawn(_waypointsLeft, _waypointsRight.Last().transform);
            return _fighterLeft.WalkToTheFight();
        }

        private IPromise EntranceRight()
        {
            _fighterRight = Spawn(_waypointsRight, _waypointsLeft.Last().transform);
            return _fighterRight.WalkToTheFight();
        }

        private IPromise Fight()
        {
            // Both fighters start attacking together, since each Fight resolves immediately. The
            // chain then holds for _fightTime, stops both, and pauses one second before the outro.
            return _fighterLeft.Fight()
            .Then(_fighterRight.Fight)
            .Then(() => promiseTimer.WaitFor(_fightTime))
            .Then(_fighterLeft.StopFighting)
            .Then(_fighterRight.StopFighting)
            .Then(() => promiseTimer.WaitFor(1f))
            ;
        }
        
        private IPromise Outro()
        {
            // The left fighter walks out and fades away completely before the right one starts
            // back.
            return _fighterLeft.WalkBack().Then(_fighterRight.WalkBack);
        }

        private TrainingGroundFighter Spawn(Transform[] wayPoints, Transform lookAt)
        {
            // The integer Random.Range excludes its upper bound, so any prefab index can be
            // picked. The fighter is created at the spawn point and then moved under the
            // container, which is where CleanUp looks for fighters.
            var idx = Random.Range(0, _fighterPrefabs.Length);
            var fighterController = Instantiate(_fighterPrefabs[idx], _spawnPoint);
            fighterController.transform.parent = _fighterContainer;
            fighterController.Init(this, wayPoints, lookAt);
            return fighterController;
        }
    }
}
