/*
 * Reset hides all ships and schedules the first spawn three seconds ahead on the real-time clock,
 * and OnEnable calls it each time the object turns on. Update waits for the earliest scheduled
 * time. SpawnNext then shows a random hidden ship and schedules the next spawn after a wait drawn
 * from the range that AdjustSpawnRates picked for the town level.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using RSG.Promises;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// Manages the instantiation/spawning of the ships.
	/// Activates a precomputed number of ships for the session, selecting a new one for departure when necessary.
	/// </summary>
	public class PortShipSystem : MonoBehaviour
	{
		private const int SECONDS_UNTIL_FIRST_SHIP = 3;

		#region Inspector fields

		[SerializeField]
		private Portship[] _ships;

		private int _minWaitTime;
		private int _maxWaitTime;

		#endregion


		#region Attributes

		/// <summary>
		/// Holds one entry after every Update, because SpawnNext appends the next time before the
		/// due one is removed.
		/// </summary>
		private readonly List<float> _spawnTimes = new List<float>();

		#endregion


		#region Lifecycle methods

		private void OnEnable()
		{
			Reset();
		}

		private void Update()
		{
			if (_spawnTimes.Count == 0) return;
			var nextSpawnTime = _spawnTimes.Min();

			if (nextSpawnTime > Time.realtimeSinceStartup) return;

			SpawnNext();
			_spawnTimes.Remove(nextSpawnTime);
		}

		#endregion


		#region Public API

		public void Enable(bool enable)
		{
			gameObject.SetActive(enable);
		}

		public void Reset()
		{
			_ships.Each(x => x.SetActive(false));

			_spawnTimes.Clear();
			_spawnTimes.Add(Time.realtimeSinceStartup + SECONDS_UNTIL_FIRST_SHIP);
		}

		#endregion


		#region Private helpers

		private void SpawnNext()
		{
			// When every ship is already shown nothing spawns, but the next spawn is still
			// scheduled.
			Portship[] unactiveShips = _ships.Where(x => !x.gameObject.activeSelf).ToArray();

			if (unactiveShips.Any())
			{
				unactiveShips[Random.Range(0, unactiveShips.Length)].SetActive(true);
			}

			// Integer Random.Range excludes its upper bound, so the +1 makes max reachable; for
			// 30/300 the wait is 30 to 300 seconds. Until AdjustSpawnRates runs, both bounds are 0
			// and the wait is 0.
			_spawnTimes.Add(Time.realtimeSinceStartup + Random.Range(_minWaitTime, _maxWaitTime + 1));
		}

		#endregion
		
		
		/// <summary>
		/// Keys are inclusive upper town levels, and int.MaxValue catches every level above 400.
		/// </summary>
		private static readonly Dictionary<int, SpawnSeconds> SPAWN_SECONDS_BY_TOWN_LVL = new Dictionary<int, SpawnSeconds>
		{
			{10, new SpawnSeconds(30, 300)},
			{20, new SpawnSeconds(28, 240)},
			{30, new SpawnSeconds(26, 180)},
			{40, new SpawnSeconds(24, 120)},
			{50, new SpawnSeconds(22, 90)},
			{100, new SpawnSeconds(19, 80)},
			{150, new SpawnSeconds(17, 70)},
			{200, new SpawnSeconds(15, 60)},
			{300, new SpawnSeconds(12, 30)},
			{400, new SpawnSeconds(10, 20)},
			{int.MaxValue, new SpawnSeconds(5, 15)}
		};
		
		private struct SpawnSeconds
		{
			public int min, max;

			public SpawnSeconds(int min, int max)
			{
				this.min = min;
				this.max = max;
			}

			public override string ToString()
			{
				return "<" + min + "/" + max +">";
			}
		}



		public void AdjustSpawnRates(int townLevel)
		{
			// The first matching key in enumeration order wins; for example, level 35 passes over
			// 10, 20 and 30 and takes 40, giving 24 to 120 seconds.
			var spawnSeconds = SPAWN_SECONDS_BY_TOWN_LVL
				.First(x => x.Key >= townLevel)
				.Value;

			_minWaitTime = spawnSeconds.min;
			_maxWaitTime = spawnSeconds.max;
		}
	}
}
