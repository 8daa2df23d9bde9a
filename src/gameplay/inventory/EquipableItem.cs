/*
 * Defines an inventory item asset, creatable from the editor's Create menu, that can be equipped
 * in one allowed location. It also records whether the wizard is barred from using it and a
 * movement dice adjustment. ArmorItem builds on it.
 */
using UnityEngine;

namespace com.ixvoto.gameplay.inventory
{
    [CreateAssetMenu(menuName = "HeroQuest/Inventory/Equipable Item")]
    public class EquipableItem : InventoryItem
    {
        [Tooltip("Where are we allowed to put this item.")]
        [SerializeField] private EquipLocation allowedEquipLocation;

        [Tooltip("Is the wizard's use of this item disallowed?")]
        [SerializeField] private bool disallowWizardUse;

        [Tooltip("Movement Dice adjustment while wearing?")]
        [SerializeField] private int movementDiceAdjustment;

        public EquipLocation GetAllowedEquipLocation()
        {
            return allowedEquipLocation;
        }

        public int GetMovementDiceAdjustment() => movementDiceAdjustment;

        public bool GetDisallowWizardUse() => disallowWizardUse;
    }
}
