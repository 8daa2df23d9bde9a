/*
 * Defines an inventory item asset, creatable from the editor's Create menu, that records which
 * kind of consumable it is.
 */
using UnityEngine;

namespace com.ixvoto.gameplay.inventory
{
    [CreateAssetMenu(menuName = "HeroQuest/Inventory/Consumable Item")]
    public class ConsumableItem : InventoryItem
    {
        [Tooltip("Type of consumable.")]
        [SerializeField] private ConsumableItemType consumableType;

        public ConsumableItemType GetConsumableType() => consumableType;
    }
}
