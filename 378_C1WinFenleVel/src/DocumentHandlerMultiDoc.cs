/*
 * Connects a C1MultiDocument to the preview pane. The constructor subscribes to the document's
 * busy, pages-added, pages-changed and pages-cleared events, and to long-operation events when
 * HandleLongOperation is true. The page handlers keep pane.Pages in step by building one
 * PreviewPageMultiDoc per document page inside a DocumentChangingSection. While the document is
 * not idle, a pane BusySection is held, and Disposing removes the same subscriptions and releases
 * that section. Page geometry, hyperlinks and anchors are converted to pane pixels using DpiX and
 * DpiY. VisitedDocumentStorageMultiDoc reloads a saved document from a stream.
 */
namespace C1.Win.FenleVel
{
    using System;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Drawing.Imaging;
    using System.Drawing.Drawing2D;
    using System.IO;
    using C1.FenleVel;

    class DocumentHandlerMultiDoc : DocumentHandlerBase
    {
        public DocumentHandlerMultiDoc(FenleVelPane pane, C1.FenleVel.C1MultiDocument doc) : base(pane)
        {
            _doc = doc;

            _doc.BusyStateChanged += new EventHandler(DocBusyStateChanged);
            _doc.PagesAdded += new PagesEventHandler(DocPagesAdded);
            _doc.PagesChanged += new PagesEventHandler(DocPagesChanged);
            _doc.PagesClear += new EventHandler(DocPagesClear);
            // HandleLongOperation is virtual and is read here in the base constructor, so a
            // subclass override already applies at this point. Disposing reads it again to remove
            // the same subscription.
            if (HandleLongOperation)
                _doc.LongOperation += new LongOperationEventHandler(DocLongOperation);
        }

        /// <summary>
        /// Gives high-quality smoothing unless the pane's DefaultSmoothingMode compatibility option
        /// is set. It is evaluated for each page created, so an option change only affects pages
        /// made afterwards.
        /// </summary>
        private SmoothingMode GetSmoothingMode()
        {
            if (!_pane.CompatibilityOptions.DefaultSmoothingMode)
                return SmoothingMode.HighQuality;
            return SmoothingMode.Default;
        }

        C1.FenleVel.C1MultiDocument _doc;
        PageSettings _pageSettings;

        /// <summary>
        /// Non-null only while this handler is keeping the pane busy on the document's behalf.
        /// </summary>
        FenleVelPane.BusySection _paneBusySection;
        private void DocBusyStateChanged(object sender, EventArgs e)
        {
            // Events that arrive when there is no pane are ignored.
            if (_pane == null)
                return;

            if (((C1.FenleVel.C1MultiDocument)sender).BusyState != BusyStateEnum.Idle)
            {
                // A section opens only if none is held and the pane isn't already busy, so
                // repeated non-idle notifications don't stack sections. When another owner already
                // made the pane busy, nothing is held and nothing is released on idle.
                if (_paneBusySection == null && !_pane.Busy)
                    _paneBusySection = new FenleVelPane.BusySection(_pane);
            }
            else
            {
                // Returning to Idle releases the section this handler opened, if any.
                if (_paneBusySection != null)
                {
                    _paneBusySection.Dispose();
                    _paneBusySection = null;
                }
            }
        }

        void DocPagesAdded(C1.FenleVel.C1MultiDocument sender, C1.FenleVel.PagesEventArgs e)
        {
            using (new DocumentChangingSection(this))
            {
                // Pages are inserted starting at FirstPageIndex. For example, FirstPageIndex 3
                // with PageCount 2 inserts at 3 then 4, and later pane pages shift down by two.
                for (int i = 0; i < e.PageCount; ++i)
                    _pane.Pages.Insert(i + e.FirstPageIndex, new PreviewPageMultiDoc(_doc, i + e.FirstPageIndex, GetSmoothingMode(), _pane.DpiX, _pane.DpiY));
            }
        }

