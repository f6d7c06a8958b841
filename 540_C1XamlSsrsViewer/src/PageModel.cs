/*
 * Wraps one PDF page for on-screen display, giving XAML a bindable virtual-surface image for the
 * main view and a lazily built quarter-scale thumbnail. UpdatePdfPage must run first: it reads the
 * page size, asks the viewer for a default zoom, sizes the surface in pixels from zoom and
 * renderer DPI, and registers the redraw callback. When the surface reports dirty regions, each
 * one is mapped back to page coordinates and rendered by the renderer's PDF renderer. On device
 * loss, device resources are recreated and the whole surface is invalidated. UpdateZoomFactor
 * resizes and repaints, and CleanUp and SetDevice release or rebind the native interfaces.
 */
using System;
using Windows.Data.Pdf;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using C1.Util.DX;
using C1.Util.DX.DXGI;
using System.ComponentModel;

namespace C1.Xaml.SsrsViewer
{
    /// <summary>
    /// Property-change notifications are raised only from UpdatePdfPage, for ImageSource, PageWidth
    /// and PageHeight; the thumbnail properties never notify.
    /// </summary>
    [Windows.UI.Xaml.Data.Bindable]
    internal class PageModel: System.ComponentModel.INotifyPropertyChanged, System.IDisposable
    {
        #region Constants
        /// <summary>
        /// This generally says how many times thumbnails are smaller comparing to page images
        /// </summary>
        private const float ThumbnailSizeDivider = 4f;
        #endregion

        private Renderer _renderer;
        private PdfPage _pdfPage;
        /// <summary>
        /// Zero-based position of the page; PageNumber adds one for display.
        /// </summary>
        internal int Index;

        private VirtualSurfaceImageSource _imageSource;
        /// <summary>
        /// Native view of _imageSource, obtained in UpdatePdfPage and null until then, so zooming
        /// or drawing before that call has nothing to work on.
        /// </summary>
        private IVirtualSurfaceImageSourceNative _vsisNative;

        private double _pageWidth;
        private double _pageHeight;
        /// <summary>
        /// _zoomFactor is the zoom the surface is currently sized for; _tempZoom is only stored and
        /// exposed, and is reset to the applied zoom whenever a zoom is applied.
        /// </summary>
        private float _zoomFactor;
        private float _tempZoom;
        /// <summary>
        /// Surface size in pixels, equal to page size times zoom times Dpi/96, truncated.
        /// </summary>
        private int _contentWidth;
        private int _contentHeight;

        private SurfaceImageSource _tnImageSource;
        /// <summary>
        /// Stays null until the thumbnail is first read, and is cleared again by SetDevice so the
        /// next read redraws.
        /// </summary>
        private ISurfaceImageSourceNative _tnSisNative;
        private int _tnContentWidth;
        private int _tnContentHeight;

        internal PageModel(Renderer renderer, PdfPage pdfPage)
        {
            _renderer = renderer;
            _pdfPage = pdfPage;
        }

        public void Dispose()
        {
            CleanUp();
        }

        #region Public API
        public ImageSource ImageSource
        {
            get
            {
                return _imageSource;
            }
        }

        public double PageWidth
        {
            get
            {
                return _pageWidth;
            }
        }

        public double PageHeight
        {
            get
            {
                return _pageHeight;
            }
        }

        public ImageSource ThumbnailImageSource
        {
            get
            {
                if (_tnImageSource == null)
                {
                    CreateThumbnail();
                }

                // A null native interface means the thumbnail was never drawn or its device
                // changed, so it is re-queried, bound to the current device and repainted; if
                // _pdfPage is null no surface exists and null is returned.
                if (_tnSisNative == null)
                {
                    UpdateThumbnail();
                }

                return _tnImageSource;
            }
        }

        public double ThumbnailWidth
        {
            get
            {
                if (_tnImageSource == null)
                {
                    CreateThumbnail();
                }

                // CreateThumbnail refreshes _pageWidth from the PDF page, so this is valid even
                // before UpdatePdfPage; a 612-wide page gives 153.
                return _pageWidth / ThumbnailSizeDivider;
            }
        }

        public double ThumbnailHeight
        {
            get
            {
                if (_tnImageSource == null)
                {
                    CreateThumbnail();
                }

                return _pageHeight / ThumbnailSizeDivider;
            }
        }

        public int PageNumber
        {
            get
            {
                return Index + 1;
            }
        }

