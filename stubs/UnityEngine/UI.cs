// Stand-in for the Unity engine (no UI system here): UnityEvent, the UI components the game
// touches (Image, RawImage, Button) and the EventSystems drag interfaces.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }

        /// <summary>For Instantiate: listeners on cloned objects are bound to the clones.</summary>
        internal UnityEvent Copy(IDictionary<object, object> map)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in listeners)
                copy.listeners.Add(call.Target is Object target && map.TryGetValue(target, out object clone)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), clone, call.Method) : call);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 position;
        /// <summary>The object under the pointer.</summary>
        public GameObject pointerEnter;
    }
}
