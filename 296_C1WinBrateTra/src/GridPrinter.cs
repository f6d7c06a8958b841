using System;
using C1.Util;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Printing;


namespace C1.Win.BrateTra
{
    /// <summary>
    /// Drives printing of one grid through a PrintDocument. It shows the print, page setup and
    /// preview dialogs as the flags ask, and draws the header and footer around each page that the
    /// renderer draws.
    /// </summary>
    public class GridPrinter : IDisposable
    {
        bool _disposed;
        BrateTraBase _view;
        PrintDocument _printDoc;
        PrintPreviewDialog _ppvDialog;
        int _currentPage, _lastPage; // zero-based
        PrintGridFlags _flags;
        string _hdr, _ftr;
        Font _fontHdr, _fontFtr;
        PrintDocumentGridRenderer _renderer;
        const string _defHdr = "";                      // top-left alignment, gray only
		const string _defFtr = "\t\tPage {0} of {1}";    // right-alignment, gray only

        internal GridPrinter(BrateTraBase view)
        {
            _view = view;

            // create printdoc with custom events
            _printDoc = new PrintDocument();
            // BeginPrint sets the page range, PrintPage draws pages, and EndPrint drops the
            // renderer, so each job starts afresh.
            _printDoc.BeginPrint += new PrintEventHandler(PrintDoc_BeginPrint);
            _printDoc.EndPrint += new PrintEventHandler(PrintDoc_EndPrint);
            _printDoc.PrintPage += new PrintPageEventHandler(PrintDoc_PrintPage);
            // On platforms older than NT the standard controller is used, which prints without the
            // status dialog.
            if (Environment.OSVersion.Platform < PlatformID.Win32NT)
                _printDoc.PrintController = new StandardPrintController();
            _printDoc.DocumentName = _view.Name;

            // use default header and footers
            _fontHdr = _fontFtr = null;
            _hdr = _defHdr;
            _ftr = _defFtr;
        }
        ~GridPrinter()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only a call with disposing true releases the document and the cached preview dialog.
        /// Later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    if (_printDoc != null)
                        _printDoc.Dispose();
                    if (_ppvDialog != null)
                        _ppvDialog.Dispose();
                }
                _disposed = true;
            }
        }

        //------------------------------------------------------------------------
        #region ** object model

        /// <summary>
        /// Gets a reference to the <see cref="PrintDocument"/> used to print this 
        /// <see cref="BrateTraBase"/> object.
        /// </summary>
        /// <remarks>
        /// Use the <see cref="PrintDocument"/> to set up custom printing settings in code or in 
        /// the print preview dialog.
        /// </remarks>
        public PrintDocument PrintDocument
        {
            get { return _printDoc; }
        }

        /// <summary>
        /// Gets or sets the <b>font</b> used to print the header.
        /// </summary>
        [DefaultValue((string)null)]
        public Font HeaderFont
        {
            get { return _fontHdr; }
            set { _fontHdr = value; }
        }

        /// <summary>
        /// Gets or sets the <b>font</b> used to print the footer.
        /// </summary>
        [DefaultValue((string)null)]
        public Font FooterFont
        {
            get { return _fontFtr; }
            set { _fontFtr = value; }
        }

        /// <summary>
        /// Helper function to get _fontHdr or _view.Font
        /// </summary>
        /// <returns>_fontHdr or _view.Font</returns>
        Font GetHeaderFont()
        {
            // A null font falls back to the grid's font as it is at print time, so later font
            // changes still apply.
            return _fontHdr == null ? _view.Font : _fontHdr;
        }

        /// <summary>
        /// Helper function to get _fontFtr or _view.Font
        /// </summary>
        /// <returns>_fontFtr or _view.Font</returns>
        Font GetFooterFont()
        {
            return _fontFtr == null ? _view.Font : _fontFtr;
        }

        /// <summary>
        /// The page number being rendered. Can be passed as {0} in the header or footer strings.
        /// </summary>
        public int PageNumber
        {
            // Shown one-based; _currentPage is zero-based.
            get { return _currentPage + 1; }
        }

        /// <summary>
        /// The total number of pages to render. Can be passed as {1} in the header or footer strings.
        /// </summary>
        public int PageCount
        {
            get
            {
                // Returns 0 outside a print job, because the renderer exists only from the first
                // PrintPage until EndPrint.
                return _renderer == null ? 0 : _renderer.PageCount;
            }
        }

        /// <summary>
        /// Gets or sets the order in which pages are rendered (across or down first).
        /// </summary>
        [DefaultValue(PageOrder.DownThenOver)]
        public PageOrder PageOrder { get; set; }

        /// <summary>
        /// Gets the <see cref="PrintPreviewDialog"/> used
        /// to show a preview of the grid before printing.
        /// </summary>
        public PrintPreviewDialog PrintPreviewDialog
        {
            get
            {
                // Created once on first use, reused for every preview, and released in Dispose.
                if (_ppvDialog == null)
                {
                    _ppvDialog = new PrintPreviewDialog();
                    _ppvDialog.StartPosition = FormStartPosition.CenterParent;
                    _ppvDialog.Width = (int)(_ppvDialog.Width * 1.5); // bigger is better
                }
                return _ppvDialog;
            }
        }

        /// <summary>
        /// Gets or sets flags that determine printing options such as fitting the grid on
        /// the page, extending columns, augmenting and customizing row/column headers, etc.
        /// </summary>
        [DefaultValue(PrintGridFlags.ActualSize)]
        public PrintGridFlags PrintGridFlags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        /// <summary>
        /// Gets or sets the <b>String</b> printed at the top of each page.
        /// </summary>
        [DefaultValue(_defHdr)]
        public string Header
        {
            get { return _hdr; }
            // Null is stored as empty, and DrawHeaderFooter skips empty strings.
            set { _hdr = value != null ? value : string.Empty; }
        }

        /// <summary>
        /// Gets or sets the <b>String</b> printed at the bottom of each page.
        /// </summary>
        /// <remarks>
        /// The string may contain tab characters which mark the left, center, and right-aligned parts.
        /// </remarks>
        [DefaultValue(_defFtr)]
        public string Footer
        {
            get { return _ftr; }
            set { _ftr = value != null ? value : string.Empty; }
        }
        #endregion

        //------------------------------------------------------------------------
        #region ** printing

        internal bool Print(string docName, PrintGridFlags flags)
        {
            // The dialogs run in order: print, page setup, preview. Cancelling any of them returns
            // false before anything prints.
            _printDoc.DocumentName = docName;
            _flags = flags;

            // print dialog
            if ((_flags & PrintGridFlags.ShowPrintDialog) != 0)
            {
                // PrintDialog needs an installed printer, so this fails early when there is none.
                if (PrinterSettings.InstalledPrinters.Count == 0)
                    throw new InvalidPrinterException(_printDoc.PrinterSettings);

                using (PrintDialog dlg = new PrintDialog())
                {
                    PageSettings ps = _printDoc.DefaultPageSettings;
                    Margins margins = ps.Margins;
                    RectangleF rc = ps.PrintableArea;
                    // PrintableArea is given in portrait, so its sides are swapped for landscape.
                    // For example, 850x1100 becomes 1100x850.
                    if (ps.Landscape)
                    {
                        float a = rc.Width;
                        rc.Width = rc.Height;
                        rc.Height = a;
                    }
                    // Subtracting the margins estimates MarginBounds before any page event exists.
                    // With 100 on each side, 1100x850 gives 900x650.
                    rc = new RectangleF(
                        rc.X + margins.Left,
                        rc.Y + margins.Top,
                        rc.Width - (margins.Left + margins.Right),
                        rc.Height - (margins.Top + margins.Bottom));
                    // A temporary renderer only counts pages for the dialog's range. The job
                    // builds its own renderer in PrintPage.
                    PrintDocumentGridRenderer renderer = new PrintDocumentGridRenderer(_view);
                    renderer.Options = _flags;
                    renderer.PageOrder = PageOrder;
                    renderer.Setup(Rectangle.Truncate(rc));
                    dlg.AllowSomePages = true;
                    PrinterSettings pss = _printDoc.PrinterSettings;
                    // 9999 caps the range the user may type; ToPage is then set to the real page
                    // count.
                    pss.MinimumPage = pss.FromPage = 1;
                    pss.MaximumPage = pss.ToPage = 9999;
                    pss.PrintRange = System.Drawing.Printing.PrintRange.AllPages;
                    pss.ToPage = renderer.PageCount;
                    dlg.UseEXDialog = true;
                    dlg.Document = _printDoc;
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return false;
                }
            }

            // page setup
            if ((_flags & PrintGridFlags.ShowPageSetupDialog) != 0)
            {
                using (PageSetupDialog dlg = new PageSetupDialog())
                {
                    dlg.Document = _printDoc;
                    dlg.EnableMetric = true;
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return false;
                }
            }

            // preview print
            if ((_flags & PrintGridFlags.ShowPreviewDialog) != 0)
            {
                PrintPreviewDialog dlg = PrintPreviewDialog;
                dlg.Document = _printDoc;
                // The preview dialog runs the print job itself, so anything but Cancel counts as
                // success.
                return dlg.ShowDialog() != DialogResult.Cancel;
            }

            // direct printing
            _printDoc.Print();
            return true;
        }

        // print/preview begins...
        void PrintDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // send event
            _view.OnBeginPrint(e);

            // reset currentPage and set up from/to page range
            _currentPage = 0;
            // With no page range chosen, printing stops only when the renderer runs out of pages.
            _lastPage = int.MaxValue;
            PrinterSettings pss = _printDoc.PrinterSettings;
            if (pss.PrintRange == PrintRange.SomePages)
            {
                // The dialog's one-based FromPage and ToPage become zero-based indexes.
                _currentPage = pss.FromPage - 1;
                _lastPage = pss.ToPage - 1;
            }
        }

        // print/preview ends...
        void PrintDoc_EndPrint(object sender, PrintEventArgs e)
        {
            // send event
            _view.OnEndPrint(e);

            // cleanup
            _currentPage = 0;
            _renderer = null;
        }

        // print/preview a single page...
        void PrintDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // initialize renderer
            if (_renderer == null)
            {
                // Built on the first page, because only here are the MarginBounds of the actual
                // page settings known.
                _renderer = new PrintDocumentGridRenderer(_view);
                _renderer.Options = _flags;
                _renderer.PageOrder = PageOrder;
                _renderer.Setup(e);
            }

            // no more pages
            if (_renderer.CurrentPage >= _renderer.PageCount)
            {
                e.HasMorePages = false;
                e.Cancel = true;
                return;
            }

            // print header
            Graphics g = e.Graphics;
            Font fnt = GetHeaderFont();
            Rectangle rc = e.MarginBounds;
            // The header band runs from one font height below the page top down to the top margin.
            // With the margin at 100 and font height 15, that is Y=15 and height 85.
            rc.Y = fnt.Height;
            rc.Height = e.MarginBounds.Y - rc.Y;
            DrawHeaderFooter(g, _hdr, fnt, rc);

            // print footer
            fnt = GetFooterFont();
            // The footer band fills everything from the bottom margin to the page edge.
            rc.Y = e.MarginBounds.Bottom;
            rc.Height = e.PageBounds.Bottom - rc.Y;
            DrawHeaderFooter(g, _ftr, fnt, rc);

            // print grid
            _renderer.PrintPage(e, _currentPage, PrintDocument.PrintController.IsPreview);

            // check whether we have more pages to print
            e.HasMorePages = _renderer.CurrentPage < _renderer.PageCount && _currentPage < _lastPage && !e.Cancel;

            // send event
            _view.OnPrintPage(e);

            // go on to next page
            _currentPage++;
        }

        /// <summary>
        /// Replaces {0} with the page number and {1} with the page count. Tabs split the text into
        /// left, centre and right parts; parts after the third are ignored and empty parts are
        /// skipped. "\t\tPage {0} of {1}" on page 2 of 5 prints "Page 2 of 5" right-aligned.
        /// </summary>
        void DrawHeaderFooter(Graphics g, string str, Font fnt, Rectangle rc)
        {
            if (str == null || str.Length == 0)
                return;
            StringFormat fmt = new StringFormat();
            // Each part is centred vertically within its band.
            fmt.LineAlignment = StringAlignment.Center;
            if (str.IndexOf("{0}") > -1)
                str = str.Replace("{0}", PageNumber.ToString());
            if (str.IndexOf("{1}") > -1)
                str = str.Replace("{1}", PageCount.ToString());
            string[] s = str.Split('\t');
            if (s.Length > 0 && s[0].Length > 0)
            {
                fmt.Alignment = StringAlignment.Near;
                g.DrawString(s[0], fnt, Brushes.Black, rc, fmt);
            }
            if (s.Length > 1 && s[1].Length > 0)
            {
                fmt.Alignment = StringAlignment.Center;
                g.DrawString(s[1], fnt, Brushes.Black, rc, fmt);
            }
            if (s.Length > 2 && s[2].Length > 0)
            {
                fmt.Alignment = StringAlignment.Far;
                g.DrawString(s[2], fnt, Brushes.Black, rc, fmt);
            }
        }
        #endregion
    }
}
