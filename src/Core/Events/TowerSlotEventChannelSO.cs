/*
 * Asset-based channel: Raise passes a TowerSlot to each current OnEventRaised subscriber, and does
 * nothing when none are subscribed.
 */
using System;
using UnityEngine;
using KitchenTD.Towers;

namespace KitchenTD.Core.Events
{
    [CreateAssetMenu(fileName = "New TowerSlot Event", menuName = "KitchenTD/Events/TowerSlot Event Channel")]
    public class TowerSlotEventChannelSO : ScriptableObject
    {
        public event Action<TowerSlot> OnEventRaised;

        public void Raise(TowerSlot slot)
        {
            OnEventRaised?.Invoke(slot);
        }
    }
}
