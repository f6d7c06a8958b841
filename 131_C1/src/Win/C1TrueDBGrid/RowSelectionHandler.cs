/*
 * Updates a view's selected-row collection for a click on a row, following the usual Shift and
 * Control conventions. m_startsel is the range anchor. It is set by the first row selected into an
 * empty collection or by the first range click, and it is cleared only by deSelectRows.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	internal class RowSelectionHandler {
		private SelectedRowCollection m_selRows;
		private BaseGrid.View m_owner;
		private int m_startsel = -1;

		internal RowSelectionHandler(BaseGrid.View v, SelectedRowCollection rows) {
			m_owner = v;
			m_selRows = rows;
		}

		/// <summary>
		/// Shift, or multi, takes precedence over Control. Control toggles the single row. A plain
		/// click clears everything and selects the row, which then becomes the anchor.
		/// </summary>
		internal void handleSelection(int row, bool multi = false) {
			Keys keyStroke = Control.ModifierKeys;

			if ( ((keyStroke & Keys.Shift)!=0) || multi) {
				_selectRowRange(row);
			}
			else if ((keyStroke & Keys.Control)!=0) {
				if (m_selRows.IndexOf(row)==-1)
					selectRow(row);
				else
					deSelectRow(row);
			}
			else {
				//handle case of no ctrl or shift key pressed
				deSelectRows();
				selectRow(row);
			}
		}

		/// <summary>
		/// Without an anchor, the row simply becomes one. Otherwise the whole span is rebuilt:
		/// anchor 3 and row 7 select rows 3 to 7, and a later row 1 replaces that with rows 1 to 3.
		/// </summary>
		private void _selectRowRange(int row) {
			if (m_startsel==-1) {
				m_startsel = row;
				m_selRows.Add(row);
			}
			else {
				m_selRows.ClearInternal(false);
				int start = System.Math.Min(row, m_startsel);
				int end   = System.Math.Max(row, m_startsel);
				for (int i=start; i<=end; i++)
					m_selRows.Add(i);
			}
		}

		internal void selectRow(int row) {
			if (m_selRows.Count>0) {
				if (m_selRows.IndexOf(row) == -1) {
					m_selRows.Add(row);
				}
			}
			else {
				m_startsel = row;
				m_selRows.Add(row);
			}
		}

		internal void deSelectRow(int row) {
			int selectedRow = m_selRows.IndexOf(row);
			if (selectedRow!=-1) {
				m_selRows.RemoveAt(selectedRow);
			}
		}
		
		internal void deSelectRows() {
			OnClearSelectedRows();
			m_selRows.ClearInternal(false);
		}

		internal void OnClearSelectedRows() {
			m_startsel = -1;
		}
	}
}
