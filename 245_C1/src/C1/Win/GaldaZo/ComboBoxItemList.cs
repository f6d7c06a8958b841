using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// A class representing a collection of items or value for C1Combobox.
    /// </summary>
    [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=4.0.0.0, " +
           "Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
    public class ComboBoxItemList : IList, INotifyCollectionChanged
    {
        private List<object> internalList;
        private IList boundItemList;
        private C1ComboBox owner;

        /// <summary>
        /// Creates a ComboBoxItemList instance.
        /// </summary>
        /// <param name="owner">The combo box that owns the list.</param>
        public ComboBoxItemList(C1ComboBox owner)
        {
            this.owner = owner;
            this.internalList = new List<object>();
        }

        #region IList/IListSource Members

        /// <summary>
        /// Gets the specified item from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the item to retrieve.</param>
        /// <returns>
        /// The specified item from the collection.
        /// </returns>
        public object this[int index]
        {
            get
            {
                if (this.BoundList)
                {
                    // Bound entries are returned through the owner's value conversion, not as raw
                    // objects.
                    return owner.GetValue(this.boundItemList[index]);
                }
                return internalList[index];
            }
            set
            {
                if (this.BoundList)
                {
                    // When bound, only the bound list is written.
                    this.boundItemList[index] = value;
                    return;
                }
                this.internalList[index] = value;
            }
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                if (this.BoundList)
                {
                    return this.boundItemList.Count;
                }
                return this.internalList.Count;
            }
        }

        /// <summary>
        /// Adds an object to the end of the <see cref="T:System.Collections.IList"/>.
        /// </summary>
        /// <param name="value">The <see cref="T:System.Object"/> to be added to the
        /// end of the <see cref="T:System.Collections.IList"/>.</param>
        /// <returns>
        /// The position into which the new element was inserted.
        /// </returns>
        public int Add(object value)
        {
            int newIndex = internalList.Count;
            internalList.Add(value);
            OnCollectionChanged(NotifyCollectionChangedAction.Add, value, newIndex);
            return newIndex;
        }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the internalList.
        /// </summary>
        /// <param name="collection">The collection whose elements should be added to the end of
        /// the internalList. This collection itself cannot be null, but it can contain elements
        /// that are null, if type T is a reference type.</param>
        public void AddRange(IEnumerable<object> collection)
        {
            int count = this.Count;
            internalList.AddRange(collection);
            // Listeners are raised only when the count actually changed, so an empty collection
            // raises no event.
            if (this.Count != count)
            {
                // The whole collection goes into the event as a single item, which lets listeners
                // read it as one sequence.
                OnCollectionChanged(NotifyCollectionChangedAction.Add, collection);
            }
        }

        /// <summary>
        /// Removes all items from the internalList.
        /// </summary>
        public void Clear()
        {
            int count = this.Count;
            // Items are copied before clearing so the Remove event can report them.
            List<object> oldItems = internalList.GetRange(0, internalList.Count);
            internalList.Clear();
            if (this.Count != count)
            {
                OnCollectionChanged(NotifyCollectionChangedAction.Remove, oldItems);
            }
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.IList"/> contains a 
        /// specific value.
        /// </summary>
        /// <param name="value">The <see cref="T:System.Object"/> to locate in the 
        /// <see cref="T:System.Collections.IList"/>.</param>
        /// <returns>
        /// true if the <see cref="T:System.Object"/> is found in the 
        /// <see cref="T:System.Collections.IList"/>; otherwise, false.
        /// </returns>
        public bool Contains(object value)
        {
            if (this.BoundList)
            {
                foreach (object item in this.boundItemList)
                {
                    // Bound searches compare converted values using the owner's equality, not raw
                    // references.
                    if (owner.ValuesAreEqual(owner.GetValue(item), value))
                    {
                        return true;
                    }
                }
                return false;
            }
            return internalList.Contains(value);
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="T:System.Collections.IList"/>.
        /// </summary>
        /// <param name="value">The <see cref="T:System.Object"/> to locate in the
        /// <see cref="T:System.Collections.IList"/>.</param>
        /// <returns>
        /// The index of value if found in the list; otherwise, -1.
        /// </returns>
        public int IndexOf(object value)
        {
            if (this.BoundList)
            {
                for (int i = 0; i < this.boundItemList.Count; i++)
                {
                    if (owner.ValuesAreEqual(owner.GetValue(this.boundItemList[i]), value))
                    {
                        return i;
                    }
                }
                return -1;
            }
            return internalList.IndexOf(value);
        }

        /// <summary>
        /// Inserts an item to the <see cref="T:System.Collections.IList"/> at the 
        /// specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.
        /// </param><param name="value">The <see cref="T:System.Object"/> to insert into 
        /// the <see cref="T:System.Collections.IList"/>.</param>
        public void Insert(int index, object value)
        {
            internalList.Insert(index, value);
            OnCollectionChanged(NotifyCollectionChangedAction.Add, value, index);
        }

        /// <summary>
        /// Inserts the elements of a collection into the <see cref="ComboBoxItemList"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the new elements should be inserted.</param>
        /// <param name="collection">The collection whose elements should be inserted into 
        /// the internalList. The collection itself cannot be null, but it can contain elements 
        /// that are null, if type T is a reference type.
        /// </param>
        public void InsertRange(int index, IEnumerable<object> collection)
        {
            int count = this.Count;
            internalList.InsertRange(index, collection);
            if (this.Count != count)
            {
                OnCollectionChanged(NotifyCollectionChangedAction.Add, collection, index);
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.IList"/>.
        /// </summary>
        /// <param name="value">The <see cref="T:System.Object"/> to remove from the 
        /// <see cref="T:System.Collections.IList"/>.</param>
        public void Remove(object value)
        {
            // The index is taken from the internal list, where the removal acts. Nothing is
            // raised when the value is not in the internal list.
            int index = internalList.IndexOf(value);
            if (index >= 0)
            {
                internalList.RemoveAt(index);
                OnCollectionChanged(NotifyCollectionChangedAction.Remove, value, index);
            }
        }

        /// <summary>
        /// Removes the <see cref="T:System.Collections.IList"/> item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            // The reported item is read from the internal list, where the removal acts.
            object item = internalList[index];
            internalList.RemoveAt(index);
            OnCollectionChanged(NotifyCollectionChangedAction.Remove, item, index);
        }

        /// <summary>
        /// Removes all elements that match the conditions defined by the specified predicate.
        /// </summary>
        /// <param name="match">The predicate that defines the conditions of the elements to remove.</param>
        /// <returns>The number of elements removed.</returns>
        public int RemoveAll(Predicate<object> match)
        {
            int count = Count;
            // Matches are collected before removal so the event can carry them. The predicate runs
            // twice, once to collect and once to remove.
            List<object> removedItems = this.internalList.FindAll(match);
            int num = this.internalList.RemoveAll(match);
            if (Count != count)
            {
                OnCollectionChanged(NotifyCollectionChangedAction.Remove, removedItems);
            }
            return num;
        }

        /// <summary>
        /// Removes a range of elements from the <see cref="ComboBoxItemList"/>.
        /// </summary>
        /// <param name="index">The zero-based starting index of the range of elements to remove.</param>
        /// <param name="count">The number of elements to remove.</param>
        public void RemoveRange(int index, int count)
        {
            int oldCount = Count;
            // GetRange throws on an out-of-range index or count before anything is removed.
            List<object> removedItems = internalList.GetRange(index, count);
            internalList.RemoveRange(index, count);
            if (Count != oldCount)
            {
                OnCollectionChanged(NotifyCollectionChangedAction.Remove, removedItems, index);
            }
        }

        #endregion

        /// <summary>
        /// Passing null goes back to the internal list. The outside list is held by reference, not
        /// copied.
        /// </summary>
        internal void BindTo(IList boundItems)
        {
            this.boundItemList = boundItems;
        }

        /// <summary>
        /// Unlike the indexer, this returns the raw bound object without value conversion.
        /// </summary>
        internal object GetItemAt(int index)
        {
            if (this.BoundList)
            {
                return this.boundItemList[index];
            }
            return this.internalList[index];
        }

        internal IList GetActiveList()
        {
            if (this.BoundList)
            {
                return this.boundItemList;
            }
            return this.internalList;
        }

        private bool BoundList
        {
            get
            {
                return this.boundItemList != null;
            }
        }

        #region IList Members

        object ICollection.SyncRoot
        {
            get
            {
                if (this.BoundList)
                {
                    return this.boundItemList.SyncRoot;
                }
                return ((ICollection)this.internalList).SyncRoot;
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                if (this.BoundList)
                {
                    return this.boundItemList.IsSynchronized;
                }
                return ((ICollection)this.internalList).IsSynchronized;
            }
        }

        void ICollection.CopyTo(Array a, int b)
        {
            if (this.BoundList)
            {
                this.boundItemList.CopyTo(a, b);
            }
            else
            {
                ((ICollection)this.internalList).CopyTo(a, b);
            }
        }

        public IEnumerator GetEnumerator()
        {
            if (this.BoundList)
            {
                return this.boundItemList.GetEnumerator();
            }
            return this.internalList.GetEnumerator();
        }

        bool IList.IsReadOnly
        {
            get
            {
                if (this.BoundList)
                {
                    return this.boundItemList.IsReadOnly;
                }
                return ((IList)this.internalList).IsReadOnly;
            }
        }

        bool IList.IsFixedSize
        {
            get
            {
                if (this.BoundList)
                {
                    return this.boundItemList.IsFixedSize;
                }
                return ((IList)this.internalList).IsFixedSize;
            }
        }


        #endregion

        #region INotifyCollectionChanged Members

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }

        protected void OnCollectionChanged(NotifyCollectionChangedAction action, object item, int index)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(action, item, index));
        }

        protected void OnCollectionChanged(NotifyCollectionChangedAction action, IEnumerable<object> items)
        {
            // The items are passed as a list, so the event reports each changed item.
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(action, new List<object>(items)));
        }

        protected void OnCollectionChanged(NotifyCollectionChangedAction action, IEnumerable<object> items, int index)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(action, new List<object>(items), index));
        }

        protected void OnCollectionReset()
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        #endregion
    }
}
