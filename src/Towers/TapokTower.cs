/*
 * Tower that deals the configured damage once to every enemy collider found in range, skipping any
 * without EnemyHealth, and keeps the base class defaults for animation and sound.
 */
using KitchenTD.Enemies;
using UnityEngine;

namespace KitchenTD.Towers
{
    public class TapokTower : TowerBase
    {
        protected override void ExecuteAttack(Collider2D[] targets, int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (targets[i].TryGetComponent(out EnemyHealth health))
                {
                    health.TakeDamage(config.damage);
                }
            }
        }
    }
}
