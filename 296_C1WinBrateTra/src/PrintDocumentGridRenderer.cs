using System;
using C1.Util;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Renders a <see cref="BrateTraBase"/> object in a <see cref="PrintDocument"/>.
    /// </summary>
    public class PrintDocumentGridRenderer
    {
        BrateTraBase _flex;
        PrintGridFlags _options;
        /// <summary>
        /// A zoom of zero or less means not set up yet. A zoom of 2 fits two grid units into one
        /// page unit.
        /// </summary>
        double _zoom = -1;
        /// <summary>
        /// _currentPage holds the index after the last rendered page.
        /// </summary>
        int _currentPage, _firstY;
        List<int> _rowBreaks = new List<int>();
        List<int> _colBreaks = new List<int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintDocumentGridRenderer"/> class.
        /// </summary>
        /// <param name="flex">Grid to be printed.</param>
        public PrintDocumentGridRenderer(BrateTraBase flex)
        {
            _flex = flex;
        }

        /// <summary>
        /// Gets or sets flags that customize the rendering of the 
        /// <see cref="BrateTraBase"/> object.
        /// </summary>
        /// <remarks>
        /// This property determines printing options such as fitting the grid on the page,
        /// showing row and column headers, enabling row and column augmentation, and
        /// enabling column merging.
        /// </remarks>
        [DefaultValue(PrintGridFlags.ActualSize)]
        public PrintGridFlags Options
        {
            get { return _options; }
            set { _options = value; }
        }

        // current printing page
        /// <summary>
        /// Gets the zero-based index of the page currently being printed.
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
        }

        /// <summary>
        /// Gets the number of pages needed to print the grid.
        /// </summary>
        public int PageCount
        {
            // Every row band pairs with every column band, and there is at least one page. Three
            // row bands and two column bands give 6 pages.
            get { return Math.Max(1, _rowBreaks.Count * _colBreaks.Count); }
        }

        /// <summary>
        /// Gets or sets the order in which pages are rendered (across or down first).
        /// </summary>
        [DefaultValue(PageOrder.DownThenOver)]
        public PageOrder PageOrder { get; set; }

        /// <summary>
        /// Gets or sets the y-coordinate of the top of the printed grid on all pages.
        /// </summary>
        /// <remarks>
        /// Use this property to specify space for headers, logos, or 
        /// any other information that should appear at the top of the
        /// printed pages.
        /// The default value for this property is zero (no reserved space).
        /// </remarks>
        public int FirstPageY
        {
            get { return _firstY; }
            set { _firstY = value; }
        }

        /// <summary>
        /// Sends the page currently being rendered to a PrintDocument to be printed.
        /// </summary>
        /// <param name="e">A PrintPageEventArgs that contains the event data.</param>
        /// <param name="isPreview">True when printing a preview.</param>
        public void PrintPage(PrintPageEventArgs e, bool isPreview = false)
        {
            PrintPage(e, _currentPage, isPreview);
        }

        /// <summary>
        /// Sends a page with the given index to a PrintDocument to be printed.
        /// </summary>
        /// <param name="e">A PrintPageEventArgs that contains the event data.</param>
        /// <param name="pageIndex">Zero-based index of the page to be rendered.</param>
        /// <param name="isPreview">True when printing a preview.</param>
        public void PrintPage(PrintPageEventArgs e, int pageIndex, bool isPreview = false)
        {
            // initialize renderer
            if (_zoom <= 0)
            {
                // Sets up lazily when the caller skipped Setup.
                this.Setup(e);
            }

            // create page image
            var img = (isPreview && !e.PageSettings.Color) ?
                GetPageImage(e, pageIndex, DrawColorMode.Grayscale) :
                GetPageImage(e, pageIndex, DrawColorMode.Color);

            // draw image onto page
            if (img != null)
            {
                var rc = GetRenderRectangle(e, img, pageIndex);
                e.Graphics.DrawImage(img, rc);
                img.Dispose();
            }

            // move to next page
            _currentPage = pageIndex + 1;
        }

        /// <summary>
        /// Initializes the renderer for printing.
        /// </summary>
        /// <param name="e">Print page event info from PrintDocument.</param>
        public void Setup(PrintPageEventArgs e)
        {
            Setup(e.MarginBounds);
        }

        /// <summary>
        /// Initializes the renderer for printing.
        /// </summary>
        /// <param name="marginBounds">Print margins.</param>
        internal void Setup(Rectangle marginBounds)
        {
            // Zoom must come first, because page breaks are measured against the zoomed page size.
            GetZoom(marginBounds);
            GetPageBreaks(marginBounds);
        }

        void GetZoom(Rectangle rcMarginBounds)
        {
            // initialize page rectangle
            var rc = rcMarginBounds;
            if (_firstY > 0)
            {
                // Reserves the space above _firstY while keeping Y. With Bottom 1000 and _firstY
                // 200, the height becomes 800.
                rc.Height = rc.Bottom - _firstY;
            }

            // start without zoom
            _zoom = 1;

            // zoom out to fit page
            int colCnt = _flex.Cols.Count;
            int rowCnt = _flex.Rows.Count;
            if (colCnt <= 0 || rowCnt <= 0)
                return;
            if ((_options & PrintGridFlags.FitToPage) != 0)
            {
                double w = _flex.Cols[colCnt - 1].Right;
                double h = _flex.Rows[rowCnt - 1].Bottom;
                // The larger ratio wins, and zoom only ever shrinks the grid. A 1500x900 grid on a
                // 750x1000 page gives a zoom of 2.
                var zoom = Math.Max(w / rc.Width, h / rc.Height);
                if (zoom > 1)
                {
                    _zoom = zoom;
                }
                // FitToPage takes precedence, so FitToPageWidth is ignored when both are set.
                return;
            }
            if ((_options & PrintGridFlags.FitToPageWidth) != 0)
            {
                var w = (int)_flex.Cols[colCnt - 1].Right;
                // Only the width is fitted; rows still paginate. A grid 1200 wide on an 800 page
                // gives 1.5.
                if (w > rc.Width) _zoom = w / (double)rc.Width;
            }
        }

        /// <summary>
        /// Each break is the index of the last row or column in a band. Fixed and frozen rows and
        /// columns repeat on every page, so their size starts every band.
        /// </summary>
        void GetPageBreaks(Rectangle marginBounds)
        {
            // local shortcuts
            var cols = _flex.Cols;
            if (cols.Count <= 0) return;
            var colfix = cols.Fixed + cols.Frozen;
            var colEdge = colfix == 0 ? 0 : cols[colfix - 1].Right;

            var rows = _flex.Rows;
            if (rows.Count <= 0) return;
            var rowfix = rows.Fixed + rows.Frozen;
            var rowEdge = rowfix == 0 ? 0 : rows[rowfix - 1].Bottom;
            // True when FitToPage is clear; rows are split only then.
            var fitToPage = ((_options & PrintGridFlags.FitToPage) == 0);
            // True only when neither fit flag is set; columns are split only then.
            var fitToWidth = ((_options & PrintGridFlags.FitToPage) == 0 && (_options & PrintGridFlags.FitToPageWidth) == 0);

            // page size
            var rcPage = GetZoomedPageSize(marginBounds);

            // initialize rowBreaks collection
            _rowBreaks.Clear();
            var pageHeight = rowEdge;
            var firstScrollableRow = rowfix;
            for (int r = rowfix; fitToPage && r < rows.Count; r++)
            {
                // available page height
                var heightAvail = rcPage.Height;
                // The first row band loses the reserved _firstY, scaled into grid units.
                if (_rowBreaks.Count == 0 && _firstY > 0)
                {
                    heightAvail = rcPage.Bottom - (int)(_firstY * _zoom);
                }

                // end page if not enough space
                var height = rows[r].HeightDisplay;
                // Breaks only before a visible row that does not fit and is not the first on its
                // page. An oversized row therefore gets a page of its own.
                if (height > 0 && r > firstScrollableRow && pageHeight + height > heightAvail)
                {
                    // look for alternate row break
                    for (int i = r; i > firstScrollableRow + 1; i--)
                    {
                        var rceBeforePB = new RowColEventArgs(i, -1);
                        _flex.OnBeforePageBreak(rceBeforePB);
                        if (!rceBeforePB.Cancel)
                        {
                            r = i;
                            break;
                        }
                    }

                    // break
                    _rowBreaks.Add(r - 1);
                    firstScrollableRow = r;
                    pageHeight = rowEdge;
                }
                pageHeight += height;
            }
            // Closes the last band at the last row, but only when visible rows remain. If the grid
            // cancels a break there and accepts an earlier one, that band ends earlier and the
            // loop runs once more for the rest.
            for (int r = rows.Count - 1; r < rows.Count; r++)
            {
                // see if the page has any rows
                var hasRows = false;
                for (int i = firstScrollableRow; i < rows.Count; i++)
                {
                    if (rows[i].HeightDisplay > 0)
                    {
                        hasRows = true;
                        break;
                    }
                }
                if (hasRows)
                {
                    // look for alternate row break
                    for (int i = r; i > firstScrollableRow + 1; i--)
                    {
                        var rceBeforePB = new RowColEventArgs(i, -1);
                        _flex.OnBeforePageBreak(rceBeforePB);
                        if (!rceBeforePB.Cancel)
                        {
                            r = i;
                            break;
                        }
                    }

                    // break!
                    if (r < rows.Count - 1)
                    {
                        _rowBreaks.Add(r - 1);
                        firstScrollableRow = r;
                        r = rows.Count - 2;
                    }
                    else
                    {
                        _rowBreaks.Add(rows.Count - 1);
                    }
                }
            }
            // Keeps at least one band even when nothing is visible, so GetPageImage always has a
            // range.
            if (_rowBreaks.Count == 0)
            {
                _rowBreaks.Add(rows.Count - 1);
            }

            // initialize colBreaks collection
            _colBreaks.Clear();
            var pageWidth = colEdge;
            // Holds the first scrollable column from here on. Columns break like rows, but without
            // page-break events or _firstY.
            firstScrollableRow = colfix;
            for (int c = colfix; fitToWidth && c < cols.Count; c++)
            {
                // end page if not enough space
                var width = cols[c].WidthDisplay;
                if (width > 0 && c > firstScrollableRow && pageWidth + width > rcPage.Width)
                {
                    _colBreaks.Add(c - 1);
                    firstScrollableRow = c;
                    pageWidth = colEdge;
                }
                pageWidth += width;
            }
            for (int r = firstScrollableRow; r < cols.Count; r++)
            {
                if (cols[r].WidthDisplay > 0)
                {
                    _colBreaks.Add(cols.Count - 1);
                    break;
                }
            }
            if (_colBreaks.Count == 0)
            {
                _colBreaks.Add(cols.Count - 1);
            }
        }

        /// <summary>
        /// Scales the image back down by zoom, then shrinks it to fit the margins, adjusted by the
        /// screen scaling factor. For example, at zoom 2 an image of 1600x2000 becomes 800x1000;
        /// margins of 800x900 with factor 1 give k=0.9, so 720x900.
        /// </summary>
        Rectangle GetRenderRectangle(PrintPageEventArgs e, Image img, int pageIndex)
        {
            var z = _zoom;
            var rc = e.MarginBounds;
            rc.Width = (int)(img.Width / z);
            rc.Height = (int)(img.Height / z);

            var r = C1.Util.Win.Win32.GetScreenScalingFactor(_flex);

            var k = Math.Min(r * e.MarginBounds.Width / rc.Width, r * e.MarginBounds.Height / rc.Height);
            if (k < 1)
            {
                rc.Width = (int)(rc.Width * k);
                rc.Height = (int)(rc.Height * k);
            }

            // Pages in the first row band start at _firstY.
            var firstRowBand = this.PageOrder == PageOrder.DownThenOver
                ? pageIndex % _rowBreaks.Count == 0
                : pageIndex < _colBreaks.Count;
            if (firstRowBand && _firstY > 0)
            {
                rc.Y = _firstY;
            }

            return rc;
        }

        /// <summary>
        /// Gives the page in grid units, with the size scaled and the origin unchanged. 800x1000 at
        /// zoom 1.5 becomes 1200x1500.
        /// </summary>
        Rectangle GetZoomedPageSize(Rectangle marginBounds)
        {
            var rc = marginBounds;
            rc.Width = (int)(rc.Width * _zoom);
            rc.Height = (int)(rc.Height * _zoom);
            return rc;
        }

        /// <summary>
        /// Maps a page index to a cell range by walking the bands in PageOrder. Returns null when
        /// the index is past the last page.
        /// </summary>
        Image GetPageImage(PrintPageEventArgs e, int pageIndex, DrawColorMode colorMode = DrawColorMode.Color)
        {
            // local variables
            int page = pageIndex;
            var rg = _flex.GetCellRange(0, 0);
            var rcMarginBounds = e.MarginBounds;

            // find row/col page ranges
            if (this.PageOrder == PageOrder.DownThenOver)
            {
                // Starts just after the fixed and frozen columns, so the first band's c1 is the
                // first scrollable column.
                rg.c2 = _flex.Cols.Fixed + _flex.Cols.Frozen - 1;
                for (int i = 0; i < _colBreaks.Count; i++)
                {
                    rg.c1 = rg.c2 + 1;
                    rg.c2 = _colBreaks[i];
                    rg.r2 = _flex.Rows.Fixed + _flex.Rows.Frozen - 1;
                    for (int j = 0; j < _rowBreaks.Count; j++)
                    {
                        rg.r1 = rg.r2 + 1;
                        rg.r2 = _rowBreaks[j];
                        if (page == 0)
                            return CreateImage(rcMarginBounds, rg, colorMode);
                        page--;
                    }
                }
            }
            else
            {
                rg.r2 = _flex.Rows.Fixed + _flex.Rows.Frozen - 1;
                for (int i = 0; i < _rowBreaks.Count; i++)
                {
                    rg.r1 = rg.r2 + 1;
                    rg.r2 = _rowBreaks[i];
                    rg.c2 = _flex.Cols.Fixed + _flex.Cols.Frozen - 1;
                    for (int j = 0; j < _colBreaks.Count; j++)
                    {
                        rg.c1 = rg.c2 + 1;
                        rg.c2 = _colBreaks[j];
                        if (page == 0)
                            return CreateImage(rcMarginBounds, rg, colorMode);
                        page--;
                    }
                }
            }
            return null;
        }

        Image CreateImage(Rectangle marginBounds, CellRange rg, DrawColorMode colorMode)
        {
            // sanity
            rg.r1 = Math.Min(rg.r1, _flex.Rows.Count - 1);
            rg.c1 = Math.Min(rg.c1, _flex.Cols.Count - 1);

            // extend col to fill the page
            if ((_options & PrintGridFlags.ExtendLastCol) != 0)
            {
                // figure out how much we need to expand
                var rcPage = GetZoomedPageSize(marginBounds);
                var old = _flex.Cols[rg.c2].Width;
                var nuw = rcPage.Width;
                nuw -= (_flex.Cols[rg.c2].Left - _flex.Cols[rg.c1].Left);
                if (_flex.Cols.Fixed > 0)
                {
                    nuw -= _flex.Cols[_flex.Cols.Fixed - 1].Right;
                }

                // create image with new sizes
                Image img = null;
                try
                {
                    // The width change is temporary and is restored in finally, even if rendering
                    // throws.
                    _flex.BeginUpdate();
                    _flex.Cols[rg.c2].Width = nuw;
                    img = CreateImage(rg, colorMode);
                }
                finally
                {
                    // restore old size
                    _flex.Cols[rg.c2].Width = old;
                    _flex.EndUpdate();
                }

                return img;
            }

            // leave col alone
            return CreateImage(rg, colorMode);
        }

        Image CreateImage(CellRange rg, DrawColorMode colorMode)
        {
            // Highlighting is hidden unless ShowHighlight is set, and the previous setting is
            // restored after the image is made.
            var oldHL = _flex.HighLight;
            if ((_options & PrintGridFlags.ShowHighlight) == 0)
            {
                _flex.HighLight = HighLightEnum.Never;
            }
            var img = _flex.CreateImage(rg, EmfType.EmfPlusDual, colorMode);
            _flex.HighLight = oldHL;
            return img;
        }
    }
}
