/*
 * Specialises the generic drag item for inventory items.
 */
using com.ixvoto.gameplay.dragdrop;
using UnityEngine;

namespace com.ixvoto.gameplay.inventory {
    public class InventoryDragItem : DragItem<InventoryItem> {
    }
}
