using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.MisaVia
{
	#region classBase Collection
	/// <summary>
	/// Represents a base collection of scheduler objects.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.CollectionConverter))]
	public class BaseCollection<T> : C1ObservableKeyedCollection<Guid, T>
		where T : BasePersistableObject
	{
		#region FIELDS

		/// <summary>
		/// The owner is not serialized, so a deserialized collection has no owner.
		/// </summary>
		[NonSerialized]
		private readonly object _owner;

		#endregion FIELDS

		#region EVENTS
		#region ItemAdded
		private EventHandler<BaseCollectionEventArgs<T>> _itemAdded;
		internal event EventHandler<BaseCollectionEventArgs<T>> ItemAdded
		{
			add { _itemAdded += value; }
			remove { _itemAdded -= value; }
		}
		private void OnItemAdded(object sender, BaseCollectionEventArgs<T> e)
		{
			// While SuppressedDataChanging is set, the added, changed and removed notifications
			// are dropped, not queued.
			if (SuppressedDataChanging) return;
			if (_itemAdded != null) _itemAdded(this, e);
		}
		#endregion
		#region ItemChanged
		private EventHandler<BaseCollectionEventArgs<T>> _itemChanged;
		internal event EventHandler<BaseCollectionEventArgs<T>> ItemChanged
		{
			add { _itemChanged += value; }
			remove { _itemChanged -= value; }
		}
		internal void OnItemChanged(object sender, BaseCollectionEventArgs<T> e)
		{
			if (SuppressedDataChanging) return;
			if (_itemChanged != null) _itemChanged(this, e);
		}
		#endregion
		#region ItemRemoved
		private EventHandler<BaseCollectionEventArgs<T>> _itemRemoved;
		internal event EventHandler<BaseCollectionEventArgs<T>> ItemRemoved
		{
			add { _itemRemoved += value; }
			remove { _itemRemoved -= value; }
		}
		private void OnItemRemoved(object sender, BaseCollectionEventArgs<T> e)
		{
			if (SuppressedDataChanging) return;
			if (_itemRemoved != null) _itemRemoved(this, e);
		}
		#endregion
		#endregion

		private bool _suppressedDataChanging;
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="BaseCollection{T}"/> class with the specified owner.
		/// </summary>
		/// <param name="owner"></param>
		public BaseCollection(object owner)
		{
			_owner = owner;
		}
		#endregion
		#region public members
		/// <summary>
		/// Adds object to collection.
		/// </summary>
		/// <param name="item">The <see cref="BasePersistableObject"/> object to add to collection.</param>
		/// <returns>The index of the item in collection.</returns>
		public int Add(T item)
		{
			// Adding an item already present returns its current index instead of adding it again.
			int index = IndexOf(item);
			if (index < 0)
			{
				base.Add(item);
				index = IndexOf(item);
			}
			return index;
		}
		/// <summary>
		/// Checks if collection contains an item with particular <paramref name="index"/>.
		/// </summary>
		/// <param name="index">The index of the item to look for.</param>
		/// <returns>True if collection contains the item with particular index; false otherwise.</returns>
		public bool Contains(int index)
		{
			foreach (T item in Items)
			{
				if (item.Index == index) return true;
			}
			return false;
		}
		#endregion
		#region public properties
		/// <summary>
		/// Returns the item with particular key.
		/// </summary>
		public new T this[Guid key]
		{
			get
			{
				// Unknown keys give null rather than the KeyNotFoundException from the base
				// indexer.
				return Contains(key) ? base[key] : null;
			}
		}
		#endregion
		#region internal members
		
		protected internal object OwnerInternal
		{
			get { return _owner; }
		}
		/// <summary>
		/// Refreshes indices of the items.
		/// </summary>
		internal void RefreshIndices()
		{
			// Writes every item's position into its Index; FindByIndex and Contains(int) depend on
			// this having been run.
			foreach (T item in Items)
			{
				item.SetIndex(IndexOf(item));
			}
		}
		/// <summary>
		/// Finds item by particular index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>An item with particular index.</returns>
		internal T FindByIndex(int index)
		{
			foreach (T item in Items)
			{
				if (item.Index == index) return item;
			}
			return null;
		}
		/// <summary>
		/// Returns items as an array.
		/// </summary>
		/// <returns></returns>
		internal T[] GetItems()
		{
			T[] items = new T[Items.Count];
			this.Items.CopyTo(items, 0);
			return items;
		}
		#endregion
		#region public virtual members
		/// <summary>
		/// Adds an array of items to collection.
		/// </summary>
		/// <param name="items">The items to be added to collection.</param>
		public virtual void AddRange(T[] items)
		{
			// Replaces the whole contents: existing items are cleared, and removal notifications
			// fire for each, before the new ones are added.
			Clear();
			foreach (T item in items)
			{
				Add(item);
			}
		}
		#endregion
		#region BaseCollection specific members
		/// <summary>
		/// Gets a value indicating if data changing is locked.
		/// </summary>
		public bool SuppressedDataChanging
		{
			get { return _suppressedDataChanging; }
			
			[SmartAssembly.Attributes.DoNotObfuscate]
			protected set { _suppressedDataChanging = value; }
		}
		/// <summary>
		/// Notifies the collection that updating action is started.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected internal virtual void BeginUpdate()
		{
			// nothing to do here
		}
		/// <summary>
		/// Notifies the collection that updating action is finished.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected internal virtual void EndUpdate()
		{
			// nothing to do here
		}
		/// <summary>
		/// Adds an array of untyped objects to collection.
		/// </summary>
		/// <param name="items">The items to add to collection.</param>
		public void AddRange(object[] items)
		{
			// Throws InvalidCastException unless the array really is a T[].
			AddRange((T[])items);
		}
		#endregion
		#region protected overrides
		/// <summary>
		/// Inserts item to collection.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
		protected override void InsertItem(int index, T item)
		{
			// An item whose Id is already present is ignored and raises no event.
			if (Contains(item.Id)) return;

			base.InsertItem(index, item);
			((INotifyPropertyChanged)item).PropertyChanged += OnItemPropertyChanged;

			OnItemAdded(this, new BaseCollectionEventArgs<T>(item));
		}
		
		private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnItemChanged(this, new BaseCollectionEventArgs<T>((T)sender));
		}

		protected override Guid GetKeyForItem(T item)
		{
			return item.Id;
		}

		/// <summary>
		/// Removes the item from collection.
		/// </summary>
		/// <param name="index"></param>
		protected override void RemoveItem(int index)
		{
			// The property-change handler is detached before removal so the removed item no longer
			// raises ItemChanged.
			T item = this[index];
			((INotifyPropertyChanged)item).PropertyChanged -= OnItemPropertyChanged;
			
			base.RemoveItem(index);

			OnItemRemoved(this, new BaseCollectionEventArgs<T>(item));
		}
		#endregion
	}
	#endregion
	#region BaseCollectionEventArgs
	internal class BaseCollectionEventArgs<T> : EventArgs
	{
		private T _item;
		internal BaseCollectionEventArgs(T item)
		{
			_item = item;
		}
		internal T Item
		{
			get { return _item; }
		}
	}
	#endregion
}
