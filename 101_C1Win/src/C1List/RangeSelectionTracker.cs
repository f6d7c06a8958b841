/*
 * Tracks a rectangular range selection for a Frame: the first cell passed becomes the anchor, and
 * later cells select every row and column between it and them. Rows and columns are handled
 * separately, and each is rebuilt only when the current row or column changes. Columns are
 * remembered by their data column object, so the anchor is found again by reference even after
 * columns are reordered. ClearSelection forgets both anchors and turns off the owner's
 * rangeSelecting flag.
 */
using System;

using C1.Win.C1List.ListBase;

namespace C1.Win.C1List
{
	/// <summary>
	/// Tracks a rectangular selection of rows and columns anchored at the first clicked cell.
	/// </summary>
	internal class RangeSelectionTracker
	{
		private Frame m_Owner = null;
		private int anchorRow = -1;
		private C1DataColumn anchorColumn = null;
		private int lastRow = -1;
		private C1DataColumn lastColumn = null;

		internal RangeSelectionTracker(Frame owner)
		{
			m_Owner = owner;
		}

		/// <summary>
		/// The first call fixes the anchors; later calls rebuild only the axis whose current value
		/// changed.
		/// </summary>
		internal void SelectRowAndColumnRange(View view, int row, int col)
		{
			m_Owner.rangeSelecting = true;
			if (anchorRow == -1)
				anchorRow = row;
			if (lastRow != row)
			{
				lastRow = row;
				SelectRowsTo(row);
			}
			if (anchorColumn == null)
				anchorColumn = view.m_Columns[col].dataColumn;
			if (!ReferenceEquals(lastColumn, view.m_Columns[col].dataColumn))
			{
				lastColumn = view.m_Columns[col].dataColumn;
				SelectColumnsTo(view, col);
			}
		}

		internal void SelectRowRange(View view, int row)
		{
			m_Owner.rangeSelecting = true;
			if (anchorRow == -1)
				anchorRow = row;
			if (lastRow != row)
			{
				lastRow = row;
				SelectRowsTo(row);
			}
		}

		internal void SelectColumnRange(View view, int col)
		{
			m_Owner.rangeSelecting = true;
			if (anchorColumn == null)
				anchorColumn = view.m_Columns[col].dataColumn;
			if (!ReferenceEquals(lastColumn, view.m_Columns[col].dataColumn))
			{
				lastColumn = view.m_Columns[col].dataColumn;
				SelectColumnsTo(view, col);
			}
		}

		/// <summary>
		/// Empty until both a row and a column anchor exist, so a range set only through
		/// SelectRowRange still reports empty.
		/// </summary>
		internal bool IsSelectionEmpty
		{
			get
			{
				return anchorRow == -1 || anchorColumn == null;
			}
		}

		internal void ClearSelection()
		{
			anchorRow = lastRow = -1;
			anchorColumn = lastColumn = null;
			m_Owner.rangeSelecting = false;
		}

		private void SelectRowsTo(int row)
		{
			int first = Math.Min(anchorRow, row);
			int last = Math.Max(anchorRow, row);
			m_Owner.selectedRows.Clear();
			for (int i = first; i <= last; i++)
				m_Owner.selectedRows.Add(i);
			m_Owner.Invalidate();
		}

		/// <summary>
		/// Finds the anchor column's current index by reference, falling back to col if it is gone,
		/// which selects just that column. For example, anchor at 4 and col 1 select columns 1 to
		/// 4.
		/// </summary>
		private void SelectColumnsTo(View view, int col)
		{
			int count = view.m_Columns.Count;
			int anchorIndex = col;
			for (int i = 0; i < count; i++)
			{
				if (ReferenceEquals(anchorColumn, view.m_Columns[i].dataColumn))
				{
					anchorIndex = i;
					break;
				}
			}
			int first = Math.Min(anchorIndex, col);
			int last = Math.Max(anchorIndex, col);
			m_Owner.selectedColumns.ClearAll();
			for (int i = first; i <= last; i++)
				m_Owner.selectedColumns.AddColumn(view.m_Columns[i].dataColumn);
			m_Owner.Invalidate();
		}
	}
}
