/*
 * Treasure deck card assets. Each card holds inspector-set display text, how many copies enter the
 * deck, whether a drawn card goes back, and what drawing it does to the searching hero.
 * GetAllItems calls Resources.LoadAll afresh on each call, with no cache of its own, and yields
 * one entry per asset rather than one per copy, so expanding cardQuantity into copies is left to
 * the caller.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.ixvoto.gameplay.treasure
{
    /// <summary>
    /// One card of the treasure deck and what drawing it does to the searching hero.
    /// </summary>
    [CreateAssetMenu(menuName = "Treasure/Treasure Card")]
    public class TreasureCard : ScriptableObject
    {
        [Tooltip("Card name to be displayed in UI.")]
        [SerializeField] private string displayName = default;
        [Tooltip("Card text to be displayed in UI.")]
        [SerializeField] [TextArea] private string description = default;

        [Tooltip("Number of copies of this card in the deck.")]
        [SerializeField] private int cardQuantity = 1;
        [Tooltip("Does the card go back into the deck once drawn")]
        [SerializeField] private bool returnToDeck = default;

        /// <summary>
        /// The gold, damage, item, wandering-monster and lose-turn settings are independent fields,
        /// so one card may combine several effects.
        /// </summary>
        [Tooltip("Gold coins given to the hero.")]
        [SerializeField] private int goldGranted = default;
        [Tooltip("Body points the hero loses.")]
        [SerializeField] private int damageReceive = default;
        /// <summary>
        /// The id is returned exactly as set, with no check here that such an item exists.
        /// </summary>
        [Tooltip("Id of the inventory item given to the hero, empty for none.")]
        [SerializeField] private string inventoryItemId = default;
        [Tooltip("Does a wandering monster attack the hero")]
        [SerializeField] private bool isWanderingMonster = default;
        [Tooltip("Does the hero lose the rest of the turn")]
        [SerializeField] private bool loseTurn = default;

        /// <summary>
        /// Every card asset under Resources.
        /// </summary>
        public static IEnumerable<TreasureCard> GetAllItems()
        {
            return Resources.LoadAll<TreasureCard>("");
        }

        public string GetDisplayName() => displayName;

        public string GetDescription() => description;

        public int GetCardQuantity() => cardQuantity;

        public bool GetReturnToDeck() => returnToDeck;

        public int GetGoldGranted() => goldGranted;

        public int GetDamageReceive() => damageReceive;

        public string GetInventoryItemId() => inventoryItemId;

        public bool GetIsWanderingMonster() => isWanderingMonster;

        public bool GetLoseTurn() => loseTurn;
    }
}
