using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace C1.MisaVia
{
	#region KeyedCollections
	/// <summary>
	/// Provides the abstract base class for a keyed collection of items.
	/// </summary>
	public abstract class C1ObservableKeyedCollection<TKey , TItem> : KeyedCollection<TKey , TItem> , INotifyCollectionChanged
	{
		#region Ctor
		/// <summary>
		/// Initializes a new instance of the System.Collections.ObjectModel.KeyedCollection(Of TKey,TItem) class that uses the default equality comparer.
		/// </summary>
		protected C1ObservableKeyedCollection() : this(null , 0)
		{
			// Do nothing
		}

		/// <summary>
		/// Initializes a new instance of the System.Collections.ObjectModel.KeyedCollection(Of TKey,TItem) class that uses the specified equality comparer.
		/// </summary>
		protected C1ObservableKeyedCollection(IEqualityComparer<TKey> comparer) : this(comparer , 0)
		{
			// Do nothing
		}

		/// <summary>
		/// Initializes a new instance of the System.Collections.ObjectModel.KeyedCollection(Of TKey,TItem) class that uses the specified equality comparer and creates a lookup dictionary when the specified threshold  is exceeded.
		/// </summary>
		protected C1ObservableKeyedCollection(IEqualityComparer<TKey> comparer , int dictionaryCreationThreshold) : 
			base(comparer , dictionaryCreationThreshold)
		{
			// Do nothing
		}
		#endregion Ctor

		#region Public Methods

		/// <summary>
		/// Handlers are reachable only through the explicit INotifyCollectionChanged event below.
		/// </summary>
		private event NotifyCollectionChangedEventHandler CollectionChanged;

		event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
		{
			add
			{
				this.CollectionChanged += value;
			}

			remove
			{
				this.CollectionChanged -= value;
			}
		}

		protected override void ClearItems()
		{
			// Clearing reports Reset with no items, since the removed items are not captured.
			base.ClearItems();
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		protected override void InsertItem(int index, TItem item)
		{
			base.InsertItem(index, item);
			// Raised after the base insert, so handlers see the item already in the collection and
			// key lookup.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
		}

		protected override void RemoveItem(int index)
		{
			// The item must be read before removal, because afterwards the index points elsewhere.
			TItem removedItem = this[index];
			base.RemoveItem(index);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, index));
		}

		protected override void SetItem(int index, TItem item)
		{
			TItem oldItem = this[index];
			// The base replacement also updates the key lookup; a key that is already in use makes
			// it throw, so no event is raised then.
			base.SetItem(index, item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// With no handlers attached the event data is still built and validated, and the call
			// is simply skipped.
			if (this.CollectionChanged != null)
			{
				this.CollectionChanged(this, e);
			}
		}

		#endregion Public Methods
	} // ObservableKeyedCollection<TKey, TItem>
	#endregion KeyedCollections

}
