using System.Collections.Generic;
using System.Collections;
using C1.FlexMap;

namespace C1.Win.Map
{
	/// <summary>
	/// Represents a collection of objects that implement <see cref="INotifier"/>.
	/// </summary>
	/// <typeparam name="T">The type which implements <see cref="INotifier"/>.</typeparam>
	public abstract class MapCollectionBase<T> : IList<T>, IList, INotify, IEditingNotify where T : INotifier
	{
		#region ctor, fields, and internal/abstract members
		/// <summary>
		/// Derived collections decide item creation and may add per-item ownership in the On*
		/// hooks.
		/// </summary>
		protected MapCollectionBase()
		{
		}

		private readonly IList<T> _list = new List<T>();

		internal abstract T CreateItem();

		internal virtual void OnInserting(int index, T item)
		{
		}

		/// <summary>
		/// Attaching the item's notifier to this collection is what lets edits inside an item reach
		/// the collection's owner. Overrides must call the base.
		/// </summary>
		internal virtual void OnInserted(int index, T item)
		{
			item.SetNotify(this);
		}

		internal virtual void OnRemoving(int index, T item)
		{
			// Detaches before removal so a removed item no longer raises changes through this
			// collection.
			item.SetNotify(null);
		}

		internal virtual void OnRemoved(int index, T item)
		{
		}

		internal virtual void OnClearing()
		{
			// Items are detached while they are still in the list, because the list is empty after
			// Clear.
			foreach (var item in this)
			{
				item.SetNotify(null);
			}
		}

		internal virtual void OnCleared()
		{
		}

		internal virtual bool IsFixedOrReadOnly()
		{
			return false;
		}
		#endregion

		#region reuseable functions

		/// <summary>
		/// Every mutation runs hooks before and after the list change and then one notification.
		/// All public and explicit interface paths route through these helpers so the hooks are
		/// never skipped.
		/// </summary>
		protected void InternalAdd(T item)
		{
			// The index of the new item equals the count before adding.
			var count = _list.Count;
			OnInserting(count, item);
			_list.Add(item);
			OnInserted(count, item);
			NotifyChanges();
		}

		protected void InternalInsert(int index, T item)
		{
			OnInserting(index, item);
			_list.Insert(index, item);
			OnInserted(index, item);
			NotifyChanges();
		}

		protected void InternalClear()
		{
			OnClearing();
			_list.Clear();
			OnCleared();
			NotifyChanges();
		}

		protected void InternalRemoveAt(int index)
		{
			// Reading the item first throws ArgumentOutOfRangeException for a bad index before any
			// hook runs.
			var item = _list[index];
			OnRemoving(index, item);
			_list.RemoveAt(index);
			OnRemoved(index, item);
			NotifyChanges();
		}
		#endregion

		#region IList<T> Members

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public void Add(T item)
		{
			InternalAdd(item);
		}

		/// <summary>
		/// Adds a new item to the collection.
		/// </summary>
		/// <returns>The <typeparamref name="T"/> type instance added.</returns>
		public T AddNew()
		{
			// Derived collections that cannot create items throw NotSupportedException here.
			var item = CreateItem();
			Add(item);
			return item;
		}

		/// <summary>
		/// Inserts an item to the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the item should be inserted.</param>
		/// <param name="item">The item to add.</param>
		public void Insert(int index, T item)
		{
			InternalInsert(index, item);
		}

