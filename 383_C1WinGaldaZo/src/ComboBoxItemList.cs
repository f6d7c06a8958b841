using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// C1ComboBox items collection. Holds items for filling list box in the dropdown.
	/// </summary>
    [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
	public class ComboBoxItemList : IList, ICollection, INotifyCollectionChanged
	{
		/// <summary>
		/// _items holds the items set directly; _boundItems, when not null, is the bound source,
		/// and reads, Count and searches go to it.
		/// </summary>
		List<object> _items;
		IList _boundItems;
		C1ComboBox _owner;

		/// <summary>
		/// Initializes new instance of ComboBoxItemList.
		/// </summary>
		/// <param name="owner">The combo box owning the collection.</param>
		public ComboBoxItemList(C1ComboBox owner)
		{
			_owner = owner;
			_items = new List<object>();
		}

		#region Interface Members
		/// <summary>
		/// Gets or sets the item at the specified index.
		/// </summary>
		/// <param name="index">Zero-based index of the item.</param>
		public object this[int index]
		{
			get
			{
				// In bound mode the getter returns the value taken from the bound item by the
				// owner, not the bound item itself.
				if (IsBound)
					return _owner.GetValue(_boundItems[index]);
				else
					return _items[index];
			}
			set
			{
				// The setter writes to the bound list when bound, else to _items.
				if (IsBound)
					_boundItems[index] = value;
				else
					_items[index] = value;
			}
		}

        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:System.Collections.ICollection"/>.
        /// </summary>
        /// 
        /// <returns>
        /// The number of elements contained in the <see cref="T:System.Collections.ICollection"/>.
        /// </returns>
		public int Count
		{
			get
			{
				if (IsBound)
					return _boundItems.Count;
				return _items.Count;
			}
		}
		
		/// <summary>
		/// Adds new item into the collection.
		/// </summary>
		/// <param name="value">The object that represents new item.</param>
        /// <returns>
        /// The position into which the new element was inserted.
        /// </returns>    
		public int Add(object value)
		{
			// Add, Insert and the range and remove methods work on _items only, even in bound
			// mode.
			int index = _items.Count;
			_items.Add(value);
			OnCollectionChanged(NotifyCollectionChangedAction.Add, value, index);
			return index;
		}

		/// <summary>
		/// Adds any number of items. 
		/// </summary>
		/// <param name="collection">The collection containing items to add.</param>
		public void AddRange(IEnumerable<object> collection)
		{
			int oldCount = Count;
			_items.AddRange(collection);
			// The event is raised only when the count changed, so adding an empty range is silent.
			if (Count != oldCount)
				OnCollectionChanged(NotifyCollectionChangedAction.Add, collection);
		}

		/// <summary>
		/// Removes all the items from the collection.
		/// </summary>
		public void Clear()
		{
			int oldCount = Count;
			// A copy is taken before clearing so the Remove event can carry the removed items.
			var items = _items.GetRange(0, _items.Count);
			_items.Clear();
			if (Count != oldCount)
				OnCollectionChanged(NotifyCollectionChangedAction.Remove, items);
		}

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.IList"/> contains a specific value.
        /// </summary>
        /// <param name="value">The <see cref="T:System.Object"/> to locate in the <see cref="T:System.Collections.IList"/>.</param>
        /// <returns>
        /// True if the <see cref="T:System.Object"/> is found in the <see cref="T:System.Collections.IList"/>; otherwise, false.
        /// </returns>
		public bool Contains(object value)
		{
			// In bound mode equality uses the owner's value comparison on each bound item's value,
			// not the items themselves.
			if (IsBound)
			{
				foreach (object item in _boundItems)
				{
					if (_owner.ValuesAreEqual(_owner.GetValue(item), value))
						return true;
				}
				return false;
			}
			return _items.Contains(value);
		}

        /// <summary>
        /// Determines the index of a specific item in the <see cref="T:System.Collections.IList"/>.
        /// </summary>
        /// <param name="value">The <see cref="T:System.Object"/> to locate in the <see cref="T:System.Collections.IList"/>.</param>
        /// <returns>
        /// The index of <paramref name="value"/> if found in the list; otherwise, -1.
        /// </returns>
		public int IndexOf(object value)
		{
			// Returns the first match by the owner's value comparison, or -1 when nothing matches.
			if (IsBound)
			{
				for (int i = 0; i < _boundItems.Count; i++)
				{
					if (_owner.ValuesAreEqual(_owner.GetValue(_boundItems[i]), value))
						return i;
				}
				return -1;
			}
			return _items.IndexOf(value);
		}

		/// <summary>
		/// Inserts the item into the collection at the specified index. 
		/// </summary>
		/// <param name="index">The index to insert at.</param>
		/// <param name="value">An object representing new item.</param>
		public void Insert(int index, object value)
		{
			_items.Insert(index, value);
			OnCollectionChanged(NotifyCollectionChangedAction.Add, value, index);
		}

		/// <summary>
		/// Inserts the items to the collection. 
		/// </summary>
		/// <param name="index">The index to insert items at.</param>
		/// <param name="collection">An collection of inserted items.</param>
        public void InsertRange(int index, IEnumerable<object> collection)
		{
			int oldCount = Count;
			_items.InsertRange(index, collection);
			if (Count != oldCount)
				OnCollectionChanged(NotifyCollectionChangedAction.Add, collection, index);
		}
		
		/// <summary>
		/// Removes the item from the collection. The item is searched by value.
		/// </summary>
		/// <param name="value">Value of removed item.</param>
		public void Remove(object value)
		{
			// The index is taken from _items, where the removal acts. Nothing is raised unless
			// _items holds the value.
			int index = _items.IndexOf(value);
			if (index >= 0)
			{
				_items.RemoveAt(index);
				OnCollectionChanged(NotifyCollectionChangedAction.Remove, value, index);
			}
		}

		/// <summary>
		/// Removes the item from the collection.
		/// </summary>
		/// <param name="index">Zero-based index of removed item.</param>
		public void RemoveAt(int index)
		{
			// The value is read from _items first, where the removal acts, so the event carries it
			// after removal.
			var value = _items[index];
			_items.RemoveAt(index);
			OnCollectionChanged(NotifyCollectionChangedAction.Remove, value, index);
		}

		/// <summary>
		/// Removes the item from the collection by a condition.
		/// </summary>
		/// <param name="match">Predicate defining a condition.</param>
		/// <returns>The number of removed items.</returns>
		public int RemoveAll(Predicate<object> match)
		{
			int oldCount = Count;
			// The matches are collected before removal; the method returns the number removed,
			// which may be 0.
			var items = _items.FindAll(match);
			int removedItemCount = _items.RemoveAll(match);
			if (Count != oldCount)
				OnCollectionChanged(NotifyCollectionChangedAction.Remove, items);
			return removedItemCount;
		}

		/// <summary>
		/// Removes the range of items from the collection.
		/// </summary>
		/// <param name="index">The index of the first item to remove.</param>
		/// <param name="count">The number of items to remove.</param>
		public void RemoveRange(int index, int count)
		{
			int oldCount = Count;
			// GetRange throws on an invalid range before anything is removed, so the list is left
			// unchanged.
			var items = _items.GetRange(index, count);
			_items.RemoveRange(index, count);
			if (Count != oldCount)
				OnCollectionChanged(NotifyCollectionChangedAction.Remove, items, index);
		}
		#endregion

		/// <summary>
		/// Passing null returns the collection to unbound mode.
		/// </summary>
		internal void SetBoundItems(IList boundItems)
		{
			_boundItems = boundItems;
		}

		/// <summary>
		/// Returns the raw bound item, unlike the indexer, which returns its value.
		/// </summary>
		internal object GetBoundItem(int index)
		{
			if (IsBound)
				return _boundItems[index];
			return _items[index];
		}

		internal IList GetBoundItems()
		{
			if (IsBound)
				return _boundItems;
			return _items;
		}

		bool IsBound { get { return _boundItems != null; } }

		#region Interface Implementations

		// ICollection interface implementation
		object ICollection.SyncRoot
		{
			get
			{
				if (IsBound)
					return _boundItems.SyncRoot;
				return ((ICollection)_items).SyncRoot;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				if (IsBound)
					return _boundItems.IsSynchronized;
				return ((ICollection)_items).IsSynchronized;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			if (IsBound)
				_boundItems.CopyTo(array, index);
			else ((ICollection)_items).CopyTo(array, index);
		}

		// IEnumerable GetEnumerator
		/// <summary>
		/// Returns an enumerator that can iterate through the items of the collection.
		/// </summary>
		/// <returns>An enumerator that can iterate through the collection.</returns>
        public IEnumerator GetEnumerator()
		{
			if (IsBound)
				return _boundItems.GetEnumerator();
			return _items.GetEnumerator();
		}

		// IList interface implementation
		bool IList.IsReadOnly
		{
			get
			{
				if (IsBound)
					return _boundItems.IsReadOnly;
				return ((IList)_items).IsReadOnly;
			}
		}

		bool IList.IsFixedSize
		{
			get
			{
				if (IsBound)
					return _boundItems.IsFixedSize;
				return ((IList)_items).IsFixedSize;
			}
		}
		#endregion Interface Implementations

		#region Events
		/// <summary>
        /// Occurs when the item set of the collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// Raises the <see cref="CollectionChanged"/> event.
		/// </summary>
		/// <param name="e">Arguments of event to raise.</param>
		protected void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
            CollectionChanged?.Invoke(this, e);
		}
		/// <summary>
		/// Raises the <see cref="CollectionChanged"/> event.
		/// </summary>
		/// <param name="action">The action that caused the change.</param>
		/// <param name="item">item that is affected by the change.</param>
		/// <param name="index">Index where the change occurred.</param>
		protected void OnCollectionChanged(NotifyCollectionChangedAction action, object item, int index)
		{
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(action, item, index));
		}

		/// <summary>
		/// Raises the <see cref="CollectionChanged"/> event.
		/// </summary>
		/// <param name="action">The action that caused the change.</param>
		/// <param name="items">items that is affected by the change.</param>
		protected void OnCollectionChanged(NotifyCollectionChangedAction action, IEnumerable<object> items)
		{
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(action, new List<object>(items)));
		}

		/// <summary>
		/// Raises the <see cref="CollectionChanged"/> event.
		/// </summary>
		/// <param name="action">The action that caused the change.</param>
		/// <param name="items">items that is affected by the change.</param>
		/// <param name="index">Index where the change occurred.</param>
		protected void OnCollectionChanged(NotifyCollectionChangedAction action, IEnumerable<object> items, int index)
		{
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(action, new List<object>(items), index));
		}

		/// <summary>
		/// Raises the <see cref="CollectionChanged"/> event with the reset action.
		/// </summary>
		protected void OnCollectionReset()
		{
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
		#endregion Events
	}
}
