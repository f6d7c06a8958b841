/*
 * Keeps one map row per item of a source list, matched by position, so that a collection item can
 * be linked to the source item at the same index. SetSourceItems rebuilds the rows to match the
 * list's count. UpdateByListChange repeats each add, change, delete or move on the rows and
 * returns the affected row, which callers then pass to SetMapping. GetMapRowAt and IsValidIndex
 * read the same single table.
 */
using System.Collections;

namespace C1.MisaVia
{
	internal class SourceToCollectionItemsMap
	{
		#region object model

		public void SetSourceItems(IList sourceList)
		{
			MapTable.Rows.Clear();
			// After clearing, a null source leaves the map empty.
			if (sourceList == null)
				return;
			for(int i=0; i<sourceList.Count; i++)
			{
				MapTable.Rows.Add(new object[]{MapTable.NewRow()});
			}
		}

		public ItemsMapTableRow UpdateByListChange(ListChangedEventArgs e, IList sourceList, out bool duplicateAdd)
		{
			ItemsMapTableRow result = null;
			duplicateAdd = false;
			if (e == null)
				return result;
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					// An added index may equal the row count, which means appending at the end,
					// but it must fall inside the source list, which already holds the new item.
					if (e.NewIndex >= 0 && e.NewIndex <= MapTable.Rows.Count && sourceList != null && e.NewIndex < sourceList.Count)
					{
						// A real add leaves the map one row short, for example 3 rows against 4
						// source items. Equal counts mean this event was already handled.
						if (MapTable.Rows.Count < sourceList.Count)
						{ // insert new item
							result = MapTable.NewRow();
							MapTable.Rows.Insert(e.NewIndex, result);
						}
						else // duplicate listChange event, just return the row without inserting
						{
							duplicateAdd = true;
							result = (ItemsMapTableRow)MapTable.Rows[e.NewIndex];
						}
					}
					break;
				case ListChangedType.ItemChanged:
					if (IsValidIndex(e.NewIndex))
					{
						result = (ItemsMapTableRow)MapTable.Rows[e.NewIndex];
					}
					break;
				case ListChangedType.ItemDeleted:
					if (IsValidIndex(e.NewIndex))
					{
						// The deleted row's values are copied into a new row before removal, so
						// the caller still gets what was mapped.
						result = MapTable.NewRow();
						result.ItemArray = MapTable.Rows[e.NewIndex].ItemArray;
						MapTable.Rows.RemoveAt(e.NewIndex);
					}
					break;
				case ListChangedType.ItemMoved:
					if (IsValidIndex(e.OldIndex) && IsValidIndex(e.NewIndex))
					{
						if (e.NewIndex != e.OldIndex)
						{ // move the row to its new position
							ItemsMapTableRow movedRow = (ItemsMapTableRow)MapTable.Rows[e.OldIndex];
							object[] items = movedRow.ItemArray;
							MapTable.Rows.Remove(movedRow);
							// The row returned for a move is a new object holding the old values,
							// not the original row.
							result = MapTable.NewRow();
							result.ItemArray = items;
							MapTable.Rows.Insert(e.NewIndex, result);
						}
						else // move performed in place
						{
							result = (ItemsMapTableRow)MapTable.Rows[e.NewIndex];
						}
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// Overload for callers that ignore the duplicate-add flag.
		/// </summary>
		public ItemsMapTableRow UpdateByListChange(ListChangedEventArgs e, IList sourceList)
		{
			bool dup;
			return UpdateByListChange(e, sourceList, out dup);
		}

		public void SetMapping(BasePersistableObject collectionItem, ItemsMapTableRow mapRow)
		{
			if (mapRow == null)
				return;
			if (mapRow.Index >= 0)
			{
				mapRow.CollectionItem = collectionItem;				
			}
		}

		public ItemsMapTableRow GetMapRowAt(int idx)
		{
			if (IsValidIndex(idx))
				return (ItemsMapTableRow)MapTable.Rows[idx];
			return null;
		}
		#endregion

		#region object model

		public bool IsValidIndex(int index)
		{
			return index >= 0 && index < MapTable.Rows.Count;
		}
		#endregion

		#region properties

		private readonly ItemsMapTable _mapTable = new ItemsMapTable();
		private ItemsMapTable MapTable
		{
			get { return _mapTable; }
		}
		#endregion
	}
}
