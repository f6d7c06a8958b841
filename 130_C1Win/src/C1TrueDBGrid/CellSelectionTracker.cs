/*
 * Tracks a rectangular cell selection that runs from a fixed anchor cell to the latest cell
 * reached. Each time the current row or column changes, it rebuilds the row set and the column set
 * on frame. The first update after Reset fixes the anchor row and anchor column, and later calls
 * only move the far corner. Rows are kept by index and columns by the aoz object of an adq entry,
 * so the anchor column's position is searched by reference on every rebuild.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	internal class CellSelectionTracker
	{
		//--------------------------------------------------------------------
		internal CellSelectionTracker(C1.Win.C1TrueDBGrid.BaseGrid.Frame owner)
		{
			frame = owner;
		}
		//--------------------------------------------------------------------

		internal bool UpdateSelection(C1.Win.C1TrueDBGrid.BaseGrid.View aView, int xRow, int xColumn)
		{
			// Becomes true when either range was rebuilt, so the caller learns that Invalidate was
			// requested.
			var bUpdated = false;
			frame.ui = true;

			if(anchorRow == -1)
			{
				anchorRow = xRow;
			}

			// The rebuild runs only when the row really changed, so a repeated call on the same
			// cell leaves frame.ug as it was.
			if(lastRow != xRow)
			{
				lastRow = xRow;
				SelectRows	(xRow);
				bUpdated = true;
			}

			if(anchorColumn == null)
			{
				anchorColumn = aView.adq[xColumn].aoz;
			}

			// Columns are compared by reference, so moving within the same column skips
			// SelectColumns.
			if(!object.ReferenceEquals(lastColumn, aView.adq[xColumn].aoz))
			{
				lastColumn = aView.adq[xColumn].aoz;
				SelectColumns	(aView, xColumn);
				bUpdated = true;
			}

			frame.ui = true;
			return bUpdated;
		}
		//--------------------------------------------------------------------

		internal void UpdateRowSelection(C1.Win.C1TrueDBGrid.BaseGrid.View aView, int xRow)
		{
			frame.ui = true;

			if(anchorRow == -1)
				anchorRow = xRow;

			if(lastRow != xRow)
			{
				lastRow = xRow;
				SelectRows	(xRow);
			}
		}
		//--------------------------------------------------------------------

		internal void UpdateColumnSelection(C1.Win.C1TrueDBGrid.BaseGrid.View aView, int xColumn)
		{
			frame.ui = true;

			if(anchorColumn == null)
			{
				anchorColumn = aView.adq[xColumn].aoz;
			}

			if(!object.ReferenceEquals(lastColumn, aView.adq[xColumn].aoz))
			{
				lastColumn = aView.adq[xColumn].aoz;
				SelectColumns	(aView, xColumn);
			}
		}

		internal bool IsEmpty
		{
			get
			{
				// Stays true until both an anchor row and an anchor column are set, so calling
				// UpdateRowSelection alone still leaves the tracker empty.
				return (anchorRow == -1 || anchorColumn == null);
			}
		}

		internal void Reset()
		{
			anchorRow = lastRow = -1;
			anchorColumn = lastColumn = null;
			frame.ui = false;
		}

		#region **private members
		//--------------------------------------------------------------------
		private void SelectRows(int intRow)
		{
			// Covers anchor and target inclusively in either direction; for example, anchor 5 and
			// target 2 give rows 2 through 5.
			var minRow = Math.Min(anchorRow, intRow); 
			var maxRow = Math.Max(anchorRow, intRow); 

			frame.ug.Clear();

			for (var i = minRow; i <= maxRow; i++)
			{
				frame.ug.Add(i);
				frame.ui = true; 
			}
			frame.Invalidate();
		}

		//--------------------------------------------------------------------
		private void SelectColumns(C1.Win.C1TrueDBGrid.BaseGrid.View aView, int intColumn)
		{
			var len = aView.adq.Count;

			// Defaults to the target, so if the anchor column is no longer in adq only the target
			// column is added; with the anchor found at index 3 and a target of 1, columns 1
			// through 3 are added.
			var i = intColumn;
			for (var j = 0; j < len; j++)
			{
				if(object.ReferenceEquals(anchorColumn, aView.adq[j].aoz))
				{
					i = j;
					break;
				}
			}
			var minCol = Math.Min(i, intColumn);
			var maxCol = Math.Max(i, intColumn);

			frame.uf.TJ();

			for (var k = minCol; k <= maxCol; k++)
			{
				frame.uf.TK(aView.adq[k].aoz);
				frame.ui = true; 
			}

			frame.Invalidate();
		}

		#endregion

		#region **fields
		//--------------------------------------------------------------------
		private C1.Win.C1TrueDBGrid.BaseGrid.Frame frame = null;
		private int anchorRow = -1;
		private C1DataColumn anchorColumn = null;
		private int lastRow = -1;
		private C1DataColumn lastColumn = null;

		#endregion

	}
}
