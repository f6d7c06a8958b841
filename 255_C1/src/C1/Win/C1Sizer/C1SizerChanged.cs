using System;
using C1.Win.C1Sizer;
using System.Windows.Forms;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Holds the parameters associated with the SplitterMoving event.
	/// </summary>
	public class  C1SizerEventArgs : EventArgs
	{
		private int _x;
		private int _y;
		private Band _band;

		/// <summary>
		/// Creates a new instance of the C1SizerEventArgs class.
		/// </summary>
		/// <param name="x">Vertical coordinate of the C1SizerBar.</param>
		/// <param name="y">Horizontal coordinate of the C1SizerBar.</param>
		/// <param name="band">The band being resized.</param>
		internal C1SizerEventArgs(int x, int y, Band band)
		{
			_x = x;
			_y = y;
			_band = band;
		}

		/// <summary>
		/// Gets the X coordinate of the C1SizerBar.
		/// </summary>
		public int X
		{
			get
			{
				return _x;
			}
		}

		/// <summary>
		/// Gets the Y coordinate of the C1SizerBar.
		/// </summary>
		public int Y
		{
			get
			{
				return _y;
			}
		}

		/// <summary>
		/// Gets the [[Band]] object being resized.
		/// </summary>
		public Band Band
		{
			get
			{
				return _band;
			}
		}
	}


	// Interior info about control and its enclosing rows and columns.
	class ControlCellRange
	{
		// Control.
		internal Control control;

		// Enclosing rows.
		internal Row firstRow;
		internal Row lastRow;

		// Enclosing columns.
		internal Column firstColumn;
		internal Column lastColumn;

		/// <summary>
		/// Needs at least one row and one column, or the index -1 throws. An edge past the last row
		/// or column leaves that last one as the default.
		/// </summary>
		internal ControlCellRange(Grid grid, Control c)
		{
			// Control.
			control = c;

			// Assume enclosing rows.
			firstRow = grid.Rows[grid.Rows.Count - 1];
			lastRow = grid.Rows[grid.Rows.Count - 1];

			// Walking from the last row down, the final assignment wins, so firstRow ends as the
			// lowest row whose bottom reaches c.Top, and lastRow the lowest whose bottom reaches
			// c.Bottom.
			for (int i = grid.Rows.Count - 1; i >= 0; i--)
			{
				Row r = grid.Rows[i];
				int r_bottom = r.Position + r.Size;

				if (r_bottom >= c.Top) firstRow = r;
				if (r_bottom >= c.Bottom) lastRow = r;
			}

			// Assume enclosing columns.
			firstColumn = grid.Columns[grid.Columns.Count - 1];
			lastColumn = grid.Columns[grid.Columns.Count - 1];

			for (int i = grid.Columns.Count - 1; i >= 0; i--)
			{
				Column col = grid.Columns[i];
				int col_right = col.Position + col.Size;

				if (col_right >= c.Left) firstColumn = col;
				if (col_right >= c.Right) lastColumn = col;
			}

			// Fine-tune enclosing rows.
			if (firstRow.Index < lastRow.Index && c.Top > firstRow.Position + firstRow.Size / 2)
				firstRow = grid.Rows[firstRow.Index + 1];

			// The span only shrinks while it covers two or more tracks, so first never passes
			// last. For a last row at Position 40, Size 20, a Bottom of 45 is before the middle
			// 50, so that row is dropped.
			if (firstRow.Index < lastRow.Index && c.Bottom < lastRow.Position + lastRow.Size / 2)
				lastRow = grid.Rows[lastRow.Index - 1];

			// Fine-tune enclosing columns.
			if (firstColumn.Index < lastColumn.Index && c.Left > firstColumn.Position + firstColumn.Size / 2)
				firstColumn = grid.Columns[firstColumn.Index + 1];

			if (firstColumn.Index < lastColumn.Index && c.Right < lastColumn.Position + lastColumn.Size / 2)
				lastColumn = grid.Columns[lastColumn.Index - 1];
		}
	}
}
