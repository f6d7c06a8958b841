/*
 * Resolves related row numbers between two rowsets through a DataRelation, optionally passing
 * through key columns that store an int row number into another table. With a child key column, a
 * child row first jumps to the referenced key-table row before the relation is walked. With a
 * parent key column, the row reached is mapped back to the ParentRowset row whose key column holds
 * its number, using DataViews sorted on the key columns. Prepare must run before any lookup that
 * searches those views. In custom mode the relation is resolved through DataItem callbacks
 * instead, key copying does nothing and link lists are empty.
 */
using System.Collections;
using System.Data;

namespace C1.Data
{
	internal class LookupRelation: RelationBase
	{
		private DataRelation relation;
		private bool inverted;
		/// <summary>
		/// Column in ParentRowset storage that holds a key-table row number, or -1 when the parent
		/// rows are themselves the relation's rows; childKeyColumn works the same way for
		/// ChildRowset.
		/// </summary>
		private int parentKeyColumn;
		private int childKeyColumn;
		private DataView parentView;
		private DataView childView;
		private bool isCustom;
		/// <summary>
		/// When set, custom mode rejects parent lookups with an exception.
		/// </summary>
		private bool noParentLookup;

		internal override void Prepare()
		{
			if (parentKeyColumn != -1)
			{
				parentView = new DataView((DataTable) ParentRowset.GetStorage());
				// Sorting on the key column is what lets Find search by a referenced row number.
				parentView.Sort = ParentRowset.GetStorage().Columns[parentKeyColumn].ColumnName;
			}
			if (this.childKeyColumn != -1)
			{
				childView = new DataView((DataTable) ChildRowset.GetStorage());
				childView.Sort = ChildRowset.GetStorage().Columns[this.childKeyColumn].ColumnName;
			}
		}

		internal override int GetParentIndex(int rowNo)
		{
			DataItem childItem;
			C1DataRow parentDataRow;
			DataItem parentItem;
			if (isCustom)
			{
				if (this.noParentLookup)
				{
					throw new C1DataException(Messages.GetParentRowUnsupportedError + RelationName, ChildRowset.GetExtendedTable());
				}
				childItem = (DataItem) ChildRowset.GetItems()[rowNo];
				parentDataRow = childItem.OnGetParentRow(RelationName);
				if (parentDataRow == null)
				{
					return -1;
				}
				parentItem = parentDataRow.InternalRowObj;
				// A parent row from any other rowset is rejected, so a returned number always
				// indexes ParentRowset.
				if (parentItem.Rowset != ParentRowset)
				{
					throw new C1DataException(Messages.GetParentRowForeignError, ChildRowset.GetExtendedTable(), null, null, parentDataRow);
				}
				return parentItem.RowNo;
			}

			DataRow row = ChildRowset.GetStorageRow(rowNo);
			if (this.childKeyColumn != -1)
			{
				// The key value is cast straight to int, and a negative value means the row has no
				// link.
				int keyRowNo = (int) row[this.childKeyColumn];
				if (keyRowNo < 0)
				{
					return -1;
				}
				// From the child side the key table is the relation's child table, or its parent
				// table when inverted.
				RowsetTable keyTable = (inverted ? (RowsetTable) relation.ParentTable : (RowsetTable) relation.ChildTable);
				row = keyTable.Owner().GetStorageRow(keyRowNo);
				if (row == null)
				{
					return -1;
				}
			}
			TableRow targetRow = null;
			if (inverted)
			{
				DataRow[] rows = row.GetChildRows(relation);
				if (rows != null && rows.Length > 0)
				{
					targetRow = (TableRow) rows[0];
				}
			}
			else
			{
				targetRow = row.GetParentRow(relation) as TableRow;
			}
			if (targetRow == null)
			{
				return -1;
			}
			if (!targetRow.IsAttached())
			{
				return -1;
			}
			int targetRowNo = targetRow.OriginalRowNo();
			// Example: child row 5 holds key 12, and key-table row 12's parent is table row 3.
			// parentView.Find(3) then locates the ParentRowset row whose key column is 3, and that
			// row's number is returned.
			if (parentKeyColumn == -1)
			{
				return targetRowNo;
			}
			ParentRowset.ResetChildErrors();
			int viewIndex = parentView.Find(targetRowNo);
			if (viewIndex < 0)
			{
				return -1;
			}
			TableRow parentRow = (TableRow) parentView[viewIndex].Row;
			return parentRow.OriginalRowNo();
		}

