/*
 * Holds the state of one page in a paged viewer: its index, its loaded page once the pane's
 * document source supplies it, its size in pixels, and its thumbnail. Until UpdatePage finds a
 * loaded page, sizes come from the pane's LoadingPageSize. In paginated mode, the first page to
 * load sets the loading width for every holder still waiting. The ThumbnailImageSource getter
 * creates a surface image, binds it to the host's DXGI device, and draws into it. It draws the
 * cached thumbnail bitmap if there is one; otherwise it draws a fill and queues this holder with
 * the host, and UpdateThumbImage later renders and caches that bitmap. DrawPage renders the page,
 * an error mark, or a loading placeholder; Command and NavigationTarget are small helper types.
 */
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.DXGI;
using C1.Util.DX.Direct2D;
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
using FontStyle = C1.Util.DX.DirectWrite.FontStyle;
using PixelFormat = C1.Util.DX.Direct2D.PixelFormat;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.UI;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using C1.Xaml.FlexViewer.Resources;
using C1.Xaml.Imaging;

namespace C1.Xaml.FlexViewer
{
    [Windows.UI.Xaml.Data.Bindable]
    internal class C1PageHolder : INotifyPropertyChanged, IDisposable
    {
        #region Fields

        /// <summary>
        /// Properties for bitmaps that wrap the thumbnail surface: alpha is ignored and the bitmap
        /// can only be a render target (CannotDraw), never a drawing source.
        /// </summary>
        private static BitmapProperties1 _bitmapProperties;
        /// <summary>
        /// Properties for the offscreen bitmap that UpdateThumbImage renders into: premultiplied
        /// alpha, and without CannotDraw, so the result can be read back and imported.
        /// </summary>
        private static BitmapProperties1 _bmPropsThumbBmp;

        private int _pageIndex;
        private C1FlexViewerPane _fvp;
        private PageElement _pageElement;
        private C1Page _page;

        // Thumbnails.
        private SurfaceImageSource _imageSource;
        /// <summary>
        /// Native interface of _imageSource; null means the surface must be bound to the device
        /// again and redrawn the next time ThumbnailImageSource is read.
        /// </summary>
        private ISurfaceImageSourceNative _sisNative;
        /// <summary>
        /// Rendered thumbnail waiting to be copied onto the surface; written by UpdateThumbImage
        /// and read by GetD2DBitmap, always under _thumbImageLock.
        /// </summary>
        private C1Bitmap _thumbImage;
        /// <summary>
        /// Static, so one lock guards the cached thumbnails of all holders.
        /// </summary>
        private static object _thumbImageLock = new object();

        // For thumbnail.
        private float _pageHeight;
        /// <summary>
        /// Unrotated page size in pixels; the thumbnail sizes below are in device pixels, after
        /// scaling and after swapping for 90-degree rotation.
        /// </summary>
        private float _pageWidth;
        private int _thumbContentWidth;
        private int _thumbContentHeight;

        // flags
        private bool _isDisposed;

        #endregion Fields

        #region Constructors