        internal float TempZoom
        {
            get
            {
                return _tempZoom;
            }
            set
            {
                _tempZoom = value;
            }
        }
        #endregion

        #region Device Dependent Resources
        internal void CleanUp()
        {
            // The PDF page reference is cleared only in this branch, and UpdatePdfPage and
            // thumbnail creation both read it.
            if (_imageSource != null)
            {
                _imageSource = null;
                DXUtil.Dispose(ref _vsisNative);
                _pdfPage = null;
            }

            if (_tnImageSource != null)
            {
                _tnImageSource = null;
                DXUtil.Dispose(ref _tnSisNative);
            }
        }

        /// <summary>
        /// The main surface keeps its object and just switches device, while the thumbnail's native
        /// interface is released so the next ThumbnailImageSource read rebinds and redraws it.
        /// </summary>
        internal void SetDevice(Device dxgiDevice)
        {
            if (_vsisNative != null)
            {
                _vsisNative.SetDevice(dxgiDevice);
            }

            if (_tnSisNative != null)
            {
                DXUtil.Dispose(ref _tnSisNative);
            }
        }

        internal float UpdatePdfPage()
        {
            var size = _pdfPage.Size;

            _pageWidth = size.Width;
            _pageHeight = size.Height;

            var zoomFactor = _renderer.Viewer.GetDefaultZoomFactor(this);

            _zoomFactor = zoomFactor;
            _tempZoom = zoomFactor;

            // Example: zoom 1 at Dpi 144 gives scale 1.5, so a 612x792 page becomes a 918x1188
            // pixel surface.
            float scaleFactor = zoomFactor * _renderer.Dpi / 96f;
            _contentWidth = (int)(_pageWidth * scaleFactor);
            _contentHeight = (int)(_pageHeight * scaleFactor);

            // The third argument marks the surface as opaque.
            _imageSource = new VirtualSurfaceImageSource(_contentWidth, _contentHeight, true);
            _vsisNative = ComObject.QueryInterface<IVirtualSurfaceImageSourceNative>(_imageSource);
            _vsisNative.SetDevice(_renderer.DxgiDevice);
            // The surface calls this handler whenever regions need to be drawn, which drives all
            // main-view rendering.
            _vsisNative.SetUpdatesNeededHandler(ImageSourceNative_UpdatesNeeded);

            RaisePropertyChanged("ImageSource");
            RaisePropertyChanged("PageWidth");
            RaisePropertyChanged("PageHeight");

            return zoomFactor;
        }
        #endregion


        #region Thumbnails
        private void CreateThumbnail()
        {
            if (_pdfPage != null)
            {
                var size = _pdfPage.Size;
                _pageWidth = size.Width;
                _pageHeight = size.Height;

                // The thumbnail ignores zoom; at 96 DPI the scale is 1/4, so a 612x792 page gives
                // a 153x198 surface.
                float thumbnailScaleFactor = _renderer.Dpi / (96 * ThumbnailSizeDivider);
                _tnContentWidth = (int)(_pageWidth * thumbnailScaleFactor);
                _tnContentHeight = (int)(_pageHeight * thumbnailScaleFactor);

                _tnImageSource = new SurfaceImageSource(_tnContentWidth, _tnContentHeight, true);
            }
        }

        private void UpdateThumbnail()
        {
            if (_tnImageSource != null)
            {
                // The thumbnail is drawn once here in a single pass, not on demand like the main
                // surface.
                _tnSisNative = ComObject.QueryInterface<ISurfaceImageSourceNative>(_tnImageSource);
                _tnSisNative.SetDevice(_renderer.DxgiDevice);
                DrawThumbnail();
            }
        }

        #endregion

        #region Updates

        internal void UpdateZoomFactor(float zoomFactor)
        {
            // Changes smaller than 0.001 are ignored, leaving size, surface and _tempZoom
            // untouched.
            if (Math.Abs(_zoomFactor - zoomFactor) < 0.001f)
            {
                // zoom not changed
                return;
            }

            _tempZoom = zoomFactor;
            _zoomFactor = zoomFactor;

            float scaleFactor = zoomFactor * _renderer.Dpi / 96f;
            _contentWidth = (int)(_pageWidth * scaleFactor);
            _contentHeight = (int)(_pageHeight * scaleFactor);

            // After resizing, the full area is invalidated so every region is redrawn at the new
            // scale.
            _vsisNative.Resize(_contentWidth, _contentHeight);

            RectL drawingBounds = new RectL(0, 0, _contentWidth, _contentHeight);
            _vsisNative.Invalidate(drawingBounds);
        }

