/*
 * Runs one day's enemy waves and reports when the day is cleared. BeginDay starts a coroutine that
 * spawns every wave in order, creating each enemy from the prefab mapped to its config and
 * initialising it with the paths, the crumb pile and the event channels. A live counter rises with
 * each spawn and falls on every enemy-removed event. The day counts as cleared only once spawning
 * has finished and that counter is at zero or below.
 */
using System.Collections;
using KitchenTD.CrumbPile;
using KitchenTD.Enemies;
using KitchenTD.Path;
using KitchenTD.Core;
using KitchenTD.Core.Events;
using UnityEngine;

namespace KitchenTD.Waves
{
    public class WaveSpawner : MonoBehaviour
    {
        [System.Serializable]
        public struct EnemyPrefabEntry
        {
            public EnemyConfig config;
            public EnemyController prefab;
        }

        [SerializeField] private EnemyController defaultEnemyPrefab;
        [SerializeField] private EnemyPrefabEntry[] enemyPrefabs;
        [SerializeField] private PathDefinition pathToCrumbs;
        [SerializeField] private PathDefinition pathToExit;
        [SerializeField] private CrumbPileController crumbPile;
        [SerializeField] private DayManager dayManager;

        [Header("Каналы")]
        [SerializeField] private IntEventChannelSO enemyKilledChannel;
        [SerializeField] private IntEventChannelSO crumbLostChannel;
        [SerializeField] private VoidEventChannelSO enemyRemovedChannel;

        /// <summary>
        /// Every event on the removed channel lowers this count, whichever enemy raised it.
        /// </summary>
        private int _aliveCount;
        /// <summary>
        /// Guards the clear check, because the live count can reach zero between waves and that
        /// must not end the day.
        /// </summary>
        private bool _allWavesSpawned;
        private Coroutine _spawnRoutine;

        private void OnEnable()
        {
            enemyRemovedChannel.OnEventRaised += HandleEnemyRemoved;
        }

        private void OnDisable()
        {
            enemyRemovedChannel.OnEventRaised -= HandleEnemyRemoved;
        }

        public void BeginDay(DayConfig config)
        {
            _allWavesSpawned = false;
            _aliveCount = 0;
            // The counters are reset before the coroutine starts, so each day begins from zero.
            _spawnRoutine = StartCoroutine(SpawnAllWaves(config));
        }

        public void StopDay()
        {
            // Only halts spawning; the counters and _allWavesSpawned keep their values until the
            // next BeginDay.
            if (_spawnRoutine != null)
                StopCoroutine(_spawnRoutine);
        }

        private IEnumerator SpawnAllWaves(DayConfig config)
        {
            foreach (var wave in config.waves)
            {
                // With delayBeforeWave 2 and one entry of 5 at 0.5 s, that wave finishes after 4.5
                // s.
                yield return new WaitForSeconds(wave.delayBeforeWave);

                foreach (var entry in wave.entries)
                {
                    for (int i = 0; i < entry.count; i++)
                    {
                        SpawnEnemy(entry.enemyConfig);
                        yield return new WaitForSeconds(entry.spawnInterval);
                    }
                }
            }

            _allWavesSpawned = true;
            // Checked here as well, because every enemy may already be gone when spawning ends,
            // and then no later removal event would run the check.
            CheckDayCleared();
        }

        private void SpawnEnemy(EnemyConfig config)
        {
            var prefab = FindPrefab(config);
            // Instantiated at the prefab's own position and rotation.
            var enemy = Instantiate(prefab);
            enemy.Init(config, pathToCrumbs, pathToExit, crumbPile,
                enemyKilledChannel, crumbLostChannel, enemyRemovedChannel);
            _aliveCount++;
        }

        private EnemyController FindPrefab(EnemyConfig config)
        {
            foreach (var entry in enemyPrefabs)
            {
                if (entry.config == config)
                    return entry.prefab;
            }

            // Enemy types with no entry fall back to the default prefab.
            return defaultEnemyPrefab;
        }

        private void HandleEnemyRemoved()
        {
            _aliveCount--;
            if (_allWavesSpawned)
                CheckDayCleared();
        }

        private void CheckDayCleared()
        {
            if (_allWavesSpawned && _aliveCount <= 0)
            {
                dayManager.HandleDayCleared();
            }
        }
    }
}
