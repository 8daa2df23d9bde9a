// Stand-in for the Unity engine (no engine here): Transform with a position (parent position plus
// local position, no rotation or scale maths), parent and ordered children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] private Vector3 m_LocalPosition;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parentTransform == null ? m_LocalPosition : parentTransform.position + m_LocalPosition;
            set => m_LocalPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent => parentTransform;
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform)
                return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position;
            Unlink();
            Link(parent);
            if (worldPositionStays)
                position = world;
            Engine.ActiveChanged(gameObject, wasActive);
        }

        /// <summary>Puts this last under the parent, or last among the scene's roots.</summary>
        internal void Link(Transform newParent)
        {
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else if (gameObject.isPrefab)
                Engine.prefabs.Add(gameObject);
            else
                Engine.roots.Add(gameObject);
        }

        internal void Unlink()
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
            {
                Engine.roots.Remove(gameObject);
                Engine.prefabs.Remove(gameObject);
            }
            parentTransform = null;
        }

        /// <summary>The children at the time of the call, in order.</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
