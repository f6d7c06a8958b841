// In no part: the engine's print manager and progress window, written from their callers (018's
// C1PrintDocument.Print and C1MultiDocument.Print and Export): C1PrintManager prints a document's or a
// multi-document's pages of a range on a printer, each page with its own page settings, and reports its progress
// (LongOperation, cancellable); ProgressForm runs a print or an export while it shows that progress with a Cancel
// button. From the preview pane's print (109's FenleVelPane._print): a list of page images printed as well, the
// pane's print options applied to each page (paper source, rotation, scaling: PrintingUtil.LayoutPrintPage), the
// AdjustPrintPage event before each page and the Error event that takes a print's exception.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using C1.FenleVel.Export;

namespace C1.FenleVel
{
    /// <summary>Prints the pages of a C1PrintDocument or a C1MultiDocument.</summary>
    public class C1PrintManager
    {
        private object _document;
        private OutputRange _range = OutputRange.All;
        private C1PrintOptions _printOptions = new C1PrintOptions();

        /// <summary>Raised for each page printed (the fraction done); setting Cancel stops the print.</summary>
        public event LongOperationEventHandler LongOperation;

        /// <summary>Raised when the print fails, with the exception; without a handler the exception goes on to the
        /// caller of Print.</summary>
        public event ErrorEventHandler Error;

        /// <summary>Raised for each page before it is drawn on the printer's sheet.</summary>
        public event AdjustPrintPageEventHandler AdjustPrintPage;

        /// <summary>The document printed: a C1PrintDocument, a C1MultiDocument, or a list of page images (a
        /// preview's pages).</summary>
        public object Document
        {
            get { return _document; }
            set
            {
                if (value != null && !(value is IBeldaTor) && !(value is IList))
                    throw new ArgumentException("The document must be a C1PrintDocument, a C1MultiDocument or a list of page images.", "value");
                _document = value;
            }
        }

        /// <summary>How the pages go onto the sheets (never null).</summary>
        public C1PrintOptions PrintOptions
        {
            get { return _printOptions; }
            set { _printOptions = value ?? new C1PrintOptions(); }
        }

        private int PageCount
        {
            get
            {
                IBeldaTor document = _document as IBeldaTor;
                if (document != null)
                    return document.PageCount;
                IList images = _document as IList;
                return images != null ? images.Count : 0;
            }
        }

        /// <summary>The pages printed (all by default).</summary>
        public OutputRange Range
        {
            get { return _range; }
            set { _range = value ?? OutputRange.All; }
        }

        /// <summary>The indices of the pages of the range, in order.</summary>
        internal List<int> GetPageIndices()
        {
            List<int> result = new List<int>();
            IBeldaTor document = _document as IBeldaTor;
            int count = PageCount;
            for (int i = 0; i < count; i++)
            {
                bool inRange = _range.Contains(document != null ? document.GetPageNo(i) : i + 1);
                if (inRange != _range.Inverted)
                    result.Add(i);
            }
            return result;
        }

        /// <summary>Prints the range on the printer of <paramref name="printerSettings"/> (the default printer when
        /// null); <paramref name="defaultPageSettings"/>, when given, replaces the pages' own settings, unless the
        /// print options choose each page's paper (AutoPaperSource). An exception of the print goes to the Error
        /// handlers when there are any.</summary>
        public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings)
        {
            if (_document == null)
                throw new InvalidOperationException("No document to print.");
            bool ownPageSettings = defaultPageSettings == null || _printOptions.AutoPaperSource;
            try
            {
                using (ManagerPrintDocument printDocument = new ManagerPrintDocument(this, GetPageIndices(), ownPageSettings))
                {
                    if (printerSettings != null)
                        printDocument.PrinterSettings = printerSettings;
                    if (defaultPageSettings != null)
                        printDocument.DefaultPageSettings = defaultPageSettings;
                    printDocument.Print();
                }
            }
            catch (Exception ex)
            {
                ErrorEventHandler handler = Error;
                if (handler == null)
                    throw;
                handler(this, new ErrorEventArgs(ex));
            }
        }

        /// <summary>Prints the range on the printer of <paramref name="printerSettings"/> (the default printer when
        /// null), each page with its own page settings (the list's and grid's ReflectedPreview.Print call it).</summary>
        public void Print(PrinterSettings printerSettings)
        {
            Print(printerSettings, null);
        }

