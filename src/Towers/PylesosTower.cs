/*
 * Tower that acts on every enemy in range: each one is either killed outright by chance or damaged
 * and slowed. The attack sound plays on every third attack.
 */
using KitchenTD.Enemies;
using UnityEngine;

namespace KitchenTD.Towers
{
    public class PylesosTower : TowerBase
    {
        private const int AttackSoundInterval = 3;

        [SerializeField, Range(0f, 1f)] private float instakillChance = 0.1f;
        [SerializeField, Range(0f, 1f)] private float slowMultiplier = 0.5f;
        [SerializeField] private float slowDuration = 1.5f;

        private int _attackCount;

        protected override bool ShouldPlayAttackSound()
        {
            _attackCount++;
            return _attackCount % AttackSoundInterval == 0;
        }

        protected override void ExecuteAttack(Collider2D[] targets, int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (!targets[i].TryGetComponent(out EnemyHealth health)) continue;

                // Rolled separately for each target. With instakillChance 0.1 about one hit in ten
                // kills, and 0 never kills because Random.value is never below zero.
                if (Random.value < instakillChance)
                {
                    health.Kill();
                }
                else
                {
                    health.TakeDamage(config.damage);

                    // The slow only follows a normal hit, and only on enemies that carry the slow
                    // component.
                    if (targets[i].TryGetComponent(out EnemySlowEffect slowEffect))
                        slowEffect.ApplySlow(slowMultiplier, slowDuration);
                }
            }
        }
    }
}
