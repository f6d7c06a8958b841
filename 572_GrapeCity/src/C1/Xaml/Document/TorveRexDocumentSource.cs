using C1.Xaml.Document.Export;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf;
using GrapeCity.Documents.Pdf.Actions;
using GrapeCity.Documents.Pdf.Text;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Windows.Data.Pdf;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents the source providing its content from <see cref="Pdf"/> document.
    /// </summary>
    public class TorveRexDocumentSource : BeldaTorSource
    {
        private const bool c_DefUseSystemRendering = false;

        private static readonly BeldaTorSourceFeatures s_DefaultModeFeatures = new DefaultModeFeatures();
        private static readonly BeldaTorSourceFeatures s_SystemModeFeatures = new SystemModeFeatures();

        private BeldaTor _document;
        private List<C1Page> _pages;
        private bool _useSystemRendering;
        private IRandomAccessStream _stream;
        private IStorageFile _storageFile;
        private NetworkCredential _credential = new NetworkCredential();

        /// <summary>
        /// Initializes a new instance of the <see cref="TorveRexDocumentSource"/> class.
        /// </summary>
        public TorveRexDocumentSource()
        {
            C1.Util.Licensing.LicenseHelper.License(typeof(TorveRexDocumentSource), this);
        }

        /// <summary>
        /// Gets the document associated with this <see cref="TorveRexDocumentSource"/>.
        /// </summary>
        /// <remarks>
        /// If the source hasn't been loaded yet, a new empty document should be returned.
        /// </remarks>
        public override BeldaTor Document { get { return _document; } }

        /// <summary>
        /// Gets as much descriptive name of the underlying document as possible.
        /// </summary>
        public override string DocumentName
        {
            get
            {
                return _storageFile != null ? _storageFile.Name : "Pdf Document";
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the built-in brick algorithm or underlying Windows Runtime APIs should be used.
        /// </summary>
        /// <remarks>
        /// Please note that this property is capable of affecting the availability of certain features, see <see cref="BeldaTorSourceFeatures"/>.
        /// </remarks>
        public bool UseSystemRendering
        {
            get { return _useSystemRendering; }
            set
            {
                if (_useSystemRendering == value)
                    return;
                _useSystemRendering = value;
                Dirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the stream with Pdf data.
        /// </summary>
        public IRandomAccessStream Stream
        {
            get { return _stream; }
            set
            {
                if (_stream == value)
                    return;
                _stream = value;
                _storageFile = null;
                Dirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="StorageFile"/> containing Pdf data.
        /// </summary>
        public IStorageFile StorageFile
        {
            get { return _storageFile; }
            set
            {
                if (_storageFile == value)
                    return;
                _storageFile = value;
                _stream = null;
                Dirty = true;
            }
        }

        /// <summary>
        /// Gets the features of this <see cref="TorveRexDocumentSource"/> supported in the current mode.
        /// For the info on how to change the source's mode of operation, refer to <see cref="UseSystemRendering"/> property.
        /// </summary>
        public override BeldaTorSourceFeatures Features
        {
            get
            {
                if (_useSystemRendering)
                    return s_SystemModeFeatures;
                return s_DefaultModeFeatures;
            }
        }

        /// <summary>
        /// Gets the <see cref="Export.ExportProvider"/>s suitable for exporting the content of
        /// this <see cref="TorveRexDocumentSource"/> in the current mode.
        /// </summary>
        public override C1.Xaml.Document.Export.ExportProvider[] SupportedExportProviders
        {
            get
            {
                if (_useSystemRendering)
                    return new ExportProvider[] { ExportProvider.TiffExportProvider, ExportProvider.BmpExportProvider, ExportProvider.PngExportProvider, ExportProvider.JpegExportProvider, ExportProvider.GifExportProvider };
                return new ExportProvider[] { ExportProvider.HtmlExportProvider, ExportProvider.TiffExportProvider, ExportProvider.BmpExportProvider, ExportProvider.PngExportProvider, ExportProvider.JpegExportProvider, ExportProvider.GifExportProvider };
            }
        }

        /// <summary>
        /// Gets and sets credential for Pdf document
        /// </summary>
        public override NetworkCredential Credential
        {
            get { return _credential; }
            set { _credential = value; }
        }

        /// <summary>
        /// Gets a <see cref="C1PageSettings"/>structure containing the structure containing original view information of a page in the document.
        /// </summary>
        /// <remarks>
        /// If the source hasn't been loaded yet, this property returns null.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override C1PageSettings PageSettings
        {
            get
            {
                if (PageCount <= 0)
                    return null;
                C1Page page = GetPage(0);
                return 
                    new C1PageSettings
                    {
                        Width = new Unit(page.FullWidth, UnitTypeEnum.Dip),
                        Height = new Unit(page.FullHeight, UnitTypeEnum.Dip),
                        LeftMargin = Unit.Zero,
                        TopMargin = Unit.Zero,
                        RightMargin = Unit.Zero,
                        BottomMargin = Unit.Zero
                    };
            }
            set
            {
                throw new NotSupportedException();
            }
        }


        /// <summary>
        /// Get fonts of this document
        /// </summary>
        internal ICollection<GrapeCity.Documents.Pdf.Text.Font> GetFonts()
        {
            foreach (RenderObject section in _document.Body.Sections)
            {
                RenderPdf renderPdf = section as RenderPdf;
                if (renderPdf != null)
                {
                    return renderPdf.Doc.GetFonts();
                }
            }
            return null;
        }

        internal byte[] GetObjStream(int objID)
        {
            //Get Section
            foreach (RenderObject section in _document.Body.Sections)
            {
                RenderPdf renderPdf = section as RenderPdf;
                if (renderPdf != null)
                {
                    using (var stream = renderPdf.Doc.GetStreamObjectData(objID))
                    {
                        byte[] temp = new byte[stream.Length];
                        stream.Read(temp, 0, temp.Length);
                        return temp;
                    }
                }
            }
            return null;
        }

        void ClearDocument()
        {
            // Some document sections may be holding native resources, it's important to release them.
            foreach (RenderObject section in _document.Body.Sections)
            {
                var r = section as RenderPdf;
                if (r != null)
                    r.Dispose();
            }
            _document.Clear();
        }

        void ClearPages()
        {
            foreach (C1Page page in _pages)
            {
                if (page.Fragments.Count > 0)
                {
                    var frag = page.Fragments[0] as RenderPdfSystemFragment;
                    if (frag != null)
                    {
                        frag.Dispose();
                    }
                }
            }
            _pages.Clear();
        }

        void InitDocument(BeldaTor doc)
        {
            doc.MeasurementUnits = UnitTypeEnum.Dip;
            doc.CompatibilityOptions.BordersMode = BordersModeEnum.TalleRen;
        }

        /// <summary>
        /// Initializes the document and the page list.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            _document = new BeldaTor();
            InitDocument(_document);
            _pages = new List<C1Page>();
        }

        async Task InternalGenerateDefault(IExecutionContext context)
        {
            MemoryStream pdfStream = null;

            if (_stream != null)
            {
                pdfStream = new MemoryStream();
                _stream.Seek(0);
                await Utils.CopyStream(_stream, pdfStream);
            }
            else if (_storageFile != null)
            {
                using (var sourceStream = await _storageFile.OpenReadAsync())
                {
                    pdfStream = new MemoryStream();
                    await Utils.CopyStream(sourceStream, pdfStream);
                }
            }
            else
            {
                return;
            }
            pdfStream.Seek(0, SeekOrigin.Begin);
            var gcpdf = new GcPdfDocument(Utils.GcBundleKey);
            string pass = (_credential != null && !string.IsNullOrEmpty(_credential.Password))
                ? _credential.Password
                : null;
            try
            {
                gcpdf.Load(pdfStream, pass);
            }
            catch (GrapeCity.Documents.Pdf.PdfPasswordException ex)
            {
                // Throw specific TorveRexDocumentSource exception
                throw new PdfPasswordException(ex.Message, ex);
            }


            // load outlines (bookmarks)
            AddOutlines(gcpdf, gcpdf.Outlines, _document.Outlines);

            // put PDF content into BeldaTor model
            var section = new RenderPdf { Doc = gcpdf };
            _document.Body.Sections.Add(section);

            // assign document info from Pdf to BeldaTor.Info
            var info = gcpdf.DocumentInfo;
            if (info != null)
            {
                DocumentInfo dstInfo = _document.DocumentInfo;
                dstInfo.Author = info.Author;
                dstInfo.Title = info.Title;
                dstInfo.Creator = info.Creator;
                dstInfo.Subject = info.Subject;
                if (info.Keywords != null)
                    dstInfo.Keywords = info.Keywords.Split(',');
                if (info.CreationDate.HasValue && !info.CreationDate.Value.IsString)
                {
                    dstInfo.CreationTime = info.CreationDate.Value.DateTimeValue;
                }
                if (info.ModifyDate.HasValue && !info.ModifyDate.Value.IsString)
                {
                    dstInfo.RevisionTime = info.ModifyDate.Value.DateTimeValue;
                }
            }

            // create C1Pages based on PdfPages and add corresponding fragments
            foreach (GrapeCity.Documents.Pdf.Page pdfPage in gcpdf.Pages)
            {
                var page = new C1Page(_document);
                SizeF size = pdfPage.GetRenderSize(96f, 96f);
                page.PageIndex = (int)pdfPage.Index;
                page.PageNo = page.PageIndex + 1;
                page.FullWidth = size.Width;
                page.FullHeight = size.Height;
                RenderPdfFragment frag = new RenderPdfFragment(section);
                frag.PdfPage = pdfPage;
                frag.Bounds = new Rect(0, 0, page.FullWidth, page.FullHeight);
                page.Fragments.Add(frag);
                _pages.Add(page);
            }
            PageCount = _pages.Count;
            OnPageCountChanged();
        }
        async Task InternalGenerateSystemAsync(IExecutionContext context)
        {

            PdfPage[] pdfPages;
            string pass = (_credential != null && !string.IsNullOrEmpty(_credential.Password))
                ? _credential.Password
                : null;
            PdfDocument pdf;
            try
            {
                if (_stream != null)
                {
                    if (pass != null)
                        pdf = await PdfDocument.LoadFromStreamAsync(_stream, pass);
                    else
                        pdf = await PdfDocument.LoadFromStreamAsync(_stream);
                }
                else
                {
                    if (pass != null)
                        pdf = await PdfDocument.LoadFromFileAsync(_storageFile, pass);
                    else
                        pdf = await PdfDocument.LoadFromFileAsync(_storageFile);
                }
            }
            catch (Exception ex)
            {
                // Throw specific TorveRexDocumentSource exception
                if (ex.HResult == -2147023573)
                    throw new PdfPasswordException(ex.Message, ex);
                else
                    throw;
            }

            var tasks = new Task[(int)pdf.PageCount];
            pdfPages = new PdfPage[pdf.PageCount];
            for (uint idx = 0; idx < tasks.Length; idx++)
            {
                pdfPages[idx] = pdf.GetPage(idx);
                tasks[idx] = pdfPages[idx].PreparePageAsync().AsTask();
            }
            await Task.WhenAll(tasks);

            // put PDF content into BeldaTor model
            var section = new RenderPdfSystem();
            _document.Body.Sections.Add(section);

            // create C1Pages based on PdfPages and add corresponding fragments
            foreach (PdfPage pdfPage in pdfPages)
            {
                var page = new C1Page(_document);
                page.PageIndex = (int)pdfPage.Index;
                page.PageNo = page.PageIndex + 1;
                page.FullWidth = pdfPage.Size.Width;
                page.FullHeight = pdfPage.Size.Height;
                RenderPdfSystemFragment frag = new RenderPdfSystemFragment(section);
                frag.PdfPage = pdfPage;
                frag.Bounds = new Rect(0, 0, page.FullWidth, page.FullHeight);
                page.Fragments.Add(frag);
                _pages.Add(page);
            }
            PageCount = pdfPages.Length;
            OnPageCountChanged();
        }

        void AddOutlines(GcPdfDocument doc, IList<GrapeCity.Documents.Pdf.OutlineNode> src, OutlineNodeCollection dst)
        {
            foreach (var outlineNode in src)
            {
                var node = new OutlineNode();
                node.Caption = outlineNode.Title;
                node.LinkTarget = CreateLinkTarget(doc, outlineNode.Action, outlineNode.Dest);
                if (outlineNode.HasChildren)
                {
                    AddOutlines(doc, outlineNode.Children, node.Children);
                }
                dst.Add(node);
            }
        }

        internal static C1LinkTargetBase CreateLinkTarget(GcPdfDocument doc, DestinationBase pd)
        {
            if (pd == null)
                return null;

            Destination pdDestBase;
            var pdDestRef = pd as DestinationRef;
            if (pdDestRef != null)
            {
                if (!doc.NamedDestinations.TryGetValue(pdDestRef.Name, out pdDestBase))
                    return null;
            }
            else
            {
                pdDestBase = pd as Destination;
            }

            if (pdDestBase == null || pdDestBase.Page == null)
                return null;

            SizeF pageSize = pdDestBase.Page.GetRenderSize(96, 96);

            Rect rect;

            var fit = pdDestBase as DestinationFit;
            if (fit != null)
            {
                rect = new Rect(0, 0, pageSize.Width, pageSize.Height);
            }
            else
            {
                var fitb = pdDestBase as DestinationFitB;
                if (fitb != null)
                {
                    rect = new Rect(0, 0, pageSize.Width, pageSize.Height);
                }
                else
                {
                    var fitbh = pdDestBase as DestinationFitBH;
                    if (fitbh != null)
                    {
                        rect = new Rect(0, fitbh.Top ?? 0, 0, 0);
                    }
                    else
                    {
                        var fitbv = pdDestBase as DestinationFitBV;
                        if (fitbv != null)
                        {
                            rect = new Rect(fitbv.Left ?? 0, 0, 0, 0);
                        }
                        else
                        {
                            var fith = pdDestBase as DestinationFitH;
                            if (fith != null)
                            {
                                rect = new Rect(0, fith.Top ?? 0, 0, 0);
                            }
                            else
                            {
                                var fitr = pdDestBase as DestinationFitR;
                                if (fitr != null)
                                {
                                    rect = fitr.Bounds.ToC1Rect();
                                }
                                else
                                {
                                    var fitv = pdDestBase as DestinationFitV;
                                    if (fitv != null)
                                    {
                                        rect = new Rect(fitv.Left ?? 0, 0, 0, 0);
                                    }
                                    else
                                    {
                                        var xyz = pdDestBase as DestinationXYZ;
                                        if (xyz != null)
                                        {
                                            rect = new Rect(xyz.Left ?? 0, xyz.Top ?? 0, 0, 0);
                                        }
                                        else
                                        {
                                            rect = new Rect(0, 0, 0, 0); // empty
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return new C1LinkTargetPage(null, pdDestBase.Page.Index, rect);
        }

        internal static C1LinkTargetBase CreateLinkTarget(GcPdfDocument doc, ActionBase pa, DestinationBase pd)
        {
            if (pa != null)
            {
                var agoTo = pa as ActionGoTo;
                if (agoTo != null)
                {
                    return CreateLinkTarget(doc, agoTo.Dest);
                }

                var auri = pa as ActionURI;
                if (auri != null)
                {
                    if (!string.IsNullOrEmpty(auri.URI))
                    {
                        // support only files here, ignoring URIs until we have a uri target.
                        return new C1LinkTargetFile(auri.URI);
                    }

                    return null;
                }

                return null;
            }
            else if (pd != null)
            {
                return CreateLinkTarget(doc, pd);
            }
            return null;
        }

        internal override C1BookmarkPosition InternalGetLinkTargetPosition(
            C1LinkTargetBase linkTarget, IExecutionContext context)
        {
            var p = linkTarget as C1LinkTargetPage;
            return p != null
                ? new C1BookmarkPosition(p.PageIndex, p.PageBounds)
                : null;
        }

        internal override C1Page InternalGetPage(int pageIndex, IExecutionContext context)
        {
            return GetLoadedPage(pageIndex);
        }

        internal override void InternalSetupExporter(C1.Xaml.Document.Export.ExportFilter exporter)
        {
            base.InternalSetupExporter(exporter);
            exporter.MaxPageNumber = _pages.Count > 0 ? _pages.Count : (int?)null;
        }

        internal override void InternalExport(C1.Xaml.Document.Export.ExportFilter exporter, IExecutionContext context)
        {
            exporter.Pages = _pages;
            exporter.Document = _document;
            try
            {
                exporter.Export(context);
            }
            finally
            {
                exporter.Document = null;
                exporter.Pages = null;
            }
        }

        internal override void InternalValidateParameters(List<ParameterValidationError> errors,
            IExecutionContext context)
        {
        }

        internal override C1BookmarkPosition InternalExecuteAction(BeldaTorAction action, IExecutionContext context)
        {
            // nothing to do
            return null;
        }

        internal override void InternalGenerate(IExecutionContext context)
        {
            if (_stream == null && _storageFile == null)
                return;

            // Dispose of old pages before generating a new one (even if exception is thrown during generation).
            InternalClearContent();

            if (_useSystemRendering)
            {
                InternalGenerateSystemAsync(context).GetAwaiter().GetResult();
            }
            else
            {
                InternalGenerateDefault(context).GetAwaiter().GetResult();
            }
        }

        internal override void InternalDispose()
        {
            ClearPages();
            ClearDocument();
            base.InternalDispose();
        }

        internal override void InternalClearContent()
        {
            ClearPages();
            ClearDocument();
            InitDocument(_document);
        }

        /// <summary>
        /// Loads <see cref="TorveRexDocumentSource"/> document from a stream of Pdf content.
        /// </summary>
        /// <param name="stream">The stream of content.</param>
        /// <param name="password">An optional password to open the pdf.</param>
        public async Task LoadFromStreamAsync(IRandomAccessStream stream, string password = null)
        {
            if (IsBusy)
                throw new Exception(string.Format(Strings.DocumentSourceBusy, GetType().Name));

            Stream = stream;
            StorageFile = null;

            if (!string.IsNullOrEmpty(password))
                _credential = new NetworkCredential(null, password);

            await GenerateAsync();
        }

        /// <summary>
        /// Loads <see cref="TorveRexDocumentSource"/> document from a <see cref="StorageFile"/> containing Pdf content.
        /// </summary>
        /// <param name="storageFile">The storage file.</param>
        /// <param name="password">An optional password to open the pdf.</param>
        public async Task LoadFromFileAsync(IStorageFile storageFile, string password = null)
        {
            if (IsBusy)
                throw new Exception(string.Format(Strings.DocumentSourceBusy, GetType().Name));

            Stream = null;
            StorageFile = storageFile;

            if (!string.IsNullOrEmpty(password))
                _credential = new NetworkCredential(null, password);

            await GenerateAsync();
        }


        /// <summary>
        /// Gets a <see cref="C1Page"/> object for the given index.
        /// </summary>
        /// <param name="pageIndex">Zero based index of the page.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override C1Page GetLoadedPage(int pageIndex)
        {
            return pageIndex >= 0 && pageIndex < _pages.Count ? _pages[pageIndex] : null;
        }

        /// <summary>
        /// Returns a <see cref="BeldaTorRange"/> of PDF for a given range of characters inside a page.
        /// </summary>
        /// <param name="startPosition">Represents a start position of some character inside some page</param>
        /// <param name="endPosition">Represents an end position of some character inside some page</param>
        /// <param name="textMeasurementContext">Used to measure the position of given text in the fragment (usually from PageViewer).</param>
        /// <returns>
        /// <see cref="BeldaTorRange"/> representing given range of characters.
        /// </returns>
        public override BeldaTorRange GetDocumentRange(BeldaTorTextPosition startPosition, BeldaTorTextPosition endPosition, IC1TextMeasurementContext textMeasurementContext)
        {
            var fromPos = startPosition as RenderPdfFragment.TextPosition;
            var toPos = endPosition as RenderPdfFragment.TextPosition;

            if (fromPos == null || toPos == null || fromPos == toPos)
            {
                return null;
            }

            if (fromPos.Fragment == toPos.Fragment)
            {
                return ((IC1TextFragment)fromPos.Fragment).GetDocumentRange(fromPos, toPos, textMeasurementContext);
            }
            else
            {
                return RenderPdfFragment.DocumentRangeEx.Create(fromPos, toPos, this);
            }
        }

        /// <summary>
        /// Returns a <see cref="BeldaTorRange"/> for a page.
        /// </summary>
        /// <param name="page">Page which range to return.</param>
        /// <param name="textMeasurementContext">Used to measure the position of given text in the fragment (usually from PageViewer).</param>
        public override BeldaTorRange GetPageDocumentRange(C1Page page, IC1TextMeasurementContext textMeasurementContext)
        {
            return RenderPdfFragment.DocumentRangeEx.Create(page);
        }

        /// <summary>
        /// Returns a <see cref="BeldaTorRange"/> for entire PDF.
        /// </summary>
        /// <param name="textMeasurementContext">Used to measure the position of given text in the fragment (usually from PageViewer).</param>
        public override BeldaTorRange GetWholeDocumentRange(IC1TextMeasurementContext textMeasurementContext)
        {
            return RenderPdfFragment.DocumentRangeEx.Create(this);
        }

        private class DefaultModeFeatures : BeldaTorSourceFeatures
        {
            public override bool SupportsPaginated { get { return true; } }
            public override bool SupportsNonPaginated { get { return false; } }
            public override bool SupportsTextSearchInPaginatedMode { get { return true; } }
            public override bool SupportsTextSelectionInPaginatedMode { get { return true; } }
            public override bool SupportsPageSettings { get { return false; } }
        }

        private class SystemModeFeatures : BeldaTorSourceFeatures
        {
            public override bool SupportsPaginated { get { return true; } }
            public override bool SupportsNonPaginated { get { return false; } }
            public override bool SupportsTextSearchInPaginatedMode { get { return false; } }
            public override bool SupportsTextSelectionInPaginatedMode { get { return false; } }
            public override bool SupportsPageSettings { get { return false; } }
        }

    }

    class RenderPdf : RenderSection
    {
        public GcPdfDocument Doc { get; set; }

        public override void Clear()
        {
            base.Clear();
            Dispose();
        }

        public void Dispose()
        {
            if (Doc != null)
            {
                var tmp = Doc;
                Doc = null;
#if UWP||NETFX_CORE
                tmp.Dispose();
#else
                tmp.Dispose(false);
#endif
            }
        }
    }
}
