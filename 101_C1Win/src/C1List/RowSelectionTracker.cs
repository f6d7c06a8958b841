/*
 * Updates a shared SelectedRowCollection from row clicks. A plain click replaces the selection,
 * Ctrl adds an unselected row, and Shift selects the contiguous block from the anchor row. The
 * anchor is the row added to an empty selection and is cleared with it.
 */
using System;
using System.Windows.Forms;

using C1.Win.C1List.ListBase;

namespace C1.Win.C1List
{
	/// <summary>
	/// Maintains the selected rows according to mouse clicks and the Shift and Control keys.
	/// </summary>
	internal class RowSelectionTracker
	{
		private View m_View;
		private int anchorRow = -1;
		private SelectedRowCollection m_Rows = null;

		internal RowSelectionTracker(View v, SelectedRowCollection rows)
		{
			m_View = v;
			m_Rows = rows;
		}

		/// <summary>
		/// A Ctrl-click on an already selected row changes nothing; it does not deselect it.
		/// </summary>
		internal void HandleRowClick(int row)
		{
			Keys modifiers = Control.ModifierKeys;
			if ((modifiers & Keys.Shift) != 0)
			{
				SelectRangeTo(row);
				return;
			}
			if ((modifiers & Keys.Control) != 0)
			{
				if (m_Rows.IndexOf(row) == -1)
				{
					AddRowToSelection(row);
					return;
				}
			}
			else
			{
				ClearRowSelection();
				AddRowToSelection(row);
			}
		}

		/// <summary>
		/// With no anchor, Shift just starts a selection at that row. Otherwise, for example,
		/// anchor 5 and row 2 select rows 2 to 5.
		/// </summary>
		private void SelectRangeTo(int row)
		{
			if (anchorRow == -1)
			{
				anchorRow = row;
				m_Rows.Add(row);
				return;
			}
			m_Rows.Clear();
			int first = Math.Min(row, anchorRow);
			int last = Math.Max(row, anchorRow);
			for (int i = first; i <= last; i++)
				m_Rows.Add(i);
		}

		/// <summary>
		/// Duplicates are not added, and only the first row into an empty selection becomes the
		/// anchor.
		/// </summary>
		internal void AddRowToSelection(int row)
		{
			if (m_Rows.Count > 0)
			{
				if (m_Rows.IndexOf(row) == -1)
				{
					m_Rows.Add(row);
					return;
				}
			}
			else
			{
				anchorRow = row;
				m_Rows.Add(row);
			}
		}

		internal void RemoveRowFromSelection(int row)
		{
			int index = m_Rows.IndexOf(row);
			if (index != -1)
				m_Rows.RemoveAt(index);
		}

		internal void ClearRowSelection()
		{
			anchorRow = -1;
			m_Rows.Clear();
		}
	}
}
