namespace com.ixvoto.gameplay.dragdrop
{
    /// <summary>
    /// A slot that items can be dragged out of and dropped into.
    /// </summary>
    public interface IDragContainer<T> : IDragDestination<T>, IDragSource<T> where T: class
    {
    }
}
