/*
 * Extends a rectangular selection from an anchor cell as the pointer moves, writing into the
 * owning frame's selected-row and selected-column collections and setting its m_selRange flag. The
 * first call after reset fixes the anchor row and anchor column. Later calls rebuild a collection
 * only when the row or column actually changes, then invalidate the frame; reset clears the
 * anchors so the next extension starts a new range.
 */
using System;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using C1.Win.C1List;
using C1.Win.C1List.Functions;
using C1.Win.C1List.ListBase;
using C1.Win.C1List.Design;

namespace C1.Win.C1List
{
	internal class RangeSelectionHandler
	{
		private C1.Win.C1List.ListBase.Frame	m_owner = null;
		private int						m_anchorRow = -1;
		private C1DataColumn			m_anchorCol = null;
		private int						m_lastRow = -1;
		private C1DataColumn			m_lastCol = null;

		internal RangeSelectionHandler(C1.Win.C1List.ListBase.Frame owner)
		{
			m_owner = owner;
		}

		internal void extendSelection(C1.Win.C1List.ListBase.View view, int row, int col)
		{
			m_owner.m_selRange = true;
			if(m_anchorRow == -1)
				m_anchorRow = row;
			if(m_lastRow != row)
			{
				m_lastRow = row;
				_selectRows(row);
			}
			if(m_anchorCol == null)
				m_anchorCol = view.m_columns[col].m_dataCol;
			if(m_lastCol != view.m_columns[col].m_dataCol)
			{
				m_lastCol = view.m_columns[col].m_dataCol;
				_selectCols(view, col);
			}
		}

		internal void extendRowSelection(C1.Win.C1List.ListBase.View view, int row)
		{
			m_owner.m_selRange = true;
			if(m_anchorRow == -1)
				m_anchorRow = row;
			if(m_lastRow != row)
			{
				m_lastRow = row;
				_selectRows(row);
			}
		}

		internal void extendColSelection(C1.Win.C1List.ListBase.View view, int col)
		{
			m_owner.m_selRange = true;
			if(m_anchorCol == null)
				m_anchorCol = view.m_columns[col].m_dataCol;
			if(m_lastCol != view.m_columns[col].m_dataCol)
			{
				m_lastCol = view.m_columns[col].m_dataCol;
				_selectCols(view, col);
			}
		}

		/// <summary>
		/// Stays true until both an anchor row and an anchor column exist, so a row-only extension
		/// leaves it true.
		/// </summary>
		internal bool isEmpty
		{
			get
			{
				return m_anchorRow == -1 || m_anchorCol == null;
			}
		}

		internal void reset()
		{
			m_anchorRow = m_lastRow = -1;
			m_anchorCol = m_lastCol = null;
			m_owner.m_selRange = false;
		}

		/// <summary>
		/// Example: anchor 7 and row 4 select rows 4, 5, 6 and 7, and the anchor row stays
		/// selected.
		/// </summary>
		private void _selectRows(int row)
		{
			int min = Math.Min(m_anchorRow, row);
			int max = Math.Max(m_anchorRow, row);

			m_owner.m_selRows.Clear();
			for(int i = min; i <= max; ++i)
				m_owner.m_selRows.Add(i);

			m_owner.Invalidate();
		}

		/// <summary>
		/// Columns are matched by data column, so the anchor follows its column if the display
		/// order changes; if it is no longer present, add falls back to col and only the current
		/// column is selected.
		/// </summary>
		private void _selectCols(C1.Win.C1List.ListBase.View view, int col)
		{
			int total = view.m_columns.Count;
			int add = col;
			int j;
			for(j = 0; j < total; j++)
			{
				if((m_anchorCol == view.m_columns[j].m_dataCol))
				{
					add = j;
					break;
				}
			}

			int min = Math.Min(add, col);
			int max = Math.Max(add, col);

			m_owner.m_selCols.internalClear();
			for(int i = min; i <= max; ++i)
				m_owner.m_selCols.internalAdd(view.m_columns[i].m_dataCol);

			m_owner.Invalidate();
		}
	}
}
