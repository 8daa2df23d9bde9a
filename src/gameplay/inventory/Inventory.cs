/*
 * Keeps a player's carried items as a server-owned synced list of item id strings, where the same
 * id may appear more than once. Commands resolve ids and call the server methods. Each client-side
 * change rebuilds a local list of item assets in the same order and raises ClientInventoryUpdated.
 */
using System;
using System.Collections.Generic;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.inventory {
    /// <summary>
    /// Public interface for item management system for the player
    /// </summary>
    public partial class Inventory : NetworkBehaviour {
        // Events
        public event Action ClientInventoryUpdated;

        public override void OnStartServer() {
            base.OnStartServer();
        }

        [ClientCallback]
        void OnEnable() {
            inventoryItems.Callback += ClientInventoryItemsUpdated;

            SynchronizeItems();
        }

        [ClientCallback]
        void OnDisable() {
            inventoryItems.Callback -= ClientInventoryItemsUpdated;
        }

        /// <summary>
        /// Get an iterator to go through all items.
        /// </summary>
        public IEnumerable<InventoryItem> GetAllItems() {
            // Returns the live list rather than a copy, so later rebuilds change what callers see.
            return items;
        }

        [Command]
        public void CmdAddItem(string itemId) {
            InventoryItem newItem = InventoryItem.GetFromID(itemId);

            if (newItem == null) { return; }

            AddItem(newItem);
        }

        [Server]
        public void AddItem(InventoryItem newItem) {
            inventoryItems.Add(newItem.GetItemID());
        }

        [Command]
        public void CmdRemoveItem(string inventoryItemId) {
            InventoryItem removeItem = InventoryItem.GetFromID(inventoryItemId);

            if (removeItem == null) { return; }

            RemoveItem(removeItem );
        }

        [Server]
        public void RemoveItem(InventoryItem removeItem) {
            // Only the first matching id is removed; for example, [a, b, a] minus a becomes [b,
            // a].
            var rmIndex = inventoryItems.FindIndex(x => x.Equals(removeItem.GetItemID()));

            if (rmIndex >= 0) {
                inventoryItems.RemoveAt(rmIndex);
            }
        }

        public InventoryItem GetItemInSlot(int index) {
            // An index past the end means an empty slot and returns null.
            if (index >= items.Count) {
                return null;
            }

            return items[index];
        }

        private void ClientInventoryItemsUpdated(SyncList<string>.Operation op, int index, string oldItem, string newItem) {
            SynchronizeItems();
        }

        private void SynchronizeItems() {
            items.Clear();
            
            foreach (var identItem in inventoryItems) {
                // An id with no asset adds a null entry, which keeps indices aligned with the
                // synced list.
                items.Add(InventoryItem.GetFromID(identItem));
            }

            // Raised on every rebuild, including the one in OnEnable.
            ClientInventoryUpdated?.Invoke();
        }

        private readonly SyncList<string> inventoryItems = new SyncList<string>();
        private List<InventoryItem> items = new List<InventoryItem>();
    }
}
