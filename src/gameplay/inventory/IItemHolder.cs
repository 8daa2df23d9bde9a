/*
 * Contract for any object that can return the inventory item it holds.
 */
namespace com.ixvoto.gameplay.inventory
{
    public interface IItemHolder
    {
        InventoryItem GetItem();
    }
}
