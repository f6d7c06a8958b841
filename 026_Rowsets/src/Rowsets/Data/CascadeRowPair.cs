/*
 * Pairs two related rows for a cascade context and reports on the one stored as ChildRow.
 * IsRemoved reads its storage row state. HasChanged compares the original and current values of
 * the context's child view columns, skipping the join key columns that the context holds.
 */
using System;
using System.Data;

namespace C1.Data;

internal class CascadeRowPair
{
	private CascadeUpdateContext context;

	private DataItem parentRow;

	private DataItem childRow;

	internal CascadeRowPair(CascadeUpdateContext context, DataItem parentRow, DataItem childRow)
	{
		this.context = context;
		this.parentRow = parentRow;
		this.childRow = childRow;
	}

	internal DataItem ChildRow
	{
		get
		{
			return childRow;
		}
	}

	internal bool IsRemoved
	{
		get
		{
			return childRow.StorageRow.RowState == DataRowState.Deleted || childRow.StorageRow.RowState == DataRowState.Detached;
		}
	}

	internal bool HasChanged
	{
		get
		{
			if (IsRemoved)
			{
				return false;
			}
			// A row without an original version has nothing to compare against, so it counts as
			// changed.
			if (!childRow.StorageRow.HasVersion(DataRowVersion.Original))
			{
				return true;
			}
			foreach (EntityItem item in context.ChildView.GetColumnList())
			{
				if (item is StoredColumnField column && !column.IsUpdateIgnored() && context.ChildKeys.IndexOf(column) == -1 && !childRow.GetValueInternal(column.Ordinal, true, DataRowVersionEnum.Original, false).Equals(childRow.GetValueInternal(column.Ordinal, true, DataRowVersionEnum.Current, false)))
				{
					return true;
				}
			}
			return false;
		}
	}
}
