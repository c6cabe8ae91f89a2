using UnityEngine;
using KitchenTD.Core.Events;
using UnityEngine.UI;

namespace KitchenTD.Towers
{
    [RequireComponent(typeof(Button))]
    public class TowerUnlockButton : MonoBehaviour
    {
        [SerializeField] private TowerConfig config; //Reference to Kitchente Appliance config
        [SerializeField] private IntEventChannelSO dayStartedChannel; //Subscribe to Event channel
        
        private Button _button;

        void Awake()
        {
            _button = GetComponent<Button>();
        }

        void OnEnable()
        {
            // Days raised while this button is disabled are missed.
            dayStartedChannel.OnEventRaised += HandleDayStarted; // Subscribe
        }
        
        void OnDisable()
        {
            dayStartedChannel.OnEventRaised -= HandleDayStarted; //UNsubscribe: avoiding a memory leak
        }

        private void HandleDayStarted(int dayIndex)
        {
            // Inclusive: with unlockDayIndex 3 the button unlocks on day 3. Until the first day
            // event arrives, it keeps its Inspector state.
            _button.interactable = dayIndex >= config.unlockDayIndex; //Unlock based on config
        }
    }
}
