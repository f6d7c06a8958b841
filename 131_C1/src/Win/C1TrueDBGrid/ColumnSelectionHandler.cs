/*
 * Applies header-click column selection to a shared SelectedColumnCollection, choosing by the
 * current modifier keys: Shift extends a range from an anchor column, Control adds one column, and
 * a plain click replaces the selection. m_startsel is that anchor; it is set by a select into an
 * empty collection or by the first Shift click, and cleared by _deSelectCols.
 */
using System;

namespace C1.Win.C1TrueDBGrid
{
	internal class ColumnSelectionHandler
	{	
		private C1DataColumn m_startsel;
		private SelectedColumnCollection m_selCols;
		private BaseGrid.View m_owner;

		internal ColumnSelectionHandler(BaseGrid.View v, SelectedColumnCollection sc)
		{
			m_owner = v;
			m_selCols = sc;
		}

		internal void handleSelection(int col)
		{
			System.Windows.Forms.Keys mod = System.Windows.Forms.Control.ModifierKeys;

			if ( (mod & System.Windows.Forms.Keys.Shift) != 0 ) {
				// range select
				_selectColRange(col);
			} else if ( (mod & System.Windows.Forms.Keys.Control) != 0 ) {
				if (m_owner.m_columns[col].m_dataCol.m_selected == false) {
					_selectCol(col);
				}
			} else {
				this._deSelectCols();
				this._selectCol(col);
			}
		}

		internal void _selectColRange(int col)
		{
			int i;

			// With no anchor yet, a Shift click acts as a single select that also sets the anchor.
			if (m_startsel == null) {
				C1DisplayColumn dc = m_owner.m_columns[col];
				m_startsel = dc.m_dataCol;
				dc.m_dataCol.m_selected = true;
				m_selCols.Add(dc.m_dataCol);
				m_owner.InvalidateColumn(col);
				return;
			}

			int row1;
			int row2;
			int rowStart = 0;

			// Find row
			for (i = 0; i < m_owner.m_columns.Count; i++) {
				// If the anchor column is no longer shown, rowStart stays 0.
				if (m_startsel == m_owner.m_columns[i].m_dataCol) {
					rowStart = i;
					break;
				}
			}

			m_selCols.Clear();

			// Example: anchor at 5 and a click on 2 replace the selection with columns 2 to 5.
			row1 = Math.Min(col, rowStart);
			row2 = Math.Max(col, rowStart);

			for (i = row1; i <= row2; i++) {
				m_selCols.Add(m_owner.m_columns[i].m_dataCol);
			}
			return;
		}

		internal void _selectCol(int col)
		{
			if (m_selCols.Count > 0) {
				C1DisplayColumn dc = m_owner.m_columns[col];
				if (m_selCols.IndexOf(dc.m_dataCol) == -1) {
					m_selCols.Add(dc.m_dataCol);
				}
			} else {
				C1DisplayColumn dc = m_owner.m_columns[col];
				m_startsel = dc.m_dataCol;
				m_selCols.Add(dc.m_dataCol);
			}
			return;
		}

		internal void _deSelectCols()
		{
			m_startsel = null;
			m_selCols.Clear();
		}
	}

}
