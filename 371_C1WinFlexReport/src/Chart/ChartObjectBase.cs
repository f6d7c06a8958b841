// The report chart model's bases, written from their callers in 371's src/Chart (in no part): ChartObject (every
// model object: change notification, IsDefault, AssignFrom, saving through its props table), ChartPropertyBagObject
// (ChartStyle, ChartBorder: values set locally in a store, unset ones read from the parent given by the caller) and
// ChartObjectCollection<T> (the model's collections: insert/remove/clear hooks, change notification, the list that a
// definition saves and reads back).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>The base of the chart model's objects.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class ChartObject : IC1Serializable, INotifyPropertyChanged
    {
        /// <summary>Occurs when a property of the object (or of an object it owns) changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises <see cref="PropertyChanged"/> for the named property.</summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            var h = PropertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>Gets whether every property has its default value (nothing to save).</summary>
        internal virtual bool IsDefault
        {
            get { return true; }
        }

        /// <summary>Copies the properties of another object of the same kind.</summary>
        public virtual void AssignFrom(ChartObject source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
        }

        /// <summary>Gets the table of the properties the object saves.</summary>
        internal abstract IC1PropsTable GetPropsTable();

        /// <summary>Sets every property to its default value.</summary>
        internal virtual void ResetProperties()
        {
        }

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
            ReadProp(reader);
        }

        /// <summary>Reads a property the table does not know: it is skipped.</summary>
        internal virtual void ReadProp(C1ReaderBase reader)
        {
        }
    }

    /// <summary>
    /// A chart object whose values are kept in a store by name: a value set here is saved, an unset one reads the
    /// default the caller passes (its parent's value, or the built-in default).
    /// </summary>
    public abstract class ChartPropertyBagObject : ChartObject
    {
        readonly Dictionary<string, object> _props = new Dictionary<string, object>();

        /// <summary>Gets the value set here, or <paramref name="defaultValue"/> when none is.</summary>
        internal object GetProperty(string name, object defaultValue)
        {
            object v;
            return _props.TryGetValue(name, out v) ? v : defaultValue;
        }

        /// <summary>Sets a value here; a change is notified.</summary>
        internal void SetProperty(string name, object value)
        {
            object old;
            if (_props.TryGetValue(name, out old) && Equals(old, value))
                return;
            _props[name] = value;
            OnPropertyChanged(name);
        }

        /// <summary>Gets whether the value is set here.</summary>
        internal bool HasProperty(string name)
        {
            return _props.ContainsKey(name);
        }

        /// <summary>Removes the value set here, so that it is inherited again.</summary>
        internal void RemoveProperty(string name)
        {
            if (_props.Remove(name))
                OnPropertyChanged(name);
        }

        internal override bool IsDefault
        {
            get { return base.IsDefault && _props.Count == 0; }
        }

        /// <summary>Copies the values set in <paramref name="source"/> (and only those).</summary>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);
            var src = source as ChartPropertyBagObject;
            if (src == null)
                return;
            _props.Clear();
            foreach (var kv in src._props)
                _props.Add(kv.Key, kv.Value);
            OnPropertyChanged(null);
        }

        /// <summary>Removes every value set here.</summary>
        internal override void ResetProperties()
        {
            base.ResetProperties();
            if (_props.Count == 0)
                return;
            _props.Clear();
            OnPropertyChanged(null);
        }
    }

    /// <summary>
    /// The base of the chart model's collections: derived collections add their public members over the internal
    /// add, remove and clear and the insert/remove hooks; every change raises <see cref="CollectionChanged"/>. A
    /// read-only collection (a fixed set its owner fills) refuses changes through IList only.
    /// </summary>
    public abstract class ChartObjectCollection<T> : IList, IC1SerializableCollection, IEnumerable<T>
        where T : ChartObject
    {
        readonly List<T> _list = new List<T>();

        /// <summary>Occurs when an item is added or removed, the collection is cleared or an item changes.</summary>
        public event EventHandler CollectionChanged;

        /// <summary>Gets the number of items.</summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>Gets an item by index.</summary>
        public T this[int index]
        {
            get { return _list[index]; }
        }

        /// <summary>Gets the index of an item, or -1.</summary>
        public int IndexOf(T item)
        {
            return _list.IndexOf(item);
        }

        /// <summary>Gets whether the collection holds the item.</summary>
        public bool Contains(T item)
        {
            return _list.Contains(item);
        }

        /// <summary>Gets the items as a list (read-only view).</summary>
        internal IList<T> Items
        {
            get { return _list.AsReadOnly(); }
        }

        internal virtual bool InternalIsReadOnly()
        {
            return false;
        }

        /// <summary>Called before an item is inserted (may check or prepare it).</summary>
        internal virtual void OnInsert(int index, T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
        }

        /// <summary>Called after an item is inserted.</summary>
        internal virtual void OnInsertComplete(int index, T item)
        {
            item.PropertyChanged += ItemPropertyChanged;
        }

        /// <summary>Called before an item is removed.</summary>
        internal virtual void OnRemove(int index, T item)
        {
        }

        /// <summary>Called after an item is removed.</summary>
        internal virtual void OnRemoveComplete(int index, T item)
        {
            item.PropertyChanged -= ItemPropertyChanged;
        }

        /// <summary>Called before the collection is cleared (the items are still there).</summary>
        internal virtual void OnClear()
        {
        }

        /// <summary>Adds an item read from a saved definition.</summary>
        internal virtual void SerializeAdd(object obj)
        {
            InternalAdd((T)obj);
        }

        void IC1SerializableCollection.Add(object obj)
        {
            SerializeAdd(obj);
        }

        internal void InternalAdd(T item)
        {
            InternalInsert(_list.Count, item);
        }

        internal void InternalInsert(int index, T item)
        {
            OnInsert(index, item);
            _list.Insert(index, item);
            OnInsertComplete(index, item);
            OnCollectionChanged();
        }

        internal void InternalRemoveAt(int index)
        {
            T item = _list[index];
            OnRemove(index, item);
            _list.RemoveAt(index);
            OnRemoveComplete(index, item);
            OnCollectionChanged();
        }

        internal void InternalClear()
        {
            OnClear();
            foreach (T item in _list)
                item.PropertyChanged -= ItemPropertyChanged;
            _list.Clear();
            OnCollectionChanged();
        }

        void CheckReadOnly()
        {
            if (InternalIsReadOnly())
                throw new NotSupportedException("The collection is read-only.");
        }

        void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnCollectionChanged();
        }

        /// <summary>Raises <see cref="CollectionChanged"/>.</summary>
        internal virtual void OnCollectionChanged()
        {
            var h = CollectionChanged;
            if (h != null)
                h(this, EventArgs.Empty);
        }

        /// <summary>
        /// Makes the collection a copy of <paramref name="source"/>: its items are removed and each source item is
        /// copied into a new item (through the insert hooks, as an added one).
        /// </summary>
        internal void AssignFrom(ChartObjectCollection<T> source)
        {
            InternalClear();
            foreach (T item in source._list)
            {
                var copy = (T)Activator.CreateInstance(item.GetType(), true);
                copy.AssignFrom(item);
                InternalAdd(copy);
            }
        }

        /// <summary>Gets whether the collection is empty or holds only default items.</summary>
        internal bool IsDefault
        {
            get
            {
                foreach (T item in _list)
                    if (!item.IsDefault)
                        return false;
                return true;
            }
        }

        /// <summary>Returns an enumerator over the items.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #region IList (the saved list: written and read back by the serializer)
        bool IList.IsReadOnly { get { return InternalIsReadOnly(); } }
        bool IList.IsFixedSize { get { return false; } }
        object IList.this[int index]
        {
            get { return _list[index]; }
            set { throw new NotSupportedException(); }
        }
        int IList.Add(object value)
        {
            SerializeAdd(value);
            return _list.Count - 1;
        }
        void IList.Clear() { CheckReadOnly(); InternalClear(); }
        bool IList.Contains(object value) { return value is T && _list.Contains((T)value); }
        int IList.IndexOf(object value) { return value is T ? _list.IndexOf((T)value) : -1; }
        void IList.Insert(int index, object value) { CheckReadOnly(); InternalInsert(index, (T)value); }
        void IList.Remove(object value)
        {
            CheckReadOnly();
            int i = ((IList)this).IndexOf(value);
            if (i >= 0)
                InternalRemoveAt(i);
        }
        void IList.RemoveAt(int index) { CheckReadOnly(); InternalRemoveAt(index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return ((ICollection)_list).SyncRoot; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)_list).CopyTo(array, index); }
        #endregion
    }
}
