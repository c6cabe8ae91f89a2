/*
 * Data asset for one tower type: its shop name, icon and price, the combat numbers read by
 * TowerBase (damage, range in world units, seconds between attacks), the day from which it can be
 * built, and its attack and appear sounds.
 */
using UnityEngine;

namespace KitchenTD.Towers
{
    [CreateAssetMenu(fileName = "New Tower", menuName = "KitchenTD/Tower Config")]
    public class TowerConfig : ScriptableObject
    {
        public string displayName;
        public Sprite icon;
        public int price = 20;
        public int damage = 5;
        public float range = 2f;
        public float attackCooldown = 1f;

        [Tooltip("Индекс дня (0 = День1, 1 = День2, ...), с которого башня доступна для постройки.")]
        public int unlockDayIndex;

        [Header("Звук")]
        public AudioClip attackSound;
        public AudioClip appearSound;
    }
}
