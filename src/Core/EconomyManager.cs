using UnityEngine;
using KitchenTD.Core.Events;

namespace KitchenTD.Core
{
    // Owns the per-day gold budget - nothing carries over between days.
    public class EconomyManager : MonoBehaviour
    {
        [SerializeField] private IntEventChannelSO enemyKilledChannel;
        [SerializeField] private IntEventChannelSO fundsChangedChannel;

        private int _funds;

        public int CurrentFunds => _funds;

        private void OnEnable()
        {
            // The int on each kill event is the reward added to funds.
            enemyKilledChannel.OnEventRaised += AddFunds;
        }

        private void OnDisable()
        {
            enemyKilledChannel.OnEventRaised -= AddFunds;
        }

        // Called by DayManager when a new day starts - hard-sets, never additive
        public void SetStartingBudget(int amount)
        {
            _funds = amount;
            fundsChangedChannel.Raise(_funds);
        }

        private void AddFunds(int amount)
        {
            // No upper bound is applied, and every change is broadcast so the UI stays in step.
            _funds += amount;
            fundsChangedChannel.Raise(_funds);
        }

        // Returns false (and changes nothing) if the player can't afford it
        public bool TrySpend(int amount)
        {
            // With 50 funds, a cost of 60 fails and 50 succeeds, leaving 0.
            if (_funds < amount) return false;
            _funds -= amount;
            fundsChangedChannel.Raise(_funds);
            return true;
        }
    }
}
