// Stand-in for the Unity engine (no engine here): UnityEngine.Object with Unity's "== null" for
// destroyed objects, Destroy, DontDestroyOnLoad, Instantiate (hierarchy cloning) and FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().FullName})";
        internal static bool IsNull(Object o) => o is null || o.destroyed;

        /// <summary>Destroyed at the end of the frame (a GameObject with its children and components).</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                Engine.pendingDestroy.Add(obj);
        }

        /// <summary>Keeps the object's root through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            List<T> found = Engine.FindAll<T>();
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, true, null);
        /// <summary>No rotation is kept (transforms have none).</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Clone(original, parent, false, position);

        /// <summary>Clones a GameObject, or a component's GameObject (giving the cloned component).</summary>
        private static T Clone<T>(T original, Transform parent, bool keepLocal, Vector3? position) where T : Object
        {
            // Only a GameObject or a Component can be cloned here; any other Object, such as a
            // Material, makes this cast throw InvalidCastException, whereas Unity clones it.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component from)
                    CopyFields(from, pair.Value, map);
            root.transform.Link(parent);
            if (position.HasValue)
                root.transform.position = position.Value;
            else if (!keepLocal)
                root.transform.position = source.transform.position;
            Engine.Activate(root);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, false);
            go.tag = source.tag;
            go.active = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.Link(go.transform);
            return go;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField], base classes too).</summary>
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Copyable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static bool Copyable(Type t)
        {
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEvent).IsAssignableFrom(t) || t == typeof(string) || t.IsPrimitive || t.IsEnum)
                return true;
            if (typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (t.IsArray)
                return Copyable(t.GetElementType());
            if (t.IsGenericType)
                return t.GetGenericTypeDefinition() == typeof(List<>) && Copyable(t.GetGenericArguments()[0]);
            // Any struct counts as copyable here, while Unity serializes a custom struct only when
            // it is marked [Serializable], built-in types such as Vector3 aside.
            return t.IsValueType || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false));
        }

        /// <summary>References into the cloned hierarchy point at the clones.</summary>
        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out object mapped) ? mapped : o;
                case UnityEvent e:
                    return e.Copy(map);
                case string:
                    return value;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        newList.Add(CopyValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum)
                return value;
            object copy = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
