/*
 * Raises a Changing notification before and a Changed notification after each clear, insert,
 * remove and set on an owned collection. It does this by overriding the collection's pre-change
 * hooks and their Complete counterparts. Each hook runs the base implementation first and then
 * builds an EventCollectionChangeEventArgs naming the kind of change, the old and new item and the
 * index. Subscribers are held in two private delegate fields behind explicit add/remove accessors.
 */
using System;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	internal class EventCollection : OwnedCollection
	{
		/// <summary>
		/// Null while nobody is subscribed; every raise site checks for null before invoking.
		/// </summary>
		private EventCollectionChangeEventHandler changing;
		private EventCollectionChangeEventHandler changed;

		internal EventCollection()
		{
		}

		public EventCollection(ICollectionOwner owner) : base(owner)
		{
		}

		/// <summary>
		/// A clear is reported as Reset with both items null and index -1, because no single
		/// element is affected.
		/// </summary>
		protected override void OnClear()
		{
			// The base hook runs before notifying, so if it throws the handlers are never called.
			base.OnClear();

			if (this.changing != null)
				this.changing(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.Reset, null, null, -1));
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();

			if (this.changed != null)
				this.changed(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.Reset, null, null, -1));
		}

		/// <summary>
		/// Insert reports only the new item; OldItem stays null.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);

			if (this.changing != null)
				this.changing(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.InsertItem, null, value, index));
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			if (this.changed != null)
				this.changed(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.InsertItem, null, value, index));
		}

		/// <summary>
		/// Remove reports the removed value as OldItem and leaves NewItem null.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			base.OnRemove(index, value);

			if (this.changing != null)
				this.changing(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.DeleteItem, value, null, index));
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			if (this.changed != null)
				this.changed(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.DeleteItem, value, null, index));
		}

		/// <summary>
		/// Set reports both the replaced and the replacing value at the same index.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet(index, oldValue, newValue);

			if (this.changing != null)
				this.changing(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.SetItem, oldValue, newValue, index));
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);

			if (this.changed != null)
				this.changed(this, new EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum.SetItem, oldValue, newValue, index));
		}
 
		/// <summary>
		/// The handler for the Changing event of the collection.
		/// </summary>
		public event EventCollectionChangeEventHandler Changing
		{
			add { changing += value; }
			remove { changing -= value; }
		}

		/// <summary>
		/// The handler for the Changed event of the collection.
		/// </summary>
		public event EventCollectionChangeEventHandler Changed
		{
			add { changed += value; }
			remove { changed -= value; }
		}
	}

	internal class EventCollectionChangeEventArgs : EventArgs
	{
		private EventCollectionChangeTypeEnum action;
		private object oldItem;
		private object newItem;
		private int index;

		public EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum action, object oldItem, object newItem, int index)
		{
			this.action = action;
			this.oldItem = oldItem;
			this.newItem = newItem;
			this.index = index;
		}

		/// <summary>
		/// The parameterless form describes a Reset: no items and index -1.
		/// </summary>
		public EventCollectionChangeEventArgs() : this(EventCollectionChangeTypeEnum.Reset, null, null, -1)
		{
		}

		public EventCollectionChangeTypeEnum ChangeType
		{
			get { return action; }
		}

		public object OldItem
		{
			get { return oldItem; }
		}

		public object NewItem
		{
			get { return newItem; }
		}

		/// <summary>
		/// The index is returned boxed as object; -1 means no particular position, as for Reset.
		/// </summary>
		public object Index
		{
			get { return index; }
		}

	}

}