        void DocPagesChanged(C1.FenleVel.C1MultiDocument sender, C1.FenleVel.PagesEventArgs e)
        {
            using (new DocumentChangingSection(this))
            {
                // Replaces pages in place, so indices FirstPageIndex through
                // FirstPageIndex+PageCount-1 must already exist in pane.Pages.
                for (int i = 0; i < e.PageCount; ++i)
                    _pane.Pages[i + e.FirstPageIndex] = new PreviewPageMultiDoc(_doc, i + e.FirstPageIndex, GetSmoothingMode(), _pane.DpiX, _pane.DpiY);
            }
        }

        void DocPagesClear(object sender, EventArgs e)
        {
            using (new DocumentChangingSection(this))
            {
                _pane.Pages.Clear();
            }
        }

        void DocLongOperation(object sender, LongOperationEventArgs e)
        {
            // The pane is checked for null because this event may still fire after the pane
            // reference is gone.
            if (_pane != null)
                _pane.OnLongOperation(e.Complete, e.CanCancel);
        }

        protected override void Disposing()
        {
            if (_doc != null)
            {
                // Removing the subscription with a new delegate works because delegate equality
                // compares the target and the method, not the instance.
                _doc.BusyStateChanged -= new EventHandler(DocBusyStateChanged);
                _doc.PagesAdded -= new PagesEventHandler(DocPagesAdded);
                _doc.PagesChanged -= new PagesEventHandler(DocPagesChanged);
                _doc.PagesClear -= new EventHandler(DocPagesClear);
                // This mirrors the constructor's condition, so only a subscription that was
                // actually made is removed.
                if (HandleLongOperation)
                    _doc.LongOperation -= new LongOperationEventHandler(DocLongOperation);
                _doc = null;
            }
            // Releases a section still held when disposal happens mid-operation, so the pane isn't
            // left busy.
            if (_paneBusySection != null)
            {
                _paneBusySection.Dispose();
                _paneBusySection = null;
            }
            base.Disposing();
        }

        protected override Type GetVisitedDocumentStorageType()
        {
            return typeof(VisitedDocumentStorageMultiDoc);
        }

        protected override void SaveDocumentToStream(Stream stream)
        {
            _doc.Save(stream);
        }

        protected virtual bool HandleLongOperation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns 0 for an out-of-range index or for a pane page that isn't a PreviewPageMultiDoc.
        /// Otherwise it returns the page number the document reported, which is not derived from
        /// the index.
        /// </summary>
        public override int GetPageNo(int pageIdx)
        {
            if (pageIdx < 0 || pageIdx >= _pane.Pages.Count)
                return 0;
            PreviewPageMultiDoc page = _pane.Pages[pageIdx] as PreviewPageMultiDoc;
            if (page == null)
                return 0;
            return page.PageNo;
        }

        public override void RefreshPreview()
        {
            // An empty document is generated instead of listed, and this branch adds no pane pages
            // itself.
            if (_doc.PageCount == 0)
            {
                _doc.Generate();
            }
            else
            {
                // Appends one preview page per existing document page, batched between
                // BeginChanges and EndChanges. Progress is reported before each completes: with
                // four pages it is 0, 0.25, 0.5, then 0.75.
                _pane.Pages.BeginChanges();
                for (int i = 0; i < _doc.PageCount; ++i)
                {
                    _pane.Pages.Add(new PreviewPageMultiDoc(_doc, i, GetSmoothingMode(), _pane.DpiX, _pane.DpiY));
                    _pane.OnLongOperation((double)i / _doc.PageCount, false);
                }
                _pane.Pages.EndChanges();
            }
        }

        public override void Reflow()
        {
        }

        public override bool SetPageMargin(MarginIndexEnum marginIndex, float value)
        {
            return false;
        }

        public override object Document
        {
            get
            {
                return _doc;
            }
        }

