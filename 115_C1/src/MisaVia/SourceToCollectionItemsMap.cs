using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace C1.MisaVia
{
	// This class maintains data interactions between source implementing IList & collection BaseObject
	internal class SourceToCollectionItemsMap
	{
		public void SetSourceItems(IList sourceList)
		{
			MapTable.Clear();
			if (sourceList == null)
			{
				return;
			}
			for (int i = 0; i < sourceList.Count; i++)
			{
				MapTable.Rows.Add(MapTable.NewRow());
			}
		}


		#region Update processing methods

		// Associates correct row (by index) with added item.
		// This means that the index of row in MapTable must always equal the actual index of added item in the source list
		public ItemsMapTableRow UpdateByListChange(ListChangedEventArgs e, IList sourceList, out bool duplicateAdd)
		{
			ItemsMapTableRow mapRow = null;
			duplicateAdd = false;
			if (e == null)
			{
				return mapRow;
			}
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					if ((e.NewIndex >= 0) && (e.NewIndex <= MapTable.Rows.Count) && (sourceList != null) && (e.NewIndex < sourceList.Count))
					{
						if (MapTable.Rows.Count < sourceList.Count)
						{
							// This is a normal adding
							mapRow = MapTable.NewRow();
							MapTable.Rows.InsertAt(mapRow, e.NewIndex);
							mapRow.AcceptChanges();
						}
						else
						{
							// This is a duplicated adding
							duplicateAdd = true;
							mapRow = (ItemsMapTableRow)MapTable.Rows[e.NewIndex];
						}
					}
					break;
				case ListChangedType.ItemChanged:
					if (IsValidIndex(e.NewIndex))
					{
						mapRow = (ItemsMapTableRow)MapTable.Rows[e.NewIndex];
					}
					break;
				case ListChangedType.ItemDeleted:
					if (IsValidIndex(e.NewIndex))
					{
						mapRow = MapTable.NewRow();
						// Copy values of row to processing
						mapRow.ItemArray = MapTable.Rows[e.NewIndex].ItemArray;
						MapTable.Rows.RemoveAt(e.NewIndex);
					}
					break;
				case ListChangedType.ItemMoved:
					if (IsValidIndex(e.OldIndex) && IsValidIndex(e.NewIndex))
					{
						if (e.NewIndex != e.OldIndex)
						{
							ItemsMapTableRow oldMapRow = (ItemsMapTableRow)MapTable.Rows[e.OldIndex];
							object[] arr = oldMapRow.ItemArray;
							MapTable.Rows.Remove(oldMapRow);
							mapRow = MapTable.NewRow();
							// Set values of row to processing
							mapRow.ItemArray = arr;
							MapTable.Rows.InsertAt(mapRow, e.NewIndex);
							mapRow.AcceptChanges();
						}
						else
						{
							mapRow = (ItemsMapTableRow)MapTable.Rows[e.NewIndex];
						}
					}
					break;
			}
			return mapRow;
		}

		public ItemsMapTableRow UpdateByListChange(ListChangedEventArgs e, IList sourceList)
		{
			bool duplicateAdd;
			return UpdateByListChange(e, sourceList, out duplicateAdd);
		}

		#endregion

		// Sets the mapped collection item of a row of MapTable
		public void SetMapping(BasePersistableObject collectionItem, ItemsMapTableRow mapRow)
		{
			if (mapRow == null)
			{
				return;
			}
			if (mapRow.Index >= 0)
			{
				mapRow.CollectionItem = collectionItem;
			}
		}

		// Checks row index by range of map table
		public ItemsMapTableRow GetMapRowAt(int idx)
		{
			if (IsValidIndex(idx))
			{
				return (ItemsMapTableRow)MapTable.Rows[idx];
			}
			return null;
		}

		public bool IsValidIndex(int index)
		{
			return ((index >= 0) && (index < MapTable.Rows.Count));
		}

		private ItemsMapTable MapTable
		{
			get
			{
				return _mapTable;
			}
		}

		#region ** fields
		// MapTable.Rows[index] always describes the item with the same index in the source list.
		private readonly ItemsMapTable _mapTable = new ItemsMapTable();
		#endregion
	}

	// Key column is collection item
	internal class ItemsMapTable : DataTable
	{
		public const string CollectionItemColumnName = "CollectionItem";

		private readonly DataColumn columnCollectionItem;

		internal ItemsMapTable()
			: base()
		{
			columnCollectionItem = new DataColumn(CollectionItemColumnName, typeof(Object));
			this.Columns.Add(columnCollectionItem);
		}

		public DataColumn CollectionItemColumn
		{
			get
			{
				return columnCollectionItem;
			}
		}

		public new ItemsMapTableRow NewRow()
		{
			return (ItemsMapTableRow)base.NewRow();
		}
		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return new ItemsMapTableRow(builder);
		}
	}

	internal class ItemsMapTableRow : DataRow
	{
		internal ItemsMapTableRow(DataRowBuilder builder) : base(builder)
		{
		}

		public new ItemsMapTable Table
		{
			get
			{
				return (ItemsMapTable)base.Table;
			}
		}

		public BasePersistableObject CollectionItem
		{
			get
			{
				object obj = Table != null ? this[Table.CollectionItemColumn] : this[ItemsMapTable.CollectionItemColumnName];

				if (obj != DBNull.Value)
				{
					return (BasePersistableObject)(obj);
				}
				else
				{
					return null;
				}
			}
			set
			{
				if (Table != null)
				{
					this[Table.CollectionItemColumn] = value;
				}
				else
				{
					this[ItemsMapTable.CollectionItemColumnName] = value;
				}
			}
		}

		public int Index
		{
			get
			{
				if (Table == null)
				{
					return -1;
				}
				return Table.Rows.IndexOf(this);
			}
		}
	}
}
