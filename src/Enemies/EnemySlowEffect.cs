using UnityEngine;

namespace KitchenTD.Enemies
{
    /// <summary>
    /// Scales the enemy's speed while a slow runs out in scaled time.
    /// </summary>
    public class EnemySlowEffect : MonoBehaviour
    {
        private float _multiplier = 1f;
        private float _timeLeft;

        public float SpeedMultiplier => _timeLeft > 0f ? _multiplier : 1f;

        public void ApplySlow(float multiplier, float duration)
        {
            // A new slow replaces the running one, so repeated hits keep the enemy slowed.
            _multiplier = multiplier;
            _timeLeft = duration;
        }

        private void Update()
        {
            _timeLeft -= Time.deltaTime;
        }
    }
}
