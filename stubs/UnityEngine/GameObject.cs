// Stand-in for the Unity engine (no engine here): GameObject with tag, active state, components
// and the GetComponent family (interfaces too).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        /// <summary>Set on a root kept through scene loads.</summary>
        internal bool kept;
        /// <summary>Set on the root of a template made by Engine.Prefab.</summary>
        internal bool isPrefab;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool asRoot)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            if (asRoot)
                transform.Link(null);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;

        /// <summary>False for templates (prefabs) and destroyed objects.</summary>
        public bool activeInHierarchy =>
            active && !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool wasActive = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, wasActive);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(required.m_Type0) == null)
                    AddComponent(required.m_Type0);
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            if (c is Behaviour b && activeInHierarchy && Engine.deferDepth == 0)
                b.AwakeAndEnable();
            return c;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>Depth first, this object first; inactive objects only with includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, includeInactive, found);
        }

        /// <summary>This object first, then up the parents.</summary>
        public T GetComponentInParent<T>()
        {
            // Unlike Unity, whose GetComponentInParent without includeInactive returns components
            // only from active GameObjects, this loop also returns them from inactive ones.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default;
        }

        /// <summary>This object first, then up the parents; inactive ones only with includeInactive.</summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }
    }
}
