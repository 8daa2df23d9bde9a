/*
 * Base asset type for anything that can be carried, giving each asset a persistent string id plus
 * display data set in the editor. A static cache maps ids to assets so networked code can send ids
 * and resolve them back on each peer. The cache is built lazily, on first lookup, from every
 * InventoryItem under Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.ixvoto.gameplay.inventory {
    /// <summary>
    /// Things we can put to the player inventory.
    /// </summary>
    public abstract class InventoryItem : ScriptableObject, ISerializationCallbackReceiver {
        [Tooltip("Auto-generated UUID for saving/loading. Clear this field if you want to generate a new one.")]
        [SerializeField] private string itemId = default;
        [Tooltip("Item name to be displayed in UI.")]
        [SerializeField] private string displayName = default;
        [Tooltip("The UI icon to represent this item in the inventory.")]
        [SerializeField] private Sprite icon = null;
        [Tooltip("Item description to be displayed in UI.")]
        [SerializeField] [TextArea] private string description = default;

        [Tooltip("Is this object available for purchase in the armory")]
        [SerializeField] private bool availableInArmory = default;

        [Tooltip("Gold cost when sold in the armory")]
        [SerializeField] private int goldCost = default;

        public static IEnumerable<InventoryItem> GetAllItems() {
            // Since this is an iterator, the cache is built when enumeration starts, not when the
            // method is called.
            if (itemLookupCache == null) {
                InitializeItemCache();
            }

            foreach (var item in itemLookupCache) {
                yield return item.Value;
            }
        }

        // Definitely not supposed to be a global lookup cache for all Items
        // this is a quick-fix to the issue.
        public static InventoryItem GetFromID(string itemIdent) {
            if (itemLookupCache == null) {
                InitializeItemCache();
            }

            // A null or unknown id returns null instead of throwing.
            if (itemIdent != null && itemLookupCache.ContainsKey(itemIdent)) {
                return itemLookupCache[itemIdent];
            }

            return null;
        }

        /// <summary>
        ///  Warning, might be slow
        /// </summary>
        private static void InitializeItemCache() {
            // The cache is built once; nothing here clears or reloads it.
            itemLookupCache = new Dictionary<string, InventoryItem>();

            // An empty path loads every InventoryItem in all Resources folders, so the cost grows
            // with the number of assets.
            var itemList = Resources.LoadAll<InventoryItem>("");

            foreach (var item in itemList) {

                // When ids are duplicated, the first asset loaded wins and later ones are only
                // logged.
                if (itemLookupCache.ContainsKey(item.itemId)) {
                    Debug.LogError(string.Format(
                        "Looks like there's a duplicate InventoryItem ID for objects {0} and {1}",
                        itemLookupCache[item.itemId], item));
                } else {
                    itemLookupCache[item.itemId] = item;
                }
            }
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize() {
            if (string.IsNullOrWhiteSpace(itemId)) {
                // Runs whenever Unity serializes the asset, so a blank id gets a fresh GUID that
                // is then saved with it.
                itemId = Guid.NewGuid().ToString();
            }
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize() {
        }

        public string GetItemID() {
            return itemId;
        }

        public Sprite GetIcon() {
            return icon;
        }

        public string GetDisplayName() {
            return displayName;
        }

        public string GetDescription() {
            return description;
        }

        private static Dictionary<string, InventoryItem> itemLookupCache;
    }
}
