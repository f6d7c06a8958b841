/*
 * Tracks mouse selection for the list in two separate ways. RangeSelectionHandler keeps an anchor
 * and an extent, as a row index and a data column. Whenever either changes, it rewrites the owner
 * frame's selected rows and columns to the inclusive span between them, marks the owner as holding
 * a range selection, and repaints it. RowSelectionHandler applies plain, Ctrl and Shift click
 * rules to a SelectedRowCollection. A row added by selectRow becomes its Shift anchor. Each
 * handler keeps its anchor until reset or deSelectRows clears it.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1List.Splits;
using C1.Win.C1List.Util;
using C1.Win.C1List.Util.Collections;
using C1.Win.C1List.Util.Localization;
using C1.Win.C1List.Util.Licensing;
using C1.Win.C1List.Util.Xml.Serialization;
using C1.Win.C1List.Util.Interop;

namespace C1.Win.C1List
{
	/// <summary>
	/// The first extend call after a reset sets the anchor fields, and they then stay fixed. The
	/// extent fields hold the last row or column reached, so a repeat call at the same position
	/// does no work.
	/// </summary>
	internal class RangeSelectionHandler
	{
		private C1.Win.C1List.ListBase.Frame m_owner;
		private int m_anchorRow = -1;
		private C1DataColumn m_anchorCol = null;
		private int m_extentRow = -1;
		private C1DataColumn m_extentCol = null;
		
		internal RangeSelectionHandler(C1.Win.C1List.ListBase.Frame owner)
		{
			m_owner = owner;
		}
		/// <summary>
		/// Extends both axes at once. Columns are stored as data columns rather than display
		/// indices, and setColSelection looks up the anchor's current display index each time.
		/// </summary>
		internal void extendSelection(C1.Win.C1List.ListBase.View view,
			int row, int col)
		{
			m_owner.m_selRange = true;
			if (m_anchorRow == -1)
				m_anchorRow = row;
			if (m_extentRow != row)
			{
				m_extentRow = row;
				setRowSelection(row);
			}
			if (m_anchorCol == null)
				m_anchorCol = view.m_columns[col].m_dataCol;
			if (m_extentCol != view.m_columns[col].m_dataCol)
			{
				m_extentCol = view.m_columns[col].m_dataCol;
				setColSelection(view, col);
			}
		}

		internal void extendRowSelection(C1.Win.C1List.ListBase.View view,
			int row)
		{
			m_owner.m_selRange = true;
			if (m_anchorRow == -1)
				m_anchorRow = row;
			if (m_extentRow != row)
			{
				m_extentRow = row;
				setRowSelection(row);
			}
		}

		internal void extendColSelection(C1.Win.C1List.ListBase.View view,
			int col)
		{
			m_owner.m_selRange = true;
			if (m_anchorCol == null)
				m_anchorCol = view.m_columns[col].m_dataCol;
			if (m_extentCol != view.m_columns[col].m_dataCol)
			{
				m_extentCol = view.m_columns[col].m_dataCol;
				setColSelection(view, col);
			}
		}
        
		/// <summary>
		/// A selection built only through extendRowSelection leaves the anchor column null, so it
		/// still reads as empty here.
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
			m_anchorRow = m_extentRow = -1;
			m_anchorCol = m_extentCol = null;
			m_owner.m_selRange = false;
		}
		private void setRowSelection(int row)
		{
			// For example, anchor 5 and row 2 give rows 2, 3, 4 and 5, replacing any earlier row
			// selection.
			int startR = System.Math.Min(m_anchorRow, row);
			int endR = System.Math.Max(m_anchorRow, row);
			m_owner.m_selRows.Clear();
			for (int i=startR; i <= endR; i++)
			{
				m_owner.m_selRows.Add(i);
			}
			m_owner.Invalidate();
		}
		private void setColSelection(C1.Win.C1List.ListBase.View view,
			int col)
		{
			int cnt = view.m_columns.Count;
			// Finds the anchor column's current display index. If the anchor is no longer in the
			// view, the range collapses to the clicked column alone.
			int anchor = col;
			for (int i=0; i < cnt; i++)
			{
				if (m_anchorCol == view.m_columns[i].m_dataCol)
				{
					anchor = i;
					break;
				}
			}
			int startC = System.Math.Min(anchor, col);
			int endC = System.Math.Max(anchor, col);
			m_owner.m_selCols.internalClear();
			for (int i=startC; i <= endC; i++)
			{
				m_owner.m_selCols.internalAdd(view.m_columns[i].m_dataCol);
			}
			m_owner.Invalidate();
		}
	}

	internal class RowSelectionHandler
	{
		private SelectedRowCollection m_rows;
		private C1.Win.C1List.ListBase.View m_view;
		private int m_lastClicked = -1;

		internal RowSelectionHandler(C1.Win.C1List.ListBase.View v, 
            SelectedRowCollection rows)
		{
			m_view = v;
			m_rows = rows;
		}

		/// <summary>
		/// Reads the live modifier keys, so it must run while the click is being handled. Shift
		/// takes precedence over Ctrl when both are held.
		/// </summary>
		internal void HandleSelCol(int row)
		{
			Keys mod = Control.ModifierKeys;
			if ((mod & Keys.Shift) != 0)
			{
				setRowSelection(row);
				return;
			}
			if ((mod & Keys.Control) != 0)
			{
				if (m_rows.IndexOf(row) == -1)
					selectRow(row);
				else
					deSelectRow(row);
			}
			else
			{
				deSelectRows();
				selectRow(row);
			}
		}

		/// <summary>
		/// With no anchor, a Shift click just selects the row and anchors on it. Otherwise the
		/// anchor is left unchanged, so successive Shift clicks pivot on the same row. For example,
		/// anchor 3 then Shift on 7 selects 3 to 7, and a later Shift on 1 replaces that with 1 to
		/// 3.
		/// </summary>
		private void setRowSelection(int row)
		{
			if (m_lastClicked == -1)
			{
				m_lastClicked = row;
				m_rows.Add(row);
				return;
			}
			m_rows.Clear();
			int startOf = Math.Min(row, m_lastClicked);
			int endOf = Math.Max(row, m_lastClicked);
			for (int i=startOf; i <= endOf; i++)
			{
				m_rows.Add(i);
			}
		}

		/// <summary>
		/// In both branches the row becomes the Shift anchor. A row already in the collection is
		/// not added twice.
		/// </summary>
		internal void selectRow(int row)
		{
			if (m_rows.Count > 0)
			{
				m_lastClicked = row;
				if (m_rows.IndexOf (row) == -1)
					m_rows.Add(row);
			}
			else
			{
				// The selected row becomes the anchor for Shift clicks.
				m_lastClicked = row;
				m_rows.Add(row);
			}
		}
            
		/// <summary>
		/// Removes only the first occurrence of the row and leaves the Shift anchor as it was.
		/// </summary>
		internal void deSelectRow(int row)
		{
			int end = m_rows.IndexOf (row);
			if (end != -1)
				m_rows.RemoveAt(end);
		}
        
		internal void deSelectRows()
		{
			m_lastClicked = -1;
			m_rows.Clear();
		}
	}
}
