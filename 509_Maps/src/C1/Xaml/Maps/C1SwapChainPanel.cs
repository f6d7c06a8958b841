/*
 * Hosts Direct2D drawing on a XAML SwapChainPanel backed by a two-buffer DXGI composition swap
 * chain, and lays out its XAML children at their Canvas.Left and Canvas.Top at their desired size.
 * Resize stores the size and rebuilds the back-buffer target, creating and attaching the swap
 * chain on first use. Drawing is bracketed by BeginDraw, which clears to the background color, and
 * EndDraw, which presents; a failed present rebuilds everything on a new device. The shared
 * _disposed flag makes most members return early after Dispose, and the Hit overloads test a point
 * against a temporary Direct2D geometry.
 */
using System;
using System.Collections.Generic;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.Direct3D11;
using C1.Util.DX.DXGI;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;


namespace C1.Xaml.Maps
{
    internal class C1SwapChainPanel : SwapChainPanel, IDisposable
    {
        private SwapChain2 _swapChain;
        private Bitmap1 _d2dTargetBitmap;
        private ColorF _backgroundColor;
        private C1.Util.DX.DXGI.AlphaMode _alphaMode;
        private double _height;
        private double _width;
        private C1DeviceManager _device;
        private C1Painter _painter;
        /// <summary>
        /// Set first in Dispose so drawing, layout, resizing and hit testing stop before resources
        /// go away; OnDeviceLost clears it again to rebuild.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Arranges only children whose desired width and height are both nonzero; the handler is
        /// removed in Dispose and added again in OnDeviceLost.
        /// </summary>
        private void C1SwapChainPanel_LayoutUpdated(object sender, object e)
        {
            if (_disposed)
            {
                return;
            }

            foreach (UIElement child in Children)
            {
                if (child.DesiredSize.Width != 0 && child.DesiredSize.Height != 0)
                {
                    child.Arrange(new Rect(Canvas.GetLeft(child),
                        Canvas.GetTop(child), child.DesiredSize.Width,
                        child.DesiredSize.Height));
                }
            }
        }

        public C1Painter Painter
        {
            get
            {
                return _painter;
            }
        }

        /// <summary>
        /// Every child gets its desired size at its Canvas.Left and Canvas.Top (0 when unset), and
        /// the panel keeps the whole final size.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (!_disposed)
            {
                foreach (UIElement child in Children)
                {
                    child.Arrange(new Rect(Canvas.GetLeft(child),
                        Canvas.GetTop(child), child.DesiredSize.Width, child.DesiredSize.Height));
                }
            }
            return finalSize;
        }
        /// <summary>
        /// Starts a Direct2D frame and clears it; does nothing when disposed or without a device
        /// context, and must be paired with EndDraw.
        /// </summary>
        public void BeginDraw()
        {
            if (_disposed)
            {
                return;
            }
            if (_device == null)
            {
                return;
            }
            if (_device.D2DDeviceContext == null)
            {
                return;
            }
            _device.D2DDeviceContext.BeginDraw();
            _device.D2DDeviceContext.Clear(_backgroundColor);
        }
        public void EndDraw()
        {
            if (_disposed)
            {
                return;
            }
            if (_device == null)
            {
                return;
            }
            if (_device.D2DDeviceContext == null)
            {
                return;
            }
            _device.D2DDeviceContext.EndDraw(false);
            DXUtil.FreeDisposedShadowPointers();
            Present();
        }

        /// <summary>
        /// Clips later drawing to rect without antialiasing until the matching PopAxisAlignedClip;
        /// pushes and pops must balance within one BeginDraw and EndDraw pair.
        /// </summary>
        public void PushAxisAlignedClip(Rect rect)
        {
            if (_device != null && _device.D2DDeviceContext != null)
            {
                _device.D2DDeviceContext.PushAxisAlignedClip(new RectF(rect), AntialiasMode.Aliased);
            }
        }

        public void PopAxisAlignedClip()
        {
            if (_device != null && _device.D2DDeviceContext != null)
            {
                _device.D2DDeviceContext.PopAxisAlignedClip();
            }
        }


