using System;
using System.Collections;

namespace C1.C1DataExtender
{
    /// <summary>
    /// Base class for immutable collections.
    /// </summary>
    /// <remarks>
    /// Immutable collections do not allow any modifications using collection interface members (Add, Remove, Clear, Indexer, etc.: modifying members).
    /// The collection contents can be modified using defirect access interface within the only same assembly.
    /// </remarks>
    public class ImmutableCollectionBase : ICollection
    {
        /// <summary>
        /// The only storage. Readonly keeps the reference fixed, while its contents can still
        /// change through List and the internal members.
        /// </summary>
        private readonly ArrayList _list = new ArrayList();

        #region non-modifying ICollection members

        public IEnumerator GetEnumerator()
        {
            // An ArrayList enumerator throws InvalidOperationException if the list is changed by
            // internal code while enumeration is in progress.
            return List.GetEnumerator();
        }

        public int Count
        {
            get { return List.Count; }
        }

        public bool IsSynchronized
        {
            get { return List.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return List.SyncRoot; }
        }

        public void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }
        #endregion

        /// <summary>
        /// Internal, so only code in this assembly can empty the collection; the public surface
        /// stays read-only.
        /// </summary>
        internal void ClearItems()
        {
            List.Clear();
        }

        internal void RemoveItemAt(int index)
        {
            List.RemoveAt(index);
        }

        //returns list instead of ICollection members to be able to violate immutability in inheritors (this field will be read only)
        protected ArrayList List
        {
            get { return _list; }
        }
    }
    /// <summary>
    /// Base class for immutable collection with sring indexer
    /// </summary>
    /// <remarks>
    /// Immutable collections do not allow any modifications using collection interface members (Add, Remove, Clear, Indexer, etc.: modifying members).
    /// The collection contents can be modified using defirect access interface within the only same assembly.
    /// </remarks>
    public class ImmutableKeyedCollectionBase : ICollection
    {
        /// <summary>
        /// Entries are kept in insertion order and can be reached either by index or by name.
        /// </summary>
        private readonly C1NameValueCollection<object> _list = new C1NameValueCollection<object>();
        #region non-modifying IList members

        public IEnumerator GetEnumerator()
        {
            // Enumerates the stored values, not the keys. The enumerator of the base name
            // collection itself would yield the keys.
            return _list.GetValues().GetEnumerator();
        }

        public int Count
        {
            get { return List.Count; }
        }

        public bool IsSynchronized
        {
            // The cast is required because NameObjectCollectionBase implements
            // ICollection.IsSynchronized and SyncRoot explicitly.
            get { return ((ICollection)List).IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return ((ICollection)List).SyncRoot; }
        }

        public void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Name matching is case-insensitive under the invariant culture. Returns -1 when the key
        /// is absent.
        /// </summary>
        public int IndexOfKey(string key)
        {
            return List.IndexOfKey(key);
        }
        #endregion

        /// <summary>
        /// Delegates the Clear operation to the innever collection
        /// </summary>
        internal virtual void Clear()
        {
            List.Clear();
        }
        /// <summary>
        /// Delegates the RemoveAt operation to the innever collection
        /// </summary>
        internal virtual void RemoveAt(int index)
        {
            List.RemoveAt(index);
        }
        /// <summary>
        /// Delegates the RemoveByKey operation to the innever collection
        /// </summary>
        internal virtual void RemoveByKey(string key)
        {
            // Removes every entry stored under the key, not only the first. Removing a key that is
            // absent does nothing.
            List.RemoveByKey(key);
        }

        // returns list instead of ICollection members to be able to violate immutability in inheritors (this field will be read only)
        protected C1NameValueCollection<object> List
        {
            get { return _list; }
        }
    }
    /// <summary>
    /// A name/value list with typed indexers. A key may occur more than once, and a key lookup
    /// returns the first entry with that key.
    /// </summary>
    public class C1NameValueCollection<TValue> : System.Collections.Specialized.NameObjectCollectionBase
    {
        public TValue this[int index]
        {
            get
            {
                // An entry of another type throws InvalidCastException. A null entry does the same
                // when TValue is a value type.
                return (TValue)BaseGet(index);
            }
            set
            {
                BaseSet(index, value);
            }
        }

        public TValue this[string key]
        {
            get
            {
                // Returns null for a missing key when TValue is a reference type.
                return (TValue)BaseGet(key);
            }
            set
            {
                // Replaces the first entry with this key, or appends a new entry if there is none.
                BaseSet(key, value);
            }
        }

        public string GetKeyAt(int index)
        {
            return BaseGetKey(index);
        }

        public void Add(TValue value, string key)
        {
            // Always appends, even when the key already exists. Lookups by key continue to return
            // the earlier entry.
            BaseAdd(key, value);
        }

        public void Clear()
        {
            BaseClear();
        }
        /// <summary>Copies the entries to an <see cref="Array"/>. </summary>
        /// <param name="array">An <see cref="Array"/> that receives the values of the collection.</param>
        /// <param name="index">The index of the <paramref name="array"/> that specifies where the values of the collection are copied to.</param>
        public void CopyTo(Array array, int index)
        {
            // Copies values only, in index order. The target array must be large enough from index
            // onward.
            BaseGetAllValues().CopyTo(array, index);
        }
        /// <summary>
        /// Removes the entry at the specified index of the collection. 
        /// </summary>
        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        internal void RemoveByKey(string name)
        {
            BaseRemove(name);
        }


        public int IndexOfKey(string key)
        {
            // Linear scan; returns the first matching index, which is the same entry a key lookup
            // returns.
            for (int i = 0; i < Count; i++)
			{
				if (StringComparer.InvariantCultureIgnoreCase.Compare(key, BaseGetKey(i)) == 0)
				{
                    return i;
				}
			}
            return -1;
        }
        /// <summary>
        /// Returns an array of all values in the collection.
        /// </summary>
        public object[] GetValues()
        {
            // Builds an array of element type TValue. Every stored value must be assignable to
            // TValue.
            return BaseGetAllValues(typeof(TValue));
        }
    }
}