		internal override int[] GetChildIndexes(int rowNo)
		{
			if (isCustom)
			{
				// Custom mode always reports no rows here.
				return new int[0];
			}
			TableRow sourceRow = ChildRowset.GetStorageRow(rowNo);
			if (this.childKeyColumn != -1)
			{
				int keyRowNo = (int) sourceRow[this.childKeyColumn];
				if (keyRowNo < 0)
				{
					return new int[0];
				}
				RowsetTable keyTable = (inverted ? (RowsetTable) relation.ParentTable : (RowsetTable) relation.ChildTable);
				sourceRow = keyTable.Owner().GetStorageRow(keyRowNo);
				if (sourceRow == null)
				{
					return new int[0];
				}
			}
			if (parentKeyColumn != -1)
			{
				ParentRowset.ResetChildErrors();
			}
			DataRow[] relatedRows = null;
			if (inverted)
			{
				relatedRows = sourceRow.GetChildRows(relation);
			}
			else
			{
				TableRow parentRow = sourceRow.GetParentRow(relation) as TableRow;
				if (parentRow == null)
				{
					relatedRows = new DataRow[0];
				}
				else
				{
					relatedRows = new DataRow[1];
					relatedRows[0] = parentRow;
				}
			}
			if (relatedRows == null)
			{
				return new int[0];
			}
			int[] result = new int[relatedRows.Length];
			for (int index = 0; index < relatedRows.Length; index++)
			{
				TableRow relatedRow = (TableRow) relatedRows[index];
				// Detached rows and rows with no view match stay in the result as -1, so the array
				// length equals the number of related rows.
				if (!relatedRow.IsAttached())
				{
					result[index] = -1;
				}
				else
				{
					int relatedRowNo = relatedRow.OriginalRowNo();
					if (parentKeyColumn == -1)
					{
						result[index] = relatedRowNo;
					}
					else
					{
						int viewIndex = parentView.Find(relatedRowNo);
						result[index] = viewIndex < 0 ? -1 : ((TableRow) parentView[viewIndex].Row).OriginalRowNo();
					}
				}
			}
			return result;
		}

		internal override int[] GetParentIndexes(int rowNo)
		{
			if (isCustom)
			{
				DataItem parentItem = (DataItem) ParentRowset.GetItems()[rowNo];
				ArrayList childRows = new ArrayList();
				parentItem.OnGetChildRows(ref childRows, RelationName);
				ArrayList rowNumbers = new ArrayList();
				foreach (object childRow in childRows)
				{
					C1DataRow c1DataRow = childRow as C1DataRow;
					if (c1DataRow == null)
					{
						throw new C1DataException(Messages.GetChildRowsInvalidRowError, ParentRowset.GetExtendedTable());
					}
					DataItem childItem = c1DataRow.InternalRowObj;
					if (childItem.Rowset != ChildRowset)
					{
						throw new C1DataException(Messages.GetChildRowsForeignRowError, ParentRowset.GetExtendedTable(), null, null, c1DataRow);
					}
					rowNumbers.Add(childItem.RowNo);
				}
				return (int[]) rowNumbers.ToArray(typeof(int));
			}
			TableRow sourceRow = ParentRowset.GetStorageRow(rowNo);
			if (parentKeyColumn != -1)
			{
				int keyRowNo = (int) sourceRow[parentKeyColumn];
				if (keyRowNo < 0)
				{
					// Here a missing link gives null rather than an empty array, so callers must
					// handle both.
					return null;
				}
				// From the parent side the key table is the relation's parent table, or its child
				// table when inverted.
				RowsetTable keyTable = (inverted ? (RowsetTable) relation.ChildTable : (RowsetTable) relation.ParentTable);
				sourceRow = keyTable.Owner().GetStorageRow(keyRowNo);
			}
			if (sourceRow == null)
			{
				return null;
			}
			if (this.childKeyColumn != -1)
			{
				ChildRowset.ResetChildErrors();
			}
			DataRow[] relatedRows = inverted ? sourceRow.GetParentRows(relation) : sourceRow.GetChildRows(relation);
			if (relatedRows == null)
			{
				return new int[0];
			}
			ArrayList result = new ArrayList();
			for (int index = 0; index < relatedRows.Length; index++)
			{
				TableRow relatedRow = (TableRow) relatedRows[index];
				if (relatedRow.IsAttached())
				{
					int relatedRowNo = relatedRow.OriginalRowNo();
					if (this.childKeyColumn == -1)
					{
						result.Add(relatedRowNo);
					}
					else
					{
						// DataView.Find returns one of possibly several rows that share the key,
						// not necessarily the first, so the scan walks back to the start of the
						// run and then forward through it.
						int firstIndex = childView.Find(relatedRowNo);
						if (firstIndex >= 0)
						{
							int backIndex;
							DataRow previousRow;
							object keyValue;
							int forwardIndex;
							TableRow matchRow;
							// Example: with childView keys [2,4,4,4,7] and Find(4) returning 2,
							// the backward walk moves firstIndex to 1, and the forward walk
							// collects indexes 1 to 3 and stops at 7.
							for (backIndex = firstIndex - 1; backIndex >= 0; backIndex--)
							{
								previousRow = childView[backIndex].Row;
								keyValue = previousRow[this.childKeyColumn];
								// A non-int key value such as DBNull also ends the run.
								if (!(keyValue is int) || ((int) keyValue) != relatedRowNo)
								{
									break;
								}
								firstIndex = backIndex;
							}
							for (forwardIndex = firstIndex; forwardIndex < childView.Count; forwardIndex++)
							{
								matchRow = (TableRow) childView[forwardIndex].Row;
								keyValue = matchRow[this.childKeyColumn];
								if (!(keyValue is int) || ((int) keyValue) != relatedRowNo)
								{
									break;
								}
								result.Add(matchRow.OriginalRowNo());
							}
						}
					}
				}
			}
			return (int[]) result.ToArray(typeof(int));
		}

