/*
 * Drag-source contract that exposes its item and count and removes a given number.
 */
namespace com.ixvoto.gameplay.dragdrop
{
    public interface IDragSource<T> where T: class
    {
        T GetItem();
        int GetNumber();
        void RemoveItems(int number);
    }
}
