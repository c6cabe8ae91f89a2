using UnityEngine;

namespace KitchenTD.Enemies
{
    [CreateAssetMenu(fileName = "New Enemy", menuName = "KitchenTD/Enemy Config")]
    public class EnemyConfig : ScriptableObject
    {
        public string displayName;
        public Sprite icon;
        public int maxHealth = 10;
        public float speed = 1f;
        public int reward = 5;

        /// <summary>
        /// Taken from the pile at the end of the path; those still carried at the exit are lost.
        /// </summary>
        public int crumbsCarried = 1;
    }
}
