using UnityEngine;
using UnityEngine.UI;

namespace com.ixvoto.gameplay.inventory
{
    /// <summary>
    /// Shows the icon of one inventory item; hidden when there is no item.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class InventoryItemIcon : MonoBehaviour
    {
        public void SetItem(InventoryItem item)
        {
            Image iconImage = GetComponent<Image>();

            if (item == null)
            {
                iconImage.enabled = false;
            }
            else
            {
                iconImage.enabled = true;
                iconImage.sprite = item.GetIcon();
            }
        }
    }
}
