/*
 * Data for waves: a wave waits delayBeforeWave seconds, then runs its entries one after another.
 * Each entry spawns count enemies of one type, with spawnInterval seconds after every spawn.
 */
using KitchenTD.Enemies;
using UnityEngine;

namespace KitchenTD.Waves
{
    [System.Serializable]
    public class WaveEntry
    {
        public EnemyConfig enemyConfig;
        public int count = 5;
        /// <summary>
        /// An entry of 5 at 0.5 s takes 2.5 s, because the wait also follows the last spawn.
        /// </summary>
        public float spawnInterval = 0.5f;
    }

    [CreateAssetMenu(fileName = "New Wave", menuName = "KitchenTD/Wave Config")]
    public class WaveConfig : ScriptableObject
    {
        public WaveEntry[] entries;
        public float delayBeforeWave = 2f;
    }
}
