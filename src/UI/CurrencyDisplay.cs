/*
 * Writes each funds value announced on the int channel into a text field as a plain number; the
 * text keeps its previous content until the first event after the component is enabled.
 */
using KitchenTD.Core.Events;
using TMPro;
using UnityEngine;

namespace KitchenTD.UI
{
    public class CurrencyDisplay : MonoBehaviour
    {
        [SerializeField] private TMP_Text fundsText;
        [SerializeField] private IntEventChannelSO fundsChangedChannel;

        private void OnEnable()
        {
            fundsChangedChannel.OnEventRaised += HandleFundsChanged;
        }

        private void OnDisable()
        {
            fundsChangedChannel.OnEventRaised -= HandleFundsChanged;
        }

        private void HandleFundsChanged(int amount)
        {
            fundsText.text = amount.ToString();
        }
    }
}
