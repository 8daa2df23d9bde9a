// Stand-in for Mirror's SyncList<T> and SyncDictionary<TKey, TValue>: plain collections that raise
// Callback at once for each change (server and client are one process).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mirror
{
    /// <summary>An IList&lt;T&gt; (the game wraps it in a ReadOnlyCollection).</summary>
    public class SyncList<T> : IList<T>
    {
        public enum Operation : byte { OP_ADD, OP_CLEAR, OP_INSERT, OP_REMOVEAT, OP_SET }

        public delegate void SyncListChanged(Operation op, int itemIndex, T oldItem, T newItem);

        /// <summary>Raised for each change.</summary>
        public event SyncListChanged Callback;

        private readonly List<T> objects = new List<T>();

        public int Count => objects.Count;

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get => objects[index];
            set
            {
                T oldItem = objects[index];
                objects[index] = value;
                Callback?.Invoke(Operation.OP_SET, index, oldItem, value);
            }
        }

        public void Add(T item)
        {
            objects.Add(item);
            Callback?.Invoke(Operation.OP_ADD, objects.Count - 1, default, item);
        }

        public void Insert(int index, T item)
        {
            objects.Insert(index, item);
            Callback?.Invoke(Operation.OP_INSERT, index, default, item);
        }

        public void InsertRange(int index, IEnumerable<T> range)
        {
            foreach (T item in range)
            {
                Insert(index++, item);
            }
        }

        public bool Remove(T item)
        {
            int index = IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            T oldItem = objects[index];
            objects.RemoveAt(index);
            Callback?.Invoke(Operation.OP_REMOVEAT, index, oldItem, default);
        }

        public void Clear()
        {
            objects.Clear();
            Callback?.Invoke(Operation.OP_CLEAR, 0, default, default);
        }

        public bool Contains(T item) => objects.Contains(item);

        public int IndexOf(T item) => objects.IndexOf(item);

        public int FindIndex(Predicate<T> match) => objects.FindIndex(match);

        public void CopyTo(T[] array, int arrayIndex) => objects.CopyTo(array, arrayIndex);

        public List<T>.Enumerator GetEnumerator() => objects.GetEnumerator();

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => objects.GetEnumerator();
    }

    public class SyncDictionary<TKey, TValue>
    {
        /// <summary>
        /// The per-change Callback is raised on the one process at once, with no dirty tracking or
        /// serialization of the changes as in Mirror.
        /// </summary>
        public enum Operation : byte { OP_ADD, OP_CLEAR, OP_REMOVE, OP_SET }

        public delegate void SyncDictionaryChanged(Operation op, TKey key, TValue item);

        /// <summary>Raised for each change.</summary>
        public event SyncDictionaryChanged Callback;

        private readonly Dictionary<TKey, TValue> objects = new Dictionary<TKey, TValue>();

        public int Count => objects.Count;

        /// <summary>
        /// The indexer has only a setter and the class has no ContainsKey, Keys or Values, unlike
        /// Mirror's SyncDictionary, which implements IDictionary.
        /// </summary>
        public TValue this[TKey key]
        {
            set
            {
                Operation op = objects.ContainsKey(key) ? Operation.OP_SET : Operation.OP_ADD;
                objects[key] = value;
                Callback?.Invoke(op, key, value);
            }
        }

        public void Add(TKey key, TValue value)
        {
            objects.Add(key, value);
            Callback?.Invoke(Operation.OP_ADD, key, value);
        }

        public bool Remove(TKey key)
        {
            if (!objects.Remove(key, out TValue item))
            {
                return false;
            }
            Callback?.Invoke(Operation.OP_REMOVE, key, item);
            return true;
        }

        public void Clear()
        {
            objects.Clear();
            Callback?.Invoke(Operation.OP_CLEAR, default, default);
        }

        public bool TryGetValue(TKey key, out TValue value) => objects.TryGetValue(key, out value);

        public Dictionary<TKey, TValue>.Enumerator GetEnumerator() => objects.GetEnumerator();
    }
}
