using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Collections.Generic;
using C1.Win.BrateTra;

namespace C1.Win.Olap
{
	internal class GridPager
	{
		#region Fields (7)
		C1.Win.BrateTra.BrateTra _grid;
		PrintGridFlags _flags;
		int _page;
		int _startRow;
		double _scale;
		List<int> _rowList = new List<int>();
		List<int> _colList = new List<int>();

		#endregion Fields
		#region Constructor (1)
		public GridPager(C1.Win.BrateTra.BrateTra grid)
		{
			_grid = grid;
		} // GridPager
		#endregion Constructor
		#region Public Accessors (6)
		public PrintGridFlags GetOptions()
		{
			return _flags;
		} // GetOptions

		public void SetOptions(PrintGridFlags value)
		{
			_flags = value;
		} // SetOptions

		public int GetPageIndex()
		{
			return _page;
		} // GetPageIndex

		public int GetPageCount()
		{
			// This is never less than 1, so a grid with no layout yet still reports one page.
			// OnPrintPage therefore calls PrintPage once, which builds the layout.
			return Math.Max(1, _rowList.Count * _colList.Count);
		} // GetPageCount

		public int GetFirstPageOffset()
		{
			return _startRow;
		} // GetFirstPageOffset

		public void SetFirstPageOffset(int value)
		{
			_startRow = value;
		} // SetFirstPageOffset
		#endregion Public Accessors

		#region Public Methods (2)
		/// <summary>
		/// Resets internal counters.
		/// </summary>
		public void ResetLayout()
		{
			// reset counters
			_page = _startRow = 0;
			_rowList.Clear();
			_colList.Clear();
		} // ResetLayout

		/// <summary>
		/// Prints the current page and moves to the next one.
		/// </summary>
		/// <param name="e">Resolution and page settings.</param>
		public void PrintPage(PrintPageEventArgs e)
		{
			// build formatted page
			if (_page == 0)
				CalcPagination(e);
			Image img = GetPageImage(e);
			if (img != null)
			{
				Rectangle rc = GetImageBounds(e, img);
				e.Graphics.DrawImage(img, rc);
			}

			// get ready for next page
			_page++;
		} // PrintPage
		#endregion Public Methods