		internal override void CopyKeys(DataItem source, DataItem target)
		{
			if (! isCustom)
			{
				int sourceKeyRowNo = parentKeyColumn == -1 ? -1 : (int) source.StorageRow[parentKeyColumn];
				int targetKeyRowNo = this.childKeyColumn == -1 ? -1 : (int) target.StorageRow[this.childKeyColumn];
				// Rows with a key column must link to key-table rows; a negative link on either side
				// skips the copy.
				if ((parentKeyColumn != -1 && sourceKeyRowNo < 0) || (this.childKeyColumn != -1 && targetKeyRowNo < 0))
				{
					return;
				}
				RowsetTable sourceTable = (inverted ? (RowsetTable) relation.ChildTable : (RowsetTable) relation.ParentTable);
				RowsetTable targetTable = (inverted ? (RowsetTable) relation.ParentTable : (RowsetTable) relation.ChildTable);
				TableRow sourceRow = parentKeyColumn == -1 ? (TableRow) source.StorageRow : sourceTable.Owner().GetStorageRow(sourceKeyRowNo);
				var targetRow = this.childKeyColumn == -1 ? (TableRow) target.StorageRow : targetTable.Owner().GetStorageRow(targetKeyRowNo);
				// Stamps the target table's rowset before its key values are overwritten.
				targetTable.Owner().MarkTimestamp();
				for (int index = 0; index < relation.ParentColumns.Length; index++)
				{
					// Uses the same positional column pairing as DirectRelation, but applied to
					// the key-table rows when key columns are in use.
					targetRow[inverted ? relation.ParentColumns[index] : relation.ChildColumns[index]] = sourceRow[inverted ? relation.ChildColumns[index] : relation.ParentColumns[index]];
				}
			}
		}

		internal override ICollection GetChildLinks()
		{
			if (isCustom)
			{
				// Custom relations expose no key fields.
				return new EntityItem[0];
			}
			return DirectRelation.BuildLinks(relation, true, inverted);
		}

		internal override ICollection GetParentLinks()
		{
			if (isCustom)
			{
				return new EntityItem[0];
			}
			return DirectRelation.BuildLinks(relation, false, inverted);
		}

		internal LookupRelation(RowsetBase parent, RowsetBase child, string name, DataRelation dataRelation, int parentKey, int childKey, bool isInverted, bool custom, bool noParent):
			base(parent, child, name)
		{
			relation = dataRelation;
			parentKeyColumn = parentKey;
			this.childKeyColumn = childKey;
			inverted = isInverted;
			isCustom = custom;
			this.noParentLookup = noParent;
		}
	}
}
