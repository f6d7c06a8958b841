/*
 * Typed collection of IndexEntry items, owned by an ICollectionOwner such as a parent entry. Add,
 * Remove, Insert and the indexer pass straight to the base class's internal methods. After each
 * insert or replacement, the base completion hook runs first and then the new entry goes to
 * RenderIndex.LinkEntryStyles.
 */
using System;
namespace C1.FenleVel
{
	public class IndexEntryCollection : OwnedCollection
	{
		#region Constructor
		internal IndexEntryCollection() { }

		internal IndexEntryCollection(ICollectionOwner owner)
			: base(owner)
		{ }

		#endregion
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			RenderIndex.LinkEntryStyles((IndexEntry)newValue);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			RenderIndex.LinkEntryStyles((IndexEntry)value);
		}

		protected internal override Type GetItemType()
		{
			return typeof (IndexEntry);
		}

		public int Add(IndexEntry item)
		{
			return AddInt(item);
		}

		public void Remove(IndexEntry item)
		{
			RemoveInt(item);
		}

		public void Insert(int index, IndexEntry item)
		{
			InsertInt(index, item);
		}

        public IndexEntry this[int index]
        {
			get { return (IndexEntry)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
	}
}
