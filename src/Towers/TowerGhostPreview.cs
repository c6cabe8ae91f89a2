/*
 * Shows a semi-transparent, scaled-down copy of the selected tower's icon that follows the mouse.
 * It turns on when a config arrives on the selection channel and turns off when the placement
 * channel fires. These are the same channels TowerPlacementSystem uses, so the ghost disappears as
 * soon as a tower is built.
 */
using KitchenTD.Core.Events;
using UnityEngine;

namespace KitchenTD.Towers
{
    public class TowerGhostPreview : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer ghostRenderer;
        [SerializeField] private Camera worldCamera;
        [SerializeField, Range(0f, 1f)] private float ghostAlpha = 0.5f;
        [SerializeField] private float ghostScale = 0.5f;

        [Header("Каналы (те же ассеты, что и в TowerPlacementSystem)")]
        [SerializeField] private TowerConfigEventChannelSO towerSelectedChannel;
        [SerializeField] private VoidEventChannelSO towerPlacedChannel;

        private bool _isActive;

        private void Awake()
        {
            Hide();
        }

        private void OnEnable()
        {
            // Re-enabling always starts hidden, so a ghost left visible when the object was
            // disabled stays hidden until a new selection arrives.
            Hide();
            towerSelectedChannel.OnEventRaised += HandleTowerSelected;
            towerPlacedChannel.OnEventRaised += HandleTowerPlaced;
        }

        private void OnDisable()
        {
            towerSelectedChannel.OnEventRaised -= HandleTowerSelected;
            towerPlacedChannel.OnEventRaised -= HandleTowerPlaced;
        }

        private void HandleTowerSelected(TowerConfig config)
        {
            ghostRenderer.sprite = config.icon;
            // Scale is set on the whole object, so ghostScale 0.5 draws the icon at half its
            // sprite size.
            transform.localScale = Vector3.one * ghostScale;
            var c = ghostRenderer.color;
            // Only the alpha changes; the renderer's existing tint is kept.
            c.a = ghostAlpha;
            ghostRenderer.color = c;
            ghostRenderer.enabled = true;
            _isActive = true;
        }

        private void HandleTowerPlaced()
        {
            Hide();
        }

        private void Hide()
        {
            _isActive = false;
            ghostRenderer.enabled = false;
            ghostRenderer.sprite = null;
        }

        private void Update()
        {
            // Does nothing when no mouse device is present.
            if (!_isActive || UnityEngine.InputSystem.Mouse.current == null)
                return;

            Vector3 mouseScreenPos = UnityEngine.InputSystem.Mouse.current.position.ReadValue();
            // ScreenToWorldPoint takes z as the distance from the camera; with the camera at z =
            // -10 this gives 10, which puts the point on the z = 0 plane.
            mouseScreenPos.z = -worldCamera.transform.position.z;
            Vector3 worldPos = worldCamera.ScreenToWorldPoint(mouseScreenPos);
            // Forced to zero so the ghost always sits on the z = 0 play plane.
            worldPos.z = 0f;
            transform.position = worldPos;
        }
    }
}
