/*
 * Shared attack loop for towers: each frame a cooldown runs down, and once it reaches zero the
 * tower looks for enemy colliders within its configured range and hands them to the subclass's
 * ExecuteAttack. Subclasses decide whom to hit, may replace the Attack trigger animation, and may
 * thin out the attack sound. The appear sound plays once at Start.
 */
using KitchenTD.Audio;
using UnityEngine;

namespace KitchenTD.Towers
{
    public abstract class TowerBase : MonoBehaviour
    {
        protected const string AttackTriggerParam = "Attack";

        [SerializeField] protected TowerConfig config;
        [SerializeField] protected LayerMask enemyLayer;
        [SerializeField] protected Animator animator;

        /// <summary>
        /// This buffer is static, so all towers share these 16 slots. Its contents are only valid
        /// during the ExecuteAttack call that receives them, and enemies beyond 16 in range are not
        /// seen.
        /// </summary>
        private static readonly Collider2D[] Buffer = new Collider2D[16];

        private float _cooldownTimer;

        public float Range => config.range;

        protected virtual void Start()
        {
            if (SoundManager.Instance != null)
                SoundManager.Instance.PlaySfx(config.appearSound);
        }

        protected virtual void Update()
        {
            _cooldownTimer -= Time.deltaTime;
            // The timer is reset only after an actual attack, so an idle tower checks every frame
            // and fires on the first frame an enemy enters.
            if (_cooldownTimer > 0f) return;

            int count = Physics2D.OverlapCircleNonAlloc(transform.position, config.range, Buffer, enemyLayer);
            if (count > 0)
            {
                ExecuteAttack(Buffer, count);
                _cooldownTimer = config.attackCooldown;
                PlayAttackAnimation();
                // Because of short-circuiting, ShouldPlayAttackSound, which some towers use as a
                // counter, runs only when a sound manager exists.
                if (SoundManager.Instance != null && ShouldPlayAttackSound())
                    SoundManager.Instance.PlaySfx(config.attackSound);
            }
        }

        protected abstract void ExecuteAttack(Collider2D[] targets, int count);

        protected virtual void PlayAttackAnimation()
        {
            if (animator != null)
                animator.SetTrigger(AttackTriggerParam);
        }

        protected virtual bool ShouldPlayAttackSound() => true;
    }
}
