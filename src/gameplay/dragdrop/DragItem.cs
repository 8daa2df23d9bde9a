/*
 * Lets a UI element be dragged with the pointer and, on release, returns it to where it started
 * and moves items from the IDragSource above it to the IDragDestination under the pointer. A drag
 * counts only if DraggingAllowed was true when it began; OnDrag and OnEndDrag do nothing
 * otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.ixvoto.gameplay.dragdrop
{
    /// <summary>
    /// Drags the item of its IDragSource parent; on release, moves as many as the destination
    /// under the pointer accepts.
    /// </summary>
    public class DragItem<T> : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
        where T : class
    {
        public bool DraggingAllowed { get; set; } = true;

        private Vector3 startPosition;
        /// <summary>
        /// Set only when a drag starts while allowed, so turning DraggingAllowed off mid-drag does
        /// not stop that drag.
        /// </summary>
        private bool dragging = false;

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!DraggingAllowed)
                return;

            startPosition = transform.position;
            dragging = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!dragging)
                return;

            transform.position = eventData.position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!dragging)
                return;

            dragging = false;
            // The element always snaps back; a drop changes the containers, not this transform.
            transform.position = startPosition;

            if (eventData.pointerEnter == null)
                return;

            IDragDestination<T> destination = eventData.pointerEnter.GetComponentInParent<IDragDestination<T>>();
            IDragSource<T> source = GetComponentInParent<IDragSource<T>>();

            // Dropping back onto the container it came from does nothing.
            if (destination == null || source == null || ReferenceEquals(destination, source))
                return;

            DropItemIntoContainer(source, destination);
        }

        private void DropItemIntoContainer(IDragSource<T> source, IDragDestination<T> destination)
        {
            T item = source.GetItem();

            if (item == null)
                return;

            // Example: the source holds 1 and the destination accepts 0, so number is 0 and
            // nothing moves.
            int number = Mathf.Min(source.GetNumber(), destination.MaxAcceptable(item));

            if (number <= 0)
                return;

            // Removed from the source before being added to the destination.
            source.RemoveItems(number);
            destination.AddItems(item, number);
        }
    }
}
