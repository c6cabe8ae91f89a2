using System;
using UnityEngine;

namespace KitchenTD.Core.Events
{
    // Shared event channel - an .asset file assigned in the Inspector
    [CreateAssetMenu(fileName = "New Void Event", menuName = "KitchenTD/Events/Void Event Channel")]
    public class VoidEventChannelSO : ScriptableObject
    {
        /// <summary>
        /// The asset is shared, so subscribers from any scene hear every Raise.
        /// </summary>
        public event Action OnEventRaised;

        public void Raise()
        {
            OnEventRaised?.Invoke();
        }
    }
}
