/*
 * A drag-and-drop destination that takes consumable items for the hero given by SetHero. When an
 * item is dropped, it asks that hero's HeroItemConsumer to consume the item by its ID.
 */
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.dragdrop;
using UnityEngine;

namespace com.ixvoto.gameplay.inventory
{
    public class ConsumeSlotUI : MonoBehaviour, IDragDestination<InventoryItem>
    {
        HeroActor currentHero;

        /// <summary>
        /// Returns 1 only when the item is a ConsumableItem, a hero is set, this client has
        /// authority over that hero and its HeroController is not busy; in every other case it
        /// returns 0, so the drop is refused.
        /// </summary>
        public int MaxAcceptable(InventoryItem item)
        {
            ConsumableItem consumableItem = item as ConsumableItem;
            if(consumableItem==null)
            {
                return 0;
            }

            if (currentHero == null)
            {
                return 0;
            }

            if(!currentHero.hasAuthority)
            {
                return 0;
            }

            HeroController hc = currentHero.GetComponent<HeroController>();
            if(hc.Busy)
            {
                return 0;
            }

            return 1;
        }

        public void AddItems(InventoryItem item, int number)
        {
            // The number argument is ignored, so each drop sends one consume request, and none is
            // sent if the hero lacks a HeroItemConsumer.
            HeroItemConsumer hic = currentHero.GetComponent<HeroItemConsumer>();
            if (hic != null)
            {
                hic.InitiateConsumeItem(item.GetItemID());
            }
        }

        internal void SetHero(HeroActor hero)
        {
            currentHero = hero;
        }
    }
}
