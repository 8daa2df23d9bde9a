/*
 * Binds one UI slot to one equipment location of the hero currently shown, acting as a
 * drag-and-drop container that holds at most one item. MaxAcceptable checks a drop locally, then
 * the drop goes to the server as an Equipment command. The slot redraws when the hero's
 * ClientEquipmentUpdated fires, not when the command is sent.
 */
using com.ixvoto.common.types;
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.dragdrop;
using UnityEngine;

namespace com.ixvoto.gameplay.inventory {

    public class EquipmentSlotUI : MonoBehaviour, IItemHolder, IDragContainer<InventoryItem> {

        [SerializeField] InventoryItemIcon icon = null;
        [SerializeField] EquipLocation equipLocation;
        Equipment currentHero;

        // PUBLIC
        public int MaxAcceptable(InventoryItem item) {
            bool isWizard = currentHero != null && currentHero.GetComponent<HeroActor>().HeroType == HeroType.Wizard;
            var equippableItem = item as EquipableItem;

            if (equippableItem == null) { return 0; }
            if (equippableItem.GetAllowedEquipLocation() != equipLocation) { return 0; }
            // An occupied slot accepts nothing, because its capacity is one.
            if (GetItem() != null) { return 0; }
            if (isWizard && equippableItem.GetDisallowWizardUse()) { return 0; }

            // We dont' wait until this to access the GameObject, because we have combat sequences, such as
            // attacking, that will reeval this even if the Equipment is the same, but the currentHero, is
            // not set to it, yet.
            if (currentHero == null) { return 0; }
            // Only the owning client may change equipment, since Mirror commands need authority by
            // default.
            if (!currentHero.hasAuthority) { return 0; }

            return 1;
        }

        public void AddItems(InventoryItem item, int number) {
            // The count is ignored; the icon updates later, through the equipment event, once the
            // server applies the change.
            currentHero.CmdAddItem(equipLocation, item.GetItemID());
        }

        public InventoryItem GetItem() {
            if (currentHero == null) { return null; }

            return currentHero.GetItemInSlot(equipLocation);
        }

        public int GetNumber() {
            if (GetItem() != null) {
                return 1;
            }

            return 0;
        }

        public void RemoveItems(int number) {
            if (currentHero == null) { return; }
            if (!currentHero.hasAuthority) { return; }

            currentHero.CmdRemoveItem(equipLocation);
        }


        private void RedrawUi() {
            icon.SetItem(GetItem());
        }

        // CALLBACKS
        internal void SetHero(HeroActor hero) {
            // Unhook the previous hero so its updates stop redrawing this slot.
            if (currentHero != null) {
                currentHero.ClientEquipmentUpdated -= RedrawUi;
            }

            // If the hero has no Equipment, currentHero becomes null, so GetItem returns null and
            // the slot shows empty.
            currentHero = hero.GetComponent<Equipment>();

            if (currentHero != null) {
                currentHero.ClientEquipmentUpdated += RedrawUi;
            }

            var dragItem = GetComponentInChildren<InventoryDragItem>(true);

            if (dragItem != null) {
                // Items of heroes this client doesn't own stay visible but can't be dragged.
                dragItem.DraggingAllowed = hero.hasAuthority;
            }

            RedrawUi();
        }

    }
}
