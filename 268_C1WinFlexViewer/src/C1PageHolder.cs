using System;
using System.Windows.Forms;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
using C1.Win.Bitmap;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Win.DxToolkit;
using System.Globalization;

namespace C1.Win.FlexViewer
{
    internal class C1PageHolder : IDisposable
    {
        int _pageIndex;
        C1FlexViewerPane _fvp;
        PageElement _pageElement;
        C1Page _page;

        C1Bitmap _thumbImage;
        static object _thumbImageLock = new object(); // protection for multithreaded thumb loader

        float _pageHeight;
        float _pageWidth;

        internal C1PageHolder(C1FlexViewerPane fvp, int index)
        {
            _fvp = fvp;
            _pageIndex = index;

            _pageHeight = _fvp.LoadingPageSize.Height;
            _pageWidth = _fvp.LoadingPageSize.Width;

            this.UpdatePage();
        }

        public void Dispose()
        {
            this.ClearThumbImage();
        }

        internal C1Page Page
        {
            get { return _page; }
        }

        internal int PageIndex
        {
            get { return _pageIndex; }
        }

        internal float PageWidth
        {
            get { return _pageWidth; }
        }

        internal float PageHeight
        {
            get { return _pageHeight; }
        }

        internal PageElement PageElement
        {
            get
            {
                return _pageElement;
            }
            set
            {
                _pageElement = value;
            }
        }

        internal C1FlexViewerPane Pane
        {
            get { return _fvp; }
        }

        internal void SetThumbImage(C1Bitmap c1bmp)
        {
            // The lock is static, so it is shared by every holder. Thumbnails loaded on another
            // thread never race with drawing or clearing on any page.
            lock (_thumbImageLock)
            {
                // The previous bitmap is not disposed here. Only ClearThumbImage disposes the one
                // it holds.
                _thumbImage = c1bmp; // overwrite
            }
        }

        internal Bitmap1 GetD2DBitmap(DeviceContext rt)
        {
            Bitmap1 rv = null;
            lock (_thumbImageLock)
            {
                if (_thumbImage != null)
                    rv = _thumbImage.ToD2DBitmap1(rt);
            }
            return rv;
        }

        internal void ClearThumbImage()
        {
            lock (_thumbImageLock)
            {
                if (_thumbImage != null)
                {
                    _thumbImage.Dispose();
                    _thumbImage = null;
                }
            }
        }

        internal bool UpdatePage()
        {
            // A page that is already loaded is never fetched again, so its size and the shared
            // loading size are set only once.
            if (_page != null) return true;
            
            // This returns null while the page is still loading; the holder then keeps the loading
            // placeholder size and the method returns false.
            _page = _fvp.DocumentSource.GetLoadedPage(_pageIndex);

            if (_page != null)
            {
                // for multiple page view - detect whether any dimensions are wider than the largest standard size. Only needed for Paginated documents (multipage view).
                if (_page.X > 0 && _fvp.Paginated)
                    _fvp.HasWidePages = true;

                // Page sizes are kept in device-independent pixels (C1DXGraphics draws pages at 96 dpi,
                // PageGridPanel's grips work in DIPs), so every holder and the view layout use
                // one unit whatever the document's own measurement unit is.
                UnitTypeEnum old = _page.Document.MeasurementUnits;
                _pageHeight = (float)Unit.Convert(_page.FullHeight, old, UnitTypeEnum.Dip);
                _pageWidth = (float)Unit.Convert(_page.FullWidth, old, UnitTypeEnum.Dip);

                // for paginated documents, once the first real page size is known, make the width of the pages not yet loaded consistent with it
                if (!_fvp.LoadingPageSizeUpdated && _fvp.Paginated)
                {
                    _fvp.LoadingPageSizeUpdated = true;

                    System.Drawing.Size sz = _fvp.LoadingPageSize;
                    sz.Width = (int)Math.Round(_pageWidth);
                    _fvp.LoadingPageSize = sz;

                    var holders = _fvp.PageHolders;
                    for (int i = 0; i < holders.Count; i ++)
                    {
                        C1PageHolder holder = holders[i];
                        // Only holders whose page has not loaded yet take the new width; loaded
                        // holders keep their real measured width.
                        if (holder._page == null)
                        {
                            holder._pageWidth = sz.Width;
                            // Changing the width alone does not resize the element, so the target
                            // size is pushed again for each placeholder.
                            holder.UpdateTargetSize();
                        }
                    }
                }
                
                // This runs after the loop, so this holder's own element also gets its real size,
                // not the loading width.
                UpdateTargetSize();
                if (_fvp.ThumbViewActive)
                    _fvp.ThumbPanel.Invalidate();

                return true;
            }
            return false;
        }

