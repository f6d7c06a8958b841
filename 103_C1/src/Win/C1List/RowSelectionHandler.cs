using System;
using System.Windows.Forms;

using C1.Win.C1List.ListBase;

namespace C1.Win.C1List
{
	/// <summary>
	/// Handles row selection with the mouse and the Shift and Control keys.
	/// </summary>
	internal class RowSelectionHandler
	{
		// We don't want to hold a reference to the owning Grid here. Instead we could just hold
		// a reference to SelectedRows collection.
		private SelectedRowCollection m_selRows;
        private View m_owner;

		private int m_startsel = -1;

		internal RowSelectionHandler(View v, SelectedRowCollection rows)
		{
			m_owner = v;			
			m_selRows = rows;
		}

		internal void HandleSelCol(int row)
		{
			Keys modKeys = Control.ModifierKeys;
			if ((modKeys & Keys.Shift) != 0) 
			{  // Select Range  
				// Shift extends from m_startsel. With no start yet, the clicked row becomes the
				// start.
				_selectRowRange(row);
			}
			else if ((modKeys & Keys.Control) != 0)
			{  // Don't clear existing selection
				// Ctrl toggles the row. A row that is already selected is deselected.
				if (m_selRows.IndexOf(row) == -1)
					selectRow(row);
				else
					deSelectRow(row);
			}
			else 
			{   // Clear Exist Selection and highlight current row
				deSelectRows();
				selectRow(row);
			}
		}
		
		private void _selectRowRange(int row)
		{
            if (m_startsel == -1)
            {
                m_startsel = row;
                m_selRows.Add(row);
            }
            else
            {
                // The range replaces the whole selection, including rows added earlier with Ctrl.
                m_selRows.Clear();
                int begin = System.Math.Min(row, m_startsel);
                int end = System.Math.Max(row, m_startsel);
                for (int r = begin; r <= end; r++)
                {
                    m_selRows.Add(r);
                }
            }
		}

		internal void selectRow(int row)
		{
			// if there is no sel rows then we mark this row as a starting row
			if (m_selRows.Count > 0 ) 
			{
				if (m_selRows.IndexOf(row) == -1) 
				{
					m_selRows.Add(row);
				}
			}
			else
			{
                m_startsel = row;		
				m_selRows.Add(row);
			}
		}

		internal void deSelectRow(int row)
		{

			int i = m_selRows.IndexOf(row);
			if ( i != -1 )
			{
				m_selRows.RemoveAt(i);
			}
		}

		internal void deSelectRows()
		{
            // Clearing the start means the next Shift click starts a new range.
            m_startsel = -1;
			m_selRows.Clear();
		}
	}
}