        /// <summary>
        /// Sizes are stored as doubles but truncated to int when buffers are built;
        /// CreateSizeDependentResources uses _device without a null check, so a device must exist
        /// before Resize.
        /// </summary>
        public void Resize(int width, int height)
        {
            if (_disposed)
            {
                return;
            }
            _width = width;
            _height = height;
            CreateSizeDependentResources();
        }

        public void Dispose()
        {
            _disposed = true;

            // The target bitmap wraps a swap chain back buffer, so it is released before the swap
            // chain.
            DXUtil.Dispose(ref _d2dTargetBitmap);
            DXUtil.Dispose(ref _swapChain);
            DXUtil.FreeDisposedShadowPointers();
            if (_painter != null)
            {
                _painter.Dispose();
                _painter = null;
            }
            if (_device != null)
            {
                _device.Dispose();
                _device = null;
            }
            _height = 0;
            _width = 0;
            LayoutUpdated -= C1SwapChainPanel_LayoutUpdated;
        }

        /// <summary>
        /// Builds a temporary geometry at position minus offsets and tests p shifted by the same
        /// offsets, so both share one coordinate space; p (50, 40) with offsets (10, 10) is tested
        /// at (40, 30).
        /// </summary>
        public bool Hit(C1Geometry geometry, Point position, double offsetX, double offsetY, double stroke, Point p)
        {
            if (_disposed)
            {
                return false;
            }
            if (geometry == null)
            {
                return false;
            }
            if (_device == null)
            {
                return false;
            }
            if (_device.D2DFactory == null)
            {
                return false;
            }

            bool hit = false;
            var geo = C1Util.ConvertGeometryTo(_device.D2DFactory, geometry, position, offsetX, offsetY);
            try
            {
                bool isStroked = geo.StrokeContainsPoint(new Point2F((float)(p.X - offsetX), (float)(p.Y - offsetY)), (float)stroke);
                bool isFilled = geo.FillContainsPoint(new Point2F((float)(p.X - offsetX), (float)(p.Y - offsetY)));
                // Fill containment wins and the stroke test of width stroke only counts outside
                // the fill, so the result equals isFilled || isStroked.
                hit = isFilled ? isFilled : isStroked;
            }
            catch
            {
                // If either test throws, the hit falls back to the geometry's bounding box.
                hit = geo.GetBounds().Contains((float)(p.X - offsetX), (float)(p.Y - offsetY));
            }

            // The geometry is made per call and released before returning.
            DXUtil.Dispose(ref geo);
            return hit;
        }

        public bool Hit(List<Point> points, double offsetX, double offsetY, double stroke, Point p)
        {
            if (_disposed)
            {
                return false;
            }
            if (points == null)
            {
                return false;
            }
            if (_device == null)
            {
                return false;
            }
            if (_device.D2DFactory == null)
            {
                return false;
            }

            // Same test as above, against a polyline the painter builds from the points with the
            // offsets applied.
            var geo = Painter.GetPolylineGeometry(points, (float)offsetX, (float)offsetY, false);
            bool hit = false;
            try
            {
                bool isStroked = geo.StrokeContainsPoint(new Point2F((float)(p.X - offsetX), (float)(p.Y - offsetY)), (float)stroke);
                bool isFilled = geo.FillContainsPoint(new Point2F((float)(p.X - offsetX), (float)(p.Y - offsetY)));
                hit = isFilled ? isFilled : isStroked;
            }
            catch
            {
                hit = geo.GetBounds().Contains((float)(p.X - offsetX), (float)(p.Y - offsetY));
            }

            DXUtil.Dispose(ref geo);
            return hit;
        }

