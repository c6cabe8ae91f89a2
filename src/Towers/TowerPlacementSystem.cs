/*
 * Builds towers on clicked slots. The tower chosen on the selection channel is remembered, and
 * each click from a free slot spends its price, instantiates the prefab mapped to that config at
 * the slot, marks the slot occupied and announces the placement. Placed towers and their slots are
 * kept in two lists so ClearAllTowers can destroy the towers and free the slots in one call.
 */
using System.Collections.Generic;
using KitchenTD.Core;
using KitchenTD.Core.Events;
using UnityEngine;

namespace KitchenTD.Towers
{
    public class TowerPlacementSystem : MonoBehaviour
    {
        /// <summary>
        /// Maps a config asset to the prefab to spawn; entries are matched by reference, not by
        /// name.
        /// </summary>
        [System.Serializable]
        public struct TowerPrefabEntry
        {
            public TowerConfig config;
            public TowerBase prefab;
        }

        [SerializeField] private EconomyManager economyManager;
        [SerializeField] private TowerPrefabEntry[] towerPrefabs;

        [Header("Входящие каналы")]
        [SerializeField] private TowerSlotEventChannelSO slotClickedChannel;
        [SerializeField] private TowerConfigEventChannelSO towerSelectedChannel;

        [Header("Исходящий канал")]
        [SerializeField] private VoidEventChannelSO towerPlacedChannel;

        /// <summary>
        /// Stays set after a placement, so further clicks on free slots build the same tower again
        /// until a new selection arrives or ClearAllTowers runs.
        /// </summary>
        private TowerConfig _selectedTower;

        private readonly List<TowerBase> _placedTowers = new List<TowerBase>();
        private readonly List<TowerSlot> _occupiedSlots = new List<TowerSlot>();

        private void OnEnable()
        {
            slotClickedChannel.OnEventRaised += HandleSlotClicked;
            towerSelectedChannel.OnEventRaised += HandleTowerSelected;
        }

        private void OnDisable()
        {
            slotClickedChannel.OnEventRaised -= HandleSlotClicked;
            towerSelectedChannel.OnEventRaised -= HandleTowerSelected;
        }

        private void HandleTowerSelected(TowerConfig config)
        {
            _selectedTower = config;
        }

        private void HandleSlotClicked(TowerSlot slot)
        {
            if (_selectedTower == null)
                return;

            // Spending happens only once a selection exists, and before the prefab lookup. A
            // failed TrySpend leaves everything unchanged.
            if (!economyManager.TrySpend(_selectedTower.price))
                return;

            var prefab = FindPrefab(_selectedTower);
            if (prefab == null)
                return;

            var placed = Instantiate(prefab, slot.Position, Quaternion.identity);
            // Once occupied, the slot stops raising clicks, because TowerSlot checks IsOccupied
            // first.
            slot.MarkOccupied();
            _placedTowers.Add(placed);
            _occupiedSlots.Add(slot);
            // Raised last, after both lists are updated.
            towerPlacedChannel.Raise();
        }

        private TowerBase FindPrefab(TowerConfig towerConfig)
        {
            foreach (var entry in towerPrefabs)
            {
                // The first matching entry wins; null is returned when the config has no entry.
                if (entry.config == towerConfig)
                    return entry.prefab;
            }
            return null;
        }

        public void ClearAllTowers()
        {
            foreach (var tower in _placedTowers)
            {
                // These null checks use Unity's object comparison, so towers or slots already
                // destroyed elsewhere are skipped.
                if (tower != null)
                    Destroy(tower.gameObject);
            }
            _placedTowers.Clear();

            foreach (var slot in _occupiedSlots)
            {
                if (slot != null)
                    slot.ResetSlot();
            }
            _occupiedSlots.Clear();

            _selectedTower = null;
        }
    }
}