        static C1PageHolder()
        {
            _bitmapProperties = new BitmapProperties1(
                new PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode.Ignore), 96, 96, BitmapOptions.Target | BitmapOptions.CannotDraw);
            _bmPropsThumbBmp = new BitmapProperties1(
                new PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied), 96, 96, BitmapOptions.Target);
        }

        /// <summary>
        /// The loading size is used until UpdatePage succeeds, so an unloaded page still has a size
        /// for layout and hit testing.
        /// </summary>
        internal C1PageHolder(C1FlexViewerPane fvp, int index)
        {
            _fvp = fvp;
            _pageIndex = index;
            _pageHeight = (float)_fvp.LoadingPageSize.Height;
            _pageWidth = (float)_fvp.LoadingPageSize.Width;
            UpdatePage();
        }

        #endregion Constructors

        #region IDisposable Members

        /// <summary>
        /// Releases the thumbnail bitmap and surface, then marks the holder disposed for callers
        /// that check IsDisposed.
        /// </summary>
        public void Dispose()
        {
            ClearThumbnail();
            _isDisposed = true;
        }

        #endregion IDisposable Members

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged Members

        #region Bindings

        public C1FlexViewerPane Pane
        {
            get { return _fvp; }
        }

        public int PageNumber
        {
            // One-based number for display; PageIndex stays zero-based.
            get { return _pageIndex + 1; }
        }

        /// <summary>
        /// Reading this property does the thumbnail work. It creates the surface on first use or
        /// after ClearThumbnail. It binds and redraws whenever the native interface was released by
        /// NotifyThumbnailChanged or a device reset.
        /// </summary>
        public ImageSource ThumbnailImageSource
        {
            get
            {
                if (_imageSource == null)
                {
                    CreateThumbnail();
                }

                if (_sisNative == null) // Native of ImageSource is cleared while resetting devices.
                {
                    UpdateThumbnail();
                }

                return _imageSource;
            }
        }

        /// <summary>
        /// Width shared by all thumbnails: the widest page among all holders, scaled. Example:
        /// pages 600 and 800 px wide at InnerThumbnailScale 0.2 give 160 for every holder. Under
        /// 90-degree rotations, page heights are used instead.
        /// </summary>
        public double ThumbnailWidth
        {
            get
            {
                if (_imageSource == null)
                {
                    CreateThumbnail();
                }

                var pageHolders = (_fvp.PageHolders);
                int count = pageHolders.Count;
                float pageWidth = 0;
                switch (_fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.NoRotation:
                    case FlexViewerRotateView.Rotation180:
                        for (int i = 0; i < count; i++)
                            pageWidth = Math.Max(pageWidth, pageHolders[i]._pageWidth);
                        break;
                    case FlexViewerRotateView.Rotation90Clockwise:
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        for (int i = 0; i < count; i++)
                            pageWidth = Math.Max(pageWidth, pageHolders[i]._pageHeight);
                        break;
                }
                return pageWidth * _fvp.InnerThumbnailScale;
            }
        }

        /// <summary>
        /// Mirror of ThumbnailWidth: the tallest page among all holders, or the widest page under
        /// 90-degree rotations, times InnerThumbnailScale.
        /// </summary>
        public double ThumbnailHeight
        {
            get
            {
                if (_imageSource == null)
                {
                    CreateThumbnail();
                }

                var pageHolders = (_fvp.PageHolders);
                int count = pageHolders.Count;
                float pageHeight = 0;
                switch (_fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.NoRotation:
                    case FlexViewerRotateView.Rotation180:
                        for (int i = 0; i < count; i++)
                            pageHeight = Math.Max(pageHeight, pageHolders[i]._pageHeight);
                        break;
                    case FlexViewerRotateView.Rotation90Clockwise:
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        for (int i = 0; i < count; i++)
                            pageHeight = Math.Max(pageHeight, pageHolders[i]._pageWidth);
                        break;
                }
                return pageHeight * _fvp.InnerThumbnailScale;
            }
        }

        #endregion Bindings

        #region Properties

        internal bool IsDisposed
        {
            get { return _isDisposed; }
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

        internal C1Page Page
        {
            get { return _page; }
        }

        internal PageElement PageElement
        {
            get { return _pageElement; }
            set { _pageElement = value; }
        }

        #endregion Properties

        #region Internal methods

        internal void SetThumbImage(C1Bitmap c1bmp)
        {
            lock (_thumbImageLock)
            {
                _thumbImage = c1bmp;
            }
        }

        /// <summary>
        /// Converts the cached thumbnail for the given context while holding the lock, so
        /// ClearThumbImage cannot dispose it mid-conversion. Returns null when nothing is cached;
        /// the caller owns and disposes the result.
        /// </summary>
        internal Bitmap1 GetD2DBitmap(DeviceContext rt)
        {
            Bitmap1 bmp = null;
            lock (_thumbImageLock)
            {
                if (_thumbImage != null)
                {
                    bmp = _thumbImage.ToD2DBitmap1(rt);
                }
            }
            return bmp;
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

        /// <summary>
        /// Returns true as soon as a page is held. Otherwise it asks the document source for an
        /// already loaded page and returns false if it has none yet, leaving the loading size in
        /// place.
        /// </summary>
        internal bool UpdatePage()
        {
            if (_page != null) return true;

            _page = _fvp.DocumentSourceInternal.GetLoadedPage(_pageIndex);
            if (_page != null)
            {
                // A page with a positive X offset marks the paginated pane as having wide pages.
                if (_page.X > 0 && _fvp.PaginatedInternal)
                {
                    _fvp.HasWidePagesInternal = true;
                }
                UnitTypeEnum unitType = _page.Document.MeasurementUnits;
                // Page sizes are stored in the document's measurement units and converted here to
                // pixels for all drawing and hit testing.
                _pageHeight = (float)Unit.Convert(_page.FullHeight, unitType, UnitTypeEnum.Pixel);
                _pageWidth = (float)Unit.Convert(_page.FullWidth, unitType, UnitTypeEnum.Pixel);

                // Runs only for the first page loaded in paginated mode. Its width, rounded (612.4
                // becomes 612), replaces the loading width, and every holder still without a page
                // takes that width and resizes. The loading height is left unchanged.
                if (!_fvp.LoadingPageSizeUpdated && _fvp.PaginatedInternal)
                {
                    _fvp.LoadingPageSizeUpdated = true;
                    var sz = _fvp.LoadingPageSize;
                    sz.Width = (int)Math.Round(_pageWidth);
                    _fvp.LoadingPageSize = sz;
                    var holders = _fvp.PageHolders;
                    for (int i = 0; i < holders.Count; i++)
                    {
                        var holder = holders[i];
                        if (holder._page == null)
                        {
                            holder._pageWidth = (float)sz.Width;
                            holder.UpdateTargetSize();
                        }
                    }
                }

                UpdateTargetSize();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any size or rotation change invalidates the thumbnail, so it is dropped first. The page
        /// element's target size is swapped for 90-degree rotations.
        /// </summary>
        internal void UpdateTargetSize()
        {
            ClearThumbnail();

            var element = _pageElement;
            if (element != null)
            {
                switch (_fvp.EffectiveRotateView)
                {
                    case FlexViewerRotateView.NoRotation:
                    case FlexViewerRotateView.Rotation180:
                        element.TargetWidth = _pageWidth;
                        element.TargetHeight = _pageHeight;
                        break;
                    case FlexViewerRotateView.Rotation90Clockwise:
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        element.TargetWidth = _pageHeight;
                        element.TargetHeight = _pageWidth;
                        break;
                }
                element.Invalidate();
            }

            // Bindings are told to re-read the thumbnail only after device resources exist,
            // because the getter needs the host's DXGI device to bind and draw.
            if (_fvp.Host.DeviceResourcesCreated)
            {
                NotifyThumbnailChanged();
            }
        }

        /// <summary>
        /// Maps a point in rotated view pixels back to unrotated page coordinates, converts it to
        /// document units, and asks the page to hit-test it.
        /// </summary>
        internal HitTestInfo HitTest(double x, double y)
        {
            HitTestInfo result = new HitTestInfo();
            bool hit = false;
            if (_page != null)
            {
                switch (_fvp.EffectiveRotateView)
                {
                    // Example for 90 degrees clockwise with page height 1000: view point (100, 50)
                    // becomes page point (50, 900).
                    case FlexViewerRotateView.Rotation90Clockwise:
                        {
                            double temp = y;
                            y = _pageHeight - x;
                            x = temp;
                        }
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        {
                            double temp = _pageWidth - y;
                            y = x;
                            x = temp;
                        }
                        break;
                    case FlexViewerRotateView.Rotation180:
                        x = _pageWidth - x;
                        y = _pageHeight - y;
                        break;
                }

                UnitTypeEnum unitType = _page.Document.MeasurementUnits;
                if (unitType != UnitTypeEnum.Pixel)
                {
                    x = Unit.Convert(x, UnitTypeEnum.Pixel, unitType);
                    y = Unit.Convert(y, UnitTypeEnum.Pixel, unitType);
                }

                // A failing page hit test is reported to the pane as an unexpected operation error
                // and then handled by the bounds check below.
                try
                {
                    result = _page.HitTest(_fvp.Host.Graphics, new Point(x, y));
                    hit = true;
                }
                catch (Exception ex)
                {
                    _fvp.OnOperationError(new OperationErrorEventArgs(_fvp, ex, FlexViewerErrorOperation.Unexpected));
                }
            }

            // Reached when no page is loaded or its hit test threw; the area is then decided only
            // by comparing the point with the holder's pixel size.
            if (!hit)
            {
                // Not loaded page.
                if (x >= 0 && x <= _pageWidth && y >= 0 && y <= _pageHeight)
                {
                    result.PageArea = PageArea.Body;
                }
                else
                {
                    result.PageArea = PageArea.None;
                }
            }

            return result;
        }

        #endregion Internal methods

        #region Thumbnails

        /// <summary>
        /// Drops the cached bitmap and the surface, so the next read of ThumbnailImageSource
        /// rebuilds the surface at the current size and rotation.
        /// </summary>
        internal void ClearThumbnail()
        {
            ClearThumbImage();
            if (_imageSource != null)
            {
                _imageSource = null;
                DXUtil.Dispose(ref _sisNative);
            }
        }

        /// <summary>
        /// Releasing the native interface forces a rebind and redraw on the next getter read; the
        /// three notifications make bindings perform that read.
        /// </summary>
        internal void NotifyThumbnailChanged()
        {
            DXUtil.Dispose(ref _sisNative);
            RaisePropertyChanged("ThumbnailWidth");
            RaisePropertyChanged("ThumbnailHeight");
            RaisePropertyChanged("ThumbnailImageSource");
        }

        /// <summary>
        /// Surface size is the page size times Rppvp and InnerThumbnailScale, truncated to int and
        /// swapped for 90-degree rotations. Example: an 816×1056 page at a combined scale of 0.25
        /// gives 204×264, or 264×204 when rotated. The true argument makes the surface opaque.
        /// </summary>
        private void CreateThumbnail()
        {
            float scale = _fvp.Rppvp * _fvp.InnerThumbnailScale;
            switch (_fvp.InnerRotateView)
            {
                case FlexViewerRotateView.Rotation90Clockwise:
                case FlexViewerRotateView.Rotation90CounterClockwise:
                    _thumbContentWidth = (int)(_pageHeight * scale);
                    _thumbContentHeight = (int)(_pageWidth * scale);
                    break;
                default:
                    _thumbContentWidth = (int)(_pageWidth * scale);
                    _thumbContentHeight = (int)(_pageHeight * scale);
                    break;
            }

            _imageSource = new SurfaceImageSource(_thumbContentWidth, _thumbContentHeight, true);
        }

        /// <summary>
        /// Binds the surface to the host's DXGI device and draws it. If drawing reports a lost
        /// device, the native interface is released and the host handles the device loss.
        /// </summary>
        private void UpdateThumbnail()
        {
            if (_imageSource != null)
            {
                var host = _fvp.Host;
                _sisNative = ComObject.QueryInterface<ISurfaceImageSourceNative>(_imageSource);
                _sisNative.SetDevice(host.DXGIDevice);
                if (!UpdateThumbnailInner())
                {
                    DXUtil.Dispose(ref _sisNative);
                    host.HandleDeviceLost();
                }
            }
        }

        /// <summary>
        /// Returns false only for device removal or reset, during BeginDraw or at the end of
        /// drawing; any other BeginDraw failure is thrown by CheckError.
        /// </summary>
        private bool UpdateThumbnailInner()
        {
            var fvp = _fvp;
            var host = fvp.Host;
            Point2L offset;
            Surface surface;
            // BeginDraw returns a DXGI surface plus an offset, which is where this update's
            // rectangle lies on that surface.
            var hr = _sisNative.BeginDraw(new RectL(_thumbContentWidth, _thumbContentHeight), out offset, out surface);
            if (hr == ResultCode.DeviceRemoved || hr == ResultCode.DeviceReset)
            {
                return false;
            }
            hr.CheckError();

            var rt = host.DeviceContext;
            // The surface is wrapped as the context's target; the local references are disposed
            // right away because the context keeps its target.
            var bmp = Bitmap1.Create(rt, surface, _bitmapProperties);
            surface.Dispose();
            rt.SetTarget(bmp);
            bmp.Dispose();

            rt.BeginDraw();
            RectF rect = new RectF(offset.X, offset.Y, _thumbContentWidth, _thumbContentHeight);
            // Clipping to the offset rectangle keeps drawing inside the region handed out by
            // BeginDraw.
            rt.PushAxisAlignedClip(rect, AntialiasMode.Aliased);
            var bmpThumb = GetD2DBitmap(rt);
            // With no cached bitmap, the area gets the page fill, unless that is fully
            // transparent. A loaded page is then queued with the host so its thumbnail image can
            // be rendered; an unloaded page is not queued.
            if (bmpThumb == null)
            {
                var fillColor = fvp.PageFillColor;
                if (fillColor.A != 0)
                {
                    var brush = host.SolidBrush;
                    brush.SetColor(new ColorF(fillColor));
                    rt.FillRectangle(rect, brush);
                }
                if (_page != null)
                {
                    host.EnqueueThumbToDraw(this);
                }
            }
            else
            {
                float width = rect.Width;
                float height = rect.Height;
                float x = 0, y = 0, angle = 0;
                // The cached bitmap has the unrotated page shape, so it is rotated about the
                // origin and then moved to a corner of the clip. Example at 90 degrees clockwise:
                // a 204×264 bitmap rotates into x from -264 to 0 and y from 0 to 204. Translating
                // that to the clip's top-right corner fills the 264×204 clip exactly.
                switch (fvp.InnerRotateView)
                {
                    case FlexViewerRotateView.NoRotation:
                        x = rect.Left;
                        y = rect.Top;
                        rect = new RectF(0, 0, width, height);
                        break;
                    case FlexViewerRotateView.Rotation90Clockwise:
                        x = rect.Right;
                        y = rect.Top;
                        angle = 90;
                        rect = new RectF(0, 0, height, width);
                        break;
                    case FlexViewerRotateView.Rotation90CounterClockwise:
                        x = rect.Left;
                        y = rect.Bottom;
                        angle = -90;
                        rect = new RectF(0, 0, height, width);
                        break;
                    case FlexViewerRotateView.Rotation180:
                        x = rect.Right;
                        y = rect.Bottom;
                        angle = 180;
                        rect = new RectF(0, 0, width, height);
                        break;
                }
                var m1 = Matrix3x2.Translation(x, y);
                var m2 = Matrix3x2.Rotation(angle);
                // Multiply(m2, m1) applies the rotation first and the translation second.
                rt.Transform = Matrix3x2.Multiply(ref m2, ref m1);
                rt.DrawBitmap(bmpThumb, rect, 1.0f, BitmapInterpolationMode.Linear);
                bmpThumb.Dispose();
                rt.Transform = Matrix3x2.Identity;
            }
            // The clip is popped before EndDraw, and the target is released before the surface's
            // EndDraw, so the surface is no longer in use when it is handed back.
            rt.PopAxisAlignedClip();
            bool dwResult = rt.EndDraw();
            rt.SetTarget(null);
            _sisNative.EndDraw();
            return dwResult;
        }

        /// <summary>
        /// Renders the loaded page into an offscreen bitmap on the host's extra context, then
        /// caches it for the next surface redraw. Sizes of zero, for example before CreateThumbnail
        /// has run, return without drawing.
        /// </summary>
        internal void UpdateThumbImage()
        {
            var fvp = _fvp;
            var host = fvp.Host;
            int width = _thumbContentWidth;
            int height = _thumbContentHeight;
            RectF clipRect = new RectF(0, 0, width, height);
            if (width == 0 || height == 0)
                return;

            // The cached bitmap keeps the unrotated page shape, so the 90-degree swap made in
            // CreateThumbnail is undone; rotation is applied later when the bitmap is copied to
            // the surface.
            switch (fvp.InnerRotateView)
            {
                case FlexViewerRotateView.Rotation90Clockwise:
                case FlexViewerRotateView.Rotation90CounterClockwise:
                    {
                        int temp = width;
                        width = height;
                        height = temp;
                    }
                    break;
            }

            var rt = host.D2DExtraContext;
            var bmpThumb = Bitmap1.Create(rt, new Size2L(width, height), null, 0, _bmPropsThumbBmp);
            rt.SetTarget(bmpThumb);

            rt.BeginDraw();
            rt.Clear(ColorF.Transparent);
            Color pageFillColor = fvp.PageFillColor;
            DrawAttrs drawAttrs = DrawAttrs.Default;
            // The page fill is passed to the drawing attributes only when it is not fully
            // transparent; otherwise the cleared transparent background shows.
            if (pageFillColor.A != 0)
            {
                drawAttrs.FillColor = pageFillColor;
            }
            // The same scale as CreateThumbnail maps page pixels onto bitmap pixels.
            rt.Transform = Matrix3x2.Scale(fvp.Rppvp * fvp.InnerThumbnailScale);
            DrawThumb(host, rt, drawAttrs);
            rt.Transform = Matrix3x2.Identity;
            bool dwResult = rt.EndDraw();
            // A failed EndDraw discards the bitmap and leaves any previous cached thumbnail in
            // place.
            if (!dwResult)
            {
                bmpThumb.Dispose();
                bmpThumb = null;
            }
            rt.SetTarget(null);

            if (bmpThumb != null)
            {
                // The rendered bitmap is copied into a C1Bitmap built on the host's WIC factory,
                // then stored under the lock.
                C1Bitmap c1bmp = new C1Bitmap(host.WICFactory);
                c1bmp.Import(bmpThumb, rt, new RectL(width, height));
                bmpThumb.Dispose();
                SetThumbImage(c1bmp);
            }
        }

        /// <summary>
        /// Draws the page through the host's thumbnail graphics bound to the given context. If
        /// drawing throws, the context is cleared to white and a red cross is drawn from corner to
        /// corner of the page size.
        /// </summary>
        internal void DrawThumb(PageSetHost host, DeviceContext rt, DrawAttrs attrs)
        {
            var extraGraphics = host.ThumbExtraGraphics;
            extraGraphics.InitContext(rt);
            try
            {
                _page.Draw(extraGraphics, new Point(), null, null, attrs);
            }
            catch
            {
                rt.Clear(ColorF.White);
                var brush = rt.CreateSolidColorBrush(ColorF.Red);

                Point2F p1 = new Point2F(0, 0);
                Point2F p2 = new Point2F(_pageWidth, _pageHeight);
                rt.DrawLine(p1, p2, brush);

                p1 = new Point2F(_pageWidth, 0);
                p2 = new Point2F(0, _pageHeight);
                rt.DrawLine(p1, p2, brush);
                brush.Dispose();
            }
            extraGraphics.CleanUpContext();
        }

        #endregion Thumbnails

        #region Rendering

        /// <summary>
        /// Draws a loaded page clipped to clipRect. If the page throws, it draws a white fill, a
        /// red cross, and the exception text. For a page not yet loaded, each call asks the
        /// document source to load it asynchronously, then draws the fill color, when visible, and
        /// a loading message.
        /// </summary>
        internal void DrawPage(PageSetHost host, ref RectF clipRect, IC1HighlightingManager highlightingManager, ref DrawAttrs attrs)
        {
            if (_page != null)
            {
                try
                {
                    _page.Draw(host.Graphics, new Point(), clipRect.ToRect(), highlightingManager, attrs);
                }
                catch (Exception ex)
                {
                    var rt = host.DeviceContext;
                    var brush = host.SolidBrush;
                    brush.SetColor(ColorF.White);
                    rt.FillRectangle(clipRect, brush);

                    brush.SetColor(ColorF.Red);
                    Point2F p1 = new Point2F(0, 0);
                    Point2F p2 = new Point2F(_pageWidth, _pageHeight);
                    rt.DrawLine(p1, p2, brush);

                    p1 = new Point2F(_pageWidth, 0);
                    p2 = new Point2F(0, _pageHeight);
                    rt.DrawLine(p1, p2, brush);

                    brush.SetColor(ColorF.Black);
                    var textLayout = CreateErrorTextLayout(ex);
                    // Text starts at 5% of the page width in a layout 90% wide, so it is centered
                    // with equal margins. Example: an 800 px page gives text from 40 to 760.
                    rt.DrawTextLayout(new Point2F(_pageWidth * 0.05f, 0), textLayout, brush);
                    textLayout.Dispose();
                }
            }
            else
            {
                _fvp.DocumentSourceInternal.GetPageAsync(_pageIndex);

                var rt = host.DeviceContext;
                var brush = host.SolidBrush;
                if (C1Colors.IsVisible(attrs.FillColor))
                {
                    brush.SetColor(new ColorF(attrs.FillColor));
                    rt.FillRectangle(clipRect, brush);
                }

                var textLayout = CreateLoadingTextLayout();
                textLayout.SetReadingDirection(_pageElement.RightToLeft ?
                    ReadingDirection.RightToLeft : ReadingDirection.LeftToRight);

                brush.SetColor(ColorF.Black);
                rt.DrawTextLayout(new Point2F(_pageWidth * 0.05f, 0), textLayout, brush);
                textLayout.Dispose();
            }
        }

        /// <summary>
        /// Builds a centered layout of the full exception text. The font size converts 13 points to
        /// device-independent pixels: 13 × 96 / 72 ≈ 17.33.
        /// </summary>
        private TextLayout1 CreateErrorTextLayout(Exception ex)
        {
            // Text format object configuration..
            var dwFactory = _fvp.Host.DWFactory;
            var cultureInfo = CultureInfo.CurrentUICulture;
            var text = ex.ToString();

            var textFormat = dwFactory.CreateTextFormat("Segoe UI", null, FontWeight.Regular, FontStyle.Normal, FontStretch.Normal, 13 * 96 / 72.0f, cultureInfo.Name);
            var initalLayout = TextLayout1.Create(dwFactory, text, textFormat, _pageWidth * 0.9f, _pageHeight);
            textFormat.Dispose();
            initalLayout.SetTextAlignment(TextAlignment.Center);
            initalLayout.SetParagraphAlignment(ParagraphAlignment.Center);
            initalLayout.SetReadingDirection(_pageElement.RightToLeft ? ReadingDirection.RightToLeft : ReadingDirection.LeftToRight);
            return initalLayout;
        }

        /// <summary>
        /// Like the error layout but at 14 points (≈ 18.67 pixels); the reading direction is set by
        /// DrawPage.
        /// </summary>
        private TextLayout1 CreateLoadingTextLayout()
        {
            // Text format object configuration..
            var dwFactory = _fvp.Host.DWFactory;
            var cultureInfo = CultureInfo.CurrentUICulture;

            var textFormat = dwFactory.CreateTextFormat("Segoe UI", null, FontWeight.Regular, FontStyle.Normal, FontStretch.Normal, 14 * 96 / 72.0f, cultureInfo.Name);
            // The localized loading format receives the one-based page number.
            string text = string.Format(cultureInfo, C1_UWP_FlexViewer.PageLoadingFormat, _pageIndex + 1);
            var initalLayout = TextLayout1.Create(dwFactory, text, textFormat, _pageWidth * 0.9f, _pageHeight);
            initalLayout.SetTextAlignment(TextAlignment.Center);
            initalLayout.SetParagraphAlignment(ParagraphAlignment.Center);
            textFormat.Dispose();
            return initalLayout;
        }

        #endregion Rendering
    }

    /// <summary>
    /// ICommand wrapper around a delegate and an optional predicate. CanExecuteChanged fires only
    /// when OnCanExecuteChanged is called.
    /// </summary>
    internal class Command : ICommand
    {
        private Predicate<object> _canExecute;
        private EventHandler _canExecuteChangedDelegate;
        private Action<object> _execute;

        public Command(Action<object> execute)
        {
            _execute = execute;
        }

        public Command(Action<object> execute, Predicate<object> canExecute)
        {
            _canExecute = canExecute;
            _execute = execute;
        }

        /// <summary>
        /// With no predicate, the command can run exactly when an execute delegate was given.
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            if (_canExecute != null)
            {
                return _canExecute(parameter);
            }
            return _execute != null;
        }

        /// <summary>
        /// The predicate is checked again here, so calling Execute directly still respects it; a
        /// null delegate makes this a no-op.
        /// </summary>
        void ICommand.Execute(object parameter)
        {
            if (_canExecute == null || _canExecute(parameter))
            {
                if (_execute != null)
                {
                    _execute(parameter);
                }
            }
        }

        event EventHandler ICommand.CanExecuteChanged
        {
            add { _canExecuteChangedDelegate += value; }
            remove { _canExecuteChangedDelegate -= value; }
        }

        public void OnCanExecuteChanged()
        {
            if (_canExecuteChangedDelegate != null)
            {
                _canExecuteChangedDelegate(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Target for navigating to a page, optionally to an offset or a rectangle; HasOffset and
    /// HasRect say which fields hold real values.
    /// </summary>
    internal class NavigationTarget
    {
        internal int PageIndex;
        internal float OffsetX;
        internal float OffsetY;
        internal RectF Rect;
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

        /// <summary>
        /// HasRect is set only when the rectangle has space. The offset always takes the
        /// rectangle's top-left, so an empty rectangle still gives a position to scroll to.
        /// </summary>
        internal NavigationTarget(int pageIndex, RectF rect)
        {
            PageIndex = pageIndex;
            Rect = rect;
            HasRect = rect.HasSpace;
            OffsetX = rect.Left;
            OffsetY = rect.Top;
            HasOffset = true; // should be true even don't have space.
        }
    }
}
