using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Printing;
using System.Reflection;

namespace C1.Silverlight.FlexGrid
{
    /// <summary>
    /// Provides an Excel-style data grid control.
    /// </summary>
    public partial class BrateTra
    {
        #region Printing

        #region HTML export

        void SaveHtml(StreamWriter sw, SaveOptions options)
        {
            // The class names c{j} and h{j} written by GetCss must match the ones SaveRowHtml puts
            // on each cell.
            sw.WriteLine("<html>\r\n<head>\r\n<style type='text/css'>");
            sw.WriteLine(GetCss(options));
            sw.WriteLine("</style>\r\n<body>\r\n<table>");

            bool saveColHeaders = (options & SaveOptions.SaveColumnHeaders) != 0;
            bool saveRowHeaders = (options & SaveOptions.SaveRowHeaders) != 0;

            if (saveColHeaders)
            {
                sw.WriteLine("<thead>");
                for (int i = 0; i < ColumnHeaders.Rows.Count; i++)
                {
                    StringBuilder sb = new StringBuilder();
                    if (saveRowHeaders)
                    {
                        SaveRowHtml(sb, TopLeftCells, i, options, "th");
                    }
                    SaveRowHtml(sb, ColumnHeaders, i, options, "th");
                    // A row with nothing written is left out, rather than written as an empty
                    // <tr>.
                    if (sb.Length > 0)
                    {
                        sw.WriteLine("<tr>");
                        sw.Write(sb.ToString());
                        sw.WriteLine("</tr>");
                    }
                }
                sw.WriteLine("</thead>");
            }

            sw.WriteLine("<tbody>");
            for (int i = 0; i < Rows.Count; i++)
            {
                StringBuilder sb = new StringBuilder();
                if (saveRowHeaders)
                {
                    SaveRowHtml(sb, RowHeaders, i, options, "td");
                }
                SaveRowHtml(sb, Cells, i, options, "td");
                if (sb.Length > 0)
                {
                    sw.WriteLine("<tr>");
                    sw.Write(sb.ToString());
                    sw.WriteLine("</tr>");
                }
            }
            for (int i = 0; i < ColumnFooters.Rows.Count; i++)
            {
                StringBuilder sb = new StringBuilder();
                if (saveRowHeaders)
                {
                    SaveRowHtml(sb, BottomLeftCells, i, options, "td");
                }
                SaveRowHtml(sb, ColumnFooters, i, options, "td");
                if (sb.Length > 0)
                {
                    sw.WriteLine("<tr>");
                    sw.Write(sb.ToString());
                    sw.WriteLine("</tr>");
                }
            }
            sw.WriteLine("</tbody>");


            sw.WriteLine("</table>\r\n</body>\r\n</html>");
            sw.Flush();
        }
        void SaveRowHtml(StringBuilder sb, GridPanel p, int row, SaveOptions options, string tdth)
        {
            bool visibleRows = (options & SaveOptions.VisibleRows) != 0;
            // A hidden row writes nothing when VisibleRows is set. The caller then finds the
            // builder empty and leaves out the <tr>.
            if (visibleRows && p.Rows[row].ActualHeight == 0)
            {
                return;
            }
            bool formatted = (options & SaveOptions.Formatted) != 0;
            bool visibleCols = (options & SaveOptions.VisibleColumns) != 0;
            for (int j = 0; j < p.Columns.Count; j++)
            {
                if (!visibleCols || p.Columns[j].ActualWidth != 0)
                {
                    string txt = GetCellText(p, row, j, formatted, visibleCols);
                    txt = HtmlEncode(txt);
                    // Cells and column headers share the main columns, so they use the c{j} rules.
                    // Any other panel type uses the h{j} rules.
                    string cls = p.CellType == CellType.ColumnHeader || p.CellType == CellType.Cell
                         ? string.Format("c{0}", j)
                        : string.Format("h{0}", j);
                    sb.AppendFormat("<{0} class={1}>{2}</{0}>\r\n", tdth, cls, txt);
                }
            }
        }
        string GetCss(SaveOptions options)
        {
            StringBuilder sb = new StringBuilder();
            // FontSize is in device-independent pixels (96 per inch), while CSS points are 72 per
            // inch, so the value is scaled by 72/96. For example, 13.333 px becomes "10pt" and 12
            // px becomes "9pt". The 0.## format keeps at most two decimals.
            sb.AppendFormat("\ttable\t{{ font-family:{0}; font-size:{1:0.##}pt; }}\r\n", this.FontFamily, this.FontSize / 96 * 72);
            sb.Append("\tth\t{ background-color:lightgray; }\r\n");

            if ((options & SaveOptions.SaveRowHeaders) != 0)
            {
                for (int j = 0; j < RowHeaders.Columns.Count; j++)
                {
                    Column c = RowHeaders.Columns[j];
                    // Zero-width columns get no CSS rule. When VisibleColumns is off, their cells
                    // are still written, but no rule matches their class.
                    if (c.ActualWidth > 0)
                    {
                        sb.AppendFormat("\t.h{0}\t {{ {1}background-color:lightgray; }}\r\n", j, GetColumnStyle(c));
                    }
                }
            }

            for (int j = 0; j < Columns.Count; j++)
            {
                Column c = Columns[j];
                if (c.ActualWidth > 0)
                {
                    sb.AppendFormat("\t.c{0}\t {{ {1} }}\r\n", j, GetColumnStyle(c));
                }
            }
            return sb.ToString();
        }
        string GetColumnStyle(Column c)
        {
            StringBuilder sb = new StringBuilder();
            // The width is truncated to whole pixels, so 80.7 becomes "80px".
            sb.AppendFormat("width:{0}px; ", (int)c.ActualWidth);
            // Left, Stretch or no alignment adds no text-align, which leaves the browser default.
            if (c.HorizontalAlignment != null)
            {
                switch (c.HorizontalAlignment.Value)
                {
                    case HorizontalAlignment.Center:
                        sb.Append("text-align:center; ");
                        break;
                    case HorizontalAlignment.Right:
                        sb.Append("text-align:right; ");
                        break;
                }
            }
            return sb.ToString();
        }

