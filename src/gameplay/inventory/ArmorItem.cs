/*
 * Defines an equipable armor asset, creatable from the editor's Create menu, that holds a count of
 * extra defend dice; the getter returns that count as it stands.
 */
using UnityEngine;

namespace com.ixvoto.gameplay.inventory
{
    [CreateAssetMenu(menuName = "HeroQuest/Inventory/Armor Item")]
    public class ArmorItem : EquipableItem
    {
        [Tooltip("Number of additional defend dice granted for this armor")]
        [SerializeField] private int defendDice = 1;

        public int GetExtraDefendDice()
        {
            return defendDice;
        }
    }
}
