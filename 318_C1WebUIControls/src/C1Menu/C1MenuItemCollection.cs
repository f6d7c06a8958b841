using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Collections;
using System.Drawing.Design;
using C1.Web.UI.Interfaces;


namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>
	/// Represents a collection of <see cref="C1MenuItemBase" /> objects.
	/// </summary>
	public class C1MenuItemCollection : C1ObservableItemCollection<IC1MenuItemCollectionOwner, C1MenuItemBase>, IJsonEmptiable
	{
		private EventHandlerList _events;
		#region override IList members

		/// <summary>
		/// Keys for the shared handler list; each instance holds its own key strings.
		/// </summary>
		private string CollectionChangedEvent = "CollectionChangedEvent";
		private string BeforeCollectionChangedEvent = "BeforeCollectionChangedEvent";

		/// <summary>
		/// Initializes a new isntance of <see cref="C1MenuItemCollection"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public C1MenuItemCollection(IC1MenuItemCollectionOwner owner)
			: base(owner)
		{
			_events = new EventHandlerList();
		}

		/// <summary>
		/// Gets an <see cref="System.ComponentModel.EventHandlerList"/> instance.
		/// </summary>
		public EventHandlerList Events
		{
			get { return _events; }
		}

		/// <summary>
		/// Occurs when the value of the C1MenuItemCollection collection changes.
		/// </summary>
		public event EventHandler OnCollectionChanged
		{
			add { _events.AddHandler(this.CollectionChangedEvent, value); }
			remove { _events.RemoveHandler(this.CollectionChangedEvent, value); }
		}

		internal event EventHandler OnBeforeCollectionChanged
		{
			add { _events.AddHandler(this.BeforeCollectionChangedEvent, value); }
			remove { _events.RemoveHandler(this.BeforeCollectionChangedEvent, value); }
		}

		private void RaiseCollectionChangedEvent(IC1MenuItemCollectionOwner item, ChangeStatus status)
		{
			// The event args carry the changed item and whether it was added or removed; no args
			// are built when nothing is subscribed.
			EventHandler handler = (EventHandler)Events[this.CollectionChangedEvent];
			if (handler != null)
			{
				C1MenuItemCollectionChangedEventArgs args = new C1MenuItemCollectionChangedEventArgs(item);
				args.Status = status;
				handler(this, args);
			}
		}

		private void RaiseBeforeCollectionChangedEvent(IC1MenuItemCollectionOwner item, ChangeStatus status)
		{
			EventHandler handler = (EventHandler)Events[this.BeforeCollectionChangedEvent];
			if (handler != null)
			{
				C1MenuItemCollectionChangedEventArgs args = new C1MenuItemCollectionChangedEventArgs(item);
				args.Status = status;
				handler(this, args);
			}
		}

		/// <summary>
		/// Remove all items from collection
		/// </summary>
		public void Clear()
		{
			// Removes items one at a time through Remove, so each removal raises its own before
			// and after events instead of clearing silently.
			while (Count > 0)
			{
				this.Remove(this[0]);
			}
		}

		/// <summary>
		/// Add new item to collection
		/// </summary>
		/// <param name="child">The item you want to add.</param>
		public void Add(C1MenuItemBase child)
		{
			// A null item is ignored; Insert itself would throw on a null item when it sets the
			// parent.
			if (child != null)
			{
				this.Insert(Count, child);
			}
		}

		/// <summary>
		/// Insert item to collection
		/// </summary>
		/// <param name="index">The destination index.</param>
		/// <param name="child">The item you want to insert</param>
		public void Insert(int index, C1MenuItemBase child)
		{
			// The parent is set before the before-change event, so handlers already see the item
			// attached to this owner.
			child.SetParent(Owner);

			this.RaiseBeforeCollectionChangedEvent(child, ChangeStatus.ItemAdd);
			// On an empty collection the item always goes to index 0, whatever index was passed.
			if (Count == 0)
			{
				InsertItem(0, child);
			}
			else
			{
				InsertItem(index, child);
			}
			this.RaiseCollectionChangedEvent(child, ChangeStatus.ItemAdd);

		}

		/// <summary>
		/// Remove the specific item
		/// </summary>
		/// <param name="child">The child.</param>
		public void Remove(C1MenuItemBase child)
		{
			// If the item is not in the collection, IndexOf gives -1, and the indexer in RemoveAt
			// then fails.
			this.RemoveAt(IndexOf(child));
		}

		/// <summary>
		/// Remove item at the specific index
		/// </summary>
		/// <param name="index">The index of the item you want to remove</param>
		public void RemoveAt(int index)
		{
			// The item is read before removal so both events can report it.
			IC1MenuItemCollectionOwner item = this[index];
			this.RaiseBeforeCollectionChangedEvent(item, ChangeStatus.ItemRemove);
			RemoveItem(index);
			this.RaiseCollectionChangedEvent(item, ChangeStatus.ItemRemove);
		}

		#endregion

		/// <summary>
		/// Gets a value that whether the collection contains items or not.
		/// </summary>
		public bool IsEmpty
		{
			get { return Count <= 0; }
		}



	}
}
