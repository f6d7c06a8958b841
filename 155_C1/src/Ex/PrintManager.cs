// In no part: the engine's print manager and progress window, written from their callers (018's
// C1PrintDocument.Print and C1MultiDocument.Print and Export): C1PrintManager prints a document's or a
// multi-document's pages of a range on a printer, each page with its own page settings, and reports its progress
// (LongOperation, cancellable); ProgressForm runs a print or an export while it shows that progress with a Cancel
// button.
using System;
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

        /// <summary>Raised for each page printed (the fraction done); setting Cancel stops the print.</summary>
        public event LongOperationEventHandler LongOperation;

        /// <summary>The document printed: a C1PrintDocument or a C1MultiDocument.</summary>
        public object Document
        {
            get { return _document; }
            set
            {
                if (value != null && !(value is IBeldaTor))
                    throw new ArgumentException("The document must be a C1PrintDocument or a C1MultiDocument.", "value");
                _document = value;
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
            if (document == null)
                return result;
            for (int i = 0; i < document.PageCount; i++)
            {
                bool inRange = _range.Contains(document.GetPageNo(i));
                if (inRange != _range.Inverted)
                    result.Add(i);
            }
            return result;
        }

        /// <summary>Prints the range on the printer of <paramref name="printerSettings"/> (the default printer when
        /// null); <paramref name="defaultPageSettings"/>, when given, replaces the pages' own settings.</summary>
        public void Print(PrinterSettings printerSettings, PageSettings defaultPageSettings)
        {
            if (!(_document is IBeldaTor))
                throw new InvalidOperationException("No document to print.");
            using (ManagerPrintDocument printDocument = new ManagerPrintDocument(this, GetPageIndices(), defaultPageSettings))
            {
                if (printerSettings != null)
                    printDocument.PrinterSettings = printerSettings;
                if (defaultPageSettings != null)
                    printDocument.DefaultPageSettings = defaultPageSettings;
                printDocument.Print();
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

        /// <summary>The settings of a page on a printer: the multi-document's item's, the document page's own.</summary>
        private PageSettings GetPageSettings(int pageIndex, PrinterSettings printerSettings)
        {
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

            public ManagerPrintDocument(C1PrintManager manager, List<int> pages, PageSettings defaultPageSettings)
            {
                _manager = manager;
                _pages = pages;
                _ownPageSettings = defaultPageSettings == null;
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

            /// <summary>Prints the next page: its metafile over the sheet, moved back by the printer's physical
            /// offset (the metafile's origin is the sheet's corner).</summary>
            protected override void OnPrintPage(PrintPageEventArgs e)
            {
                base.OnPrintPage(e);
                IBeldaTor document = (IBeldaTor)_manager.Document;
                PageDrawParams drawParams = new PageDrawParams(null, true, true, false, false, null);
                using (Metafile page = document.PageAsMetafile(_pages[_next], drawParams))
                {
                    if (page != null)
                    {
                        double left, top;
                        PrintingUtil.GetPhysOffset(e.Graphics, out left, out top);
                        Rectangle sheet = e.PageBounds;
                        e.Graphics.DrawImage(page, new RectangleF((float)-left, (float)-top, sheet.Width, sheet.Height));
                    }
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
