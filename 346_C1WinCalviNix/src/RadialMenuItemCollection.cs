using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using C1.Win.CalviNix.RadialMenu;
using C1.Win.C1Themes.Shared;
using C1.Win.Localization;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
    #region Collection Definition
    /// <summary>
    /// Represents an ordered collection of <see cref="RadialMenuItemBase"/> objects.
    /// </summary>
    [Editor("C1.Win.CalviNix.Design.RadialMenuItemCollectionEditor, C1.Win.CalviNix.4.Design", typeof(UITypeEditor))]
    public class RadialMenuItemCollection : IList<RadialMenuItemBase>, IList
    {
        List<RadialMenuItemBase> _items = new List<RadialMenuItemBase>();

        /// <summary>
        /// Returns the item at the index, or null for an index out of range.
        /// </summary>
        internal IRadialMenuItem GetItem(int index)
        {
            return index >= 0 && index < _items.Count ? _items[index] : null;
        }

        internal IRadialMenuItem GetAt(int index)
        {
            return GetItem(index);
        }

        internal IRadialMenuItem GetAt(int sector, int sectorCount)
        {
            return FindItem(sector, sectorCount);
        }

        /// <summary>
        /// Returns the item shown in the sector: the item placed there by its Sector, else the item that the
        /// items without a Sector reach there in order, each taking its SectorSpan.
        /// </summary>
        internal IRadialMenuItem FindItem(int sector, int sectorCount)
        {
            foreach (RadialMenuItemBase item in _items)
                if (item.Sector == sector)
                    return item;
            int position = 0;
            foreach (RadialMenuItemBase item in _items)
            {
                if (item.Sector != -1)
                    continue;
                if (position == sector)
                    return item;
                position += Math.Max(1, item.SectorSpan);
            }
            return null;
        }

        #region IList<RadialMenuItemBase>

        /// <summary>
        /// Gets the index of a specified item in the collection.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <returns>The zero-based index, or -1.</returns>
        public int IndexOf(RadialMenuItemBase item)
        {
            return _items.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The index where the item is to be inserted.</param>
        /// <param name="item">The item to insert.</param>
        public void Insert(int index, RadialMenuItemBase item)
        {
            _items.Insert(index, item);
            // An insert reports its index, so a listener can place the new item without rescanning
            // the list.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        /// <summary>
        /// Deletes an item from the collection at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index.</param>
        public void RemoveAt(int index)
        {
            // The item is read before removal so the notification can carry it. An invalid index
            // throws here, before anything changes.
            var item = _items[index];
            _items.RemoveAt(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        /// <summary>
        /// Gets or sets an item in the collection with the specified index.
        /// </summary>
        /// <param name="index">Zero-based index.</param>
        /// <returns>
        /// The <see cref="RadialMenuItemBase"/> at the indicated
        /// location.
        /// </returns>
        public RadialMenuItemBase this[int index]
        {
            get
            {
                // Only the upper bound is checked here. A negative index reaches List, which
                // throws the same exception type.
                if (index < _items.Count)
                    return _items[index];
                throw new ArgumentOutOfRangeException("C1RadialMenu: item index out of range.");
            }
            set { _items[index] = value; }
        }

        /// <summary>
        /// Adds an item to the end of the collection.        
        /// </summary>
        /// <param name="item">The item to add.</param>        
        public void Add(RadialMenuItemBase item)
        {
            _items.Add(item);
            // An append reports the item without an index.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
            // Clear reports Reset with no items, so a listener must rebuild from the now empty
            // list.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Determines whether an item is present in the collection.
        /// </summary>
        /// <param name="item">The item to look for.</param>
        /// <returns>True if this collection contains the item.</returns>
        public bool Contains(RadialMenuItemBase item)
        {
            return _items.Contains(item);
        }

        /// <summary>
        /// Copies a collection's elements to an array at the specified index.
        /// </summary>
        /// <param name="array">The object on which the items are copied.</param>
        /// <param name="arrayIndex">Zero-based index at which copy starts.</param>        
        public void CopyTo(RadialMenuItemBase[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Gets a bool value indicating whether the collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes an item from the collection.     
        /// </summary>
        /// <param name="item">The instance to remove.</param>
        /// <returns>Returns true on success.</returns>
        public bool Remove(RadialMenuItemBase item)
        {
            var removed = _items.Remove(item);
            OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                System.Collections.Specialized.NotifyCollectionChangedAction.Remove, item));
            return removed;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to
        /// iterate through the collection.</returns>
        public IEnumerator<RadialMenuItemBase> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        /// IEnumerable interface implementation.
        /// </summary>
        /// <returns>An enumerator that can be used to
        /// iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ** (INotifyCollectionChanged)

        /// <summary>
        /// Only this assembly can subscribe. Subclasses can still intercept changes through the
        /// virtual raiser below.
        /// </summary>
        internal event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Raises the <see cref="CollectionChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }

        private void OnCollectionChanged(NotifyCollectionChangedAction action, object item)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, item));
        }

        private void OnCollectionChanged(NotifyCollectionChangedAction action, object item, int index)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action, item, index));
        }

        private void OnCollectionChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        #endregion

        #region IList Implementation

        /// <summary>Implementation of IList.Add method.</summary>
        /// <param name="value">Item to add.</param>
        /// <returns>The list index of the item.</returns>
        public int Add(object value)
        {
            var accessGroup = value as RadialMenuItemBase;
            // A value that is not a menu item is ignored. It returns -1 and raises no
            // notification.
            if (accessGroup != null)
            {
                Add(accessGroup);
                // The index of the appended item. For example, with three items before the call,
                // Count becomes 4 and 3 is returned.
                return Count - 1;
            }
            return -1;
        }

        /// <summary>Implementation of IList.Contains method.</summary>
        /// <param name="value">Item to check.</param>
        /// <returns>True if the collection contains the item.</returns>
        public bool Contains(object value)
        {
            // A value of another type becomes null. It is found only if a null was stored.
            return Contains(value as RadialMenuItemBase);
        }

        /// <summary>Implementation of IList.IndexOf method.</summary>
        /// <param name="value">Item to check.</param>
        /// <returns>The collection index of the item.</returns>
        public int IndexOf(object value)
        {
            // A value of another type becomes null, which gives -1 unless a null was stored.
            return IndexOf(value as RadialMenuItemBase);
        }

        /// <summary>Implementation of IList.Insert method.</summary>
        /// <param name="index">Index to insert.</param>
        /// <param name="value">Item to insert.</param>
        public void Insert(int index, object value)
        {
            Insert(index, value as RadialMenuItemBase);
        }

        /// <summary>Implementation of IList.IsFixedSize property.</summary>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>Implementation of IList.Remove method.</summary>
        /// <param name="value">Item to remove.</param>
        public void Remove(object value)
        {
            Remove(value as RadialMenuItemBase);
        }

        /// <summary>Hidden implementation of IList indexer.</summary>
        object IList.this[int index]
        {
            get
            {
                return _items[index];
            }
            set
            {
                // Unlike the typed indexer, this setter rejects values that are not menu items.
                var item = value as RadialMenuItemBase;
                if (item == null)
                {
                    throw new ArgumentException(Strings.Errors.NotRadialMenuItemBase);
                }

                _items[index] = item;
            }
        }

        /// <summary>Implementation of ICollection.CopyTo method.</summary>
        /// <param name="array">Array to copy to.</param>
        /// <param name="index">Array index to start with.</param>
        public void CopyTo(Array array, int index)
        {
            // The index advances once per item. Starting at 2 with three items fills slots 2, 3
            // and 4. Array.SetValue throws if the array's element type cannot hold the items.
            foreach (var item in _items)
                array.SetValue(item, index++);
        }

        /// <summary>Implementation of ICollection.IsSynchronized property.</summary>
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>Implementation of ICollection.SyncRoot property.</summary>
        public object SyncRoot
        {
            get
            {
                // The inner list is exposed as the lock object, so callers lock on the list
                // itself.
                return _items;
            }
        }

        #endregion
    }
    #endregion
}
