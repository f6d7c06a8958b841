using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace C1.MisaVia
{
	#region Collections
	/// <summary>
	/// Collection that raises CollectionChanged after every insert, remove, replace or clear.
	/// </summary>
	public class C1ObservableCollection<T> : Collection<T>, INotifyCollectionChanged
	{
		#region Ctor
		/// <summary>
		/// Prepares a new instance of a ObservableCollection(Of ) object.
		/// </summary>
		/// <remarks>
		/// Instance will be a List(Of) 
		/// </remarks>
		public C1ObservableCollection()
		{
			// Do nothing
		}

		/// <summary>
		/// Prepares a new instance of a ObservableCollection(of ) object.
		/// </summary>
		/// <param name="list">The internal list the Observable collection wraps.</param>
		public C1ObservableCollection(IList<T> list)
			: base(list)
		{
			// Do nothing
		}
		#endregion Ctor

		#region Public Methods

		private event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// Explicit interface event, so handlers are attached only through
		/// INotifyCollectionChanged.
		/// </summary>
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
			base.ClearItems();
			// A clear is reported as Reset, without the removed items.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
		}

		protected override void RemoveItem(int index)
		{
			// The item is captured before removal so the event can report it.
			T removedItem = this[index];
			base.RemoveItem(index);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, index));
		}

		protected override void SetItem(int index, T item)
		{
			// The old item is read before it is overwritten so Replace carries both values.
			T oldItem = this[index];
			base.SetItem(index, item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (this.CollectionChanged != null)
			{
				this.CollectionChanged(this, e);
			}
		}

		#endregion Public Methods

	} // ObservableCollection<T>
	#endregion Collections

}