        internal void UpdateTargetSize()
        {
            // Paginated views can be rotated, so their target size swaps width and height. Other
            // views always use the unrotated page size.
            if (_fvp.Paginated)
            {
                UpdateSizeForRotatedView();
            }
            else
            {
                if (_pageElement != null)
                {
                    _pageElement.TargetHeight = _pageHeight;
                    _pageElement.TargetWidth = _pageWidth;
                }
            }
        }

        internal void UpdateSizeForRotatedView()
        {
            var pe = _pageElement;
            if (pe != null)
            {
                // A 90-degree rotation in either direction swaps the target width and height. A
                // 180-degree rotation keeps them.
                switch (_fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.NoRotation:
                    case FlexViewerRotateView.Rotation180:
                        pe.TargetHeight = _pageHeight;
                        pe.TargetWidth = _pageWidth;
                        break;
                    case FlexViewerRotateView.Rotation90Clockwise:
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        pe.TargetHeight = _pageWidth;
                        pe.TargetWidth = _pageHeight;
                        break;
                }

                // The element is invalidated after the size changes so that layout and drawing
                // pick up the new target size.
                pe.Invalidate();
            }
        }

        internal HitTestInfo HitTest(double x, double y)
        {
            HitTestInfo hti = new HitTestInfo();
            bool hitted = false;

            if (_page != null)
            {
                switch (_fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.Rotation90Clockwise:
                        double x01 = y;
                        // Rotation 90 clockwise maps the view point back to the unrotated page:
                        // the view x runs along the page height, so page y = pageHeight - x and
                        // page x = view y. Example: page 600x800, click at (100, 50) gives page
                        // point (50, 700).
                        y = this._pageHeight - x;
                        x = x01;
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        // Rotation 90 counter-clockwise is the inverse mapping: page x = pageWidth
                        // - y and page y = view x. Example: page 600x800, click at (100, 50) gives
                        // page point (550, 100).
                        double y90 = this._pageWidth - y;
                        y = x;
                        x = y90;
                        break;
                    case FlexViewerRotateView.Rotation180:
                        // Rotation 180 mirrors both axes around the page centre, so the width and
                        // height stay as they are.
                        x = this._pageWidth - x;
                        y = this._pageHeight - y;
                        break;
                }

                // The rotated point is in DIPs, like _pageWidth and _pageHeight, so it
                // is converted back to the document's own units before the page hit test.
                UnitTypeEnum old = _page.Document.MeasurementUnits;

                if (old != UnitTypeEnum.Dip)
                {
                    x = Unit.Convert(x, UnitTypeEnum.Dip, old);
                    y = Unit.Convert(y, UnitTypeEnum.Dip, old);
                }
                try
                {
                    hti = _page.HitTest(_fvp.Graphics, new Point(x, y));
                    hitted = true;
                }
                catch (Exception exc)
                {
                    _fvp.OnOperationError(new OperationErrorEventArgs(_fvp, exc, FlexViewerErrorOperation.Unexpected));
                }
            }
            // When the page is not loaded or its hit test threw, the result is guessed from the
            // page bounds alone. The bounds check uses Document units, but the point may already
            // have been converted to the document's units above.
            if (!hitted)
            {
                if (x >= 0 && x <= _pageWidth && y >= 0 && y <= _pageHeight)
                {
                    hti.PageArea = PageArea.Text;
                }
                else
                {
                    hti.PageArea = PageArea.Background;
                }
            }

            return hti;
        }