		#region Private Methods (7)
		/// <summary>
		/// Implements pagination calculations.
		/// </summary>
		/// <param name="e">Resolution and page settings.</param>
		private void CalcPagination(PrintPageEventArgs e)
		{
			CalcScale(e);
			CalcRowsColsPerPage(e);
		} // CalcPagination
		/// <summary>
		/// Calculates the scale of the page.
		/// </summary>
		/// <param name="e">Resolution and page settings.</param>
		private void CalcScale(PrintPageEventArgs e)
		{
			// treat top margin as offset
			Rectangle rc = e.MarginBounds;
			// Rows already used on the page shrink the space left for the first page. This assumes
			// _startRow is measured in the same units as MarginBounds.
			if (_startRow > 0)
				rc.Height = rc.Bottom - _startRow;
			// scale down to fit
			_scale = 1;
			int cols = _grid.Cols.Count;
			int rows = _grid.Rows.Count;
			if (cols == 0 || rows == 0)
				return;
			if ((_flags & PrintGridFlags.FitToPage) != 0)
			{
				// scale both ways
				double width = _grid.Cols[cols - 1].Right;
				double height = _grid.Rows[rows - 1].Bottom;
				// The larger of the two ratios wins, so the grid fits both ways. The grid is only
				// ever shrunk (scale > 1), never enlarged. Example: a grid 1200 wide on a page 600
				// wide gives a scale of 2.
				double scale = Math.Max(width / rc.Width, height / rc.Height);
				if (scale > 1)
					_scale = scale;
			}
			else if ((_flags & PrintGridFlags.FitToPageWidth) != 0)
			{
				// scale horizontally
				double width = _grid.Cols[cols - 1].Right;
				if (width > rc.Width)
					_scale = width / rc.Width;
			}
		} // CalcScale
		/// <summary>
		/// Calculates the number of rows and columns per printed page.
		/// </summary>
		/// <param name="e">Resolution and page settings.</param>
		private void CalcRowsColsPerPage(PrintPageEventArgs e)
		{
			// get fixed rows/cols
			Win.BrateTra.ColumnCollection cols = _grid.Cols;
			if (cols.Count == 0)
				return;
			int frcols = cols.Fixed + cols.Frozen;
			int frwid = (frcols == 0) ? 0 : cols[frcols - 1].Right;
			RowCollection rows = _grid.Rows;
			if (rows.Count == 0)
				return;
			int frrows = rows.Fixed + rows.Frozen;
			int frhit = (frrows == 0) ? 0 : rows[frrows - 1].Bottom;

			// get paging info
			bool scrroll = (_flags & PrintGridFlags.FitToPage) == 0;
			bool scrcol = (_flags & (PrintGridFlags.FitToPage | PrintGridFlags.FitToPageWidth)) == 0;
			// The page rectangle is expressed in unscaled grid units, so rows and columns can be
			// measured against it directly.
			var rc = ScaleRect(e);

			// calculate vertical pages
			_rowList.Clear();
			int hit = frhit;
			int i0 = frrows;
			for (int i = frrows; scrroll && i < rows.Count; i++)
			{
				int height = rc.Height;
				if (_rowList.Count == 0 && _startRow > 0)
					height = rc.Bottom - (int)(_startRow * _scale);
				// The i > i0 test puts at least one row on each page, even one taller than the
				// page, so the loop always moves forward. Fixed and frozen rows are counted again
				// on every page.
				if (i > i0 && hit + rows[i].HeightDisplay > height)
				{
					_rowList.Add(i - 1);
					i0 = i;
					hit = frhit;
				}
				hit += rows[i].HeightDisplay;
			}
			// The remaining rows become a final page only if at least one of them is visible, so
			// hidden trailing rows add no blank page.
			for (int i = i0; i < rows.Count; i++)
			{
				if (rows[i].HeightDisplay > 0)
				{
					_rowList.Add(rows.Count - 1);
					break;
				}
			}
			// The list is never left empty. This keeps the page count right and avoids a division
			// by zero in GetImageBounds.
			if (_rowList.Count == 0)
			{
				_rowList.Add(rows.Count - 1);
			}

			// calculate horizontal pages
			_colList.Clear();
			var wid = frwid;
			i0 = frcols;
			for (int i = frcols; scrcol && i < cols.Count; i++)
			{
				if (i > i0 && wid + cols[i].WidthDisplay > rc.Width)
				{
					_colList.Add(i - 1);
					i0 = i;
					wid = frwid;
				}
				wid += cols[i].WidthDisplay;
			}
			for (int i = i0; i < cols.Count; i++)
			{
				if (cols[i].WidthDisplay > 0)
				{
					_colList.Add(cols.Count - 1);
					break;
				}
			}
			if (_colList.Count == 0)
			{
				_colList.Add(cols.Count - 1);
			}
		} // CalcRowsColsPerPage

