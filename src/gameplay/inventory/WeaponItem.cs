using com.ixvoto.common.types;
using UnityEngine;

namespace com.ixvoto.gameplay.inventory
{
    /// <summary>
    /// Weapon that sets the attack dice and how far the hero can attack while equipped.
    /// </summary>
    [CreateAssetMenu(menuName = "Inventory/Weapon Item")]
    public class WeaponItem : EquipableItem
    {
        [Tooltip("Number of attack dice rolled with this weapon")]
        [SerializeField] private int attackDice = 1;

        [Tooltip("Which cells this weapon can attack")]
        [SerializeField] private AttackTypes attackType = AttackTypes.Adjacent;

        public int GetAttackDice()
        {
            return attackDice;
        }

        public AttackTypes GetAttackType()
        {
            return attackType;
        }
    }
}
