/*
 * Extends OwnedCollection with Changing and Changed events raised around each clear, insert,
 * remove and set. Every override calls its base hook first. The pre-change hooks then raise
 * Changing, and the Complete hooks raise Changed, with arguments for the change kind, the old and
 * new item, and the index. A clear reports Reset with no items and index -1. An insert passes the
 * new item, a remove passes the old one, and a set passes both.
 */
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.FenleVelClient
{
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class EventCollection : OwnedCollection
	{
		internal EventCollection()
			:base()
		{
		}

		public EventCollection(ICollectionOwner owner)
			:base(owner)
		{
		}

		protected override void OnClear()
		{
			base.OnClear();

			// The null check skips raising the event when nobody has subscribed.
			if (_changing != null)
				_changing( this,
					new EventCollectionChangeEventArgs(
					EventCollectionChangeTypeEnum.Reset, null, null, -1) );
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();

			if (_changed != null)
				_changed( this,
					new EventCollectionChangeEventArgs(
					EventCollectionChangeTypeEnum.Reset, null, null, -1) );
		}

		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);

			if (_changing != null)
				_changing( this,
					new EventCollectionChangeEventArgs(
					EventCollectionChangeTypeEnum.InsertItem, null, value, index) );
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			if (_changed != null)
				_changed( this,
					new EventCollectionChangeEventArgs(
					EventCollectionChangeTypeEnum.InsertItem, null, value, index) );
		}

		protected override void OnRemove(int index, object value)
		{
			base.OnRemove (index, value);

			if (_changing != null)
				_changing( this,
					new EventCollectionChangeEventArgs(
					EventCollectionChangeTypeEnum.DeleteItem, value, null, index) );
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);

			if (_changed != null)
				_changed( this,
					new EventCollectionChangeEventArgs(
					EventCollectionChangeTypeEnum.DeleteItem, value, null, index) );
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet(index, oldValue, newValue);

			if (_changing != null)
				_changing( this,
					new EventCollectionChangeEventArgs(
					EventCollectionChangeTypeEnum.SetItem, oldValue, newValue, index) );
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);

			if (_changed != null)
				_changed(this,
					new EventCollectionChangeEventArgs(
					EventCollectionChangeTypeEnum.SetItem, oldValue, newValue, index));
		}

		/// <summary>
		/// These backing delegates are combined and split by the explicit add and remove accessors
		/// of the events below.
		/// </summary>
		private EventCollectionChangeEventHandler _changing;

		private EventCollectionChangeEventHandler _changed;

		public event EventCollectionChangeEventHandler Changing
		{
			add
			{
				_changing += value;
			}
			remove
			{
				_changing -= value;
			}
		}

		public event EventCollectionChangeEventHandler Changed
		{
			add
			{
				_changed += value;
			}
			remove
			{
				_changed -= value;
			}
		}
	}
}
