// Written from its callers (079's TorveRexDocumentSourceDesigner designs it; 046's Web API and the FlexViewer pane
// take it as a document source: LoadFromStream, DocumentLocation, PageCount, the pages, the outline, find and select
// text) after 572's UWP TorveRexDocumentSource (C1.Xaml.Document, over GcPdf), which no Windows Forms part held: a
// document source whose content is a PDF file read by 014's reader (its obfuscated PdfDocument: pages with their boxes
// and rotation, outlines, named destinations and /Info). Each PDF page is one C1Page holding one fragment
// (TorveRexPageFragment) that draws the page through PdfPageRenderer and knows the page's text (014's
// PdfTextPageBuilder) for hit-testing, text search and selection.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using C1.TorveRex.Reader;
using C1.Win.BeldaTor.Export;
using C1.Win.BeldaTor.Pdf;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
    /// <summary>
    /// A document source whose content is a PDF document: its pages, outline and text.
    /// </summary>
    [ToolboxItem(true)]
    [Designer("C1.Win.BeldaTor.Design.TorveRexDocumentSourceDesigner, C1.Win.BeldaTor.Design")]
    public class TorveRexDocumentSource : BeldaTorSource
    {
        static readonly BeldaTorSourceFeatures s_Features = new PdfFeatures();

        // points (the PDF's unit) to the document's device independent pixels
        internal const double DipPerPoint = 96.0 / 72.0;

        BeldaTor _document;
        List<C1Page> _pages;
        RenderSection _section;
        byte[] _data;
        string _fileName;
        NetworkCredential _credential = new NetworkCredential();
        global::PdfDocument _pdf;
        readonly Dictionary<int, PdfTextPage> _texts = new Dictionary<int, PdfTextPage>();
        // the reader reads its objects from one stream: a page is drawn or its text read by one thread at a time (the
        // viewer draws pages on its own thread and thumbnails on another)
        readonly object _readLock = new object();

        /// <summary>
        /// Initializes a new source with no document.
        /// </summary>
        public TorveRexDocumentSource()
        {
        }

        protected override void Init()
        {
            base.Init();
            _document = new BeldaTor();
            _document.MeasurementUnits = UnitTypeEnum.Dip;
            _pages = new List<C1Page>();
        }

        /// <summary>The document that holds the pages (in device independent pixels) and the outline.</summary>
        public override BeldaTor Document { get { return _document; } }

        /// <summary>The file's name when loaded from a file; else "Pdf Document".</summary>
        public override string DocumentName
        {
            get { return !string.IsNullOrEmpty(_fileName) ? Path.GetFileName(_fileName) : "Pdf Document"; }
        }

        /// <summary>Where the document came from (kept for the caller, as a path or an address).</summary>
        public string DocumentLocation { get; set; }

        /// <summary>Paginated only, with text search and selection.</summary>
        public override BeldaTorSourceFeatures Features { get { return s_Features; } }

        /// <summary>The password of an encrypted document is the credential's password.</summary>
        public override NetworkCredential Credential
        {
            get { return _credential; }
            set { _credential = value; }
        }

        /// <summary>The pages are drawn to images (PNG, BMP, JPEG, GIF, TIFF).</summary>
        public override ExportProvider[] SupportedExportProviders
        {
            get
            {
                return new ExportProvider[] { ExportProvider.PngExportProvider, ExportProvider.BmpExportProvider, ExportProvider.JpegExportProvider,
                    ExportProvider.GifExportProvider, ExportProvider.TiffExportProvider };
            }
        }

        /// <summary>Whether a document is loaded (data to generate from).</summary>
        public bool HasData { get { return _data != null; } }

        #region loading
        static byte[] ReadAll(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        }

        // a PDF file starts with its header "%PDF-" (which may follow other bytes in the first kilobyte)
        static bool IsPdf(byte[] data)
        {
            int n = Math.Min(data.Length, 1024);
            string head = System.Text.Encoding.GetEncoding(28591).GetString(data, 0, n);
            return head.IndexOf("%PDF-", StringComparison.Ordinal) >= 0;
        }

        void SetData(byte[] data, string fileName, string password)
        {
            if (IsBusy)
                throw new InvalidOperationException(string.Format("The {0} is busy.", GetType().Name));
            if (data == null || !IsPdf(data))
                throw new BeldaTorSourceException("The data is not a PDF document.");
            _data = data;
            _fileName = fileName;
            if (!string.IsNullOrEmpty(password))
                _credential = new NetworkCredential(null, password);
            Dirty = true;
        }

        /// <summary>
        /// Loads a PDF document from the stream (read to its end) and generates its pages; data that is no PDF
        /// document is refused with a <see cref="BeldaTorSourceException"/>.
        /// </summary>
        public void LoadFromStream(Stream stream, string password = null)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            SetData(ReadAll(stream), null, password);
            Generate();
        }

        /// <summary>
        /// Loads a PDF file and generates its pages.
        /// </summary>
        public void LoadFromFile(string fileName, string password = null)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");
            SetData(File.ReadAllBytes(fileName), fileName, password);
            if (DocumentLocation == null)
                DocumentLocation = fileName;
            Generate();
        }

        /// <summary>
        /// Loads a PDF document from the stream and generates its pages on a task.
        /// </summary>
        public System.Threading.Tasks.Task LoadFromStreamAsync(Stream stream, string password = null)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            SetData(ReadAll(stream), null, password);
            return GenerateAsync();
        }

        /// <summary>
        /// Loads a PDF file and generates its pages on a task.
        /// </summary>
        public System.Threading.Tasks.Task LoadFromFileAsync(string fileName, string password = null)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");
            SetData(File.ReadAllBytes(fileName), fileName, password);
            return GenerateAsync();
        }
        #endregion

        #region generation
        internal override void InternalClearContent()
        {
            _pages.Clear();
            lock (_readLock)
                _texts.Clear();
            _pdf = null;
            _section = null;
            _document.Clear();
            _document.Outlines.Clear();
            _document.MeasurementUnits = UnitTypeEnum.Dip;
        }

        /// <summary>
        /// Reads the document: a page for each PDF page (its shown size in device independent pixels), the outline
        /// and the document information.
        /// </summary>
        internal override void InternalGenerate(IExecutionContext context)
        {
            if (_data == null)
                return;
            InternalClearContent();
            string password = _credential != null && !string.IsNullOrEmpty(_credential.Password) ? _credential.Password : null;
            global::PdfDocument pdf;
            try
            {
                pdf = new global::PdfDocument(new MemoryStream(_data, false), password);
            }
            catch (Exception ex)
            {
                if (ex is OutOfMemoryException)
                    throw;
                // the reader's own errors (a broken file, a wrong password) are the source's
                throw new BeldaTorSourceException("The PDF document cannot be read: " + ex.Message, ex);
            }
            _pdf = pdf;

            ReadInfo(pdf);
            _section = new RenderSection();
            _document.Body.Sections.Add(_section);

            List<global::PdfPage> pdfPages = pdf.Pages;
            for (int i = 0; i < pdfPages.Count; i++)
            {
                if (!context.OnLongOperation((double)i / pdfPages.Count, true))
                    throw new OperationCanceledException();
                global::PdfPage pdfPage = pdfPages[i];
                System.Drawing.SizeF size = pdfPage.Size;
                var page = new C1Page(_document);
                page.Owner = this;
                page.PageIndex = i;
                page.PageNo = i + 1;
                page.PageCount = pdfPages.Count;
                page.FullWidth = size.Width * DipPerPoint;
                page.FullHeight = size.Height * DipPerPoint;
                page.Margins = new Thickness(0, 0, 0, 0);
                var fragment = new TorveRexPageFragment(_section, this, i);
                fragment.Bounds = new Rect(0, 0, page.FullWidth, page.FullHeight);
                page.Fragments.Add(fragment);
                _pages.Add(page);
            }

            AddOutlines(pdf, pdf.Outlines, _document.Outlines);

            SetPageCount(_pages.Count);
            if (_pages.Count > 0)
                OnPagesLoaded(0, _pages.Count);
        }

        void ReadInfo(global::PdfDocument pdf)
        {
            DocumentInfo info = _document.DocumentInfo;
            info.Title = pdf.GetInfo("/Title");
            info.Author = pdf.GetInfo("/Author");
            info.Subject = pdf.GetInfo("/Subject");
            info.Creator = pdf.GetInfo("/Creator");
            info.Producer = pdf.GetInfo("/Producer");
            string keywords = pdf.GetInfo("/Keywords");
            if (!string.IsNullOrEmpty(keywords))
                info.SetKeywordsAsText(keywords);
        }

        void AddOutlines(global::PdfDocument pdf, List<PdfOutlineItem> items, OutlineNodeCollection nodes)
        {
            foreach (PdfOutlineItem item in items)
            {
                var node = new OutlineNode(item.Title ?? string.Empty, CreateLinkTarget(item.Source, item.Destination));
                nodes.Add(node);
                if (item.Children != null && item.Children.Count > 0)
                    AddOutlines(pdf, item.Children, node.Children);
            }
        }

        /// <summary>
        /// The link target of an outline item's or link's action or destination: a go-to to the place on its page, a
        /// URI or launch action to its file or address; null for others.
        /// </summary>
        internal static C1LinkTargetBase CreateLinkTarget(PdfAction action, PdfDestination destination)
        {
            if (action != null)
            {
                if (action.ActionType == "/GoTo")
                    return CreateLinkTarget(action.Destination);
                if ((action.ActionType == "/URI" || action.ActionType == "/Launch") && !string.IsNullOrEmpty(action.Target))
                    return new C1LinkTargetFile(action.Target);
                return null;
            }
            return CreateLinkTarget(destination);
        }

        /// <summary>
        /// The page and place of a destination (/XYZ, /Fit…), in the page's device independent pixels from its shown
        /// top left; a side the destination leaves open is the page's edge.
        /// </summary>
        internal static C1LinkTargetBase CreateLinkTarget(PdfDestination destination)
        {
            if (destination == null || destination.Page == null)
                return null;
            global::PdfPage page = destination.Page;
            Matrix toPage = ContentStreamProcessor.CreateBaseMatrix(page, 72, 72);
            double? left = destination.Left, top = destination.Top;
            Rect bounds;
            if (destination.DestinationType == "/FitR" && left.HasValue && top.HasValue && destination.Right.HasValue && destination.Bottom.HasValue)
            {
                Point a = ToPage(toPage, left.Value, top.Value), b = ToPage(toPage, destination.Right.Value, destination.Bottom.Value);
                bounds = new Rect(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(b.X - a.X), Math.Abs(b.Y - a.Y));
            }
            else
            {
                C1.Win.Interop.Rect box = page.CropBox;
                Point p = ToPage(toPage, left ?? box.X, top ?? box.Y + box.Height);
                bounds = new Rect(left.HasValue ? Math.Max(0, p.X) : 0, top.HasValue ? Math.Max(0, p.Y) : 0, 0, 0);
            }
            bounds = new Rect(bounds.X * DipPerPoint, bounds.Y * DipPerPoint, bounds.Width * DipPerPoint, bounds.Height * DipPerPoint);
            return new C1LinkTargetPage(null, page.Index, bounds);
        }

        static Point ToPage(Matrix m, double x, double y)
        {
            return new Point(x * m.M11 + y * m.M21 + m.OffsetX, x * m.M12 + y * m.M22 + m.OffsetY);
        }

        internal override C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context)
        {
            var p = linkTarget as C1LinkTargetPage;
            return p != null && p.PageIndex >= 0 && p.PageIndex < _pages.Count ? new C1BookmarkPosition(p.PageIndex, p.PageBounds) : null;
        }

        internal override void InternalExport(ExportFilter exporter, IExecutionContext context)
        {
            exporter.Document = _document;
            exporter.Pages = _pages;
            try
            {
                exporter.Export(context);
            }
            finally
            {
                exporter.Pages = null;
                exporter.Document = null;
            }
        }

        /// <summary>The page of that index (from 0) once the document is generated, else null.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override C1Page GetLoadedPage(int pageIndex)
        {
            return pageIndex >= 0 && pageIndex < _pages.Count ? _pages[pageIndex] : null;
        }
        #endregion

        #region pages and text
        /// <summary>The reader's page of that index, or null.</summary>
        internal global::PdfPage GetPdfPage(int pageIndex)
        {
            global::PdfDocument pdf = _pdf;
            if (pdf == null || pageIndex < 0 || pageIndex >= pdf.Pages.Count)
                return null;
            return pdf.Pages[pageIndex];
        }

        /// <summary>
        /// The text of the page (its characters joined into lines and words, boxed in points from the shown page's
        /// top left), read once through 014's text page builder; a page whose content cannot be read has none.
        /// </summary>
        internal PdfTextPage GetTextPage(int pageIndex)
        {
            lock (_readLock)
            {
                PdfTextPage text;
                if (_texts.TryGetValue(pageIndex, out text))
                    return text;
                global::PdfPage page = GetPdfPage(pageIndex);
                if (page == null)
                    return null;
                try
                {
                    text = PdfTextPageBuilder.Build(page);
                }
                catch (Exception ex)
                {
                    if (ex is OutOfMemoryException)
                        throw;
                    global::PdfDocument.XShowWarning("text of page " + (pageIndex + 1) + ": " + ex.Message);
                    text = new PdfTextPage();
                    text.Finish();
                }
                _texts[pageIndex] = text;
                return text;
            }
        }

        /// <summary>What reading the document is locked on (drawing a page, reading its text or links).</summary>
        internal object ReadLock { get { return _readLock; } }

        /// <summary>
        /// The links of the page (its /Link annotations): each one's area on the shown page in device independent
        /// pixels, with the hyperlink to its target (a place in the document, a file or address); those whose target
        /// is none of these are left out.
        /// </summary>
        internal List<KeyValuePair<Rect, C1Hyperlink>> ReadLinks(int pageIndex)
        {
            var links = new List<KeyValuePair<Rect, C1Hyperlink>>();
            lock (_readLock)
            {
                global::PdfPage page = GetPdfPage(pageIndex);
                List<object> annots = page == null ? null : page.Source.GetList("/Annots");
                if (annots == null)
                    return links;
                Matrix toPage = ContentStreamProcessor.CreateBaseMatrix(page, 72, 72);
                foreach (object item in annots)
                {
                    // an annotation written in place is read as an object of its own
                    var annot = item as PdfObject;
                    if (annot == null && item is Dictionary<string, object>)
                        annot = new PdfObject(page.Document, -1, -1) { Value = item };
                    if (annot == null || annot.GetName("/Subtype") != "/Link")
                        continue;
                    C1.Win.Interop.Rect? rect = annot.GetRectOrNull("/Rect");
                    if (rect == null)
                        continue;
                    PdfAction action = PdfAction.Create(page.Document, annot.GetDictionary("/A"));
                    PdfDestination destination = action == null ? PdfDestination.Resolve(page.Document, annot.GetObject("/Dest")) : null;
                    C1LinkTargetBase target = CreateLinkTarget(action, destination);
                    if (target == null)
                        continue;
                    Rect r = rect.Value;
                    Point a = ToPage(toPage, r.Left, r.Top), b = ToPage(toPage, r.Right, r.Bottom);
                    var area = new Rect(Math.Min(a.X, b.X) * DipPerPoint, Math.Min(a.Y, b.Y) * DipPerPoint, Math.Abs(b.X - a.X) * DipPerPoint, Math.Abs(b.Y - a.Y) * DipPerPoint);
                    var page2 = target as C1LinkTargetPage;
                    string status = page2 != null ? string.Format("Page {0}", page2.PageIndex + 1) : action != null ? action.Target : null;
                    links.Add(new KeyValuePair<Rect, C1Hyperlink>(area, new C1Hyperlink(target, status)));
                }
            }
            return links;
        }

        /// <summary>
        /// The text of the page (from 0): its lines joined by spaces; empty for a page with no text or no such page.
        /// </summary>
        public string GetPageText(int pageIndex)
        {
            PdfTextPage text = GetTextPage(pageIndex);
            return text == null ? string.Empty : text.Text ?? string.Empty;
        }
        #endregion

        #region ranges and search
        TorveRexPageFragment GetFragment(int pageIndex)
        {
            C1Page page = GetLoadedPage(pageIndex);
            return page != null && page.HasFragments ? page.Fragments[0] as TorveRexPageFragment : null;
        }

        /// <summary>
        /// The text between two carets of this document (in either order); null when either is no caret of it or
        /// both are the same.
        /// </summary>
        public override BeldaTorRange GetDocumentRange(BeldaTorTextPosition startPosition, BeldaTorTextPosition endPosition, IC1TextMeasurementContext textMeasurementContext)
        {
            var start = startPosition as TorveRexTextPosition;
            var end = endPosition as TorveRexTextPosition;
            if (start == null || end == null || start.Equals(end) || start.Fragment.DocumentSource != this || end.Fragment.DocumentSource != this)
                return null;
            return new TorveRexDocumentRange(this, start, end);
        }

        /// <summary>The word at the caret (the character there when it is no letter or digit), or null.</summary>
        public override BeldaTorRange GetWordDocumentRange(BeldaTorTextPosition position, IC1TextMeasurementContext textMeasurementContext)
        {
            var p = position as TorveRexTextPosition;
            return p != null && p.Fragment.DocumentSource == this ? p.Fragment.GetWordRange(p) : null;
        }

        /// <summary>The whole text of the page, or null when it has none.</summary>
        public override BeldaTorRange GetPageDocumentRange(C1Page page, IC1TextMeasurementContext textMeasurementContext)
        {
            TorveRexPageFragment fragment = page != null ? GetFragment(page.PageIndex) : null;
            if (fragment == null || fragment.Page != page || !fragment.HasText(textMeasurementContext))
                return null;
            return new TorveRexDocumentRange(this, new TorveRexTextPosition(fragment, 0), new TorveRexTextPosition(fragment, GetPageText(page.PageIndex).Length));
        }

        /// <summary>The text of all pages, or null when the document has none.</summary>
        public override BeldaTorRange GetWholeDocumentRange(IC1TextMeasurementContext textMeasurementContext)
        {
            TorveRexPageFragment first = GetFragment(0), last = GetFragment(_pages.Count - 1);
            if (first == null || last == null)
                return null;
            return new TorveRexDocumentRange(this, new TorveRexTextPosition(first, 0), new TorveRexTextPosition(last, GetPageText(last.PageIndex).Length));
        }

        /// <summary>
        /// The places of the text on the page (from 0), in order (ignoring case unless matchCase; with wholeWord only
        /// where no letter or digit stands beside it).
        /// </summary>
        public IList<C1FoundPosition> FindText(int pageIndex, string text, bool matchCase, bool wholeWord)
        {
            var result = new List<C1FoundPosition>();
            TorveRexPageFragment fragment = GetFragment(pageIndex);
            if (fragment != null)
                foreach (TorveRexDocumentRange range in fragment.FindText(text, matchCase, wholeWord))
                    result.Add(new TorveRexFoundPosition(range));
            return result;
        }

        /// <summary>The text search manager's search of a page: the page's text, as FindText.</summary>
        internal override IList<C1FoundPosition> InternalFindText(C1Page page, C1FindTextParams findParams, IC1TextMeasurementContext textMeasurementContext)
        {
            if (page == null || findParams == null)
                return new C1FoundPosition[0];
            return FindText(page.PageIndex, findParams.Text, findParams.MatchCase, findParams.WholeWord);
        }
        #endregion

        sealed class PdfFeatures : BeldaTorSourceFeatures
        {
            public override bool SupportsPaginated { get { return true; } }
            public override bool SupportsNonPaginated { get { return false; } }
            public override bool SupportsTextSearchInPaginatedMode { get { return true; } }
            public override bool SupportsTextSelectionInPaginatedMode { get { return true; } }
        }
    }
}