        private void CreateSizeDependentResources()
        {

            if (_disposed)
            {
                return;
            }

            // Every reference to the back buffer (the Direct2D target, the bitmap and the Direct3D
            // render targets) is released and pending work flushed, because DXGI cannot resize
            // buffers that are still referenced.
            _device.D2DDeviceContext.SetTarget(null);

            DXUtil.Dispose(ref _d2dTargetBitmap);

            _device.D3DDeviceContext.OutputMerger.SetRenderTargets(0, IntPtr.Zero, null);

            _device.D3DDeviceContext.Flush();

            if (_swapChain != null)
            {
                // Keeps two buffers and the B8G8R8A8 format; only the size changes.
                _swapChain.ResizeBuffers(2, (int)_width, (int)_height, Format.B8G8R8A8_UNorm, SwapChainFlags.None);
            }
            else
            {
                // Flip-model composition swap chain with two buffers, no multisampling and the
                // stored alpha mode.
                var swapChainDescription = new SwapChainDescription1
                {
                    Width = (int)_width,
                    Height = (int)_height,
                    Format = Format.B8G8R8A8_UNorm,
                    Stereo = false,
                    SampleDesc = new SampleDescription(1, 0),
                    BufferUsage = Usage.RenderTargetOutput,
                    BufferCount = 2,
                    SwapEffect = SwapEffect.FlipSequential,
                    Flags = SwapChainFlags.None,
                    AlphaMode = _alphaMode
                };

                // The swap chain is created by the DXGI factory that owns the device, reached
                // through the device's adapter.
                var d3dDevice = _device.D3DDevice.QueryInterface<C1.Util.DX.DXGI.Device1>();

                var adapter = d3dDevice.GetAdapter();
                var g = adapter.GetParent<C1.Util.DX.DXGI.Factory2>();
                DXUtil.Dispose(ref adapter);

                var tempSwapChain1 = g.CreateSwapChain1ForComposition(_device.D3DDevice, ref swapChainDescription, null);
                DXUtil.Dispose(ref g);

                _swapChain = tempSwapChain1.QueryInterface<SwapChain2>();
                DXUtil.Dispose(ref tempSwapChain1);

                // Lets at most one frame queue up ahead of the display.
                d3dDevice.SetMaximumFrameLatency(1);
                DXUtil.Dispose(ref d3dDevice);

                // Attaching the swap chain through the native panel interface is what shows its
                // content in this XAML element.
                var nativePanel = ComObject.QueryInterface<ISwapChainPanelNative>(this);
                nativePanel.SetSwapChain(_swapChain);
                DXUtil.Dispose(ref nativePanel);
            }

            // Identity transform: M11 and M22 are 1 and all other entries stay 0, so the content
            // is shown unscaled.
            Matrix3x2 m = new Matrix3x2();
            m.M11 = 1.0f;
            m.M22 = 1.0f;
            _swapChain.SetMatrixTransform(ref m);

            // Wraps back buffer 0 as a Direct2D target with premultiplied alpha at the device DPI;
            // CannotDraw means it is only drawn into, never used as a source.
            var bitmapProperties = new BitmapProperties1(new PixelFormat(Format.B8G8R8A8_UNorm, C1.Util.DX.Direct2D.AlphaMode.Premultiplied), _device.Dpi, _device.Dpi, BitmapOptions.Target | BitmapOptions.CannotDraw);
            var dxgiBackBuffer = _swapChain.GetBackBuffer<Surface>(0);
            _d2dTargetBitmap = _device.D2DDeviceContext.CreateBitmap1FromDxgiSurface(dxgiBackBuffer, bitmapProperties);
            DXUtil.Dispose(ref dxgiBackBuffer);
            _device.D2DDeviceContext.SetDpi(_device.Dpi, _device.Dpi);
            _device.D2DDeviceContext.SetTarget(_d2dTargetBitmap);
        }

        private void Present()
        {
            if (_disposed)
            {
                return;
            }
            var parameters = new PresentParameters();
            // Sync interval 1 waits for one vertical blank; the lock serializes presenting with
            // other code that locks the same Direct3D context.
            lock (_device.D3DDeviceContext)
            {
                // A failed present is treated as device loss.
                if (!_swapChain.Present1(1, PresentFlags.None, ref parameters))
                {
                    OnDeviceLost();
                }
            }
        }

        /// <summary>
        /// Rebuilds the device and swap chain after device loss. Dispose sets the disposed flag and
        /// zeroes the size fields, so both are restored before the resources are rebuilt.
        /// </summary>
        private void OnDeviceLost()
        {
            double width = _width;
            double height = _height;
            Dispose();
            _disposed = false;
            _width = width;
            _height = height;
            LayoutUpdated += C1SwapChainPanel_LayoutUpdated;
            _device = null;
            // A new device manager replaces the one Dispose released, so the swap chain and target
            // are rebuilt on it.
            _device = new C1DeviceManager();
            CreateSizeDependentResources();
        }
    }
}
