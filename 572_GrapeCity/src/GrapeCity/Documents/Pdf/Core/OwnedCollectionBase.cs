// GrapeCity.Documents.Common's owned collections as the PDF library uses them (outline nodes, layers, structure
// attributes, related files): an item knows the collection that owns it, a collection knows its owner and whether it
// changed since it was read; and the observable collection whose notifications can be held while it is filled.
// Written from their callers (Common/OwnedCollection.cs, OutlineNodeCollection, the layer and structure collections).
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace GrapeCity.Documents.Common
{
    internal interface IOwnedObject
    {
        object Owner { get; set; }
    }

    internal class OwnedCollectionBase<TItem> : Collection<TItem>
    {
        /// <summary>
        /// The object the collection belongs to.
        /// </summary>
        public object Owner { get; protected internal set; }

        /// <summary>
        /// Set by every change of the items; readers clear it once they have filled the collection.
        /// </summary>
        public bool Changed { get; set; }

        /// <summary>
        /// Called on every change of the items; marks the collection changed.
        /// </summary>
        protected internal virtual void OnChanged()
        {
            if (_updating > 0)
            {
                _changedWhileUpdating = true;
                return;
            }
            Changed = true;
        }

        private int _updating;
        private bool _changedWhileUpdating;

        /// <summary>
        /// Holds the change handling until the matching EndUpdate, which runs it once for all the changes made.
        /// </summary>
        public void BeginUpdate() => _updating++;

        public void EndUpdate()
        {
            if (_updating > 0 && --_updating == 0 && _changedWhileUpdating)
            {
                _changedWhileUpdating = false;
                OnChanged();
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged();
        }

        protected override void InsertItem(int index, TItem item)
        {
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void SetItem(int index, TItem item)
        {
            base.SetItem(index, item);
            OnChanged();
        }
    }

    /// <summary>
    /// A dictionary sorted by key that knows its owner and whether it changed since it was read.
    /// </summary>
    internal class OwnedSortedDictionary<TKey, TValue> : System.Collections.Generic.SortedDictionary<TKey, TValue>
    {
        public object Owner { get; protected internal set; }

        public bool Changed { get; set; }

        private int _updating;

        /// <summary>A fill between BeginUpdate and EndUpdate counts as one change.</summary>
        public void BeginUpdate() => _updating++;

        public void EndUpdate()
        {
            if (_updating > 0 && --_updating == 0)
                Changed = true;
        }
    }

    /// <summary>
    /// A dictionary sorted by key that records whether it changed; BeginUpdate/EndUpdate bracket a fill whose changes
    /// are not counted.
    /// </summary>
    internal class ObservableSortedDictionary<TKey, TValue> : System.Collections.Generic.IDictionary<TKey, TValue>
    {
        private readonly System.Collections.Generic.SortedDictionary<TKey, TValue> _items = new System.Collections.Generic.SortedDictionary<TKey, TValue>();
        private int _updating;

        public bool Changed { get; set; }

        public void BeginUpdate() => _updating++;

        public void EndUpdate()
        {
            if (_updating > 0)
                _updating--;
        }

        private void OnChanged()
        {
            if (_updating == 0)
                Changed = true;
        }

        public TValue this[TKey key]
        {
            get => _items[key];
            set { _items[key] = value; OnChanged(); }
        }

        public System.Collections.Generic.ICollection<TKey> Keys => _items.Keys;
        public System.Collections.Generic.ICollection<TValue> Values => _items.Values;
        public int Count => _items.Count;
        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value) { _items.Add(key, value); OnChanged(); }
        public void Add(System.Collections.Generic.KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);
        public void Clear() { _items.Clear(); OnChanged(); }
        public bool Contains(System.Collections.Generic.KeyValuePair<TKey, TValue> item) =>
            ((System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>)_items).Contains(item);
        public bool ContainsKey(TKey key) => _items.ContainsKey(key);
        public void CopyTo(System.Collections.Generic.KeyValuePair<TKey, TValue>[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);
        public bool Remove(TKey key)
        {
            bool removed = _items.Remove(key);
            if (removed)
                OnChanged();
            return removed;
        }
        public bool Remove(System.Collections.Generic.KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);
        public bool TryGetValue(TKey key, out TValue value) => _items.TryGetValue(key, out value);
        public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TKey, TValue>> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }

    internal class ObservableCollectionEx<T> : ObservableCollection<T>, IObservableCollectionEx
    {
        private int _updating;
        private bool _changedWhileUpdating;

        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>
        /// Ends a held update: a single reset notification tells of all the changes made in it.
        /// </summary>
        public void EndUpdate()
        {
            if (_updating > 0 && --_updating == 0 && _changedWhileUpdating)
            {
                _changedWhileUpdating = false;
                base.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_updating > 0)
                _changedWhileUpdating = true;
            else
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_updating == 0)
                base.OnPropertyChanged(e);
        }
    }
}

namespace GrapeCity.Documents.Pdf.Layers
{
    /// <summary>
    /// What content can be made optional by: a layer (optional content group) or a membership of layers.
    /// </summary>
    internal interface IOptionalContentIdentifier : Writer.IPdfIndirectSerializableObject
    {
    }
}

namespace GrapeCity.Documents.Pdf.Graphics
{
    /// <summary>
    /// An entry of a resource dictionary's Properties (marked-content property lists such as layers).
    /// </summary>
    internal interface IResourceProperties : Writer.IPdfIndirectSerializableObject
    {
    }
}

namespace GrapeCity.Documents.Common
{
    /// <summary>
    /// An object that tells of its property changes (the annotation border and its effect, the form field
    /// appearance and icon scaling).
    /// </summary>
    internal class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

