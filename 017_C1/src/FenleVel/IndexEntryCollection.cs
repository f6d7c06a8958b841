/*
 * Holds the child entries of an IndexEntry, with the owner passed in at construction. Each item
 * placed by insert or by the setter is handed to RenderIndex.InitIndexEntryStyle once the base
 * class has completed the change.
 */
using System;

namespace C1.FenleVel
{
	public class IndexEntryCollection : OwnedCollection
	{
		#region Constructors
		private IndexEntryCollection()
		{
		}

		internal IndexEntryCollection(ICollectionOwner owner) : base(owner)
		{
		}
		#endregion

		#region Overrides
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			// The cast throws if a non-IndexEntry is stored.
			RenderIndex.InitIndexEntryStyle((IndexEntry)newValue);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			RenderIndex.InitIndexEntryStyle((IndexEntry)value);
		}

		/// <summary>
		/// Reports IndexEntry as the item type to the base OwnedCollection.
		/// </summary>
		protected override Type GetItemType()
		{
			return typeof(IndexEntry);
		}
		#endregion

		#region Base interface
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
		#endregion

		#region Explicit Indexers
		public IndexEntry this[int index]
		{
			get {return (IndexEntry)GetByIndex(index);}
			set { SetByIndex(index, value);}
		}
		#endregion
	}
}
