/*
 * Drop-target contract that reports how many of a reference-type item it accepts and adds a given
 * count.
 */
namespace com.ixvoto.gameplay.dragdrop
{
    public interface IDragDestination<T> where T: class
    {
        int MaxAcceptable(T item);
        void AddItems(T item, int number);
    }
}
