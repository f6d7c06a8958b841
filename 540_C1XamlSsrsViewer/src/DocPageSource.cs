/*
 * Renders one report page into a XAML VirtualSurfaceImageSource with Direct2D, using the device
 * and context of the shared Renderer. UpdatePage must run first: it sizes the surface from page
 * size, zoom and DPI and registers the updates-needed callback. When XAML asks for regions, the
 * callback draws each dirty rectangle through Draw and DrawRpl. If the device was lost, it asks
 * the renderer to recreate resources and invalidates the whole surface for another pass.
 * UpdateZoomFactor resizes the existing surface in place, and CleanUp releases it.
 */
using System;
using System.IO;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
using C1.Util.DX;
using C1.Util.DX.DXGI;

namespace C1.Xaml.SsrsViewer
{
    class DocPageSource
    {
        private Renderer _renderer;
        private C1Page _page;
        private VirtualSurfaceImageSource _imageSource;
        /// <summary>
        /// Native interface queried from _imageSource and used for resizing, invalidating and
        /// drawing. Both are set together in UpdatePage and cleared together in CleanUp.
        /// </summary>
        private IVirtualSurfaceImageSourceNative _vsisNative;

        private double _pageWidth;
        private double _pageHeight;
        private int _contentWidth;
        private int _contentHeight;
        private float _zoomFactor = 1f;
        /// <summary>
        /// Kept equal to _zoomFactor whenever zoom is applied here. Rendering itself reads only
        /// _zoomFactor.
        /// </summary>
        private float _tempZoom = 1f;

        #region ** fields

        private static readonly ColorF PageBackColor = ColorF.White;

        #endregion ** fields

        #region ** object model

        internal DocPageSource(Renderer renderer)
        {
            _renderer = renderer;
        }

        public ImageSource ImageSource
        {
            get
            {
                return _imageSource;
            }
        }
        
