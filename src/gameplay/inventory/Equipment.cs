/*
 * Tracks which equipable item sits in each equipment slot of a networked hero, and derives the
 * hero's attack, defend and movement dice from those items. The server holds the real state.
 * Commands check a client request, then call AddItem or RemoveItem, which write both the local
 * item map and a synced map from slot to item id string. Clients receive only the id map. Its
 * change callback rebuilds the local item map through the shared item id cache and raises
 * ClientEquipmentUpdated for the UI. When the server starts, a hero gets a starting weapon chosen
 * by its hero type.
 */
using System;
using System.Collections.Generic;
using com.ixvoto.common.types;
using com.ixvoto.gameplay.characters;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.inventory {
    /// <summary>
    /// Is the item in each equipment slot.
    /// </summary>
    public partial class Equipment : NetworkBehaviour {
        /// <summary>
        /// Attack dice with no weapon equipped; a weapon replaces this value rather than adding to
        /// it.
        /// </summary>
        private const int DEFAULT_ATTACK_DICE = 1;
        /// <summary>
        /// Base defend dice, before armor bonuses are added.
        /// </summary>
        private const int DEFAULT_DEFEND_DICE = 2;
        /// <summary>
        /// Base movement dice; each equipped item's adjustment is added on top of it.
        /// </summary>
        private const int DEFAULT_MOVEMENT_DICE = 2;

        // Events
        public event Action ServerEquipmentUpdated;
        public event Action ClientEquipmentUpdated;

        [ClientCallback]
        private void OnEnable() {
            // Subscribe before rebuilding so no later change is missed; the rebuild picks up slots
            // that synced before this component was enabled.
            equipItems.Callback += ClientEquipmentItemsUpdated;

            SynchronizeItems();
        }

        [ClientCallback]
        private void OnDisable() {
            equipItems.Callback -= ClientEquipmentItemsUpdated;
        }

        public EquipableItem GetItemInSlot(EquipLocation location) {
            // An empty slot returns null instead of letting the dictionary indexer throw.
            if (!items.ContainsKey(location)) { return null; }

            return items[location];
        }

        // PUBLIC
        [Command]
        public void CmdAddItem(EquipLocation equipLocation, string itemId) {
            // The client sends only an id; the server resolves it and drops the request if it is
            // unknown or not equipable.
            EquipableItem item = InventoryItem.GetFromID(itemId) as EquipableItem;

            if (item == null) { return; }
            // Each item fits exactly one slot, so a request for any other slot is ignored.
            if (item.GetAllowedEquipLocation() != equipLocation) { return; }

            HeroActor actor = GetComponent<HeroActor>();

            // Objects without a HeroActor skip the wizard restriction.
            if (actor != null && actor.HeroType == HeroType.Wizard && item.GetDisallowWizardUse()) { return; }

            AddItem(equipLocation, item);
        }

        [Server]
        public void AddItem(EquipLocation slot, EquipableItem item) {
            // Indexer assignment replaces whatever was in the slot, so equipping over an occupied
            // slot overwrites it instead of failing.
            items[slot] = item;
            // Writing the synced map is what fires the client callbacks; the local map alone never
            // reaches clients.
            equipItems[slot] = item.GetItemID();

            ServerEquipmentUpdated?.Invoke();
        }


        // PUBLIC
        [Command]
        public void CmdRemoveItem(EquipLocation equipLocation) {
            RemoveItem(equipLocation);
        }


        [Server]
        public void RemoveItem(EquipLocation slot) {
            // Removing an empty slot changes neither map but still raises the event.
            items.Remove(slot);
            equipItems.Remove(slot);

            ServerEquipmentUpdated?.Invoke();
        }

        public int GetAttackDice() {
            var attackDice = DEFAULT_ATTACK_DICE;
            WeaponItem weaponItem = GetItemInSlot(EquipLocation.Weapon) as WeaponItem;

            if (weaponItem != null) {
                attackDice = weaponItem.GetAttackDice();
            }

            return attackDice;
        }

        public int GetDefendDice() {
            var defendDice = DEFAULT_DEFEND_DICE;

            // Only armor counts here; for example, two armor pieces giving 1 extra each yield 2 +
            // 1 + 1 = 4.
            foreach (var equippedItem in items.Values) {
                var armorItem = equippedItem as ArmorItem;

                if (armorItem == null) {
                    continue;
                }

                defendDice += armorItem.GetExtraDefendDice();
            }

            return defendDice;
        }

        public int GetMovementDice() {
            var diceCount = DEFAULT_MOVEMENT_DICE;

            foreach (var equippedItem in items.Values) {
                // Every equipped item contributes, not just armor; for example, one item with
                // adjustment 1 gives 2 + 1 = 3.
                diceCount += equippedItem.GetMovementDiceAdjustment();
            }

            return diceCount;
        }


        // PRIVATE
        private void ClientEquipmentItemsUpdated(SyncDictionary<EquipLocation, string>.Operation op, EquipLocation key, string item) {
            SynchronizeItems();

            ClientEquipmentUpdated?.Invoke();
        }

        private void SynchronizeItems() {
            // Rebuilt from scratch each time so the local map matches the synced ids; ids that
            // don't resolve to an equipable item are skipped.
            items.Clear();

            foreach (var equipItem in equipItems) {
                EquipableItem item = InventoryItem.GetFromID(equipItem.Value) as EquipableItem;

                if (item != null) {
                    items.Add(equipItem.Key, item);
                }
            }
        }

        #region SERVER

        public override void OnStartServer() {
            base.OnStartServer();

            // Only objects with a HeroActor get a starting weapon.
            HeroActor actor = GetComponent<HeroActor>();

            if (actor == null) {
                return;
            }

            // Dwarf and Elf use the same weapon id, and any other hero type starts with nothing.
            switch (actor.HeroType) {
                case HeroType.Barbarian:
                    AddItem(EquipLocation.Weapon, InventoryItem.GetFromID("5bdf05ce-35de-4037-b8f1-d0d93382039c") as EquipableItem);
                    break;
                case HeroType.Dwarf:
                    AddItem(EquipLocation.Weapon, InventoryItem.GetFromID("afe484c4-ba97-4eda-b6f3-efeb56831e3a") as EquipableItem);
                    break;
                case HeroType.Elf:
                    AddItem(EquipLocation.Weapon, InventoryItem.GetFromID("afe484c4-ba97-4eda-b6f3-efeb56831e3a") as EquipableItem);
                    break;
                case HeroType.Wizard:
                    AddItem(EquipLocation.Weapon, InventoryItem.GetFromID("99f68a45-c351-4369-8bfd-a8789120b997") as EquipableItem);
                    break;
                default:
                    break;
            }
        }
        #endregion

        // I don't think it's feasible to have a Dictionary<Location, ItemObject> so we use Key/Value guid pairs.
        // Server can then notify client and look up the the ID in asset lookup cache.
        private readonly SyncDictionary<EquipLocation, string> equipItems =
            new SyncDictionary<EquipLocation, string>();
        /// <summary>
        /// On clients this map is written only by SynchronizeItems; on the server, AddItem and
        /// RemoveItem write it directly.
        /// </summary>
        private Dictionary<EquipLocation, EquipableItem> items = new Dictionary<EquipLocation, EquipableItem>();

    }
}