        static string HtmlEncode(string s)
        {
            // Null or empty input gives an empty cell body rather than an exception.
            if (string.IsNullOrEmpty(s))
                return string.Empty;

            // The ampersand must be replaced first. Otherwise the "&" inside the "&lt;" and "&gt;"
            // entities added below would be encoded a second time.
            s = s.Replace("&", "&amp;");
            s = s.Replace("<", "&lt;");
            s = s.Replace(">", "&gt;");
            return s;
        }

        #endregion

        #region ** printing

        /// <summary>
        /// Prints the grid with default parameters.
        /// </summary>
        /// <param name="docName">Name of the print job.</param>
        public void Print(string docName)
        {
            var pp = new PrintParameters();
            pp._docName = docName;
            PrintInternal(pp);
        }
        /// <summary>
        /// Prints the grid using the passed parameters.
        /// </summary>
        /// <param name="docName">Name of the print job.</param>
        /// <param name="scaleMode">Zoom to apply when printing.</param>
        /// <param name="margin">Margins to use when printing.</param>
        /// <param name="maxPages">Maximum number of pages to print.</param>
        public void Print(string docName, ScaleMode scaleMode, Thickness margin, int maxPages)
        {
            var pp = new PrintParameters();
            pp._docName = docName;
            pp._scaleMode = scaleMode;
            pp._margin = margin;
            pp._maxPages = maxPages;
            PrintInternal(pp);
        }
        /// <summary>
        /// Prints the grid with default parameters.
        /// </summary>
        /// <param name="docName">Name of the print job.</param>
        /// <param name="fallBackSettings">Printer settings to use if no printers are installed.</param>
        /// <param name="useDefaultPrinter">Whether to print to the default printer without showing the print dialog.</param>
        public void Print(string docName, PrinterFallbackSettings fallBackSettings, bool useDefaultPrinter)
        {
            var pp = new PrintParameters();
            pp._docName = docName;
            pp._fallBackSettings = fallBackSettings;
            pp._useDefaultPrinter = useDefaultPrinter;
            PrintInternal(pp);
        }
        /// <summary>
        /// Prints the grid using the passed parameters.
        /// </summary>
        /// <param name="docName">Name of the print job.</param>
        /// <param name="scaleMode">Zoom to apply when printing.</param>
        /// <param name="margin">Margins to use when printing.</param>
        /// <param name="maxPages">Maximum number of pages to print.</param>
        /// <param name="fallBackSettings">Printer settings to use if no printers are installed.</param>
        /// <param name="useDefaultPrinter">Whether to print to the default printer without showing the print dialog.</param>
        public void Print(string docName, ScaleMode scaleMode, Thickness margin, int maxPages, PrinterFallbackSettings fallBackSettings, bool useDefaultPrinter)
        {
            var pp = new PrintParameters();
            pp._docName = docName;
            pp._scaleMode = scaleMode;
            pp._margin = margin;
            pp._maxPages = maxPages;
            pp._fallBackSettings = fallBackSettings;
            pp._useDefaultPrinter = useDefaultPrinter;
            PrintInternal(pp);
        }
        void PrintInternal(PrintParameters pp)
        {
            // The parameters are kept in fields because pd_PrintPage reads them during the print
            // callbacks. _pages is cleared so that the first callback builds the pages for this
            // job.
            _docName = pp._docName;
            _scaleMode = pp._scaleMode;
            _margin = pp._margin;
            _maxPages = pp._maxPages;
            _pages = null;

            var pd = new PrintDocument();
            pd.PrintPage += pd_PrintPage;

            // clear page cache after printing
            pd.EndPrint += delegate { _pages = null; };

            // The fallback settings are only used when they were supplied; otherwise the plain
            // overload is called.
            if (pp._fallBackSettings != null)
            {
                pd.Print(pp._docName, pp._fallBackSettings, pp._useDefaultPrinter);
            }
            else
            {
                pd.Print(pp._docName);
            }
        }
        /// <summary>
        /// Returns a list of <see cref="FrameworkElement"/> objects that can be used to show print previews.
        /// </summary>
        /// <param name="rng">Range of cells to print, or null to print all.</param>
        /// <param name="scaleMode">Zoom to apply when printing.</param>
        /// <param name="pageSize">Page area to use when printing, in screen pixels.</param>
        /// <param name="maxPages">Maximum number of pages to print.</param>
        /// <returns>A list of <see cref="Canvas" /> objects that can be used to show print previews.</returns>
        public List<FrameworkElement> GetPageImages(CellRange rng, ScaleMode scaleMode, Size pageSize, int maxPages)
        {
            // save frozen rows and columns
            var rf = Rows.Frozen;
            var cf = Columns.Frozen;
            // While pages are built, the frozen counts are zero. This makes GetPageBreaks and
            // GetGridImage treat every row and column as scrolling content. The counts are
            // restored before returning.
            Rows.Frozen = Columns.Frozen = 0; // TFS 58477

            // prepare result
            var pl = new List<FrameworkElement>();

            // handle automatic zoom options
            if (scaleMode == ScaleMode.Selection)
            {
                // Selection mode ignores the range passed in, and prints the current selection at
                // actual size.
                scaleMode = ScaleMode.ActualSize;
                rng = Selection;
            }

            // get grid images
            if (rng.IsValid)
            {
                // normalize range
                rng = rng.Normalize();

                // get zoom
                _zoom = GetZoom(rng, scaleMode, pageSize);

                // get page breaks (cells)
                List<int> rowBreaks = new List<int>();
                List<int> colBreaks = new List<int>();
                GetPageBreaks(rng, scaleMode, pageSize, rowBreaks, colBreaks);
                
                // build image elements
                for (int r = 0; r < rowBreaks.Count; r++)
                {
                    // maxPages caps the total number of pages. Pages are produced one row band at
                    // a time, left to right across the column bands, and a maxPages of zero yields
                    // an empty list.
                    for (int c = 0; c < colBreaks.Count && pl.Count < maxPages; c++)
                    {
                        // get page range
                        var rr = new CellRange(
                            r == 0 ? rng.Row : rowBreaks[r - 1] + 1,
                            c == 0 ? rng.Column : colBreaks[c - 1] + 1,
                            rowBreaks[r],
                            colBreaks[c]
                            );
                        
                        // get grid image, set alignment
                        var fe = GetGridImage(rr);
                        fe.HorizontalAlignment = HorizontalAlignment.Left;
                        fe.VerticalAlignment = VerticalAlignment.Top;

                        // create page (a canvas with known dimensions)
                        var page = new Canvas
                        {
                            Width = pageSize.Width,
                            Height = pageSize.Height,
                        };

                        // apply zoom to the image
                        fe.RenderTransform = new ScaleTransform() { ScaleX = 1/_zoom, ScaleY = 1/_zoom};

                        // add image and page to the list
                        page.Children.Add(fe);
                        pl.Add(page);
                    }
                }
            }

            // restore frozen rows and columns
            Rows.Frozen = rf;
            Columns.Frozen = cf;

            // done
            return pl;
        }
        /// <summary>
        /// Returns a list of <see cref="FrameworkElement"/> objects that can be used to show print previews.
        /// </summary>
        /// <param name="scaleMode">Zoom to apply when printing.</param>
        /// <param name="pageSize">Page area to use when printing, in screen pixels.</param>
        /// <param name="maxPages">Maximum number of pages to print.</param>
        /// <returns>A list of <see cref="Canvas" /> objects that can be used to show print previews.</returns>
        public List<FrameworkElement> GetPageImages(ScaleMode scaleMode, Size pageSize, int maxPages)
        {
            var rng = new CellRange(0, 0, Rows.Count - 1, Columns.Count - 1);
            return GetPageImages(rng, scaleMode, pageSize, maxPages);
        }
        /// <summary>
        /// Returns a visual element that shows the contents of a specified range of cells.
        /// </summary>
        /// <remarks>
        /// This method creates a new grid of the same type, copies the writable properties,
        /// rows and columns of this grid into it, scrolls it to the given range and returns it.
        /// </remarks>
        /// <param name="rng">Range of cells to copy.</param>
        /// <returns>A frameworkElement containing the cells in the given range.</returns>
        public FrameworkElement GetGridImage(CellRange rng)
        {
            // create print grid, copy basic properties
            var g = (BrateTra)Activator.CreateInstance(this.GetType());
            g.ApplyTemplate();
            {
                var pis = g.GetType().GetProperties();
                foreach (var pr in pis)
                {
                    // Indexers cannot be copied this way. Name is assigned separately below, and
                    // the data comes from the shared view instead of ItemsSource.
                    if (pr.CanWrite && pr.GetIndexParameters().Length == 0 && pr.Name != "Name"
                        && pr.Name != "Resources" && pr.Name != "ItemsSource" && pr.Name != "Selection")
                    {
                        try
                        {
                            // Any property whose get or set throws is skipped, and the remaining
                            // properties are still copied.
                            pr.SetValue(g, pr.GetValue(this, null), null);
                        }
                        catch
                        {
                            // not-settable properties will throw...
                        }
                    }
                }
            }

            // share the view
            g._view = _view;

            // assign name (to keep styles)
            g.Name = string.Format("{0}_{1:x}", Name, g.GetHashCode());

            // copy rows, columns
            g.TopLeftCells.Rows = g.ColumnHeaders.Rows = CloneRows(ColumnHeaders);
            // Row headers and cells get the same collection so their rows line up. The same holds
            // for the top-left cells with column headers, and for the bottom-left cells with
            // footers.
            g.RowHeaders.Rows = g.Cells.Rows = CloneRows(Cells);
            g.BottomLeftCells.Rows = g.ColumnFooters.Rows = CloneRows(ColumnFooters);

            g.TopLeftCells.Columns = g.RowHeaders.Columns = g.BottomLeftCells.Columns = CloneColumns(RowHeaders);
            g.ColumnHeaders.Columns = g.Cells.Columns = g.ColumnFooters.Columns = CloneColumns(Cells);

            // copy size limits
            g.Columns.MinSize = MinColumnWidth;
            g.Columns.MaxSize = MaxColumnWidth;
            g.Rows.MinSize = MinRowHeight;
            g.Rows.MaxSize = MaxRowHeight;

            // hide scrollbars
            g.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            g.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;

            // hide cursors
            g.CursorBackground = null;
            g.SelectionBackground = null;
            g.ColumnHeaderSelectedBackground = null;
            g.RowHeaderSelectedBackground = null;
            g.ShowMarquee = false;

            // don't repeat merged header sections in each column group
            g.AreRowGroupHeadersFrozen = false;

            // get grid size
            double width = g.Columns.GetFrozenSize();
            if ((g.HeadersVisibility & HeadersVisibility.Row) != 0)
            {
                width += g.RowHeaders.Columns.GetTotalSize();
            }
            // Columns left of the frozen count are already included in the frozen size, so the
            // loop starts past them. For example, with a range starting at column 5 and a frozen
            // count of 0 during page building, columns 5 through the right edge are summed.
            for (int c = Math.Max(Columns.Frozen, rng.LeftColumn); c <= rng.RightColumn; c++)
            {
                width += Columns[c].ActualWidth;
            }
            double height = g.Rows.GetFrozenSize();
            if ((g.HeadersVisibility & HeadersVisibility.Column) != 0)
            {
                height += g.ColumnHeaders.Rows.GetTotalSize();
            }
            // Footers are always counted, but headers only when they are visible.
            height += g.ColumnFooters.Rows.GetTotalSize();
            for (int r = Math.Max(Rows.Frozen, rng.TopRow); r <= rng.BottomRow; r++)
            {
                height += Rows[r].ActualHeight;
            }

            // set control width and height
            g.Width = width;
            g.Height = height;

            // scroll to grid range
            var rcCell = g.Cells.GetCellRect(rng);
            // Scrolling by the negative offset of the range's top-left cell brings that cell to
            // the origin. For example, a range starting at x=400 gives a scroll position of -400.
            g.ScrollPosition = new Point(-rcCell.X, -rcCell.Y);
            // Layout and arrange are forced here so the image has its final size and content
            // before it is placed on a page.
            g.UpdateLayout();
            g.Arrange(new Rect(0, 0, g.Width, g.Height));

            return g;
        }
        RowCollection CloneRows(GridPanel panel)
        {
            var rc = new RowCollection(panel, (int)panel.Rows.DefaultSize);
            // Change notifications from the adds are held until the using block ends.
            using (rc.DeferNotifications()) // TFS 58481
            {
                foreach (var r in panel.Rows)
                {
                    // The same Row objects are placed in the new collection rather than copies.
                    // The next line sets each row's List back to this grid's own collection.
                    rc.Add(r);
                    r.List = panel.Rows; // TFS 58483
                }
            }
            rc.MinSize = panel.Rows.MinSize;
            return rc;
        }
        ColumnCollection CloneColumns(GridPanel panel)
        {
            var cc = new ColumnCollection(panel, (int)panel.Columns.DefaultSize);
            cc.Indent = panel.Columns.Indent;
            using (cc.DeferNotifications()) // TFS 58481
            {
                foreach (var c in panel.Columns)
                {
                    cc.Add(c);
                    c.List = panel.Columns; // TFS 58483
                }
            }
            return cc;
        }
        void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Pages are built on the first callback because the printable area is only known
            // there. Margins are subtracted first so the images fit inside them.
            if (_pages == null)
            {
                // get printable area without margins
                var sz = e.PrintableArea;
                sz.Width -= _margin.Left + _margin.Right;
                sz.Height -= _margin.Top + _margin.Bottom;
                _currentPage = 0;

                // create page images
                _pages = GetPageImages(_scaleMode, sz, _maxPages);
            }

