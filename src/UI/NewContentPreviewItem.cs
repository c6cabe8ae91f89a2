/*
 * A single UI item that shows one newly introduced thing's icon and display name, filled in
 * through Setup by whoever creates it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace KitchenTD.UI
{
    public class NewContentPreviewItem : MonoBehaviour
    {
        [SerializeField] private Image iconImage;
        [SerializeField] private TMP_Text nameText;

        public void Setup(Sprite icon, string displayName)
        {
            iconImage.sprite = icon;
            nameText.text = displayName;
        }
    }
}
