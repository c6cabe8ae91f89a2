/*
 * Tower that hits only the single enemy nearest to it, measured as 2D distance from the tower's
 * position. It plays its attack animation by switching the Attack bool on for one frame, and lets
 * the attack sound through on every fourth attack.
 */
using KitchenTD.Enemies;
using UnityEngine;

namespace KitchenTD.Towers
{
    public class KotTower : TowerBase
    {
        private const int AttackSoundInterval = 4;

        private int _attackCount;

        protected override void ExecuteAttack(Collider2D[] targets, int count)
        {
            // Starting from the first entry works because the base class calls this only when
            // count is above zero.
            Collider2D nearest = targets[0];
            float nearestDist = Vector2.Distance(transform.position, nearest.transform.position);

            for (int i = 1; i < count; i++)
            {
                float dist = Vector2.Distance(transform.position, targets[i].transform.position);
                if (dist < nearestDist)
                {
                    nearest = targets[i];
                    nearestDist = dist;
                }
            }

            // If the nearest collider has no EnemyHealth, nothing takes damage and no other target
            // is tried.
            if (nearest.TryGetComponent(out EnemyHealth health))
            {
                health.TakeDamage(config.damage);
            }
        }

        protected override void PlayAttackAnimation()
        {
            if (animator == null) return;
            // Stopping any running pulse first keeps a rapid repeat from leaving two coroutines
            // that both reset the bool.
            StopAllCoroutines();
            StartCoroutine(PulseAttackBool());
        }

        protected override bool ShouldPlayAttackSound()
        {
            _attackCount++;
            // Counts 1, 2, 3, 4 return true only at 4, then again at 8. The base class skips this
            // call when no sound manager exists, so those attacks are not counted.
            return _attackCount % AttackSoundInterval == 0;
        }

        private System.Collections.IEnumerator PulseAttackBool()
        {
            animator.SetBool(AttackTriggerParam, true);
            // Waiting one frame lets the animator see the bool as true before it is cleared.
            yield return null;
            animator.SetBool(AttackTriggerParam, false);
        }
    }
}
