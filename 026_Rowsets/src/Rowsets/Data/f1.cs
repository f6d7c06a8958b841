/*
 * Maps row indexes between a parent and a child rowset through an ADO.NET DataRelation on their
 * storage tables. RelationBase holds the two rowsets and the relation name. Its subclasses turn a
 * row index on one side into indexes on the other side, copy key values from a parent item into a
 * child, and list the key fields on each side. SimpleRelation2 follows the DataRelation directly,
 * and its inverted flag swaps which side of the relation acts as parent. SortedRelation can add
 * one hop through an integer key column that holds a row index into another rowset, resolved
 * through DataViews built by Reset, or it can hand lookups to DataItem callbacks when it is
 * custom.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;

#region CDS
namespace C1.Data
{
	/// <summary>
	/// Base for relations between two rowsets. The subclasses here report a missing or non-live
	/// related row either as -1 or by leaving it out of the returned array.
	/// </summary>
	internal abstract class RelationBase
	{
		internal abstract void Reset();
		internal abstract int GetParentIndex(int rowIndex);
		internal abstract int[] GetChildIndexes(int rowIndex);
		internal abstract int[] GetParentIndexes(int rowIndex);
		internal abstract void CopyKeys(DataItem parent, DataItem child);
		internal abstract ICollection GetChildLinks();
		internal abstract ICollection GetParentLinks();

		protected RowsetBase ParentRows;
		protected RowsetBase ChildRows;
		protected string RelationName = "";

		internal RelationBase(RowsetBase parentRows, RowsetBase childRows, string relationName)
		{
			ParentRows = parentRows;
			ChildRows = childRows;
			RelationName = relationName;
		}

		internal RowsetBase ParentRowset()
		{
			return ParentRows;
		}

		internal RowsetBase ChildRowset()
		{
			return ChildRows;
		}

		internal string GetRelationName()
		{
			return RelationName;
		}
	}

	/// <summary>
	/// Maps rows straight through the DataRelation with no key indirection. When inverted, the
	/// DataRelation's child side plays the parent.
	/// </summary>
	internal class SimpleRelation2 : RelationBase
	{
		internal SimpleRelation2(SimpleEntityRowset parentRows, SimpleEntityRowset childRows, string relationName, DataRelation relation, bool inverted) : base(parentRows, childRows, relationName)
		{
			dataRelation = relation;
			this.inverted = inverted;
		}

		internal override void Reset()
		{
		}

		/// <summary>
		/// Takes the storage row of ChildRows and follows the relation toward the parent, using the
		/// first related row when inverted. Returns that row's primary index, or -1 if there is
		/// none or it is not live.
		/// </summary>
		internal override int GetParentIndex(int rowIndex)
		{
			DataRow row = ChildRows.GetStorageRow(rowIndex);

			DataRow otherRow = null;
			if (inverted)
			{
				DataRow[] rows = row.GetChildRows(dataRelation);
				if (rows != null && rows.Length > 0)
					otherRow = rows[0];
			}
			else
			{
				otherRow = row.GetParentRow(dataRelation);
			}
			if (otherRow == null) return -1;
			StorageDataRow other = (StorageDataRow)otherRow;
			if (!other.IsLive()) return -1;
			return other.GetPrimaryIndex();
		}

		/// <summary>
		/// Starts from ChildRows, like GetParentIndex. The inverted path keeps one slot per related
		/// row and puts -1 for rows that are not live. The non-inverted path returns zero or one
		/// index.
		/// </summary>
		internal override int[] GetChildIndexes(int rowIndex)
		{
			DataRow row = ChildRows.GetStorageRow(rowIndex);

			if (inverted)
			{
				DataRow[] otherRows = row.GetChildRows(dataRelation);
				if (otherRows == null) return new int[0];
				int[] ret = new int[otherRows.Length];
				for (int i = 0; i < otherRows.Length; i++)
				{
					StorageDataRow other = (StorageDataRow)otherRows[i];
					ret[i] = other.IsLive() ? other.GetPrimaryIndex() : -1;
				}
				return ret;
			}
			else
			{
				DataRow otherRow = row.GetParentRow(dataRelation);
				if (otherRow == null) return new int[0];
				StorageDataRow other = (StorageDataRow)otherRow;
				if (!other.IsLive()) return new int[0];
				int[] ret = new int[1];
				ret[0] = other.GetPrimaryIndex();
				return ret;
			}
		}

		/// <summary>
		/// Starts from a ParentRows row and collects only live related rows. Example: with three
		/// related rows whose second is not live, ret fills as [p, q, 0] and c ends at 2, so the
		/// trimmed copy [p, q] is returned.
		/// </summary>
		internal override int[] GetParentIndexes(int rowIndex)
		{
			DataRow row = ParentRows.GetStorageRow(rowIndex);
			DataRow[] otherRows;
			if (inverted)
				otherRows = row.GetParentRows(dataRelation);
			else
				otherRows = row.GetChildRows(dataRelation);
			if (otherRows == null) return new int[0];
			int[] ret = new int[otherRows.Length];
			int c = 0;
			for (int i = 0; i < otherRows.Length; i++)
			{
				StorageDataRow other = (StorageDataRow)otherRows[i];
				if (other.IsLive()) ret[c++] = other.GetPrimaryIndex();
			}
			if (c == otherRows.Length) return ret;
			int[] ret2 = new int[c];
			Array.Copy(ret, ret2, c);
			return ret2;
		}

		/// <summary>
		/// Copies each key column value from the parent's storage row into the child's, taking the
		/// column lists from opposite sides when inverted. Then updates the timestamp of the child
		/// rowset.
		/// </summary>
		internal override void CopyKeys(DataItem parent, DataItem child)
		{
			for (int i = 0; i < dataRelation.ParentColumns.Length; i++)
				child.StorageRow[inverted ? dataRelation.ParentColumns[i] : dataRelation.ChildColumns[i]] = parent.StorageRow[inverted ? dataRelation.ChildColumns[i] : dataRelation.ParentColumns[i]];
			ChildRows.UpdateTimestamp();
		}

		private DataRelation dataRelation;

		private bool inverted;

		internal override ICollection GetChildLinks()
		{
			return CollectLinks(dataRelation, true, inverted);
		}

		internal override ICollection GetParentLinks()
		{
			return CollectLinks(dataRelation, false, inverted);
		}

		/// <summary>
		/// Returns the rowset's ColumnField entries, in field-list order, whose storage column
		/// appears among the relation's key columns on the requested side.
		/// </summary>
		internal static ICollection CollectLinks(DataRelation relation, bool parentSide, bool inverted)
		{
			ArrayList rc = new ArrayList();
			// Inverting swaps which table and column list stand for the parent side.
			if (inverted) parentSide = !parentSide;
			RowsetTable other = (RowsetTable)(parentSide ? relation.ParentTable : relation.ChildTable);
			DataColumn[] cols = parentSide ? relation.ParentColumns : relation.ChildColumns;
			RowsetBase rowset = other.GetRowset();
			foreach (RowsetField column in rowset.GetFieldList())
			{
				ColumnField singleColumn = column as ColumnField;
				DataColumn dc = other.Columns[singleColumn.ColumnIndex()];
				// Columns are matched by DataColumn reference, not by name.
				foreach (DataColumn dc1 in cols)
				{
					if (dc1 == dc)
					{
						rc.Add(singleColumn);
						break;
					}
				}
			}
			return rc;
		}
	}

	/// <summary>
	/// May resolve one extra hop on either side. A key column index other than -1 names a storage
	/// column that holds an int row index into the linked table's rowset, and a negative stored
	/// value means no link. When isCustom is set, lookups go to DataItem callbacks instead.
	/// </summary>
	internal class SortedRelation : RelationBase
	{
		internal SortedRelation(RowsetBase parentRows, RowsetBase childRows, string relationName, DataRelation relation, int parentKeyColumn, int childKeyColumn, bool inverted, bool isCustom, bool parentLookupUnsupported) : base(parentRows, childRows, relationName)
		{
			dataRelation = relation;
			this.parentKeyColumn = parentKeyColumn;
			this.childKeyColumn = childKeyColumn;
			this.inverted = inverted;
			this.isCustom = isCustom;
			this.parentLookupUnsupported = parentLookupUnsupported;
		}

		/// <summary>
		/// Rebuilds the DataViews sorted on the key columns. The index methods call Find on these
		/// views whenever a key column is set, so Reset must run first.
		/// </summary>
		internal override void Reset()
		{
			if (parentKeyColumn != -1)
			{
				parentView = new DataView((DataTable)ParentRows.GetStorageTable());
				parentView.Sort = ParentRows.GetStorageTable().Columns[parentKeyColumn].ColumnName;
			}
			if (childKeyColumn != -1)
			{
				childView = new DataView((DataTable)ChildRows.GetStorageTable());
				childView.Sort = ChildRows.GetStorageTable().Columns[childKeyColumn].ColumnName;
			}
		}

		internal override int GetParentIndex(int rowIndex)
		{
			if (this.isCustom)
			{
				// Custom relations that cannot look up parents throw here instead of returning -1.
				if (this.parentLookupUnsupported)
					throw new C1DataException(ResourceStrings.GetParentRowUnsupportedMessage + RelationName, ChildRows.GetClientTable());

				DataItem item = (DataItem)ChildRows.GetItems()[rowIndex];
				C1DataRow parentRow = item.OnGetParentRow(RelationName);
				if (parentRow == null) return -1;
				DataItem pr = parentRow.InternalRowObj;
				// The row from the callback must belong to ParentRows; its RowNo is returned as
				// is.
				if (pr.Rowset != ParentRows)
					throw new C1DataException(ResourceStrings.GetParentRowWrongViewMessage, ChildRows.GetClientTable(), null, null, parentRow);

				return pr.RowNo;
			}

			DataRow row = ChildRows.GetStorageRow(rowIndex);

			// Indirection: the child row stores an index into the link table's rowset, and the
			// relation is then followed from that linked row.
			if (childKeyColumn != -1)
			{
				int linkedIndex = (int)row[childKeyColumn];
				if (linkedIndex < 0) return -1;
				RowsetTable linkTable = (RowsetTable)(inverted ? dataRelation.ParentTable : dataRelation.ChildTable);
				row = linkTable.GetRowset().GetStorageRow(linkedIndex);
				if (row == null) return -1;
			}

			StorageDataRow parent = null;

			if (inverted)
			{
				DataRow[] rows = row.GetChildRows(dataRelation);
				if (rows != null && rows.Length > 0)
					parent = (StorageDataRow)rows[0];
			}
			else
				parent = row.GetParentRow(dataRelation) as StorageDataRow;
			if (parent == null) return -1;
			if (!parent.IsLive()) return -1;
			int parentIndex = parent.GetPrimaryIndex();
			// Without a parent key column, the related row's primary index is the answer.
			// Otherwise the code finds the ParentRows row whose key equals that index. Example:
			// related row 5, with a parent row holding key 5 at primary index 12, yields 12.
			if (parentKeyColumn == -1) return parentIndex;

			ParentRows.ResetChildPositions();
			int viewIndex = this.parentView.Find(parentIndex);
			if (viewIndex < 0) return -1;
			StorageDataRow viewRow = (StorageDataRow)this.parentView[viewIndex].Row;
			return viewRow.GetPrimaryIndex();
		}

		internal override int[] GetChildIndexes(int rowIndex)
		{
			// Custom relations never report child indexes.
			if (this.isCustom) return new int[0];

			StorageDataRow row = ChildRows.GetStorageRow(rowIndex);

			if (childKeyColumn != -1)
			{
				int linkedIndex = (int)row[childKeyColumn];
				if (linkedIndex < 0) return new int[0];
				RowsetTable linkTable = (RowsetTable)(inverted ? dataRelation.ParentTable : dataRelation.ChildTable);
				row = linkTable.GetRowset().GetStorageRow(linkedIndex);
				if (row == null) return new int[0];
			}

			if (parentKeyColumn != -1) ParentRows.ResetChildPositions();

			System.Data.DataRow[] related = null;

			if (inverted)
				related = row.GetChildRows(dataRelation);
			else
			{
				System.Data.DataRow parentRow = row.GetParentRow(dataRelation) as StorageDataRow;
				if (parentRow == null)
					related = new System.Data.DataRow[0];
				else
				{
					related = new System.Data.DataRow[1];
					related[0] = parentRow;
				}
			}
			if (related == null) return new int[0];
			// Each related row keeps its slot. A value of -1 marks a row that is not live or has
			// no matching entry in parentView.
			int[] result = new int[related.Length];
			for (int i = 0; i < related.Length; i++)
			{
				StorageDataRow other = (StorageDataRow)related[i];
				if (!other.IsLive())
				{
					result[i] = -1;
					continue;
				}
				int otherIndex = other.GetPrimaryIndex();
				if (parentKeyColumn == -1)
				{
					result[i] = otherIndex;
					continue;
				}
				int viewIndex = this.parentView.Find(otherIndex);
				if (viewIndex < 0) { result[i] = -1; continue; }
				StorageDataRow viewRow = (StorageDataRow)this.parentView[viewIndex].Row;
				result[i] = viewRow.GetPrimaryIndex();
			}
			return result;
		}

		internal override int[] GetParentIndexes(int rowIndex)
		{
			if (this.isCustom)
			{
				// Custom path: the item fills childRows through its callback. Every entry must be
				// a C1DataRow from ChildRows, otherwise an exception is thrown, and the entries'
				// RowNo values are returned.
				DataItem item = (DataItem)ParentRows.GetItems()[rowIndex];
				ArrayList childRows = new ArrayList();
				item.OnGetChildRows(ref childRows, RelationName);
				ArrayList indexes = new ArrayList();
				foreach (object obj in childRows)
				{
					C1DataRow childRow = obj as C1DataRow;
					if (childRow == null)
						throw new C1DataException(ResourceStrings.GetChildRowsInvalidObjectMessage, ParentRows.GetClientTable());

					DataItem childItem = childRow.InternalRowObj;
					if (childItem.Rowset != ChildRows)
						throw new C1DataException(ResourceStrings.GetChildRowsNotChildViewMessage, ParentRows.GetClientTable(), null, null, childRow);

					indexes.Add(childItem.RowNo);
				}
				return (int[])indexes.ToArray(typeof(int));
			}

			StorageDataRow row = ParentRows.GetStorageRow(rowIndex);

			if (parentKeyColumn != -1)
			{
				int linkedIndex = (int)row[parentKeyColumn];
				// An unlinked parent key returns null here, unlike the empty array returned when
				// the relation yields no rows.
				if (linkedIndex < 0) return null;
				RowsetTable linkTable = (RowsetTable)(inverted ? dataRelation.ChildTable : dataRelation.ParentTable);
				row = linkTable.GetRowset().GetStorageRow(linkedIndex);
			}

			if (row == null) return null;

			if (childKeyColumn != -1) ChildRows.ResetChildPositions();

			DataRow[] related = inverted ? row.GetParentRows(dataRelation) : row.GetChildRows(dataRelation);
			if (related == null) return new int[0];

			ArrayList result = new ArrayList();
			for (int i = 0; i < related.Length; i++)
			{
				StorageDataRow other = (StorageDataRow)related[i];
				if (!other.IsLive()) continue;

				int otherIndex = other.GetPrimaryIndex();
				if (childKeyColumn == -1)
				{
					result.Add(otherIndex);
					continue;
				}
				// Find may land on any of several rows with an equal key, so the code steps back
				// to the first match and then walks forward collecting all of them. Example: with
				// keys [2,5,5,5,7] and Find(5) landing on 2, it steps back to 1 and collects
				// positions 1 to 3.
				int first = this.childView.Find(otherIndex);
				if (first < 0) continue;
				for (int j = first - 1; j >= 0; j--)
				{
					StorageDataRow rc = (StorageDataRow)this.childView[j].Row;
					object value = rc[childKeyColumn];
					// A key that is not an int, such as DBNull, ends the run just as a different
					// value does.
					if (!(value is int) || (int)value != otherIndex) break;
					first = j;
				}

				for (int j = first; j < this.childView.Count; j++)
				{
					StorageDataRow rc = (StorageDataRow)this.childView[j].Row;
					object value = rc[childKeyColumn];
					if (!(value is int) || (int)value != otherIndex) break;
					result.Add(rc.GetPrimaryIndex());
				}
			}
			return (int[])result.ToArray(typeof(int));
		}

		internal override void CopyKeys(DataItem parent, DataItem child)
		{
			// Custom relations copy no keys.
			if (this.isCustom) return;

			// A key column of -1 uses the item's own storage row, and 0 is only a placeholder that
			// passes the sign check. A negative stored key means no link, so nothing is copied.
			int parentKey = parentKeyColumn == -1 ? 0 : (int)parent.StorageRow[parentKeyColumn];
			int childKey = childKeyColumn == -1 ? 0 : (int)child.StorageRow[childKeyColumn];
			if (parentKey < 0 || childKey < 0) return;

			RowsetTable parentTable = (RowsetTable)(inverted ? dataRelation.ChildTable : dataRelation.ParentTable);
			RowsetTable childTable = (RowsetTable)(inverted ? dataRelation.ParentTable : dataRelation.ChildTable);

			StorageDataRow parentRow = parentKeyColumn == -1 ? (StorageDataRow)parent.StorageRow : parentTable.GetRowset().GetStorageRow(parentKey);
			StorageDataRow childRow = childKeyColumn == -1 ? (StorageDataRow)child.StorageRow : childTable.GetRowset().GetStorageRow(childKey);
			// The timestamp of the link-side child table's rowset is updated before the key values
			// are written.
			childTable.GetRowset().UpdateTimestamp();
			for (int i = 0; i < dataRelation.ParentColumns.Length; i++)
				childRow[inverted ? dataRelation.ParentColumns[i] : dataRelation.ChildColumns[i]] = parentRow[inverted ? dataRelation.ChildColumns[i] : dataRelation.ParentColumns[i]];
		}

		internal override ICollection GetChildLinks()
		{
			// Custom relations expose no key fields, so both link lists are empty.
			if (this.isCustom)
				return new RowsetField[0];
			return SimpleRelation2.CollectLinks(dataRelation, true, inverted);
		}

		internal override ICollection GetParentLinks()
		{
			if (this.isCustom)
				return new RowsetField[0];
			return SimpleRelation2.CollectLinks(dataRelation, false, inverted);
		}

		private DataRelation dataRelation;

		private bool inverted;

		/// <summary>
		/// A value of -1 means no indirection on that side. Otherwise it is the storage column
		/// index that holds the linked row index.
		/// </summary>
		private int parentKeyColumn;

		private int childKeyColumn;

		/// <summary>
		/// Built by Reset and null until then.
		/// </summary>
		private DataView parentView;

		private DataView childView;

		private bool isCustom;

		private bool parentLookupUnsupported;
	}
}
#endregion
