/*
 * Asset-based channel: Raise passes a TowerConfig to each current OnEventRaised subscriber, and
 * does nothing when none are subscribed.
 */
using System;
using UnityEngine;
using KitchenTD.Towers;

namespace KitchenTD.Core.Events
{
    [CreateAssetMenu(fileName = "New TowerConfig Event", menuName = "KitchenTD/Events/TowerConfig Event Channel")]
    public class TowerConfigEventChannelSO : ScriptableObject
    {
        public event Action<TowerConfig> OnEventRaised;

        public void Raise(TowerConfig config)
        {
            OnEventRaised?.Invoke(config);
        }
    }
}
