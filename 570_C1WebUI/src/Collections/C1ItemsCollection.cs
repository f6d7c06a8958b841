using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using C1.Web.UI.Interfaces;

namespace C1.Web.UI.Collections
{
	/// <summary>
	/// Container of C1 items.<see cref="IC1Item"/>
	/// </summary>
	public class C1ItemsCollection : CollectionBase
	{
		/// <summary>
		/// Every item added or inserted gets this owner; Remove and Clear set the item's owner back
		/// to null.
		/// </summary>
		private IC1ItemsOwner _owner;

		private EventHandlerList Events;

		/// <summary>
		/// Per-instance key for the handler list, so each collection keeps its own
		/// CollectionChanged subscribers.
		/// </summary>
		private object CollectionChangedEvent = new object();		
		/// <summary>
		/// Create a C1 item collection.
		/// </summary>
		/// <param name="owner"> The owner.</param>
		public C1ItemsCollection(IC1ItemsOwner owner)
		{
			_owner = owner;
			Events = new EventHandlerList();
		}

		/// <summary>
		/// Add an item to the collection.
		/// </summary>
		/// <param name="item">An item.</param>
		public virtual void Add(IC1Item item)
		{
			// Associate the item with the owner
			item.Owner = _owner;
			// The owner is set before the item enters the list, so handlers raised next already
			// see it attached.
			List.Add(item);
			// Only additions raise CollectionChanged; Remove, RemoveAt and Clear raise no event.
			NewCollectionItem(item);
		}

		/// <summary>
		/// Add an items to the collection.
		/// </summary>
		/// <param name="items">An items.</param>
		public virtual void AddRange(IC1Item[] items)
		{
			// A null array adds nothing; a null element inside it reaches Add and fails on the
			// owner assignment.
			if (items != null)
			{
				foreach (IC1Item item in items)
				{
					Add(item);
				}
			}
		}

		/// <summary>
		/// Insert an item into the collection.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">An item.</param>
		public virtual void Insert(int index, IC1Item item)
		{
			// Associate the item with the owner
			item.Owner = _owner;
			List.Insert(index, item);
			NewCollectionItem(item);
		}

		/// <summary>
		/// Remove a item from the collection.
		/// </summary>
		/// <param name="item">An item.</param>
		public virtual void Remove(IC1Item item)
		{
			// disassociate the item
			item.Owner = null;
			// Removing an item also empties its own child items, so a removed item carries no
			// children with it.
			item.Items.Clear();
			List.Remove(item);
		}

		/// <summary>
		/// Remove a item from the collection by index.
		/// </summary>
		/// <param name="index">The index.</param>
		public virtual void RemoveAt(int index)
		{
			IC1Item item = this[index];
			// Goes through Remove so that removal by index also detaches the owner and clears the
			// children.
			this.Remove(item);
		}

		/// <summary>
		/// Remove all items from the collection.
		/// </summary>
		public new void Clear()
		{
			// Disassociate all items
			foreach (IC1Item item in List)
			{
				item.Owner = null;
				// Clear reaches two levels down: it empties the children's child lists but leaves
				// each top item's direct children in place.
				foreach (IC1Item childItem in item.Items)
				{
					childItem.Items.Clear();
				}
			}

			// Clears the collection
			List.Clear();
		}

		/// <summary>
		/// Gets the item at the specified index.
		/// </summary>
		public IC1Item this[int index]
		{
			get
			{
				return (IC1Item)(List[index]);
			}
		}

		/// <summary>
		/// Returns the ordinal position of the specified item.
		/// </summary>
		/// <param name="item">An item object to find the index of.</param>
		/// <returns></returns>
		public int IndexOf(IC1Item item)
		{
			return List.IndexOf((object)item);
		}

		/// <summary>
		/// Gets the owner which this item collection belongs to.
		/// </summary>
		public virtual IC1ItemsOwner Owner
		{
			get
			{
				return this._owner;
			}
		}

		/// <summary>
		/// Adds an event handler to listen to the CollectionChanged event on the server.
		/// </summary>
		public event CollectionChangedEventHandler CollectionChanged
		{
			add
			{
				Events.AddHandler(CollectionChangedEvent, value);
			}
			remove
			{
				Events.RemoveHandler(CollectionChangedEvent, value);
			}
		}

		/// <summary>
		/// Raises the add notification to every handler registered through CollectionChanged.
		/// </summary>
		private void NewCollectionItem(IC1Item item)
		{
			CollectionChangedEventHandler eh = (CollectionChangedEventHandler)Events[CollectionChangedEvent];
			if (eh != null)
			{
				eh(this, new NewCollectionItemEvent(item));
			}
		}

		public delegate void CollectionChangedEventHandler(object sender, CollectionChangedEvent e);

	}

	/// <summary>
	/// Define a base class to describe the event that occurs when collection is changed.
	/// </summary>
	public abstract class CollectionChangedEvent : EventArgs
	{
		private IC1Item _item;
		/// <summary>
		/// Create a new instance of CollectionChangedEvent class.
		/// </summary>
		/// <param name="item"> The a C1 item.<see cref="IC1Item"/></param>
		public CollectionChangedEvent(IC1Item item)
		{
			_item = item;
		}

		/// <summary>
		/// Get a C1 item.<see cref="IC1Item"/>
		/// </summary>
		public IC1Item Item
		{
			get
			{
				return _item;
			}
		}
	}

	/// <summary>
	/// Define a class to describe the event that occurs when an item is 
	/// added to the collection.
	/// </summary>
	public class NewCollectionItemEvent : CollectionChangedEvent
	{
		/// <summary>
		/// Create a new instance of NewCollectionItemEvent.
		/// </summary>
		/// <param name="item"></param>
		public NewCollectionItemEvent(IC1Item item):base(item)
		{
		}
	}
}
