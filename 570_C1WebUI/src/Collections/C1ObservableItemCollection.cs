using System.Collections.ObjectModel;
using System.ComponentModel;

namespace C1.Web.UI.Collections {

	/// <summary>
	/// Provides the base class for an enumeration of type item objects that notifies when its items are changed.
	/// <see cref="Collection<T>"/>
	/// </summary>
	/// <typeparam name="TOwner">the type of owner object that provides the member callback to this collection.</typeparam>
	/// <typeparam name="TItem">the type of item objects</typeparam>
	public class C1ObservableItemCollection<TOwner, TItem> : Collection<TItem> {

		/// <summary>
		/// Handlers of all four change events share this signature and one event data type.
		/// </summary>
		public delegate void CollectionChangedEventHandler(object sender, CollectionChangedEventArgs e);

		public enum ChangeType { Added, Removed, Replaced, Cleared }
		/// <summary>
		/// Provides the event data for the collection change events.
		/// </summary>
		public class CollectionChangedEventArgs : System.EventArgs {
			private ChangeType _type;
			private object _item;
			private int _index;

			/// <summary>
			/// Only this assembly creates event data; Index is -1 and Item is null for a clear.
			/// </summary>
			internal CollectionChangedEventArgs(ChangeType type, object item, int index) {
				_type = type;
				_item = item;
				_index = index;
			}

			/// <summary>
			/// Gets which change occurs
			/// </summary>
			public ChangeType ChangeType {
				get { return _type; }
			}

			/// <summary>
			/// Gets the changed item. When the change is the collection cleared, it return null.
			/// </summary>
			public object Item {
				get { return _item; }
			}

			/// <summary>
			/// Gets the index of the occurred change.
			/// </summary>
			public int Index {
				get { return _index; }
			}
		}

		private TOwner _owner;

		public C1ObservableItemCollection(TOwner owner) {
			_owner = owner;
		}

		/// <summary>
		/// Gets the owner item, when this instance is child collection.
		/// </summary>
		public TOwner Owner {
			get { return _owner; }
		}

		/// <summary>
		/// Gets coolection event handlers registered for events exposed by this instance.
		/// </summary>
		protected EventHandlerList Events {
			get { return _events; }
		}
		private EventHandlerList _events = new EventHandlerList();

		/// <summary>
		/// The base insert runs first, so ItemAdded handlers see the item already at the given
		/// index.
		/// </summary>
		protected override void InsertItem(int index, TItem item) {
			base.InsertItem(index, item);
			// Each change kind has its own key in the handler list, so subscribers hear only the
			// change they asked for.
			CollectionChangedEventHandler eh = Events[EVENT_Insert] as CollectionChangedEventHandler;
			if (eh != null) {
				eh(this, new CollectionChangedEventArgs(ChangeType.Added, item, index));
			}
		}
		static readonly object EVENT_Insert = new object();
		 
		protected override void RemoveItem(int index) {
			// The item is read before removal, because after the base call the index refers to the
			// next item or is out of range.
			TItem removed = this[index];
			base.RemoveItem(index);

			CollectionChangedEventHandler eh = Events[EVENT_Remove] as CollectionChangedEventHandler;
			if (eh != null) {
				eh(this, new CollectionChangedEventArgs(ChangeType.Removed, removed, index));
			}
		}
		static readonly object EVENT_Remove = new object();

		protected override void ClearItems() {
			// Cleared fires after the list is empty and reports no items, so handlers cannot see
			// what was removed.
			base.ClearItems();

			CollectionChangedEventHandler eh = Events[EVENT_Clear] as CollectionChangedEventHandler;
			if (eh != null) {
				eh(this, new CollectionChangedEventArgs(ChangeType.Cleared, null, -1));
			}
		}
		static readonly object EVENT_Clear = new object();

		/// <summary>
		/// Replacement raises ItemReplaced with the new item only; the old value is not passed to
		/// handlers.
		/// </summary>
		protected override void SetItem(int index, TItem item) {
			base.SetItem(index, item);

			CollectionChangedEventHandler eh = Events[EVENT_Set] as CollectionChangedEventHandler;
			if (eh != null) {
				eh(this, new CollectionChangedEventArgs(ChangeType.Replaced, item, index));
			}
		}
		static readonly object EVENT_Set = new object();

		#region Collection event

		/// <summary>
		/// Adds an event handler to listen to the ItemReplaced event on the server.
		/// <see cref="C1ObservableItemCollection<TOwner, TItem>.CollectionChangedEventHandler"/>
		/// </summary>
		public event CollectionChangedEventHandler ItemReplaced {
			add { Events.AddHandler(EVENT_Set, value); }
			remove { Events.RemoveHandler(EVENT_Set, value); }
		}

		/// <summary>
		/// Adds an event handler to listen to the ItemRemoved event on the server.
		/// <see cref="C1ObservableItemCollection<TOwner, TItem>.CollectionChangedEventHandler"/>
		/// </summary>
		public event CollectionChangedEventHandler ItemRemoved {
			add { Events.AddHandler(EVENT_Remove, value); }
			remove { Events.RemoveHandler(EVENT_Remove, value); }
		}

		/// <summary>
		/// Adds an event handler to listen to the ItemAdded event on the server.
		/// <see cref="C1ObservableItemCollection<TOwner, TItem>.CollectionChangedEventHandler"/>
		/// </summary>
		public event CollectionChangedEventHandler ItemAdded {
			add { Events.AddHandler(EVENT_Insert, value); }
			remove { Events.RemoveHandler(EVENT_Insert, value); }
		}

		/// <summary>
		/// Adds an event handler to listen to the Cleared event on the server.
		/// <see cref="C1ObservableItemCollection<TOwner, TItem>.CollectionChangedEventHandler"/>
		/// </summary>
		public event CollectionChangedEventHandler Cleared {
			add { Events.AddHandler(EVENT_Clear, value); }
			remove { Events.RemoveHandler(EVENT_Clear, value); }
		}

		#endregion
	}
}