		/// <summary>
		/// Removes the item at the specified index of the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes the specified item from the collection.
		/// </summary>
		/// <param name="item">The item to remove from the collection.</param>
		/// <returns>true if the item is successfully removed; otherwise, false.</returns>
		public bool Remove(T item)
		{
			// Only the first equal occurrence is removed when an item appears more than once.
			var index = IndexOf(item);
			if (index >= 0)
			{
				RemoveAt(index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public void Clear()
		{
			InternalClear();
		}

		/// <summary>
		/// Copies the elements of the collection to an array, starting at a particular <see cref="T:System.Array"/> index.
		/// </summary>
		/// <param name="array">The one-dimensional array that is the destination of the elements copied from the collection. 
		/// The <see cref="T:System.Array"/> must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo(T[] array, int index)
		{
			int count = Count;
			for (var i = 0; i < count; i++)
			{
				// No bounds checks are made up front; a too-small array throws partway through,
				// after the earlier elements are already copied.
				array[index + i] = this[i];
			}
		}

		/// <summary>
		/// Determines whether the specified item is in the collection.
		/// </summary>
		/// <param name="item">The item to locate in the collection</param>
		/// <returns>true if the item is found in the collection; otherwise, false.</returns>
		public bool Contains(T item)
		{
			return _list.Contains(item);
		}

		/// <summary>
		/// Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="item">The item to locate in the collection.</param>
		/// <returns>The index of item if found in the collection; otherwise, -1.</returns>
		public int IndexOf(T item)
		{
			return _list.IndexOf(item);
		}

		/// <summary>
		/// Gets or sets the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to get or set.</param>
		/// <returns>The item at the specified index.</returns>
		public T this[int index]
		{
			get { return _list[index]; }
			set
			{
				// Replacement is a remove followed by an insert, so the old item is detached, the
				// new one attached, and two change notifications are raised.
				InternalRemoveAt(index);
				InternalInsert(index, value);
			}
		}
		#endregion

		#region ICollection<T> Members
		/// <summary>
		/// Gets the number of items contained in the collection.
		/// </summary>
		public int Count
		{
			get { return _list.Count; }
		}
		#endregion

		#region IList<T> Members
		T IList<T>.this[int index]
		{
			get { return this[index]; }
			set { this[index] = value; }
		}
		int IList<T>.IndexOf(T item)
		{
			return IndexOf(item);
		}
		void IList<T>.Insert(int index, T item)
		{
			Insert(index, item);
		}
		void IList<T>.RemoveAt(int index)
		{
			RemoveAt(index);
		}
		#endregion

		#region ICollection<T> Members
		int ICollection<T>.Count
		{
			get { return Count; }
		}

		bool ICollection<T>.IsReadOnly
		{
			get { return IsFixedOrReadOnly(); }
		}

		void ICollection<T>.Add(T item)
		{
			InternalAdd(item);
		}

		void ICollection<T>.Clear()
		{
			InternalClear();
		}

		bool ICollection<T>.Contains(T item)
		{
			return Contains(item);
		}

		void ICollection<T>.CopyTo(T[] array, int arrayIndex)
		{
			CopyTo(array, arrayIndex);
		}

		bool ICollection<T>.Remove(T item)
		{
			return Remove(item);
		}
		#endregion

		#region IEnumerable<T> Members
		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return _list.GetEnumerator();
		}
		#endregion

		#region IEnumerable Members
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}
		#endregion

		#region IList Members
		bool IList.IsFixedSize
		{
			get { return IsFixedOrReadOnly(); }
		}

		bool IList.IsReadOnly
		{
			get { return IsFixedOrReadOnly(); }
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			// The cast throws InvalidCastException for a value that is not a T.
			set { this[index] = (T)value; }
		}

		int IList.Add(object item)
		{
			InternalAdd((T)item);
			// Count - 1 is the index of the item just appended.
			return Count - 1;
		}

		void IList.Clear()
		{
			InternalClear();
		}

		bool IList.Contains(object item)
		{
			return Contains((T)item);
		}

		int IList.IndexOf(object item)
		{
			return IndexOf((T)item);
		}

		void IList.Insert(int index, object item)
		{
			InternalInsert(index, (T)item);
		}

		void IList.Remove(object item)
		{
			var index = IndexOf((T)item);
			if (index >= 0)
			{
				InternalRemoveAt(index);
			}
		}

		void IList.RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}
		#endregion

		#region ICollection Members
		int ICollection.Count
		{
			get { return Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return _syncRoot; }
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			int count = Count;
			for (var i = 0; i < count; i++)
			{
				array.SetValue(this[i], index + i);
			}
		}
		#endregion

		#region INotify Members
		private INotify _notify;
		private readonly object _syncRoot = new object();

		private bool OnEditing { get; set; }

		internal void SetNotifyTarget(INotify notify)
		{
			_notify = notify;
		}
		void INotify.NotifyChanges()
		{
			NotifyChanges();
		}
		/// <summary>
		/// Called to notify changes.
		/// </summary>
		protected void NotifyChanges()
		{
			// While an edit is in progress, notifications are dropped rather than queued, so
			// whoever ends the edit must trigger any refresh needed.
			if (OnEditing) return;
			if (_notify != null)
			{
				_notify.NotifyChanges();
			}
		}

		bool IEditingNotify.OnEditing
		{
			get
			{
				return OnEditing;
			}
			set
			{
				OnEditing = value;
			}
		}
		#endregion
	}
}
