using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.Map
{
	/// <summary>
	/// The base class of collection of C1Map which need to set its parent object.
	/// </summary>
	/// <typeparam name="T">The type of item in C1Map collection.</typeparam>
	public abstract class MapCollectionBase<T> : IList<T>, IList, C1.FlexMap.INotify, IEditingNotify where T : C1.FlexMap.INotifier
	{
		/// <summary>
		/// The backing list holds items in order; every change goes through the Internal* methods
		/// so hooks and notifications always run.
		/// </summary>
		private readonly IList<T> _items = new List<T>();
		private readonly object _syncRoot = new object();
		/// <summary>
		/// Owner that hears about changes; null until SetNotify is called, and then changes reach
		/// nobody.
		/// </summary>
		private C1.FlexMap.INotify _notify;

		/// <summary>
		/// Create an new instance of inheritted collection.
		/// </summary>
		internal abstract T CreateNew();

		/// <summary>
		/// Hooks run around each list change. Overrides that add work should call the base, which
		/// attaches or detaches the item's notify link.
		/// </summary>
		internal virtual void OnInsert(int index, T item) { }

		/// <summary>
		/// Runs after the item is stored, so the item only reports to this collection once it is
		/// really in the list.
		/// </summary>
		internal virtual void OnInsertComplete(int index, T item)
		{
			item.SetNotify(this);
		}

		/// <summary>
		/// Runs before the item leaves the list, so it stops reporting here while it is still found
		/// at index.
		/// </summary>
		internal virtual void OnRemove(int index, T item)
		{
			item.SetNotify(null);
		}

		internal virtual void OnRemoveComplete(int index, T item) { }

		/// <summary>
		/// Runs before the list is emptied, since items can only be enumerated and detached while
		/// they are still present.
		/// </summary>
		internal virtual void OnClear()
		{
			foreach (T item in this)
			{
				item.SetNotify(null);
			}
		}

		internal virtual void OnClearComplete() {}

		internal virtual bool InternalIsReadOnly()
		{
			return false;
		}
		/// <summary>
		/// Add an item after call OnInsert and OnInsertComplete.
		/// </summary>
		/// <param name="item">The item need to be added.</param>
		protected void InternalAdd(T item)
		{
			// The new item's index is the current count; for 3 items it goes in at index 3.
			int index = _items.Count;
			OnInsert(index, item);
			_items.Add(item);
			OnInsertComplete(index, item);
			// Notification comes last, so the owner sees the list in its final state.
			NotifyChanges();
		}

		/// <summary>
		/// Insert a new item after call OnInsert and OnInsertComplete.
		/// </summary>
		/// <param name="index">Where the item is inserted.</param>
		/// <param name="item">The item which need to be inserted.</param>
		protected void InternalInsert(int index, T item)
		{
			OnInsert(index, item);
			_items.Insert(index, item);
			OnInsertComplete(index, item);
			NotifyChanges();
		}

		/// <summary>
		/// Remove all items.
		/// </summary>
		protected void InternalClear()
		{
			OnClear();
			// Clear sends a single notification, not one per removed item.
			_items.Clear();
			OnClearComplete();
			NotifyChanges();
		}

		/// <summary>
		/// Remove an item.
		/// </summary>
		/// <param name="index">The index of item need to be removed.</param>
		protected void InternalRemoveAt(int index)
		{
			// Read the item first; after RemoveAt it can no longer be fetched by index.
			T item = _items[index];
			OnRemove(index, item);
			_items.RemoveAt(index);
			OnRemoveComplete(index, item);
			NotifyChanges();
		}

		/// <summary>
		/// Add an item
		/// </summary>
		/// <param name="item">The item which need to be added.</param>
		public void Add(T item)
		{
			InternalAdd(item);
		}

		/// <summary>
		/// Create a new item and append at the end of collection.
		/// </summary>
		/// <returns>The new created item.</returns>
		public T AddNew()
		{
			// CreateNew may throw NotSupportedException, as MapLayersCollection does, so AddNew
			// does not work for every collection.
			T result = CreateNew();
			Add(result);
			return result;
		}

		/// <summary>
		/// Insert an item.
		/// </summary>
		/// <param name="index">The index where the item is inserted.</param>
		/// <param name="item">The item to be inserted.</param>
		public void Insert(int index, T item)
		{
			InternalInsert(index, item);
		}

		/// <summary>
		/// Remove an item.
		/// </summary>
		/// <param name="index">The index of item need to be removed.</param>
		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Remove the first occurence of specified item in the collection.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		/// <returns>True if the item is found in the collection; otherwise, false.</returns>
		public bool Remove(T item)
		{
			int index = IndexOf(item);
			if (index >= 0)
			{
				RemoveAt(index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Clear all items.
		/// </summary>
		public void Clear()
		{
			InternalClear();
		}

		/// <summary>
		/// Copy the items of the collection to an array.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="index">The index in the array at which copying begins.</param>
		public void CopyTo(T[] array, int index)
		{
			int count = Count;
			// No bounds check is made up front; a destination that is too small throws part way
			// through, after some elements were copied.
			for(int i = 0; i < count; i++)
				array[index + i] = this[i];
		}

		/// <summary>
		/// Determine the collection contains a specific item.
		/// </summary>
		/// <param name="item">The item to locate in the collection.</param>
		/// <returns>True if the item is found in the collection; otherwise, false.</returns>
		public bool Contains(T item)
		{
			return _items.Contains(item);
		}

		/// <summary>
		/// Determine the index of a specific item in the collection.
		/// </summary>
		/// <param name="item">The item to locate in the collection.</param>
		/// <returns>The index of item if found in the list; otherwise, -1.</returns>
		public int IndexOf(T item)
		{
			return _items.IndexOf(item);
		}

		/// <summary>
		/// Get or set the item at the specific index.
		/// </summary>
		/// <param name="index">The index of the item.</param>
		/// <returns>The item get by the index.</returns>
		public T this[int index]
		{
			get
			{
				return _items[index];
			}
			set
			{
				// Replacing an item is a remove then an insert, so the old item is detached, the
				// new one attached, and the owner is notified twice.
				InternalRemoveAt(index);
				InternalInsert(index, value);
			}
		}

		/// <summary>
		/// Gets the number of items actually contained in the System.Collections.ICollection.
		/// </summary>
		public int Count
		{
			get
			{
				return _items.Count;
			}
		}

		#region IList<T> Members

		T IList<T>.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = value;
			}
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
			get
			{
				return Count;
			}
		}

		bool ICollection<T>.IsReadOnly
		{
			get
			{
				return InternalIsReadOnly();
			}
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
			return _items.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		#endregion

		#region IList Members

		bool IList.IsFixedSize
		{
			get
			{
				return InternalIsReadOnly();
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return InternalIsReadOnly();
			}
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (T)value;
			}
		}

		int IList.Add(object value)
		{
			InternalAdd((T)value);
			// The added item is always at the end, so its index is Count - 1.
			return Count - 1;
		}

		void IList.Clear()
		{
			InternalClear();
		}

		bool IList.Contains(object value)
		{
			// A value that is not a T throws InvalidCastException here instead of returning false.
			return Contains((T)value);
		}

		int IList.IndexOf(object value)
		{
			return IndexOf((T)value);
		}

		void IList.Insert(int index, object value)
		{
			InternalInsert(index, (T)value);
		}

		void IList.Remove(object value)
		{
			int index = IndexOf((T)value);
			if (index >= 0)
				InternalRemoveAt(index);
		}

		void IList.RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		#endregion

		#region ICollection Members

		int ICollection.Count
		{
			get
			{
				return Count;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return _syncRoot;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			int count = Count;
			for (int i = 0; i < count; i++)
				array.SetValue(this[i], index + i);
		}

		#endregion

		#region INotifier
		internal void SetNotify(C1.FlexMap.INotify notify)
		{
			this._notify = notify;
		}

		#region INotify
		void C1.FlexMap.INotify.NotifyChanges()
		{
			NotifyChanges();
		}
		#endregion

		/// <summary>
		/// Inform the parent collection notify some differences.
		/// </summary>
		protected void NotifyChanges()
		{
			// While editing, change notices are dropped, not queued; the owner hears nothing for
			// changes made in that time.
			if(OnEditing)
			{
				return;
			}
			if(_notify != null) _notify.NotifyChanges();
		}
		#endregion

		#region IEditingNotify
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

		/// <summary>
		/// Set through IEditingNotify to silence notifications during a batch of edits.
		/// </summary>
		private bool OnEditing { get; set; }
		#endregion
	}
}