        #endregion

        #region PropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Drawing
        private void ImageSourceNative_UpdatesNeeded()
        {
            // While the viewer is loading nothing is drawn; the whole surface is invalidated so it
            // asks for updates again later.
            bool forceInvalidate = _renderer.Viewer.IsLoading;
            if (!forceInvalidate)
            {
                RectL[] updateRectangles = _vsisNative.UpdateRectangles;
                for (int i = 0; i < updateRectangles.Length; i++)
                {
                    var updateRectangle = updateRectangles[i];
                    // Draw returns false on device removal or reset; the remaining rectangles are
                    // skipped, device resources are recreated and a full invalidate repaints
                    // everything on the new device.
                    if (!Draw(ref updateRectangle))
                    {
                        _renderer.CreateDeviceResources();
                        forceInvalidate = true;
                        break;
                    }
                }
            }

            if (forceInvalidate)
            {
                RectL drawingBounds = new RectL(0, 0, _contentWidth, _contentHeight);
                _vsisNative.Invalidate(drawingBounds);
            }
        }

        private bool Draw(ref RectL drawingBounds)
        {
            Surface surface;
            Point2L offset;
            // BeginDraw returns the surface to draw into and the offset inside it where the
            // requested rectangle starts, which is passed on to the PDF renderer.
            var hr = _vsisNative.BeginDraw(drawingBounds, out offset, out surface);

            if (hr == ResultCode.DeviceRemoved || hr == ResultCode.DeviceReset)
            {
                return false;
            }
            hr.CheckError();

            var pdfRenderOptions = PdfRenderParams.Default();
            // Pixel bounds are scaled back to page units by page size over content size, e.g.
            // pixel left 459 on a 918-wide surface for a 612-wide page maps to 306.
            pdfRenderOptions.SourceRect = new RectF()
            {
                Left = (float)(drawingBounds.Left * _pageWidth / _contentWidth),
                Top = (float)(drawingBounds.Top * _pageHeight / _contentHeight),
                Right = (float)(drawingBounds.Right * _pageWidth / _contentWidth),
                Bottom = (float)(drawingBounds.Bottom * _pageHeight / _contentHeight),
            };
            // Rendering the source rectangle at the dirty rectangle's pixel size keeps the zoomed
            // scale.
            pdfRenderOptions.DestinationWidth = drawingBounds.Width;
            pdfRenderOptions.DestinationHeight = drawingBounds.Height;

            var rend = _renderer.PdfRenderer;
            rend.RenderPageToSurface(_pdfPage, surface, offset, ref pdfRenderOptions);

            // The surface is released and EndDraw commits the region before the next update can
            // begin.
            surface.Dispose();
            _vsisNative.EndDraw();
            DXUtil.FreeDisposedShadowPointers();

            return true;
        }

        private void DrawThumbnail()
        {
            Surface surface;
            Point2L offset;

            // The rectangle covers the whole thumbnail content size, so the full page is drawn at
            // once.
            var rect = new RectL(_tnContentWidth, _tnContentHeight);
            var hr = _tnSisNative.BeginDraw(rect, out offset, out surface);

            // On device loss the device resources are recreated and nothing is drawn.
            if (hr == ResultCode.DeviceRemoved || hr == ResultCode.DeviceReset)
            {
                _renderer.CreateDeviceResources();
                return;
            }
            hr.CheckError();

            var pdfRenderOptions = PdfRenderParams.Default();
            // The source is the whole page, scaled down to the thumbnail pixel size.
            pdfRenderOptions.SourceRect = new RectF((float)_pageWidth, (float)_pageHeight);
            pdfRenderOptions.DestinationWidth = _tnContentWidth;
            pdfRenderOptions.DestinationHeight = _tnContentHeight;

            var rend = _renderer.PdfRenderer;
            rend.RenderPageToSurface(_pdfPage, surface, offset, ref pdfRenderOptions);

            surface.Dispose();
            _tnSisNative.EndDraw();
            DXUtil.FreeDisposedShadowPointers();
        }
        #endregion

        /// <summary>
        /// Gives bindings access to the viewer owning the renderer.
        /// </summary>
        public C1SsrsViewer Viewer
        {
            get
            {
                return _renderer.Viewer;
            }
        }
    }
}