        public override PageSettings PageSettings
        {
            get
            {
                // Built once from the first item's print document and then cached. A null result
                // for a missing document or no items is not cached, so a later read tries again.
                if (_pageSettings == null)
                {
                    if (_doc == null || _doc.Items.Count <= 0)
                        return null;

                    // The item document is disposed when this block ends, so only the converted
                    // PageSettings is kept. The pane's printer settings are passed when a pane
                    // exists.
                    using (C1PrintDocument pd = (C1PrintDocument)_doc.Items[0].GetDocument())
                    {
                        _pageSettings = pd.PageLayout.PageSettings.ToPageSettings(pd, _pane == null ? null : _pane.PrinterSettings);
                    }
                }
                return _pageSettings;
            }
            // Ignores assignments, consistent with CanSetPageSettings returning false.
            set
            {
            }
        }

        public override bool CanSetPageSettings
        {
            get
            {
                return false;
            }
        }

        public override bool Reflowable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike GetPageNo, pageIdx is not range-checked here. Zeros are returned when there is no
        /// pane or the page is of another type.
        /// </summary>
        public override void GetPageLayout(int pageIdx, out SizeF pageSize, out RectangleF contentRectangle, out float headerHeight, out float footerHeight)
        {
            PreviewPageMultiDoc page = null;
            if (_pane != null)
                page = _pane.Pages[pageIdx] as PreviewPageMultiDoc;

            if (page == null)
            {
                pageSize = Size.Empty;
                contentRectangle = RectangleF.Empty;
                headerHeight = footerHeight = 0;
            }
            else
            {
                pageSize = page.PageSize;
                contentRectangle = page.ContentRectangle;
                headerHeight = page.HeaderHeight;
                footerHeight = page.FooterHeight;
            }
        }

        public override C1.FenleVel.C1HyperlinkInfoCollection GetPageHyperlinksMap(int pageIndex)
        {
            // The document supplies the hyperlink map already scaled to the pane's DPI.
            return _doc.GetPageHyperlinks(pageIndex, _pane.DpiX, _pane.DpiY);
        }

        public override C1.FenleVel.C1AnchorInfo FindAnchor(string anchorName)
        {
            // A missing anchor yields null. Otherwise the location is rebuilt with each bound
            // converted from its own units and DPI to pane pixels: X and Width use DpiX, Y and
            // Height use DpiY. The result records Pixel units at DpiX.
            C1.FenleVel.C1AnchorInfo anchorDocumentLocation = _doc.FindAnchor(anchorName);
            if (anchorDocumentLocation == null)
                return null;
            return new C1.FenleVel.C1AnchorInfo(
                anchorDocumentLocation.Anchor,
                new C1.FenleVel.DocumentLocation(
                    anchorDocumentLocation.DocumentLocation.PageNo,
                    anchorDocumentLocation.DocumentLocation.PageIndex,
                    new C1.FenleVel.RectangleD(
                        Utils.ConvertUnits(anchorDocumentLocation.DocumentLocation.Bounds.X, anchorDocumentLocation.DocumentLocation.Units, UnitTypeEnum.Pixel, anchorDocumentLocation.DocumentLocation.Dpi, _pane.DpiX),
                        Utils.ConvertUnits(anchorDocumentLocation.DocumentLocation.Bounds.Y, anchorDocumentLocation.DocumentLocation.Units, UnitTypeEnum.Pixel, anchorDocumentLocation.DocumentLocation.Dpi, _pane.DpiY),
                        Utils.ConvertUnits(anchorDocumentLocation.DocumentLocation.Bounds.Width, anchorDocumentLocation.DocumentLocation.Units, UnitTypeEnum.Pixel, anchorDocumentLocation.DocumentLocation.Dpi, _pane.DpiX),
                        Utils.ConvertUnits(anchorDocumentLocation.DocumentLocation.Bounds.Height, anchorDocumentLocation.DocumentLocation.Units, UnitTypeEnum.Pixel, anchorDocumentLocation.DocumentLocation.Dpi, _pane.DpiY)
                        ),
                    UnitTypeEnum.Pixel,
                    _pane.DpiX
                    )
                    );
        }

