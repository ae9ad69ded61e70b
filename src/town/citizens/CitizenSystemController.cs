/*
 * Keeps the town populated with citizens. Show takes the profile's built buildings and activates
 * spawn points and despawners to match. Building points are chosen by name, side-building points
 * by the count from GetNumSideBuildings, and the other points are always on. The training ground
 * is toggled by its level. Citizens are then spawned at once to fill up to half of the active
 * spawn points. A self-renewing chain on this object's promise timer then adds one citizen at
 * random intervals while the citizen count is below the number of active points.
 */
using System.Linq;
using System.Collections.Generic;
using drataVio.models;
using drataVio.models.profiles;
using drataVio.core;
using RSG;
using town.environment;
using UnityEngine;
using battle.visualization;

namespace town.citizens
{
    public class CitizenSystemController : MonoBehaviour
    {
        /// <summary>
        /// Seconds since the last spawn, accumulated in Update and reset only when a citizen
        /// actually spawns.
        /// </summary>
        private float _lastSpawnTime = 0f;
        private int _nextSpawnTime = 0;
        private readonly IPromiseTimer _promiseTimer = new PromiseTimer();
        private IPromise _spawnChain;
        private Dictionary<string, int> _builtBuildings = new Dictionary<string, int>();

        public Transform citizenContainer;
        public CitizenController[] citizenPrefabs;
        public int minSpawnTime;
        public int maxSpawnTime;

        public CitizenSpawnPoint[] buildingSpawnPoints;
        public CitizenSpawnPoint[] sideBuildingSpawnPoints;
        public CitizenSpawnPoint[] otherSpawnPoints;

        public CitizenDespawner[] buildingDespawners;
        public CitizenDespawner[] sideBuildingDespawners;
        public CitizenDespawner[] otherDespawners;

        public TrainingGroundFighterController tgfc;
        
        private void Update()
        {
            _promiseTimer.Update(Time.deltaTime);
            _lastSpawnTime += Time.deltaTime;
        }

        public void Show(IUserProfileable profileable)
        {
            _builtBuildings = profileable.builtBuildings;
            Init();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Init()
        {
            var availableSpawnPoints = RefreshSpawnPointsAndDespawner();
            
            availableSpawnPoints.Shuffle();
            
            // The loop starts at the current citizen count, so it spawns only the shortfall up to
            // half. With 10 active points and 3 citizens it uses indices 3 and 4, giving 5
            // citizens; with 5 or more already present it spawns none.
            for (int i = citizenContainer.childCount, len = availableSpawnPoints.Length/2; i < len; i++)
            {
                SpawnCitizen(availableSpawnPoints[i]);
            }

            // Each Show replaces the running spawn chain with one over the current spawn points.
            _promiseTimer.Cancel(_spawnChain);
            SpawnNext(availableSpawnPoints);
        }

        private CitizenSpawnPoint[] RefreshSpawnPointsAndDespawner()
        {
            var sideBuildings = EnvironmentController.GetNumSideBuildings(_builtBuildings);
            
            // Spawnpoints
            foreach (var sp in buildingSpawnPoints)
            {
                sp.SetActive(_builtBuildings.ContainsKey(sp.name));
            }
            for (var i = 0; i < sideBuildingSpawnPoints.Length; i++)
            {
                sideBuildingSpawnPoints[i].SetActive(i < sideBuildings);
            }
            foreach (var sp in otherSpawnPoints)
            {
                sp.SetActive(true);
            }

            // Despawner
            foreach (var sp in buildingDespawners)
            {
                sp.SetActive(_builtBuildings.ContainsKey(sp.name));
            }
            for (var i = 0; i < sideBuildingDespawners.Length; i++)
            {
                sideBuildingDespawners[i].SetActive(i < sideBuildings);
            }
            foreach (var sp in otherDespawners)
            {
                sp.SetActive(true);
            }
            
            // A missing key leaves the level at 0, so the training ground shows only at level 3 or
            // higher.
            _builtBuildings.TryGetValue("trainingGrounds", out var trainingGrounds);
            tgfc.SetActive(trainingGrounds >= 3);

            // Returns the active points in order: buildings first, then side buildings, then the
            // others.
            return
                buildingSpawnPoints
                    .Concat(sideBuildingSpawnPoints)
                    .Concat(otherSpawnPoints)
                    .Where(v => v.gameObject.activeSelf)
                    .ToArray();
        }

        private void SpawnNext(CitizenSpawnPoint[] availableSpawnPoints)
        {
            // The integer Random.Range excludes its upper bound, so the +1 makes maxSpawnTime
            // reachable. For example, 5 and 10 give 5 to 10 seconds.
            _nextSpawnTime = Random.Range(minSpawnTime, maxSpawnTime + 1);
            _spawnChain = _promiseTimer.WaitUntil(a =>
            {
                if (_lastSpawnTime < _nextSpawnTime)
                {
                    return false;
                }

                // If the town is full, the timer is not reset. The next link's interval has then
                // usually already passed, so a citizen spawns on the first tick after one leaves.
                if (citizenContainer.childCount < availableSpawnPoints.Length)
                {
                    SpawnCitizen(availableSpawnPoints[Random.Range(0, availableSpawnPoints.Length)]);
                    _lastSpawnTime = 0;
                }

                // Schedules the next link from inside this predicate and replaces _spawnChain, so
                // Init always cancels the newest link.
                SpawnNext(availableSpawnPoints);

                return true;
            });
        }

        private void SpawnCitizen(CitizenSpawnPoint wp)
        {
            // Citizens are parented to the container, whose child count is how the spawn limits
            // are measured.
            var idx = Random.Range(0, citizenPrefabs.Length);
            var spawnedCitizen = Instantiate(citizenPrefabs[idx], citizenContainer);
            spawnedCitizen.Init(wp);
        }
    }
}