		/// <summary>
		/// Gets the bounds of a specified image.
		/// </summary>
		/// <param name="e">Resolution and page settings.</param>
		/// <param name="image">The image.</param>
		/// <returns>Returns the image bounds.</returns>
		private Rectangle GetImageBounds(PrintPageEventArgs e, Image image)
		{
			// get image bounds
			Rectangle rc = e.MarginBounds;
			rc.Width = (int)(image.Width / _scale);
			rc.Height = (int)(image.Height / _scale);
			// The ratio shrinks the image further if rounding or the ExtendLastCol widening leaves
			// it larger than the margins.
			float ratio = Math.Min(e.MarginBounds.Width / (float)rc.Width, e.MarginBounds.Height / (float)rc.Height);
			if (ratio < 1)
			{
				rc.Width = (int)(rc.Width * ratio);
				rc.Height = (int)(rc.Height * ratio);
			}

			// offset in the vert
			if ((_page % _rowList.Count) == 0 && _startRow > 0)
				rc.Y = _startRow;

			// done
			return rc;
		} // GetImageBounds
		private Rectangle ScaleRect(PrintPageEventArgs e)
		{
			// get scaled page rect
			Rectangle rc = e.MarginBounds;
			rc.Width = (int)(rc.Width * _scale);
			rc.Height = (int)(rc.Height * _scale);

			// done
			return rc;
		}
		/// <summary>
		/// Gets the image corresponding to a specific page.
		/// </summary>
		/// <param name="e">Resolution and page settings.</param>
		/// <returns>Returns the image corresponding to a specific page.</returns>
		private Image GetPageImage(PrintPageEventArgs e)
		{
			// get row/col for this page
			int page = _page;
			CellRange cr = _grid.GetCellRange(0, 0);
			// Each range begins after the fixed and frozen columns. CreateImage is assumed to
			// repeat them, since frwid is counted into every page.
			cr.c2 = _grid.Cols.Fixed + _grid.Cols.Frozen - 1;
			// Pages are numbered down the rows first, then across the columns. This matches the
			// _page % _rowList.Count test in GetImageBounds.
			for (int col = 0; col < _colList.Count; col++)
			{
				cr.c1 = cr.c2 + 1;
				cr.c2 = _colList[col];
				cr.r2 = _grid.Rows.Fixed + _grid.Rows.Frozen - 1;
				for (int row = 0; row < _rowList.Count; row++)
				{
					cr.r1 = cr.r2 + 1;
					cr.r2 = _rowList[row];

					// found it?
					if (page == 0)
					{
						// validate row/col indices
						cr.r1 = Math.Min(cr.r1, _grid.Rows.Count - 1);
						cr.c1 = Math.Min(cr.c1, _grid.Cols.Count - 1);

						// adjust range to fit page
						if ((_flags & PrintGridFlags.ExtendLastCol) != 0)
						{
							var rcPage = ScaleRect(e);
							int w0 = _grid.Cols[cr.c2].Width;
							int w1 = rcPage.Width;
							w1 -= _grid.Cols[cr.c2].Left - _grid.Cols[cr.c1].Left;
							// This subtracts the width of the fixed columns, which are drawn on
							// every page, from the width available.
							if (_grid.Cols.Fixed > 0)
								w1 -= _grid.Cols[_grid.Cols.Fixed].Left;
							try
							{
								_grid.BeginUpdate();
								_grid.Cols[cr.c2].Width = w1;
								return DrawGridImage(cr);
							}
							finally
							{
								// The original width is restored even if CreateImage throws, so
								// printing does not change the grid on screen.
								_grid.Cols[cr.c2].Width = w0;
								_grid.EndUpdate();
							}
						}
						else
							return DrawGridImage(cr);
					}
					else
						page--;
				}
			}
			return null;
		} // GetPageImage

		/// <summary>
		/// Gets an image of a specific range of cells in the grid.
		/// </summary>
		/// <param name="range">The range of cells in the grid.</param>
		/// <returns>Returns an image of a specific range of cells in the grid.</returns>
		private Image DrawGridImage(CellRange range)
		{
			HighLightEnum hl = _grid.HighLight;
			// The selection highlight is removed from the printout unless it is asked for, and
			// then put back.
			if ((_flags & PrintGridFlags.ShowHighlight) == 0)
				_grid.HighLight = HighLightEnum.Never;
			Image img = _grid.CreateImage(range, EmfType.EmfPlusDual);
			_grid.HighLight = hl;
			return img;
		} // DrawGridImage
		#endregion Private Methods (7)


	} // GridPager
}
