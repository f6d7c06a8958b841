/*
 * Applies a click on a row to the shared SelectedRowCollection: Shift selects from the anchor row
 * to the clicked row, Control adds the row if it is absent, and a plain click makes it the only
 * selection. The anchor is the first row selected into an empty collection and is cleared with the
 * selection.
 */
using System;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using C1.Win.C1List;
using C1.Win.C1List.Functions;
using C1.Win.C1List.ListBase;
using C1.Win.C1List.Design;

namespace C1.Win.C1List
{
	internal class RowSelectionHandler
	{
		private C1.Win.C1List.ListBase.View	m_owner;
		private int							m_startsel = -1;
		private SelectedRowCollection		m_selRows = null;

		internal RowSelectionHandler(C1.Win.C1List.ListBase.View v, SelectedRowCollection rows)
		{
			m_owner = v;
			m_selRows = rows;
		}

		internal void handleSelection(int row)
		{
			Keys keys = Control.ModifierKeys;
			if( (keys & Keys.Shift) != 0)
				_selectRowRange(row);
			else if( (keys & Keys.Control) != 0)
			{
				if(m_selRows.IndexOf(row) == -1)
					selectRow(row);
			}
			else
			{
				deSelectRows();
				selectRow(row);
			}
		}

		/// <summary>
		/// With no anchor, a Shift-click just selects and anchors that row; with anchor 2, a
		/// Shift-click on 5 then gives rows 2 through 5.
		/// </summary>
		private void _selectRowRange(int row)
		{
			if(m_startsel == -1)
			{
				m_startsel = row;
				m_selRows.Add(row);
			}
			else
			{
				m_selRows.Clear();
				int min = Math.Min(row, m_startsel);
				int max = Math.Max(row, m_startsel);
				for(int i = min; i <= max; ++i)
					m_selRows.Add(i);
			}
		}

		internal void selectRow(int row)
		{
			if(m_selRows.Count > 0)
			{
				if(m_selRows.IndexOf(row) == -1)
					m_selRows.Add(row);
			}	    
			else 
			{
				m_startsel = row;
				m_selRows.Add(row);
			}
		}

		private void deSelectRow(int row)
		{
			int i = m_selRows.IndexOf(row);
			if(i != -1)
				m_selRows.RemoveAt(i);
		}

		internal void deSelectRows()
		{
			m_startsel = -1;
			m_selRows.Clear();
		}
	}
}
