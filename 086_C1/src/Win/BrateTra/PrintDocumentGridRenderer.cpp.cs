using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace C1.Win.BrateTra
{
/// <summary>
	/// The <see cref="PrintDocumentGridRenderer"/> class can be used by the 
	/// client to print the BrateTra control in its current state.
	/// This class relies on the data printing and rendering services provided
	/// by the PrintDocument class.
	/// </summary>
	public class PrintDocumentGridRenderer
    {
		private BrateTraBase _flex;
		private PrintGridFlags _options;
		private int _currentPage;
		private int _firstPageY;
		/// <summary>
		/// A value of -1 marks the scale as not computed. PrintPage runs Setup whenever it is not
		/// positive.
		/// </summary>
		private double _scale = -1;
		/// <summary>
		/// Each entry is the last row index of a page band. _cols holds the same for column strips.
		/// </summary>
		List<int> _rows = new List<int>();	// array with page delimiters
		List<int> _cols = new List<int>();	// array with page delimiters

		/// <summary>
		/// Creates an instance of the <see cref="PrintDocumentGridRenderer"/> class.
		/// </summary>
		/// <param name="flex">A <see cref="BrateTraBase"/>. <see cref="BrateTraBase"/> is used as a source for data rendering.</param>
		public PrintDocumentGridRenderer(BrateTraBase flex)
		{
			_flex = flex;
		} 

		/// <summary>
		/// Gets or sets a value that determines whether to fit the entire grid on 
		/// a printed page or not.
		/// Use the <see cref="Options"/> property to provide heading text, margins 
		/// and specify whether to print any or all cell borders, row borders, and column borders.
        /// By default PrintGridFlags Enumeration equals ActualSize.
		/// </summary>
		[DefaultValueAttribute(PrintGridFlags.ActualSize)]
		public PrintGridFlags Options
		{
			get { return _options; }
			set { _options = value; }
		}

		/// <summary>
		/// Gets the current page number.
		/// </summary>
		public int CurrentPage
		{
			get { return _currentPage; }
		}

		/// <summary>
		/// Gets the number of pages needed to print the current grid.
		/// </summary>
		public int PageCount
		{
			// Pages are row bands times column strips, never fewer than 1. For example, 3 bands
			// and 2 strips give 6 pages.
			get { return Math.Max(1, _rows.Count * _cols.Count); }
		}

		/// <summary>
		/// Gets or sets the Y coordinate where the first printed page will start
		/// (in graphics units).
		/// Use this property to reserve some space at the top of the first
		/// page to print report headings or other information.
		/// </summary>
		public int FirstPageY
		{
			get { return _firstPageY; }
			set { _firstPageY = value; }
		}

		/// <summary>
		/// Prints the next page of the BrateTra control.
		/// </summary>
		/// <param name="e"><see cref="PrintPageEventArgs"/>. Gets the graphics used to paint the page.</param>
		public void PrintPage(PrintPageEventArgs e)
		{
			PrintPage(e, _currentPage);
		}

		/// <summary>
		/// Prints a page of the BrateTra control.
		/// </summary>
		/// <param name="e"><see cref="PrintPageEventArgs"/>. Gets the graphics used to paint the page.</param>
		/// <param name="pageIndex">pageIndex number.</param>
		public void PrintPage(PrintPageEventArgs e, int pageIndex)
		{
			// make sure we have the right scale factor
			if (_scale <= 0)
				Setup(e);

			// get grid chunk as an image
			var img = CreatePageImage(e, pageIndex);

			// print the image
			if (img != null)
			{
				var rc = CalcImageSize(e, img, pageIndex);
				e.Graphics.DrawImage(img, rc);
			}

			// go with the next page
			_currentPage = pageIndex + 1;
		}

		/// <summary>
		/// Updates internal properties required for properly printing the pages.
		/// This method is called internally during printing and rendering.
		/// </summary>
		/// <param name="e">The <see cref="PrintPageEventArgs"/> associated with the PrintPage event.</param>
		public void Setup(PrintPageEventArgs e)
		{
			Prepare(e.MarginBounds);
		}

		//*-----------------------------------------------------------------
		//* implementation
		
		//
		internal void Prepare(Rectangle rcPage)
		{
			// The scale must be computed first, because the split measures the grid against the
			// scaled page.
			XCalcScale(rcPage);
			XSplitToPages(rcPage);
		}

		//
		private void XCalcScale(Rectangle rct)
		{
			Rectangle rc = rct;
			if (_firstPageY > 0)
				rc.Height = rc.Bottom - _firstPageY;
			_scale = 1;
			var cols = _flex.Cols;
			var rows = _flex.Rows;
			var cCols = cols.Count;
			var cRows = rows.Count;
			if (cCols == 0 || cRows == 0)
				return;
			if ((_options & PrintGridFlags.FitToPage) != 0)
			{
				double wid = cols[cCols - 1].Right;
				double hei = rows[cRows - 1].Bottom;
				// Uses the larger of the width and height ratios. For example, a 1200x900 grid on
				// a 600x600 page gives max(2, 1.5) = 2. Scales up to 1 are ignored, so small grids
				// are never enlarged.
				double scl = Math.Max(wid / rc.Width, hei / rc.Height);
				if (scl > 1)
				{
					_scale = scl;
					return;
				}
			}
			else if ((_options & PrintGridFlags.FitToPageWidth) != 0)
			{
				double wid = cols[cCols - 1].Right;
				if (wid > rc.Width)
				{
					_scale = wid / rc.Width;
					return;
				}
			}
		}

		//
		private void XSplitToPages(Rectangle rct)
		{
			// calculate margins
			var cols = _flex.Cols;
			var cCols = cols.Count;
			if (cCols == 0)
				return;
			// Fixed and frozen columns repeat on every page, so their width counts against each
			// strip.
			int cFix = cols.Fixed + cols.Frozen;
			int wFix = (cFix == 0 ? 0 : cols[cFix - 1].Right);

			// calculate margins
			var rows = _flex.Rows;
			var cRows = rows.Count;
			if (cRows == 0)
				return;
			int rFix = rows.Fixed + rows.Frozen;
			int hFix = (rFix == 0 ? 0 : rows[rFix - 1].Bottom);

			// check whether to print all, or just as much as fits on one page
			bool fPrint = (_options & PrintGridFlags.FitToPage) == 0; // rows
			// FitToPage turns off both row and column splitting. FitToPageWidth turns off only
			// column splitting.
			bool fPrintWid = (_options & PrintGridFlags.FitToPage) == 0 && (_options & PrintGridFlags.FitToPageWidth) == 0;

			// get printable area
			var rc = XCalcScaledPageRect(rct);

			// split in pages
			_rows.Clear();
			int hCur = hFix;
			int lastRow = rFix;
			for (int r = rFix; fPrint && r < cRows; r++)
			{
				int hMax = rc.Height;
				if (_rows.Count == 0 && _firstPageY > 0)
					hMax = rc.Bottom - (int)(_firstPageY * _scale);
				int hRow = rows[r].HeightDisplay;
				// Hidden rows never force a break. r > lastRow keeps at least one row per page
				// even when that row is taller than the page.
				if (hRow > 0 && r > lastRow && hCur + hRow > hMax)
				{
					// can we split at an earlier row?
					for (int i = r; i > lastRow + 1; i-- )
					{
						var e = new RowColEventArgs(i, -1);
						_flex.OnBeforePageBreak(e);
						if (!e.Cancel) 
						{
							r = i;
							break;
						}
					}
					_rows.Add(r-1);
					lastRow = r;
					hCur = hFix;
				}
				hCur += hRow;
			}
			// The final band is added only if a visible row remains after the last break.
			for (int r = lastRow; r < cRows; r++)
			{
				if (rows[r].HeightDisplay > 0)
				{
					_rows.Add(cRows - 1);
					break;
				}
			}
			// Guarantees one band even when no row is visible.
			if (_rows.Count == 0)
				_rows.Add(cRows - 1);

			// split in pages
			_cols.Clear();
			int wCur = wFix;
			lastRow = cFix;
			for (int c = cFix; fPrintWid && c < cCols; c++)
			{
				int wMax = rc.Width;
				int wCol = cols[c].WidthDisplay;
				if (wCol > 0 && c > lastRow && wCur + wCol > wMax)
				{
					_cols.Add(c - 1);
					lastRow = c;
					wCur = wFix;
				}
				wCur += wCol;
			}
			for (int c = lastRow; c < cCols; c++)
			{
				if (cols[c].WidthDisplay > 0)
				{
					_cols.Add(cCols - 1);
					break;
				}
			}
			if (_cols.Count == 0)
				_cols.Add(cCols - 1);
		}

		//
		// Determine size of image based on page size and scale.
		private Rectangle CalcImageSize(PrintPageEventArgs e, Image img, int pageIndex)
		{
			// get page
			var rc = e.MarginBounds;

			// adjust size
			rc.Width = (int)((float)img.Width / _scale);
			rc.Height = (int)((float)img.Height / _scale);
			// Shrinks the image, keeping its aspect ratio, if it still exceeds the margins after
			// unscaling.
			float f = Math.Min((float)e.MarginBounds.Width / rc.Width, (float)e.MarginBounds.Height / rc.Height);
			if (f < 1)
			{
				rc.Width = (int)(rc.Width * f);
				rc.Height = (int)(rc.Height * f);
			}

			// adjust first page so it starts at the right Y coordinate
			if (pageIndex % _rows.Count == 0 && _firstPageY > 0)
				rc.Y = _firstPageY;

			// done
			return rc;
		}
		
		// Apply scale to page size.
		private Rectangle XCalcScaledPageRect(Rectangle rc) 
		{
			rc.Width = (int)((float)rc.Width * _scale);
			rc.Height = (int)((float)rc.Height * _scale);
			return rc;
		}
		
		//
		// Creating an image of the grid from the rendering canvas.
		private Image CreatePageImage(PrintPageEventArgs e, int pageIndex)
		{
			// get grid chunk to print
			int pg = pageIndex;
			var cr = _flex.GetCellRange(0, 0);
			// Starting c2 just before the first scrollable column makes c1 begin after the fixed
			// and frozen columns.
			cr.c2 = _flex.Cols.Fixed + _flex.Cols.Frozen - 1;
			for (int j = 0; j < _cols.Count; j++)
			{
				cr.c1 = cr.c2 + 1;
				cr.c2 = _cols[j];
				cr.r2 = _flex.Rows.Fixed + _flex.Rows.Frozen - 1;
				for (int i = 0; i < _rows.Count; i++)
				{
					cr.r1 = cr.r2 + 1;
					cr.r2 = _rows[i];

					if (pg == 0)
					{
						// Clamps the range inside the grid when the fixed and frozen rows or
						// columns are all there are.
						cr.r1 = Math.Min(cr.r1, _flex.Rows.Count - 1);
						cr.c1 = Math.Min(cr.c1, _flex.Cols.Count - 1);

                        if ((_options & PrintGridFlags.ExtendLastCol) != 0)
                        {
                            // Widens the last column to fill what is left of the scaled page. The
                            // finally block restores the width even if image creation throws.
                            Rectangle rcPage = XCalcScaledPageRect(e.MarginBounds);

                            int widthLastCol = _flex.Cols[cr.c2].Width;
                            int widthOfImageCandidate = rcPage.Width;
                            widthOfImageCandidate -= _flex.Cols[cr.c2].Left - _flex.Cols[cr.c1].Left;
                            if (_flex.Cols.Fixed > 0)
                                widthOfImageCandidate -= _flex.Cols[_flex.Cols.Fixed].Left;

                            Image img = null;
                            try
                            {
                                _flex.BeginUpdate();
                                _flex.Cols[cr.c2].Width = widthOfImageCandidate;
                                img = CreatePageImage(cr);
                            }
                            finally
                            {
                                _flex.Cols[cr.c2].Width = widthLastCol;
                                _flex.EndUpdate();
                            }

                            return img;
                        }
                        else
						    // found our page, return image
						    return CreatePageImage(cr);
					}
					pg--;
				}
			}
			// Returns null for an index past the last page. PrintPage then draws nothing but still
			// advances.
			return null;
		}

		//
		private Image CreatePageImage(CellRange cr)
		{
			// do not highlight when printing
			var hl = _flex.HighLight;
			if ((_options & PrintGridFlags.ShowHighlight) == 0)
				_flex.HighLight = HighLightEnum.Never;

			// get chunk of grid as an image
			var img = _flex.CreateImage(cr, EmfType.EmfPlusDual);

			// restore highlight
			_flex.HighLight = hl;

			return img;
		}
	}//PrintDocumentGridRenderer
}
