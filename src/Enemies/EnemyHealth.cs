using System;
using UnityEngine;

namespace KitchenTD.Enemies
{
    /// <summary>
    /// Hit points of one enemy; reaching zero, or Kill, is one death, reported once.
    /// </summary>
    public class EnemyHealth : MonoBehaviour
    {
        private int _health;
        private bool _dead;

        public int CurrentHealth => _health;

        public event Action OnDied;

        public void Init(int maxHealth)
        {
            _health = maxHealth;
        }

        public void TakeDamage(int amount)
        {
            if (_dead) return;
            _health -= amount;
            if (_health <= 0) Kill();
        }

        public void Kill()
        {
            if (_dead) return;
            _dead = true;
            OnDied?.Invoke();
        }
    }
}