            // When no pages were produced, this single callback sets no visual. HasMorePages then
            // becomes false and the job ends.
            if (_pages != null && _currentPage < _pages.Count)
            {
                e.PageVisual = CreatePageVisual(_currentPage);
            }

            _currentPage++;
            e.HasMorePages = _currentPage < _pages.Count;
        }
        /// <summary>
        /// The layout is a 3x3 grid whose outer rows and columns are the margins. The page image
        /// goes in the center cell, and the page number goes in the bottom margin under a rule
        /// line, for example "Report - 2 / 5".
        /// </summary>
        Grid CreatePageVisual(int pageIndex)
        {
            // create visual element
            var grid = new Grid();
            var rows = grid.RowDefinitions;
            rows.Add(new RowDefinition() { Height = new GridLength(_margin.Top) });
            rows.Add(new RowDefinition());
            rows.Add(new RowDefinition() { Height = new GridLength(_margin.Bottom) });
            var cols = grid.ColumnDefinitions;
            cols.Add(new ColumnDefinition() { Width = new GridLength(_margin.Left) });
            cols.Add(new ColumnDefinition());
            cols.Add(new ColumnDefinition() { Width = new GridLength(_margin.Right) });

            // print page number
            var border = new Border()
            {
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(0, 12, 0, 0),
                BorderBrush = new SolidColorBrush(Colors.Black),
                BorderThickness = new Thickness(0, 1, 0, 0),
            };
            border.SetValue(Grid.ColumnProperty, 1);
            border.SetValue(Grid.RowProperty, 2);
            var tb = new TextBlock()
            {
                Text = string.Format("{0} - {1} / {2}", _docName, pageIndex + 1, _pages.Count),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right
            };
            border.Child = tb;
            grid.Children.Add(border);

            // create element
            if (pageIndex > -1 && pageIndex < _pages.Count)
            {
                var fe = _pages[pageIndex];
                fe.SetValue(Grid.RowProperty, 1);
                fe.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(fe);
            }

            // done
            return grid;
        }
        double GetZoom(CellRange rng, ScaleMode scaleMode, Size pageSize)
        {
            // get row and column sizes
            double width = (HeadersVisibility & HeadersVisibility.Row) != 0 ? RowHeaders.Columns.GetTotalSize() : 0;
            for (int c = rng.LeftColumn; c <= rng.RightColumn; c++)
            {
                width += Columns[c].ActualWidth;
            }
            double height = (HeadersVisibility & HeadersVisibility.Column) != 0 ? ColumnHeaders.Rows.GetTotalSize() : 0;
            for (int r = rng.TopRow; r <= rng.BottomRow; r++)
            {
                height += Rows[r].ActualHeight;
            }
            height += ColumnFooters.Rows.GetTotalSize();

            // handle zoom settings
            double zoom = 1;
            if (scaleMode == ScaleMode.SinglePage)
            {
                // Zoom is the factor by which the content exceeds the page, and it is never below
                // 1, so content is only ever shrunk. SinglePage takes the larger of the two
                // ratios. For example, 1200 wide on an 800 page gives 1.5 and 2000 high on a 1000
                // page gives 2, so the zoom is 2.
                double zf = Math.Max(width / pageSize.Width, height / pageSize.Height);
                if (zf > 1) zoom = zf;
            }
            else if (scaleMode == ScaleMode.PageWidth)
            {
                // PageWidth only fits the width. Height is left to row breaks, so 1200 wide on an
                // 800 page gives a zoom of 1.5 however tall the grid is.
                double zf = width / pageSize.Width;
                if (zf > 1) zoom = zf;
            }

            // done
            return zoom;
        }
        void GetPageBreaks(CellRange printRange, ScaleMode scaleMode, Size pageSize, List<int> rowBreaks, List<int> colBreaks)
        {
            // get page size in view coordinates (at full size)
            var sz = new Size(
                pageSize.Width * _zoom,
                pageSize.Height * _zoom
                );

            // rows are broken when printing at actual size or fitting to page width,
            // columns only when printing at actual size
            bool breakRows = scaleMode == ScaleMode.ActualSize || scaleMode == ScaleMode.PageWidth;
            bool breakCols = scaleMode == ScaleMode.ActualSize;

            // get size of frozen and header areas
            double ff = Columns.GetFrozenSize();
            if ((this.HeadersVisibility & FlexGrid.HeadersVisibility.Row) != 0)
            {
                ff += RowHeaders.Columns.GetTotalSize();
            }
            double hh = Rows.GetFrozenSize();
            if ((this.HeadersVisibility & FlexGrid.HeadersVisibility.Column) != 0)
            {
                hh += ColumnHeaders.Rows.GetTotalSize();
            }

            // get row breaks
            rowBreaks.Clear();
            // hh0 is the height of the headers and frozen rows. It is counted again on every page
            // because that area is drawn on each page.
            double hh0 = hh;
            for (int row = printRange.TopRow; row <= printRange.BottomRow && breakRows; row++)
            {
                // ignore frozen rows
                if (row >= Rows.Frozen)
                {
                    hh += Rows[row].ActualHeight;
                    if (hh > sz.Height)
                    {
                        // The break is placed on the row before the one that overflowed, so each
                        // page ends at the last row that fit. The next page restarts from the
                        // header and frozen height plus the overflowing row. For example, with a
                        // 1000-unit page, 30 units of headers and 100-unit rows, rows 0 to 8 fill
                        // 930 units, row 9 pushes the total to 1030, so the first page ends at row
                        // 8.
                        rowBreaks.Add(row - 1);
                        hh = hh0 + Rows[row].ActualHeight;
                    }
                }
            }
            if (rowBreaks.Count == 0 || rowBreaks[rowBreaks.Count - 1] != Rows.Count - 1)
            {
                rowBreaks.Add(printRange.Row2);
            }

            // get column breaks
            colBreaks.Clear();
            double ff0 = ff;
            for (int col = printRange.LeftColumn; col <= printRange.RightColumn && breakCols; col++)
            {
                // ignore frozen columns
                if (col >= Columns.Frozen)
                {
                    ff += Columns[col].ActualWidth;
                    if (ff > sz.Width)
                    {
                        colBreaks.Add(col - 1);
                        ff = ff0 + Columns[col].ActualWidth;
                    }
                }
            }
            if (colBreaks.Count == 0 || colBreaks[colBreaks.Count - 1] != Columns.Count - 1)
            {
                colBreaks.Add(printRange.Column2);
            }

        }
        #endregion
        #endregion
        #region ** property helpers