        public override bool GetDocumentLocationInfo(C1.FenleVel.IDocumentLocation documentLocation, out int pageIndex, out RectangleF pageRect)
        {
            // Always reports success. The page index passes through unchanged, and the rectangle
            // is converted to pane pixels the same way as in FindAnchor.
            pageIndex = documentLocation.PageIndex;
            pageRect = new C1.FenleVel.RectangleD(
                Utils.ConvertUnits(documentLocation.Location.X, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiX),
                Utils.ConvertUnits(documentLocation.Location.Y, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiY),
                Utils.ConvertUnits(documentLocation.Location.Width, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiX),
                Utils.ConvertUnits(documentLocation.Location.Height, documentLocation.LocationUnit, UnitTypeEnum.Pixel, documentLocation.LocationDpi, _pane.DpiY)
                ).ToRectangleF();
            return true;
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class VisitedDocumentStorageMultiDoc : VisitedDocumentStorage
    {
        protected override object CreateDocument(Stream stream)
        {
            // Creates an empty document through the pane's factory and fills it from the current
            // stream position.
            C1.FenleVel.C1MultiDocument doc = FenleVelPane.NewC1MultiDocument();
            doc.Load(stream);
            return doc;
        }
    }

    public class PreviewPageMultiDoc : PreviewPageDocBase
    {
        /// <summary>
        /// The page number and resolved page come from the document. Size and content rectangle are
        /// laid out in pixels at the given DPI, and the header and footer heights are converted
        /// with FromRU using dpiY because they are vertical lengths.
        /// </summary>
        public PreviewPageMultiDoc(C1.FenleVel.C1MultiDocument doc, int pageIdx, SmoothingMode smoothingMode, float dpiX, float dpiY) : base(doc, pageIdx, smoothingMode)
        {
            C1.FenleVel.ResolvedPage page;
            doc.GetPageInfo(pageIdx, out _pageNo, out page);

            PrintingUtil.LayoutPage(page, UnitTypeEnum.Pixel, dpiX, dpiY, out _pageSize, out _contentRectangle);

            _headerHeight = (float)page.Document.FromRU(page.Header.Bounds.Height, UnitTypeEnum.Pixel, dpiY);
            _footerHeight = (float)page.Document.FromRU(page.Footer.Bounds.Height, UnitTypeEnum.Pixel, dpiY);
        }

        /// <summary>
        /// The argument is ignored, and metafiles are always made with renderInputControls true.
        /// </summary>
        protected override Metafile MakeMetafile(bool renderInputControls)
        {
            return base.MakeMetafile(true);
        }

        SizeF _pageSize;
        internal SizeF PageSize
        {
            get
            {
                return _pageSize;
            }
        }

        RectangleF _contentRectangle;
        internal RectangleF ContentRectangle
        {
            get
            {
                return _contentRectangle;
            }
        }

        float _headerHeight;
        internal float HeaderHeight
        {
            get
            {
                return _headerHeight;
            }
        }

        float _footerHeight;
        internal float FooterHeight
        {
            get
            {
                return _footerHeight;
            }
        }

        int _pageNo;
        internal int PageNo
        {
            get
            {
                return _pageNo;
            }
        }

        /// <summary>
        /// The argument is ignored, and the image is always requested with renderInputControls
        /// false.
        /// </summary>
        public override Image GetImage(bool renderInputControls)
        {
            return base.GetImage(false);
        }

        /// <summary>
        /// Does nothing for these pages.
        /// </summary>
        public override void RefreshImage()
        { }
    }

    /// <summary>
    /// Holds a page index and bounds fixed at construction as a link target.
    /// </summary>
    class C1LinkTargetMultiDocumentLocation : C1.FenleVel.C1LinkTarget
    {
        int _pageIndex;
        RectangleF _bounds;
        public C1LinkTargetMultiDocumentLocation(int pageIndex, RectangleF bounds)
        {
            _pageIndex = pageIndex;
            _bounds = bounds;
        }

        public int PageIndex { get { return _pageIndex; } }
        public RectangleF Bounds { get { return _bounds; } }
    }
}
