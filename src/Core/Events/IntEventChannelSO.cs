/*
 * Asset-based channel: Raise passes an int to each current OnEventRaised subscriber and does
 * nothing when none are subscribed.
 */
using System;
using UnityEngine;
using KitchenTD.Towers;

namespace KitchenTD.Core.Events
{
    [CreateAssetMenu(fileName = "New Int Event", menuName = "KitchenTD/Events/Int Event Channel")]
    public class IntEventChannelSO : ScriptableObject
    {
        public event Action<int> OnEventRaised;

        public void Raise(int value)
        {
            OnEventRaised?.Invoke(value);
        }
    }
}