        /// <summary>
        /// The page is drawn at the origin of the thumbnail render target. If drawing fails, the
        /// target is cleared to white and crossed with two red diagonals spanning the page size.
        /// </summary>
        internal void DrawThumb(DeviceContext rt)
        {
            C1DXGraphics g = _fvp.ThumbExtraGraphics;

            if (_fvp.SsrsMode && _fvp.Paginated)
                g.FillColor = new ColorF(_fvp.PageFillColor); // usually fill but renderer knous best

            g.InitContext(rt);

            try
            {
                _page.Draw(g, new Point(0, 0), null, _fvp, DrawAttrs.Default);
            }
            catch
            {
                rt.Clear(ColorF.White);
                var brush = rt.CreateSolidColorBrush(ColorF.Red);
                Point2F p1 = new Point2F(0f, 0f);
                Point2F p2 = new Point2F(_pageWidth, _pageHeight);
                rt.DrawLine(p1, p2, brush);
                p1 = new Point2F(_pageWidth, 0f);
                p2 = new Point2F(0f, _pageHeight);
                rt.DrawLine(p1, p2, brush);
                brush.Dispose();
            }

            g.CleanUpContext();
        }

        internal void DrawPage(bool gdiCompatible, DeviceContext rt, IDxHostControl hc, ref RectF clipRect, float x, float y)
        {
            if (_page != null)
            {
                C1DXGraphics g = _fvp.Graphics;
                // The GDI-compatible flag is saved here and restored after drawing, because the
                // graphics object is shared by the whole pane.
                bool gdiCompatible0 = g.GdiCompatibleContext;

                if (gdiCompatible)
                {
                    g.GdiCompatibleContext = true; // on the most of GPU's the flag usually has no effect and slows down the rendering
                }
                else
                {
                    if (_fvp.SsrsMode && _fvp.Paginated)
                        g.FillColor = new ColorF(_fvp.PageFillColor);
                }
                g.InitContext(rt);

                try
                {
                    // Only the clip rectangle is redrawn. On failure, that area is blanked and the
                    // page is crossed out in red with the exception text over it.
                    _page.Draw(g, new Point(x, y), clipRect.ToRect(), _fvp, DrawAttrs.Default);
                }
                catch (Exception ex)
                {
                    // Erase additional commands and highlight results in the rect where the error occured
                    var brush = hc.SolidBrush;
                    brush.SetColor(ColorF.White);
                    rt.FillRectangle(clipRect, brush);

                    brush.SetColor(ColorF.Red);
                    Point2F p1 = new Point2F(x, y);
                    Point2F p2 = new Point2F(x + _pageWidth, y + _pageHeight);
                    rt.DrawLine(p1, p2, brush);
                    p1 = new Point2F(x + _pageWidth, y);
                    p2 = new Point2F(x, y + _pageHeight);
                    rt.DrawLine(p1, p2, brush);

                    brush.SetColor(ColorF.Black);
                    var tl = CreateErrorTextLayout(ex);
                    rt.DrawTextLayout(new Point2F(_pageWidth * 0.05f + x, y), tl, brush, DrawTextOptions.None);
                    tl.Dispose();
                }
                g.CleanUpContext();
                g.GdiCompatibleContext = gdiCompatible0;
            }
            else // no page yet: request it and draw a loading message
            {
                // Requests a page that is not loaded yet without blocking the paint. UpdatePage
                // picks it up on a later pass.
                _fvp.DocumentSource.GetPageAsync(_pageIndex);

                // A fully transparent loading fore color turns the loading text off; the page area
                // is then left undrawn.
                if (_fvp.LoadingPageForeColor.A != 0)
                {
                    var indepResCache = ((IDxHostControl)_fvp).IndependentResources;

                    var tl = CreateLoadingTextLayout();
                    tl.SetReadingDirection(_pageElement.RightToLeft ? ReadingDirection.RightToLeft : ReadingDirection.LeftToRight);

                    var brush = hc.SolidBrush;
                    brush.SetColor(new ColorF(_fvp.LoadingPageForeColor));
                    rt.DrawTextLayout(new Point2F(_pageWidth * 0.05f + x, y), tl, brush, DrawTextOptions.None);
                    tl.Dispose();
                }
            }
        }