        // register dependency property
        static DependencyProperty Register(string name, Type type, bool invalidate, object defVal)
        {
            // With invalidate set, any change redraws the grid. Otherwise the change is routed to
            // OnGridPropertyChanged.
            var md = (invalidate)
                ? new PropertyMetadata(defVal, new PropertyChangedCallback(OnPropertyInvalidate))
                : new PropertyMetadata(defVal, new PropertyChangedCallback(OnPropertyChanged));
            return DependencyProperty.Register(name, type, typeof(BrateTra), md);
        }
        static DependencyProperty Register(string name, Type type, bool invalidate)
        {
            var md = (invalidate)
                ? new PropertyMetadata(new PropertyChangedCallback(OnPropertyInvalidate))
                : new PropertyMetadata(new PropertyChangedCallback(OnPropertyChanged));
            return DependencyProperty.Register(name, type, typeof(BrateTra), md);
        }
        static DependencyProperty Register(string name, Type type)
        {
            return Register(name, type, false);
        }

        // property changed handler
        static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (BrateTra)d;
            c.OnGridPropertyChanged(e);
        }

        // refresh control when certain properties change
        static void OnPropertyInvalidate(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = (BrateTra)d;
            c.Invalidate();
        }
        #endregion
        #region ** item helpers

        // item added/removed/changed: update aggregates when the grid is unbound
        void OnItemsCollectionChanged(object s, NotifyCollectionChangedEventArgs e)
        {
            // For a bound grid, aggregates are not updated here.
            if (ItemsSource == null)
            {
                // update aggregates
                UpdateAggregates(null, false);
            }
        }
        #endregion
        #region ** event handlers

        // refresh when the foreground changes, and re-measure when the
        // visible range is valid but no cells have been created yet
        void OnLayoutUpdated(object s, EventArgs e)
        {
            // A change of foreground is found by comparing it with the last value seen, then the
            // grid is redrawn. Returning here skips the measure check for this pass.
            if (Foreground != _lastForeground)
            {
                _lastForeground = Foreground;
                Invalidate();
                return;
            }
            // If rows and columns exist but no cells were created, a measure is requested. When
            // every row or column has zero size there is nothing to show, so no measure is
            // requested.
            if (ViewRange.IsValid && Rows.Count > 0 && Columns.Count > 0 && Cells.IsEmpty())
            {
                if (Rows.GetTotalSize() > 0 && Columns.GetTotalSize() > 0)
                {
                    InvalidateMeasure();
                }
            }
        }
        #endregion
    }
}
