/*
 * Keeps a rectangular selection between an anchor and the latest row and column, and rebuilds the
 * owner's selected rows and columns from it. The anchor is set by the first extend call after
 * reset; later calls rebuild the range only when the row or column changes. Columns are tracked as
 * data columns, so their positions are found again in the given view.
 */
using C1.Win.C1List.ListBase;

namespace C1.Win.C1List
{
	/// <summary>
	/// Implements C1List range selection mode.
	/// </summary>
	internal class RangeSelectionHandler
	{
		private int m_anchorRow = -1;
		private int m_lastRow = -1;
		private C1DataColumn m_anchorCol = null;
		private C1DataColumn m_lastCol = null;		
		private Frame m_owner;
				
		internal RangeSelectionHandler(Frame owner)
		{
			m_owner = owner;
		}
		
		internal void extendSelection(View view, int row, int col)
		{
            m_owner.m_selRange = true;
			if (m_anchorRow == -1) m_anchorRow = row;
			if (m_lastRow != row)
			{
				m_lastRow = row;
				_selectRows(row);
			}
			// Columns are compared by reference to their data column, not by position in the view.
			if (m_anchorCol == null) m_anchorCol = view.m_columns[col].m_dataCol;
			if (!object.ReferenceEquals(m_lastCol, view.m_columns[col].m_dataCol))
			{
				m_lastCol = view.m_columns[col].m_dataCol;
				_selectCols(view, col);
			}
		}
        
        internal void extendRowSelection(View view, int row)
        {
            m_owner.m_selRange = true;
            if (m_anchorRow == -1) m_anchorRow = row;
            if (m_lastRow != row)
            {
                m_lastRow = row;
                _selectRows(row);
            }
        }

        internal void extendColSelection(View view, int col)
        {
            m_owner.m_selRange = true;
            if (m_anchorCol == null) m_anchorCol = view.m_columns[col].m_dataCol;
            if (!object.ReferenceEquals(m_lastCol, view.m_columns[col].m_dataCol))
            {
                m_lastCol = view.m_columns[col].m_dataCol;
                _selectCols(view, col);
            }
        }
		
		internal bool isEmpty
		{
			get 
			{return m_anchorRow == -1 || m_anchorCol == null;}
		}
		
		internal void reset()
		{
			m_anchorRow = m_lastRow = -1;
			m_anchorCol = m_lastCol = null;
		    m_owner.m_selRange = false;
		}
		
		private void _selectRows(int row)
		{
			// Rows between anchor and row are added in ascending order either way; the previous
			// set is cleared first.
			int begin = System.Math.Min(m_anchorRow, row);
			int end = System.Math.Max(m_anchorRow, row);
			
			m_owner.m_selRows.Clear();
			for (int i = begin; i <= end; i++)
			{
				m_owner.m_selRows.Add(i);          
			}
            m_owner.Invalidate();
		}
		
		private void _selectCols(View view, int col)
		{
			int n = view.m_columns.Count, anchor = col;
			C1DataColumn dataCol;
			// If the anchor's data column is not in this view, anchor stays col and only that
			// column is selected.
			for (int i = 0; i < n; i++)
			{
				if (object.ReferenceEquals(m_anchorCol, view.m_columns[i].m_dataCol))
				{
					anchor = i;
					break;
				}
			}
			int begin = System.Math.Min(anchor, col);
			int end = System.Math.Max(anchor, col);
			
            m_owner.m_selCols.internalClear();
			for (int i = begin; i <= end; i++)
			{
				dataCol = view.m_columns[i].m_dataCol;
				m_owner.m_selCols.internalAdd(dataCol);
			}
            m_owner.Invalidate();
        }
	}
}
