namespace C1.Win.C1TrueDBGrid
{
	using System;
	using System.Collections; // for ArrayList
	using System.Windows.Forms;

	/// <summary>
	/// Tracks anchor and last row and column of a range drag; -1 and null mean no anchor yet.
	/// </summary>
	internal class RangeSelectionHandler {
		private BaseGrid.Frame m_owner;
		private int m_anchorRow = -1;
		private int m_lastRow = -1;
		private C1DataColumn m_anchorCol = null;
		private C1DataColumn m_lastCol = null;

		internal RangeSelectionHandler(BaseGrid.Frame owner) {
			m_owner = owner;
		}

		/// <summary>
		/// extend selection, that is do all the necessary work
		/// to extend current selection
		/// </summary>
		/// <param name="row">row of current mouse location</param>
		/// <param name="col">column of current mouse location</param>
		/// <returns>bool indicating whether current selection was extended</returns>
		internal bool extendSelection(BaseGrid.View view, int row, int col) {
			// The first call fixes the anchor; later calls reselect the span only when row or
			// column changed. Returns true when either was reselected.
			bool retStatus = false;

			m_owner.m_selRange = true;

			// handle rows
			if (m_anchorRow==-1) m_anchorRow = row;	// if no anchor then it IS anchor row
			if (m_lastRow != row) {
				m_lastRow = row;
				_selectRows(row);
				retStatus = true;
			}
			// handle columns
			if (m_anchorCol==null) m_anchorCol = view.m_columns[col].m_dataCol;
			if (m_lastCol!=view.m_columns[col].m_dataCol) {
				m_lastCol=view.m_columns[col].m_dataCol;
				_selectCols(view, col);
				retStatus = true;
			}

			m_owner.m_selRange = true;

			return retStatus;
		}

		internal void extendRowSelection(BaseGrid.View view, int row) 
		{
			m_owner.m_selRange = true;

			// handle rows
			if (m_anchorRow==-1) m_anchorRow = row;	// if no anchor then it IS anchor row
			if (m_lastRow != row) 
			{
				m_lastRow = row;
				_selectRows(row);
			}
		}

		internal void extendColSelection(BaseGrid.View view, int col) 
		{
			m_owner.m_selRange = true;

			if (m_anchorCol==null) m_anchorCol = view.m_columns[col].m_dataCol;
			if (m_lastCol!=view.m_columns[col].m_dataCol) 
			{
				m_lastCol=view.m_columns[col].m_dataCol;
				_selectCols(view, col);
			}
		}

		internal bool isEmpty {
			get {
				return ( (m_anchorRow==-1) || (m_anchorCol==null) );
			}
		}
		
		/// <summary>
		/// Replaces the row selection with every row from anchor to row inclusive, e.g. anchor 7
		/// and row 4 select 4, 5, 6 and 7.
		/// </summary>
		private void _selectRows(int row) {
			int start = System.Math.Min(m_anchorRow, row);
			int end   = System.Math.Max(m_anchorRow, row);
			m_owner.m_selRows.ClearInternal(false);
			for (int i=start; i<=end; i++) {
				m_owner.m_selRows.Add(i);
				m_owner.m_selRange = true;
			}

			m_owner.Invalidate();
		}

		/// <summary>
		/// The anchor is kept as a data column, so its current index is looked up; if it is no
		/// longer in the view, col itself is used. Grouped columns are never added.
		/// </summary>
		private void _selectCols(BaseGrid.View view, int col) {
			int numc = view.m_columns.Count;
			int acol = col;
			// find anchor column
			for (int k=0; k<numc; k++) {
				if (m_anchorCol==view.m_columns[k].m_dataCol) {
					acol = k;
					break;
				}
			}
			int start = System.Math.Min(acol, col);
			int end   = System.Math.Max(acol, col);
			m_owner.m_selCols.internalClear();
			// add all columns within start-end
			for (int k=start; k<=end; k++) {
				if (view.m_columns[k].Grouped) continue;
				m_owner.m_selCols.internalAdd(view.m_columns[k].m_dataCol);
				m_owner.m_selRange = true;
			}

			m_owner.Invalidate();
		}

		/// <summary>
		/// Must run before a new drag, otherwise the next extend keeps the old anchor.
		/// </summary>
		internal void reset() {
			m_anchorRow = m_lastRow = -1;
			m_anchorCol = m_lastCol = null;
			
			m_owner.m_selRange = false;
		}
	}

}
