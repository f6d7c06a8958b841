/*
 * Maps row numbers across a DataRelation whose parent and child tables back two rowsets, reading
 * links straight from the storage rows with no extra index. The inverted flag swaps the direction
 * each query walks, so a parent lookup follows child rows and a child-side query follows parent
 * rows. Every row reached through the relation is cast to TableRow, and a row that is not attached
 * is skipped or reported as -1. Results are the rows' OriginalRowNo values. BuildLinks is shared
 * with LookupRelation to pick out the fields that carry the relation's key columns.
 */
using System;
using System.Collections;
using System.Data;

namespace C1.Data
{
	internal class DirectRelation: RelationBase
	{
		private DataRelation relation;
		private bool inverted;

		/// <summary>
		/// Nothing to build here, because every lookup asks the DataRelation directly.
		/// </summary>
		internal override void Prepare()
		{
		}

		internal override int GetParentIndex(int rowNo)
		{
			DataRow sourceRow = ChildRowset.GetStorageRow(rowNo);
			DataRow targetRow = null;
			// When inverted, the "parent" is the first row on the relation's child side, and any
			// further child rows are ignored.
			if (inverted)
			{
				DataRow[] rows = sourceRow.GetChildRows(relation);
				if (rows != null && rows.Length > 0)
				{
					targetRow = rows[0];
				}
			}
			else
			{
				targetRow = sourceRow.GetParentRow(relation);
			}

			if (targetRow == null)
			{
				return -1;
			}

			TableRow targetDataRow = (TableRow) targetRow;
			if (! targetDataRow.IsAttached())
			{
				return -1;
			}

			return targetDataRow.OriginalRowNo();
		}

		internal override int[] GetChildIndexes(int rowNo)
		{
			DataRow sourceRow = ChildRowset.GetStorageRow(rowNo);
			int[] rows;

			// The input row is still read from ChildRowset: inverted gives every attached row on
			// the child side, otherwise at most one parent row.
			if (inverted)
			{
				DataRow[] targetRows = sourceRow.GetChildRows(relation);
				if (targetRows == null)
				{
					return new int[0];
				}

				rows = new int[targetRows.Length];
				int validCount = 0;
				for (int index = 0; index < targetRows.Length; index++)
				{
					var targetRow = targetRows[index];
					var itemRow = (TableRow) targetRow;
					if (itemRow.IsAttached())
					{
						rows[validCount++] = itemRow.OriginalRowNo();
					}
				}

				// Detached rows leave unused slots at the end, so three related rows with one
				// detached give a two-element array after the resize.
				if (validCount != rows.Length)
				{
					Array.Resize(ref rows, validCount);
				}

				return rows;
			}
			else
			{
				var parent = sourceRow.GetParentRow(relation);

				if (parent == null)
				{
					return new int[0];
				}

				var parentRow = (TableRow) parent;
				if (!parentRow.IsAttached())
				{
					return new int[0];
				}

				rows = new int[1];
				rows[0] = parentRow.OriginalRowNo();
				return rows;
			}
		}

		internal override int[] GetParentIndexes(int rowNo)
		{
			DataRow oSourceRow = ParentRowset.GetStorageRow(rowNo);
			// Starting from a ParentRowset row, the non-inverted case walks down to child rows and
			// the inverted case walks up to parent rows.
			DataRow[] cDatarows = inverted ? oSourceRow.GetParentRows(relation): oSourceRow.GetChildRows(relation);

			if (cDatarows == null)
			{
				return new int[0];
			}

			int[] resultArray = new int[cDatarows.Length];
			int nValidCount = 0;
			for (int iIndex = 0; iIndex < cDatarows.Length; iIndex++)
			{
				TableRow itemRow = (TableRow) cDatarows[iIndex];
				if (itemRow.IsAttached())
				{
					resultArray[nValidCount++] = itemRow.OriginalRowNo();
				}
			}

			if (nValidCount == cDatarows.Length)
			{
				return resultArray;
			}

			int[] validArray = new int[nValidCount];
			System.Array.Copy(resultArray, validArray, nValidCount);
			return validArray;
		}

		internal override void CopyKeys(DataItem source, DataItem target)
		{
			for (int index = 0; index < relation.ParentColumns.Length; index++)
			{
				// Columns are paired by position: values flow from the source's parent-side
				// columns into the target's child-side columns, or the other way round when
				// inverted.
				target.StorageRow[inverted ? relation.ParentColumns[index] : relation.ChildColumns[index]] = source.StorageRow[inverted ? relation.ChildColumns[index] : relation.ParentColumns[index]];
			}

			// Stamps the child rowset after its key values have changed.
			ChildRowset.MarkTimestamp();
		}

		internal override ICollection GetChildLinks()
		{
			return BuildLinks(relation, true, inverted);
		}

		internal override ICollection GetParentLinks()
		{
			return BuildLinks(relation, false, inverted);
		}

		internal static ICollection BuildLinks(DataRelation dataRelation, bool parentSide, bool isInverted)
		{
			var arrayList = new System.Collections.ArrayList();
			if (isInverted)
			{
				// Inverting swaps which side's table and columns are examined.
				parentSide = !parentSide;
			}

			var simpleEntityRowSet = (RowsetTable) (parentSide ? dataRelation.ParentTable : dataRelation.ChildTable);
			var relationColumns = parentSide ? dataRelation.ParentColumns : dataRelation.ChildColumns;
			var rowSet = simpleEntityRowSet.Owner();
			// Fields come out in the rowset's column-list order, not the relation's column order,
			// and the break keeps each field from being added twice.
			foreach (EntityItem field in rowSet.GetColumnList())
			{
				var simpleDataField = (StoredColumnField) field;
				var entityColumn = simpleEntityRowSet.Columns[simpleDataField.ColumnIndex()];
				foreach (DataColumn relationColumn in relationColumns)
				{
					if (relationColumn == entityColumn)
					{
						arrayList.Add(simpleDataField);
						break;
					}
				}
			}

			return arrayList;
		}

		internal DirectRelation(SimpleEntityRowset parent, SimpleEntityRowset child, string name, DataRelation dataRelation, bool isInverted) :
			base(parent, child, name)
		{
			relation = dataRelation;
			inverted = isInverted;
		}
	}
}