        TextLayout1 CreateErrorTextLayout(Exception ex)
        {
            var font = _fvp.GetLoadingPageFont();

            var factoryDw = ((IDxHostControl)_fvp).DWFactory;
            var ci = CultureInfo.CurrentUICulture;

            var nf = factoryDw.CreateTextFormat(
                font.FontFamily.Name,
                null,
                font.Bold ? C1.Util.DX.DirectWrite.FontWeight.Bold : C1.Util.DX.DirectWrite.FontWeight.Normal,
                font.Italic ? C1.Util.DX.DirectWrite.FontStyle.Italic : C1.Util.DX.DirectWrite.FontStyle.Normal,
                FontStretch.Normal,
                font.SizeInPoints * DxConst.DpiY / 72f,
                ci.Name);

            var tl = TextLayout1.Create(
                factoryDw,
                ex.ToString(),
                nf,
                _pageWidth * 0.9f,
                _pageHeight
                );
            nf.Dispose();

            tl.SetTextAlignment(TextAlignment.Center);
            tl.SetParagraphAlignment(ParagraphAlignment.Center);
            tl.SetReadingDirection(_pageElement.RightToLeft ? ReadingDirection.RightToLeft : ReadingDirection.LeftToRight);

            return tl;
        }

        TextLayout1 CreateLoadingTextLayout()
        {
            var font = _fvp.GetLoadingPageFont();
            
            var factoryDw = ((IDxHostControl)_fvp).DWFactory;
            var ci = CultureInfo.CurrentUICulture;

            var nf = factoryDw.CreateTextFormat(
                font.FontFamily.Name,
                null,
                font.Bold ? C1.Util.DX.DirectWrite.FontWeight.Bold : C1.Util.DX.DirectWrite.FontWeight.Normal,
                font.Italic ? C1.Util.DX.DirectWrite.FontStyle.Italic : C1.Util.DX.DirectWrite.FontStyle.Normal,
                FontStretch.Normal,
                font.SizeInPoints * DxConst.DpiY / 72f,
                ci.Name);

            // Page numbers shown to the user are 1-based, so index 0 is displayed as page 1.
            var message = string.Format(ci, _fvp.MiscStrings.PageLoadingFmt, _pageIndex + 1);
            
            var tl = TextLayout1.Create(
                factoryDw,
                message,
                nf,
                _pageWidth * 0.9f,
                _pageHeight
                );
            nf.Dispose();

            tl.SetTextAlignment(TextAlignment.Center);
            tl.SetParagraphAlignment(ParagraphAlignment.Center);
            return tl;
        }
    }

    /// <summary>
    /// A custom cursor assigned to <see cref="FlexViewerCursor"/>.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(UnsortedExpandableConverter))]
    public class CustomCursors
    {
        private static readonly Cursor def_curHandHover;
        private static readonly Cursor def_curHandGrab;

        static CustomCursors()
        {
            // The default hand cursors are loaded once and shared by all instances, which is what
            // lets ShouldSerialize use a reference comparison.
            def_curHandHover = new Cursor(DxResources.GetStream("Cursors.hand-hover.cur"));
            def_curHandGrab = new Cursor(DxResources.GetStream("Cursors.hand-grab.cur"));
            // One cursor slot is made for each FlexViewerCursor name, and the indexer uses the
            // enum value as the array index. This assumes the enum values run from 0 to count-1.
            _count = Enum.GetNames(typeof(FlexViewerCursor)).Length;
        }