        public double PageWidth
        {
            get { return _pageWidth; }
        }
        public double PageHeight
        {
            get { return _pageHeight; }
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

        #endregion ** object model

        #region ** privates

        internal void CleanUp()
        {
            // Guarded on the image source, so a second call does nothing.
            if (_imageSource != null)
            {
                _imageSource = null;
                DXUtil.Dispose(ref _vsisNative);
                _page = null;
            }
        }

        internal void SetDevice(Device dxgiDevice)
        {
            // Does nothing until UpdatePage has created a surface.
            if (_vsisNative != null)
                ((ISurfaceImageSourceNative)_vsisNative).SetDevice(dxgiDevice);
        }

        internal void UpdatePage(C1.Xaml.Document.C1Page page, float zoomFactor)
        {
            // The previous surface is released before a new one replaces it.
            CleanUp();

            _tempZoom = zoomFactor;
            _zoomFactor = zoomFactor;
            _page = page;
            _pageWidth = page.FullWidth + 1;
            _pageHeight = page.FullHeight + 1;

            var f = zoomFactor * _renderer.Dpi / 96f;
            // Example: width 816 plus 1, zoom 1.5 and DPI 144 give f = 2.25 and a width of 817 ×
            // 2.25 = 1838.25, truncated to 1838 pixels.
            _contentWidth = (int)(_pageWidth * f);
            _contentHeight = (int)(_pageHeight * f);

            // The third argument marks the surface opaque; DrawRpl fills each region with the
            // white page color first.
            _imageSource = new VirtualSurfaceImageSource(_contentWidth, _contentHeight, true);
            _vsisNative = ComObject.QueryInterface<IVirtualSurfaceImageSourceNative>(_imageSource);
            ((ISurfaceImageSourceNative)_vsisNative).SetDevice(_renderer.DxgiDevice);
            _vsisNative.SetUpdatesNeededHandler(ImageSourceNative_UpdatesNeeded);
        }

        internal void UpdateZoomFactor(float zoomFactor)
        {
            // Changes below 0.001 are ignored, so tiny zoom jitter causes no resize or redraw.
            if (Math.Abs(_zoomFactor - zoomFactor) >= 0.001f)
            {
                _tempZoom = zoomFactor;
                _zoomFactor = zoomFactor;
                var f = zoomFactor * _renderer.Dpi / 96f;
                _contentWidth = (int)(_pageWidth * f);
                _contentHeight = (int)(_pageHeight * f);
                // After resizing, the whole surface is invalidated because existing content was
                // drawn at the old scale.
                _vsisNative.Resize(_contentWidth, _contentHeight);

                var bounds = new RectL(0, 0, _contentWidth, _contentHeight);
                _vsisNative.Invalidate(bounds);
            }
        }

        private void ImageSourceNative_UpdatesNeeded()
        {
            // While the viewer is loading nothing is drawn; the full invalidate below makes XAML
            // call back again later.
            var needsRedraw = _renderer.Viewer.IsLoading;
            if (!needsRedraw)
            {
                foreach (var updateRect in _vsisNative.UpdateRectangles)
                {
                    var _updateRect = updateRect;
                    // A false result means the device was removed or reset, or EndDraw failed.
                    // Resources are rebuilt, the remaining rectangles are skipped and the full
                    // invalidate schedules a complete redraw.
                    if (!Draw(ref _updateRect))
                    {
                        _renderer.CreateDeviceResources();
                        needsRedraw = true;
                        break;
                    }
                }
            }
            if (needsRedraw)
            {
                var bounds = new RectL(0, 0, _contentWidth, _contentHeight);
                _vsisNative.Invalidate(bounds);
            }
        }

        internal void InvalidateImageSource()
        {
            if (_vsisNative != null)
            {
                var bounds = new RectL(0, 0, _contentWidth, _contentHeight);
                _vsisNative.Invalidate(bounds);
            }
        }

        private bool Draw(ref RectL drawingBounds)
        {
            Point2L offset;
            Surface dxgiSurface;
            // BeginDraw returns a DXGI surface plus the offset at which the requested rectangle
            // lies within it, which need not match the rectangle's position.
            var hr = ((ISurfaceImageSourceNative)_vsisNative).BeginDraw(drawingBounds, out offset, out dxgiSurface);
            // Device loss is reported as false so the caller can recreate resources; any other
            // failure throws from CheckError.
            if (hr == (HResult)ResultCode.DeviceRemoved ||
                hr == (HResult)ResultCode.DeviceReset)
                return false;
            hr.CheckError();

            var success = DrawRpl(ref drawingBounds, offset, dxgiSurface);
            // EndDraw follows whatever DrawRpl returned, pairing the BeginDraw above.
            dxgiSurface.Dispose();

            ((ISurfaceImageSourceNative)_vsisNative).EndDraw();
            DXUtil.FreeDisposedShadowPointers();

            return success;
        }

        private bool DrawRpl(ref RectL updateRect, Point2L offset, Surface dxgiSurface)
        {
            var deviceContext = _renderer.DeviceContext;

            // Context DPI stays at 96 so one unit is one surface pixel; the zoomed resolution is
            // applied by the scale transform below.
            var dpiScale = _renderer.Dpi * _zoomFactor;
            deviceContext.SetDpi(96f, 96f);

            var targetBitmap = C1.Util.DX.Direct2D.Bitmap1.Create(deviceContext, dxgiSurface);
            deviceContext.SetTarget(targetBitmap);
            targetBitmap.Dispose();

            deviceContext.BeginDraw();
            // The clip keeps drawing inside the region BeginDraw handed out at the given offset.
            deviceContext.PushAxisAlignedClip(
                new RectF(offset.X, offset.Y, updateRect.Width, updateRect.Height),
                C1.Util.DX.Direct2D.AntialiasMode.Aliased);

            // Page points are scaled first, then shifted so the update rectangle's origin lands on
            // the offset. Example: DPI 96 and zoom 2 give scale 2; with rectangle X 400 and offset
            // 0, page x 200 maps to 400 and then to 0.
            var m1 = Matrix3x2.Scale(dpiScale / 96f);
            var m2 = Matrix3x2.Translation(offset.X - updateRect.X, offset.Y - updateRect.Y);
            deviceContext.Transform = Matrix3x2.Multiply(m1, m2);

            deviceContext.Clear(PageBackColor);

            var attrs = new C1.Xaml.Document.DrawAttrs { Whiten = false };

            // The pixel rectangle is mapped back to page units, e.g. 400–800 at scale 2 becomes
            // 200–400, so the page draws only what falls in the region.
            var bounds = RectF
                .Scale(updateRect.ToRectF(), 96f / dpiScale);

            using (var g1 = new C1DXGraphics(deviceContext))
                _page.Draw(g1, new Windows.Foundation.Point(0, 0), bounds.ToRect(),
                    _renderer.Viewer, attrs);

            // The transform is reset before the clip is popped so the shared context starts from
            // identity for its next user.
            deviceContext.Transform = Matrix3x2.Identity;
            deviceContext.PopAxisAlignedClip();
            // The target is detached only on success; a false result makes the updates-needed
            // callback recreate device resources.
            if (deviceContext.EndDraw(true))
            {
                deviceContext.SetTarget(null);
                return true;
            }
            return false;
        }

        #endregion ** privates
    }
}