        /// <summary>Reports progress; false when a handler cancels.</summary>
        internal bool OnLongOperation(double complete)
        {
            LongOperationEventHandler handler = LongOperation;
            if (handler == null)
                return true;
            LongOperationEventArgs e = new LongOperationEventArgs(Math.Max(0, Math.Min(1, complete)), true);
            handler(this, e);
            return !e.Cancel;
        }

        /// <summary>Raises AdjustPrintPage for a page about to be drawn.</summary>
        internal void OnAdjustPrintPage(AdjustPrintPageEventArgs e)
        {
            AdjustPrintPageEventHandler handler = AdjustPrintPage;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>The settings of a page on a printer: the multi-document's item's, the document page's own, a page
        /// image's paper of its size (the printer's paper of that size when it has one).</summary>
        private PageSettings GetPageSettings(int pageIndex, PrinterSettings printerSettings)
        {
            IList images = _document as IList;
            if (images != null)
            {
                Image image = images[pageIndex] as Image;
                if (image == null)
                    return null;
                SizeF size = PrintingUtil.ImageSizeInHundredths(image);
                PageSettings result = new PageSettings(printerSettings);
                bool landscape = size.Width > size.Height;
                result.Landscape = landscape;
                result.PaperSize = new PaperSize("Custom", (int)Math.Round(landscape ? size.Height : size.Width), (int)Math.Round(landscape ? size.Width : size.Height));
                PrintingUtil.AdjustPaperSize(result, printerSettings);
                return result;
            }
            C1MultiDocument multi = _document as C1MultiDocument;
            if (multi != null)
                return multi.GetPageSettings(pageIndex, printerSettings);
            C1PrintDocument document = (C1PrintDocument)_document;
            C1PageSettings pageSettings = document.Pages[pageIndex].PageSettings;
            return pageSettings.ToPageSettings(document, printerSettings);
        }

        /// <summary>The print document that prints the manager's pages, one page a PrintPage.</summary>
        private sealed class ManagerPrintDocument : PrintDocument
        {
            private readonly C1PrintManager _manager;
            private readonly List<int> _pages;
            private readonly bool _ownPageSettings;
            private int _next;

            public ManagerPrintDocument(C1PrintManager manager, List<int> pages, bool ownPageSettings)
            {
                _manager = manager;
                _pages = pages;
                _ownPageSettings = ownPageSettings;
            }

            protected override void OnBeginPrint(PrintEventArgs e)
            {
                base.OnBeginPrint(e);
                _next = 0;
                if (_pages.Count == 0)
                    e.Cancel = true;
            }

            protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
            {
                base.OnQueryPageSettings(e);
                if (_ownPageSettings && _next < _pages.Count)
                {
                    PageSettings pageSettings = _manager.GetPageSettings(_pages[_next], PrinterSettings);
                    if (pageSettings != null)
                        e.PageSettings = pageSettings;
                }
            }

            /// <summary>Prints the next page: its image (a document page's metafile) laid on the sheet by the print
            /// options (turned along it, scaled), moved back by the printer's physical offset (the page's origin is
            /// the sheet's corner); AdjustPrintPage is raised first.</summary>
            protected override void OnPrintPage(PrintPageEventArgs e)
            {
                base.OnPrintPage(e);
                int pageIndex = _pages[_next];
                IBeldaTor document = _manager.Document as IBeldaTor;
                Image page;
                bool ownImage = document != null;
                if (document != null)
                    page = document.PageAsMetafile(pageIndex, new PageDrawParams(null, true, true, false, false, null));
                else
                    page = ((IList)_manager.Document)[pageIndex] as Image;
                try
                {
                    SizeF sheet = e.PageBounds.Size;
                    SizeF pageSize = page != null ? PrintingUtil.ImageSizeInHundredths(page) : sheet;
                    // a document page's metafile is as large as its page settings' sheet
                    if (document != null)
                    {
                        PageSettings pageSettings = _manager.GetPageSettings(pageIndex, PrinterSettings);
                        if (pageSettings != null)
                            pageSize = pageSettings.Bounds.Size;
                    }
                    int landscapeAngle = PrintingUtil.LandscapeAngle(PrinterSettings);
                    PointF location;
                    double zoom;
                    bool rotate;
                    PrintingUtil.LayoutPrintPage(sheet, e.PageSettings.PrintableArea, landscapeAngle, pageSize,
                        new RectangleF(PointF.Empty, pageSize), _manager.PrintOptions, out location, out zoom, out rotate);
                    _manager.OnAdjustPrintPage(new AdjustPrintPageEventArgs(pageIndex, e, rotate, zoom));
                    if (page != null)
                    {
                        double left, top;
                        PrintingUtil.GetPhysOffset(e.Graphics, out left, out top);
                        Graphics g = e.Graphics;
                        System.Drawing.Drawing2D.GraphicsState state = g.Save();
                        g.TranslateTransform((float)-left, (float)-top);
                        if (rotate)
                        {
                            // the page is laid on the turned sheet: turn it back onto the sheet
                            if (PrintingUtil.PaperRotationAngle(landscapeAngle) == 270)
                            {
                                g.TranslateTransform(0, sheet.Height);
                                g.RotateTransform(270);
                            }
                            else
                            {
                                g.TranslateTransform(sheet.Width, 0);
                                g.RotateTransform(90);
                            }
                        }
                        g.DrawImage(page, new RectangleF(location.X, location.Y, (float)(pageSize.Width * zoom), (float)(pageSize.Height * zoom)));
                        g.Restore(state);
                    }
                }
                finally
                {
                    if (ownImage && page != null)
                        page.Dispose();
                }
                _next++;
                e.HasMorePages = _next < _pages.Count;
                if (!_manager.OnLongOperation((double)_next / _pages.Count))
                {
                    e.Cancel = true;
                    e.HasMorePages = false;
                }
            }
        }
    }

