/*
 * Shows and drags the item at one index of a hero's Inventory. SetHero moves the
 * ClientInventoryUpdated subscription to the new hero so the icon redraws when that inventory
 * changes, and allows dragging only for a hero this client has authority over. As a drag container
 * it holds at most one item, and adds and removes go through the inventory's commands rather than
 * changing the slot locally.
 */
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.dragdrop;
using UnityEngine;

namespace com.ixvoto.gameplay.inventory {
    /// <summary>
    /// One numbered slot of the inventory panel, showing the selected hero's item at that index.
    /// </summary>
    public class InventorySlotUI : MonoBehaviour, IItemHolder, IDragContainer<InventoryItem> {

        [SerializeField] InventoryItemIcon icon = null;
        int index;
        Inventory currentHero;

        // PUBLIC
        public void Setup(int index) {
            this.index = index;

            // Until SetHero runs, currentHero is null, so the icon is hidden.
            RedrawUi();
        }

        /// <summary>
        /// Returns 0 with no hero, a hero this client lacks authority over, or an occupied slot;
        /// otherwise 1.
        /// </summary>
        public int MaxAcceptable(InventoryItem item) {
            if (currentHero == null) { return 0; }
            if (!currentHero.hasAuthority) { return 0; }
            if (GetItem() != null) { return 0; }

            return 1;
        }

        public void AddItems(InventoryItem item, int number) {
            // Only the item's ID is sent; this slot's index and the number are not part of the
            // call.
            currentHero.CmdAddItem(item.GetItemID());
        }

        public InventoryItem GetItem() {
            if (currentHero == null) { return null; }

            return currentHero.GetItemInSlot(index);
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

            InventoryItem item = GetItem();

            if (item == null) { return; }

            // Removal is by item ID, not by this slot's index.
            currentHero.CmdRemoveItem(item.GetItemID());
        }


        private void RedrawUi() {
            icon.SetItem(GetItem());
        }

        // CALLBACKS
        internal void SetHero(HeroActor hero) {
            // Unsubscribed first so the previous hero's inventory no longer redraws this slot.
            if (currentHero != null) {
                currentHero.ClientInventoryUpdated -= RedrawUi;
            }

            currentHero = hero.GetComponent<Inventory>();

            if (currentHero != null) {
                currentHero.ClientInventoryUpdated += RedrawUi;
            }

            var dragItem = GetComponentInChildren<InventoryDragItem>(true);

            if (dragItem != null) {
                dragItem.DraggingAllowed = hero.hasAuthority;
            }

            RedrawUi();
        }

    }
}