        internal CustomCursors()
        {
            _cursors = new Cursor[_count];

            this[FlexViewerCursor.Default] = Cursors.Default;
            this[FlexViewerCursor.Hand] = Cursors.Hand;
            this[FlexViewerCursor.HandHover] = def_curHandHover;
            this[FlexViewerCursor.HandGrab] = def_curHandGrab;
            this[FlexViewerCursor.IBeam] = Cursors.IBeam;
            this[FlexViewerCursor.HSplit] = Cursors.SizeNS;
            this[FlexViewerCursor.VSplit] = Cursors.SizeWE;
        }

        private static readonly int _count;
        private Cursor[] _cursors;

        internal Cursor this[FlexViewerCursor cc]
        {
            get { return _cursors[(int)cc]; }
            set { _cursors[(int)cc] = value; }
        }

        /// <summary>
        /// Gets or sets the hand hovering cursor.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("CustomCursors.HandHover", "Gets or sets the hand hovering cursor.")]
        public Cursor HandHover
        {
            get { return this[FlexViewerCursor.HandHover]; }
            set { this[FlexViewerCursor.HandHover] = value; }
        }
        /// Check if <see cref="HandHover"/> is not default.
        protected bool ShouldSerializeHandHover()
        {
            // Compared by reference: a different Cursor object is serialized even if it looks the
            // same as the default.
            return !object.ReferenceEquals(HandHover, def_curHandHover);
        }
        /// <summary>
        /// Reset <see cref="HandHover"/> to default value.
        /// </summary>
        public void ResetHandHover()
        {
            HandHover = def_curHandHover;
        }

        /// <summary>
        /// Gets or sets the hand grabbing cursor.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("CustomCursors.HandGrab", "Gets or sets the hand grabbing cursor.")]
        public Cursor HandGrab
        {
            get { return this[FlexViewerCursor.HandGrab]; }
            set { this[FlexViewerCursor.HandGrab] = value; }
        }
        /// Check if <see cref="HandGrab"/> is not default.
        protected bool ShouldSerializeHandGrab()
        {
            return !object.ReferenceEquals(HandGrab, def_curHandGrab);
        }
        /// <summary>
        /// Reset <see cref="HandGrab"/> to default value.
        /// </summary>
        public void ResetHandGrab()
        {
            HandGrab = def_curHandGrab;
        }
    }

    /// <summary>
    /// Provides access to a set of miscellaneous strings used in the <b>FlexViewer</b> interface.
    /// </summary>
    public class MiscStrings
    {
        internal MiscStrings()
        {
            // Every string starts at its localized default, so none of them is ever null.
            ResetExport();
            ResetExportingFmt();
            ResetExportedFmt();
            ResetErrorFmt();
            ResetErrorMessageTitle();
            ResetNoMatchesFound();
            ResetPageLoadingFmt();
            ResetPrintJobNameFmt();
            ResetPrintingRequiresDirect2D11();
            ResetReadyStatus();
            ResetRequiresWindows7PlatformUpdate();
            ResetSearching();
        }

        string _export;