    /// <summary>A window that shows the progress of a print or an export (the operation's LongOperation) while
    /// the operation runs, with a Cancel button that stops it.</summary>
    internal class ProgressForm : Form
    {
        private readonly Label _label;
        private readonly ProgressBar _progressBar;
        private readonly Button _cancelButton;
        private bool _cancelled;

        private ProgressForm(string caption)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(360, 110);
            _label = new Label { Text = caption, AutoEllipsis = true };
            _label.SetBounds(12, 12, 336, 20);
            _progressBar = new ProgressBar { Minimum = 0, Maximum = 1000 };
            _progressBar.SetBounds(12, 38, 336, 20);
            _cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            _cancelButton.SetBounds(273, 72, 75, 25);
            _cancelButton.Click += delegate { _cancelled = true; };
            Controls.Add(_label);
            Controls.Add(_progressBar);
            Controls.Add(_cancelButton);
            CancelButton = _cancelButton;
        }

        /// <summary>Shows the progress reported and lets the window paint and its button be pressed.</summary>
        private void OnProgress(object sender, LongOperationEventArgs e)
        {
            _progressBar.Value = (int)Math.Round(e.Complete * _progressBar.Maximum);
            Application.DoEvents();
            if (_cancelled && e.CanCancel)
                e.Cancel = true;
        }

        /// <summary>Runs <paramref name="operation"/> while the window shows; it is closed when the operation ends
        /// (also by an exception, which goes on to the caller).</summary>
        private void Run(Action operation)
        {
            Show();
            Application.DoEvents();
            try
            {
                operation();
            }
            finally
            {
                Close();
                Dispose();
            }
        }

        /// <summary>Prints a print manager's document while the window shows its progress.</summary>
        public static void DoPrint(C1PrintManager printManager, PrinterSettings printerSettings, PageSettings defaultPageSettings)
        {
            string printerName = printerSettings != null ? printerSettings.PrinterName : new PrinterSettings().PrinterName;
            ProgressForm form = new ProgressForm(string.Format(Localization.Strings.ProgressForm.Printing, printerName));
            printManager.LongOperation += form.OnProgress;
            try
            {
                form.Run(delegate { printManager.Print(printerSettings, defaultPageSettings); });
            }
            finally
            {
                printManager.LongOperation -= form.OnProgress;
            }
        }

        /// <summary>Exports to a file while the window shows.</summary>
        public static void DoExport(Exporter exporter, string fileName)
        {
            ProgressForm form = new ProgressForm(string.Format(Localization.Strings.ProgressForm.ExportToFile, Path.GetFileName(fileName)));
            form.Run(delegate { exporter.Export(fileName); });
        }

        /// <summary>Exports to a stream while the window shows.</summary>
        public static void DoExport(Exporter exporter, Stream stream)
        {
            ProgressForm form = new ProgressForm(Localization.Strings.ProgressForm.ExportToStream);
            form.Run(delegate { exporter.Export(stream); });
        }
    }
}
