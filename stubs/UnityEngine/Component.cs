// Stand-in for the Unity engine (no engine here): Component, Behaviour (enabled, life cycle calls)
// and MonoBehaviour (coroutines, Invoke).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        internal bool awoken, enableCalled, started;

        /// <summary>Switching it runs OnEnable / OnDisable on a live object.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (!awoken || !gameObject.activeInHierarchy)
                    return;
                if (value)
                    AwakeAndEnable();
                else
                    Disable();
            }
        }

        internal void AwakeAndEnable()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake");
            }
            if (m_Enabled && !enableCalled && !destroyed && gameObject.activeInHierarchy)
            {
                enableCalled = true;
                Engine.Call(this, "OnEnable");
            }
        }

        internal void Disable()
        {
            if (!enableCalled)
                return;
            enableCalled = false;
            Engine.Call(this, "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the first step now, the rest in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        /// <summary>Calls the method (private ones too) after the given seconds of game time.</summary>
        public void Invoke(string methodName, float time) => Coroutines.Invoke(this, methodName, time);
    }
}