        /// <summary>
        /// Gets or sets the text displayed in the <b>Export</b> window caption.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.Export", "Gets or sets the text displayed in the Export window caption.")]
        public string Export
        {
            get { return _export; }
            // Null is stored as an empty string, so readers never need a null check. An empty
            // value still differs from the default and so is serialized.
            set { _export = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="Export"/> is not default.
        protected internal bool ShouldSerializeExport()
        {
            return this.Export != C1.Win.FlexViewer.Localization.Strings.Misc.Export;
        }
        /// <summary>
        /// Reset <see cref="Export"/> to default value.
        /// </summary>
        protected internal void ResetExport()
        {
            this.Export = C1.Win.FlexViewer.Localization.Strings.Misc.Export;
        }

        string _exportingFmt;

        /// <summary>
        /// Gets or sets the format string used for a notification about exporting the document.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.ExportingFmt", "Gets or sets the format string used for a notification about exporting the document.")]
        public string ExportingFmt
        {
            get { return _exportingFmt; }
            set { _exportingFmt = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="ExportingFmt"/> is not default.
        protected internal bool ShouldSerializeExportingFmt()
        {
            return this.ExportingFmt != C1.Win.FlexViewer.Localization.Strings.Misc.ExportingFmt;
        }
        /// <summary>
        /// Reset <see cref="ExportingFmt"/> to default value.
        /// </summary>
        protected internal void ResetExportingFmt()
        {
            this.ExportingFmt = C1.Win.FlexViewer.Localization.Strings.Misc.ExportingFmt;
        }

        string _exportedFmt;

        /// <summary>
        /// The format string used for a notification about the document saved to a file.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.ExportedFmt", "The format string used for a notification about the document saved to a file.")]
        public string ExportedFmt
        {
            get { return _exportedFmt; }
            set { _exportedFmt = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="ExportedFmt"/> is not default.
        protected internal bool ShouldSerializeExportedFmt()
        {
            return this.ExportedFmt != C1.Win.FlexViewer.Localization.Strings.Misc.ExportedFmt;
        }
        /// <summary>
        /// Reset <see cref="ExportedFmt"/> to default value.
        /// </summary>
        protected internal void ResetExportedFmt()
        {
            this.ExportedFmt = C1.Win.FlexViewer.Localization.Strings.Misc.ExportedFmt;
        }

        string _errorFmt;

        /// <summary>
        /// Gets or sets the format string for showing errors in the StatusBar.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.ErrorFmt", "Gets or sets the format string for showing errors in the StatusBar.")]
        public string ErrorFmt
        {
            get { return _errorFmt; }
            set { _errorFmt = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="ErrorFmt"/> is not default.
        protected internal bool ShouldSerializeErrorFmt()
        {
            return this.ErrorFmt != C1.Win.FlexViewer.Localization.Strings.Misc.ErrorFmt;
        }
        /// <summary>
        /// Reset <see cref="ErrorFmt"/> to default value.
        /// </summary>
        protected internal void ResetErrorFmt()
        {
            this.ErrorFmt = C1.Win.FlexViewer.Localization.Strings.Misc.ErrorFmt;
        }

        string _errorMessageTitle;

        /// <summary>
        /// Gets or sets the caption of the Error message box.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.ErrorMessageTitle", "Gets or sets the caption of the Error message box.")]
        public string ErrorMessageTitle
        {
            get { return _errorMessageTitle; }
            set { _errorMessageTitle = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="ErrorMessageTitle"/> is not default.
        protected internal bool ShouldSerializeErrorMessageTitle()
        {
            return this.ErrorMessageTitle != C1.Win.FlexViewer.Localization.Strings.Misc.ErrorMessageTitle;
        }
        /// <summary>
        /// Reset <see cref="ErrorMessageTitle"/> to default value.
        /// </summary>
        protected internal void ResetErrorMessageTitle()
        {
            this.ErrorMessageTitle = C1.Win.FlexViewer.Localization.Strings.Misc.ErrorMessageTitle;
        }

        string _noMatchesFound;

        /// <summary>
        /// Gets or sets the text displayed when no matches are found during the text search.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.NoMatchesFound", "Gets or sets the text displayed when no matches are found during the text search.")]
        public string NoMatchesFound
        {
            get { return _noMatchesFound; }
            set { _noMatchesFound = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="NoMatchesFound"/> is not default.
        protected internal bool ShouldSerializeNoMatchesFound()
        {
            return this.NoMatchesFound != C1.Win.FlexViewer.Localization.Strings.Misc.NoMatchesFound;
        }
        /// <summary>
        /// Reset <see cref="NoMatchesFound"/> to default value.
        /// </summary>
        protected internal void ResetNoMatchesFound()
        {
            this.NoMatchesFound = C1.Win.FlexViewer.Localization.Strings.Misc.NoMatchesFound;
        }

        string _pageLoadingFmt;

        /// <summary>
        /// Gets or sets the format string for a text message showing on the page being loaded.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.PageLoadingFmt", "Gets or sets the format string for a text message showing on the page being loaded.")]
        public string PageLoadingFmt
        {
            get { return _pageLoadingFmt; }
            set { _pageLoadingFmt = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="PageLoadingFmt"/> is not default.
        protected internal bool ShouldSerializePageLoadingFmt()
        {
            return this.PageLoadingFmt != C1.Win.FlexViewer.Localization.Strings.Misc.PageLoadingFmt;
        }
        /// <summary>
        /// Reset <see cref="PageLoadingFmt"/> to default value.
        /// </summary>
        protected internal void ResetPageLoadingFmt()
        {
            this.PageLoadingFmt = C1.Win.FlexViewer.Localization.Strings.Misc.PageLoadingFmt;
        }

        string _printJobNameFmt;

        /// <summary>
        /// Gets or sets the format string for the default print job name.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.PrintJobNameFmt", "Gets or sets the format string for the default print job name.")]
        public string PrintJobNameFmt
        {
            get { return _printJobNameFmt; }
            set { _printJobNameFmt = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="PrintJobNameFmt"/> is not default.
        protected internal bool ShouldSerializePrintJobNameFmt()
        {
            return this.PrintJobNameFmt != C1.Win.FlexViewer.Localization.Strings.Misc.PrintJobNameFmt;
        }
        /// <summary>
        /// Reset <see cref="PrintJobNameFmt"/> to default value.
        /// </summary>
        protected internal void ResetPrintJobNameFmt()
        {
            this.PrintJobNameFmt = C1.Win.FlexViewer.Localization.Strings.Misc.PrintJobNameFmt;
        }

        string _printingRequiresDirect2D11;

        /// <summary>
        /// Gets or sets the error message about not supporting printing on a machine without Direct2D 1.1.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.PrintingRequiresDirect2D11", "Gets or sets the error message about not supporting printing on a machine without Direct2D 1.1.")]
        public string PrintingRequiresDirect2D11
        {
            get { return _printingRequiresDirect2D11; }
            set { _printingRequiresDirect2D11 = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="PrintingRequiresDirect2D11"/> is not default.
        protected internal bool ShouldSerializePrintingRequiresDirect2D11()
        {
            return this.PrintingRequiresDirect2D11 != C1.Win.FlexViewer.Localization.Strings.Misc.PrintingRequiresDirect2D11;
        }
        /// <summary>
        /// Reset <see cref="PrintingRequiresDirect2D11"/> to default value.
        /// </summary>
        protected internal void ResetPrintingRequiresDirect2D11()
        {
            this.PrintingRequiresDirect2D11 = C1.Win.FlexViewer.Localization.Strings.Misc.PrintingRequiresDirect2D11;
        }

        string _readyStatus;

        /// <summary>
        /// Gets or sets the status text displayed in the StatusBar when all operations are completed successfully.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.ReadyStatus", "Gets or sets the status text displayed in the StatusBar when all operations are completed successfully.")]
        public string ReadyStatus
        {
            get { return _readyStatus; }
            set { _readyStatus = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="ReadyStatus"/> is not default.
        protected internal bool ShouldSerializeReadyStatus()
        {
            return this.ReadyStatus != C1.Win.FlexViewer.Localization.Strings.Misc.ReadyStatus;
        }
        /// <summary>
        /// Reset <see cref="ReadyStatus"/> to default value.
        /// </summary>
        protected internal void ResetReadyStatus()
        {
            this.ReadyStatus = C1.Win.FlexViewer.Localization.Strings.Misc.ReadyStatus;
        }

        string _requiresWindows7PlatformUpdate;

        /// <summary>
        /// Gets or sets the error message text displayed if Direct2D 1.1 is not available.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.RequiresWindows7PlatformUpdate", "Gets or sets the error message text displayed if Direct2D 1.1 is not available.")]
        public string RequiresWindows7PlatformUpdate
        {
            get { return _requiresWindows7PlatformUpdate; }
            set { _requiresWindows7PlatformUpdate = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="RequiresWindows7PlatformUpdate"/> is not default.
        protected internal bool ShouldSerializeRequiresWindows7PlatformUpdate()
        {
            return this.RequiresWindows7PlatformUpdate != C1.Win.FlexViewer.Localization.Strings.Misc.RequiresWindows7PlatformUpdate;
        }
        /// <summary>
        /// Reset <see cref="RequiresWindows7PlatformUpdate"/> to default value.
        /// </summary>
        protected internal void ResetRequiresWindows7PlatformUpdate()
        {
            this.RequiresWindows7PlatformUpdate = C1.Win.FlexViewer.Localization.Strings.Misc.RequiresWindows7PlatformUpdate;
        }

        string _searching;

        /// <summary>
        /// Gets or sets the status text displayed in the StatusBar while searching in the document.
        /// </summary>
        [C1.Win.FlexViewer.Localization.C1Description("MiscStrings.Searching", "Gets or sets the status text displayed in the StatusBar while searching in the document.")]
        public string Searching
        {
            get { return _searching; }
            set { _searching = value == null ? String.Empty : value; }
        }
        /// Check if <see cref="Searching"/> is not default.
        protected internal bool ShouldSerializeSearching()
        {
            return this.Searching != C1.Win.FlexViewer.Localization.Strings.Misc.Searching;
        }
        /// <summary>
        /// Reset <see cref="Searching"/> to default value.
        /// </summary>
        protected internal void ResetSearching()
        {
            this.Searching = C1.Win.FlexViewer.Localization.Strings.Misc.Searching;
        }
    }

    /// <summary>
    /// The target of link navigation in some packages.
    /// </summary>
    internal class NavigationTarget : INavigationTarget
    {
        internal C1.Win.BeldaTor.SSRSReportLocationBase Location;
        internal object Context; // the SSRS source's context (C1.Win.BeldaTor.BeldaTorSourceContext, in no Windows Forms part)
        internal C1.Win.BeldaTor.C1LinkTargetBase LinkTarget;

        // simple data for internal link
        internal int PageIndex; // 0 base raster page index
        internal float OffsetX; // offset of left top corner from top left corner of the page (left to right)
        internal float OffsetY; // offset of left top corner from top left corner of the page (top to bottom)
        /// <summary>
        /// HasRect is false when the rectangle has no area; Rect is then ignored and only the
        /// offset is used.
        /// </summary>
        internal RectF Rect; // anchor rectangle location of the target; HasRect==false: HasOffset has valid data.
        internal bool HasOffset;
        internal bool HasRect;

        internal NavigationTarget()
        {
        }

        internal NavigationTarget(int pageIndex)
        {
            PageIndex = pageIndex;
        }

        internal NavigationTarget(int pageIndex, float offsetX, float offsetY)
        {
            PageIndex = pageIndex;
            OffsetX = offsetX;
            OffsetY = offsetY;
            HasOffset = true;
        }

        internal NavigationTarget(int pageIndex, RectF rect)
        {
            PageIndex = pageIndex;
            Rect = rect;
            // Even a rectangle without area still supplies its top-left corner as the target
            // offset.
            HasRect = rect.HasSpace;
            OffsetX = rect.Left;
            OffsetY = rect.Top;
            HasOffset = true;
        }

        internal NavigationTarget(C1LinkTargetBase linkTarget)
        {
            LinkTarget = linkTarget;
        }

        internal bool HasLocationOrContext { get { return (Context != null) || (Location != null); } }

        internal bool SameTarget(NavigationTarget target)
        {
            // Targets are equal only when both carry an offset. Page-only or link-only targets
            // never match, not even themselves.
            return (HasOffset && target.HasOffset && PageIndex == target.PageIndex && OffsetX == target.OffsetX && OffsetY == target.OffsetY);
        }

        internal NavigationTarget MakeLocalTarget()
        {
            // MemberwiseClone is a shallow copy, so LinkTarget and Rect are shared with the
            // original. Only the location and context are dropped, which makes the copy point
            // inside the current document.
            var target = (NavigationTarget)MemberwiseClone();
            target.Location = null;
            target.Context = null;
            return target;
        }
    }
}
