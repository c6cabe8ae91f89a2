/*
 * Opens a panel whenever its void channel fires and exposes Hide for closing it, for example from
 * a UI button; it only listens while this component is enabled.
 */
using KitchenTD.Core.Events;
using UnityEngine;

namespace KitchenTD.UI
{
    public class ChannelPanelToggle : MonoBehaviour
    {
        [SerializeField] private GameObject panelRoot;
        [SerializeField] private VoidEventChannelSO showChannel;

        private void OnEnable()
        {
            showChannel.OnEventRaised += Show;
        }

        private void OnDisable()
        {
            showChannel.OnEventRaised -= Show;
        }

        private void Show()
        {
            panelRoot.SetActive(true);
        }

        public void Hide()
        {
            panelRoot.SetActive(false);
        }
    }
}
