/*
 * A clickable build spot. A click on a free slot is raised on the slot-clicked channel with the
 * slot itself as payload. The placement system then marks it occupied or later resets it, hiding
 * or showing its indicator sprite to match.
 */
using KitchenTD.Core.Events;
using UnityEngine;
using UnityEngine.EventSystems;

namespace KitchenTD.Towers
{
    /// <summary>
    /// The collider is what pointer raycasts hit to deliver OnPointerClick.
    /// </summary>
    [RequireComponent(typeof(Collider2D))]
    public class TowerSlot : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private TowerSlotEventChannelSO slotClickedChannel;
        [SerializeField] private SpriteRenderer indicatorRenderer;

        public bool IsOccupied { get; private set; }
        public Vector3 Position => transform.position;

        public void OnPointerClick(PointerEventData eventData)
        {
            // An occupied slot raises nothing, so a second tower cannot be bought for the same
            // spot.
            if (IsOccupied)
                return;

            slotClickedChannel.Raise(this);
        }

        public void MarkOccupied()
        {
            IsOccupied = true;
            if (indicatorRenderer != null)
                indicatorRenderer.enabled = false;
        }

        public void ResetSlot()
        {
            IsOccupied = false;
            if (indicatorRenderer != null)
                indicatorRenderer.enabled = true;
        }
    }
}
