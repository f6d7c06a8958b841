#if !SILVERLIGHT
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.DXGI;
using C1.Util.DX.WIC;
using Windows.Foundation;
using Windows.UI;
using DXPoint2F = C1.Util.DX.Point2F;
using WIC = C1.Util.DX.WIC;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Draws on a graphics surface using the DirectX toolkit.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public partial class C1DXGraphics : C1Graphics, IC1TextMeasurementContext, IC1DXTextRenderer
    {
        public static readonly bool IsWindows8_0OrHigher;
        public static readonly bool IsWindows8_1OrHigher;

        static C1DXGraphics()
        {
            IsWindows8_0OrHigher = Utils.IsWindows8_0OrHigher();
            IsWindows8_1OrHigher = Utils.IsWindows8_1OrHigher();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DXGraphics"/> class from specified <see cref="C1.Util.DX.Direct2D.DeviceContext"/>, <see cref="C1.Util.DX.Direct2D.Factory2"/>, <see cref="ImagingFactory2"/> and <see cref="C1.Util.DX.DirectWrite.Factory"/>.
        /// </summary>
        /// <param name="context">The device context.</param>
        /// <param name="factory">The <see cref="C1.Util.DX.Direct2D.Factory2"/> object.</param>
        /// <param name="imagingFactory">The <see cref="ImagingFactory2"/> object.</param>
        /// <param name="dwFactoty">The <see cref="C1.Util.DX.DirectWrite.Factory"/> object.</param>
        public C1DXGraphics(C1.Util.DX.Direct2D.DeviceContext context, C1.Util.DX.Direct2D.Factory2 factory, ImagingFactory2 imagingFactory, C1.Util.DX.DirectWrite.Factory dwFactoty)
        {
            _context = context;
            _disposeDeviceContext = false;
            _disposeFactories = false;
            _factory = factory;
            _dwFactory = dwFactoty;
            _imagingFactory = imagingFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DXGraphics"/> class from specified <see cref="C1.Util.DX.Direct2D.DeviceContext"/>.
        /// </summary>
        /// <param name="context">The device context.</param>
        public C1DXGraphics(C1.Util.DX.Direct2D.DeviceContext context)
        {
            _context = context;
            _disposeDeviceContext = false;
            _disposeFactories = true;

            var f = _context.GetFactory();
            _factory = f.QueryInterface<C1.Util.DX.Direct2D.Factory2>();
            DXUtil.Dispose(ref f);

            _dwFactory = C1.Util.DX.DirectWrite.Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);
            _imagingFactory = ImagingFactory2.Create();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DXGraphics"/> class.
        /// </summary>
        public C1DXGraphics()
        {
            _factory = C1.Util.DX.Direct2D.Factory2.Create(C1.Util.DX.Direct2D.FactoryType.SingleThreaded);

            var levels = new[]
            {
                C1.Util.DX.Direct3D11.FeatureLevel.Level111,
                C1.Util.DX.Direct3D11.FeatureLevel.Level110,
                C1.Util.DX.Direct3D11.FeatureLevel.Level101,
                C1.Util.DX.Direct3D11.FeatureLevel.Level100
            };
            C1.Util.DX.Direct3D11.DeviceContext d3dDeviceContext = null;
            C1.Util.DX.Direct3D11.Device d3dDevice = new C1.Util.DX.Direct3D11.Device(IntPtr.Zero);
            C1.Util.DX.Direct3D11.FeatureLevel featureLevel;
            var result = HResult.Ok;

            for (var driverType = 0; driverType <= 1; ++driverType)
            {
                var driverType2 = driverType == 0 ? C1.Util.DX.Direct3D11.DriverType.Hardware : C1.Util.DX.Direct3D11.DriverType.Warp;
                result = C1.Util.DX.Direct3D11.D3D11.CreateDevice(null, driverType2, IntPtr.Zero,
                    C1.Util.DX.Direct3D11.DeviceCreationFlags.BgraSupport | C1.Util.DX.Direct3D11.DeviceCreationFlags.SingleThreaded, levels, levels.Length,
                    C1.Util.DX.Direct3D11.D3D11.SdkVersion, d3dDevice, out featureLevel, out d3dDeviceContext);
                if (result.Code != -2005270524)
                    break;
            }
            result.CheckError();

            var dxgiDevice = d3dDevice.QueryInterface<C1.Util.DX.DXGI.Device1>();
            d3dDeviceContext.Dispose();

            _device = C1.Util.DX.Direct2D.Device.Create(_factory, dxgiDevice);
            dxgiDevice.Dispose();
            d3dDevice.Dispose();

            _context = C1.Util.DX.Direct2D.DeviceContext.Create(_device, DeviceContextOptions.None);
            _disposeDeviceContext = true;
            _dwFactory = C1.Util.DX.DirectWrite.Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);
            _imagingFactory = ImagingFactory2.Create();
            _disposeFactories = true;
        }

        private StrokeStyle[] _pens = new StrokeStyle[Enum.GetValues(typeof (DashStyle)).Length - 1];

        private StrokeStyle GetPen(DashStyle lineStyle)
        {
            var d2dStrokeStyle = _pens[(int)lineStyle - 1];
            if (d2dStrokeStyle == null)
            {
                var properties = new StrokeStyleProperties();
                properties.LineJoin = C1.Util.DX.Direct2D.LineJoin.Miter;
                properties.MiterLimit = 10;
                properties.DashCap = C1.Util.DX.Direct2D.CapStyle.Square;
                switch (lineStyle)
                {
                    case DashStyle.Dash:
                        properties.DashStyle = C1.Util.DX.Direct2D.DashStyle.Dash;
                        break;
                    case DashStyle.Dot:
                        properties.DashStyle = C1.Util.DX.Direct2D.DashStyle.Dot;
                        break;
                    case DashStyle.DashDot:
                        properties.DashStyle = C1.Util.DX.Direct2D.DashStyle.DashDot;
                        break;
                    case DashStyle.DashDotDot:
                        properties.DashStyle = C1.Util.DX.Direct2D.DashStyle.DashDotDot;
                        break;
                    case DashStyle.Solid:
                        properties.DashStyle = C1.Util.DX.Direct2D.DashStyle.Solid;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("lineStyle");
                }

                d2dStrokeStyle = StrokeStyle.Create(_factory, ref properties);
                _pens[(int)lineStyle - 1] = d2dStrokeStyle;
            }
            return d2dStrokeStyle;
        }

        private C1.Util.DX.Direct2D.GradientStopCollection CreateGradientStops(GradientStopCollection gradientStops)
        {
            var d2dGradientStops = new C1.Util.DX.Direct2D.GradientStop[gradientStops.Count];
            for (var i = 0; i < d2dGradientStops.Length; ++i)
            {
                d2dGradientStops[i] = new C1.Util.DX.Direct2D.GradientStop
                {
                    Position = (float) gradientStops[i].Position,
                    Color = new C1.Util.DX.ColorF(gradientStops[i].Color)
                };
            }
            var d2dGradientStopCollection = _context.CreateGradientStopCollection(d2dGradientStops, d2dGradientStops.Length);
            return d2dGradientStopCollection;
        }

        private void GetLinearBrush(C1LinearBrush brush, Rect bounds, out LinearGradientBrush d2dBrush, out C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops)
        {
            var d2dProperties = new LinearGradientBrushProperties();
            d2dProperties.StartPoint = new C1.Util.DX.Point2F((float)(bounds.X + brush.StartPoint.X * bounds.Width), (float)(bounds.Y + brush.StartPoint.Y * bounds.Height));
            d2dProperties.EndPoint = new C1.Util.DX.Point2F( (float)(bounds.X + brush.EndPoint.X * bounds.Width), (float)(bounds.Y + brush.EndPoint.Y * bounds.Height));
            d2dGradientStops = CreateGradientStops(brush.GradientStops);
            d2dBrush = _context.CreateLinearGradientBrush(d2dProperties, null, d2dGradientStops);
        }

        private void GetRadialBrush(C1RadialBrush brush, Rect bounds, out RadialGradientBrush d2dBrush, out C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops)
        {
            var d2dProperties = new RadialGradientBrushProperties();
            d2dProperties.Center = new C1.Util.DX.Point2F((float)(bounds.X + bounds.Width / 2), (float)(bounds.Y + bounds.Height / 2));
            d2dProperties.GradientOriginOffset = new C1.Util.DX.Point2F((float)(bounds.X + brush.Center.X * bounds.Width - d2dProperties.Center.X), (float)(bounds.Y + brush.Center.Y * bounds.Height - d2dProperties.Center.Y));
            d2dProperties.RadiusX = (float)(bounds.Width / 2 + bounds.Width / 4);
            d2dProperties.RadiusY = (float)(bounds.Height / 2 + bounds.Height / 4);
            d2dGradientStops = CreateGradientStops(brush.GradientStops);
            d2dBrush = _context.CreateRadialGradientBrush(ref d2dProperties, null, d2dGradientStops);
        }

        protected override void InternalFillEllipse(C1Brush brush, Rect bounds)
        {
            var halfWidth = (float)bounds.Width / 2;
            var halfHeight = (float)bounds.Height / 2;
            var d2dEllipse = new C1.Util.DX.Direct2D.Ellipse(new C1.Util.DX.Point2F((float)bounds.X + halfWidth, (float)bounds.Y + halfHeight), halfWidth, halfHeight);
            if (brush is C1LinearBrush)
            {
                LinearGradientBrush d2dBrush;
                C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops;
                GetLinearBrush((C1LinearBrush)brush, bounds, out d2dBrush, out d2dGradientStops);
                _context.FillEllipse(d2dEllipse, d2dBrush);
                d2dBrush.Dispose();
                d2dGradientStops.Dispose();
            }
            else if (brush is C1RadialBrush)
            {
                RadialGradientBrush d2dBrush;
                C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops;
                GetRadialBrush((C1RadialBrush)brush, bounds, out d2dBrush, out d2dGradientStops);
                _context.FillEllipse(d2dEllipse, d2dBrush);
                d2dBrush.Dispose();
                d2dGradientStops.Dispose();
            }
            else
            {
                throw new ArgumentException("brush");
            }
        }

        protected override void InternalFillRectangle(C1Brush brush, Rect bounds)
        {
            if (brush is C1LinearBrush)
            {
                LinearGradientBrush d2dBrush;
                C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops;
                GetLinearBrush((C1LinearBrush)brush, bounds, out d2dBrush, out d2dGradientStops);
                _context.FillRectangle(new C1.Util.DX.RectF( (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), d2dBrush);
                d2dBrush.Dispose();
                d2dGradientStops.Dispose();
            }
            else if (brush is C1RadialBrush)
            {
                RadialGradientBrush d2dBrush;
                C1.Util.DX.Direct2D.GradientStopCollection d2dGradientStops;
                GetRadialBrush((C1RadialBrush)brush, bounds, out d2dBrush, out d2dGradientStops);
                _context.FillRectangle(new C1.Util.DX.RectF( (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), d2dBrush);
                d2dBrush.Dispose();
                d2dGradientStops.Dispose();
            }
            else
            {
                throw new ArgumentException("brush");
            }
        }

        protected override void InternalDrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, DashStyle lineStyle)
        {
            SolidBrush.SetColor(new C1.Util.DX.ColorF(lineColor));
            _context.DrawLine(new C1.Util.DX.Point2F((float)x1, (float)y1), new C1.Util.DX.Point2F((float)x2, (float)y2), SolidBrush, (float)lineWidth, GetPen(lineStyle));
        }

        protected override void InternalDrawEllipse(Rect bounds, Color color, double lineWidth, DashStyle style)
        {
            SolidBrush.SetColor(new C1.Util.DX.ColorF(color));
            var halfWidth = (float)bounds.Width / 2;
            var halfHeight = (float)bounds.Height / 2;
            _context.DrawEllipse(new C1.Util.DX.Direct2D.Ellipse(new C1.Util.DX.Point2F( (float)bounds.X + halfWidth, (float)bounds.Y + halfHeight), halfWidth, halfHeight), SolidBrush, (float)lineWidth, GetPen(style));
        }

        protected override void InternalDrawRectangle(Rect bounds, Color color, double lineWidth, DashStyle style)
        {
            SolidBrush.SetColor(new C1.Util.DX.ColorF(color));
            _context.DrawRectangle(new C1.Util.DX.RectF( (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), SolidBrush, (float)lineWidth, GetPen(style));
        }

        protected override void InternalDrawPath(IPath path, Color color, double lineWidth, DashStyle style)
        {
            SolidBrush.SetColor(new C1.Util.DX.ColorF(color));
            _context.DrawGeometry(((Path)path).PathGeometry, SolidBrush, (float)lineWidth, GetPen(style));
        }

        protected override void InternalSetClip(IClipRegion clipRegion)
        {
            ((ClipRegion)clipRegion).Set(this);
        }

        protected override void InternalRemoveClip(IClipRegion clipRegion)
        {
            ((ClipRegion)clipRegion).Remove(this);
        }

        protected override INativeImage InternalCreateImage(C1Image image)
        {
            if (image.Format == C1ImageFormat.Emf)
            {
                return new DXMetafile(_factory, image.Data, image.ScaleFactorX, image.ScaleFactorY);
            }

            using (var bitmapDecoder = C1.Util.DX.WIC.BitmapDecoder.Create(_imagingFactory, image.GetData(), DecodeOptions.CacheOnDemand))
            using (var bitmapFrameDecode = bitmapDecoder.GetFrame(0))
            using (var wicConverter = WIC.FormatConverter.Create(_imagingFactory))
            {
                wicConverter.Initialize(bitmapFrameDecode, WIC.PixelFormat.Format32bppPBGRA, BitmapDitherType.None, null, 0, BitmapPaletteType.Custom);

                double x, y;
                wicConverter.GetResolution(out x, out y);
                var props = new C1.Util.DX.Direct2D.BitmapProperties(new C1.Util.DX.Direct2D.PixelFormat(Format.B8G8R8A8UNorm, C1.Util.DX.Direct2D.AlphaMode.Premultiplied), (float)x, (float)y);
                var d2dBitmap = _context.CreateBitmapFromWicBitmap(wicConverter, props);

                if (!Printing)
                {
                    return new DXBitmap(d2dBitmap);
                }
                else
                {
                    var pixelFormat = new C1.Util.DX.Direct2D.PixelFormat(Format.B8G8R8A8UNorm, C1.Util.DX.Direct2D.AlphaMode.Premultiplied);
                    var bitmapProps = new C1.Util.DX.Direct2D.BitmapProperties1(pixelFormat, (float)x, (float)y, C1.Util.DX.Direct2D.BitmapOptions.Target);
                    var d2dBitmap3 = C1.Util.DX.Direct2D.Bitmap1.Create(_context, d2dBitmap.GetPixelSize(), bitmapProps);
                    d2dBitmap3.CopyFromBitmap(d2dBitmap);
                    d2dBitmap.Dispose();
                    return new DXBitmap(d2dBitmap3);
                }
            }
        }

        protected override void InternalDrawImage(INativeImage image, Rect dstRect)
        {
            ((NativeImage)image).Draw(this, dstRect);
        }

        private abstract class NativeImage : INativeImage
        {
            public abstract Size GetSize();
            public abstract void Dispose();
            public abstract void Draw(C1DXGraphics graphics, Rect dstRect);
        }

        private class DXBitmap : NativeImage
        {
            private C1.Util.DX.Direct2D.Bitmap _bitmap;

            public DXBitmap(C1.Util.DX.Direct2D.Bitmap bitmap)
            {
                _bitmap = bitmap;
            }

            public override Size GetSize()
            {
                float dpiX, dpiY;
                _bitmap.GetDpi(out dpiX, out dpiY);

                var pixelSize = _bitmap.GetPixelSize();
                return new Size(96f * pixelSize.Width / dpiX, 96f * pixelSize.Height / dpiY);
            }

            public override void Dispose()
            {
                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }
            }

            public override void Draw(C1DXGraphics graphics, Rect dstRect)
            {
                graphics.Context.DrawBitmap(_bitmap, new C1.Util.DX.RectF( (float)dstRect.X, (float)dstRect.Y, (float)dstRect.Width, (float)dstRect.Height), 1, BitmapInterpolationMode.Linear);
            }
        }

        private class DXMetafile : NativeImage
        {
            private GdiMetafile _metafile;
            private float _scaleFactorX, _scaleFactorY;

            public DXMetafile(C1.Util.DX.Direct2D.Factory1 factory, MemoryStream metafileStream)
                : this(factory, metafileStream, 1, 1)
            {
            }

            public DXMetafile(C1.Util.DX.Direct2D.Factory1 factory, MemoryStream metafileStream, float scaleFactorX, float scaleFactorY)
            {
                _metafile = factory.CreateGdiMetafile(metafileStream);
                _scaleFactorX = scaleFactorX;
                _scaleFactorY = scaleFactorY;
            }

            public override Size GetSize()
            {
                var bounds = _metafile.GetBounds();
                return new Size(bounds.Width, bounds.Height);
            }

            public override void Dispose()
            {
                if (_metafile != null)
                {
                    _metafile.Dispose();
                    _metafile = null;
                }
            }

            public override void Draw(C1DXGraphics graphics, Rect dstRect)
            {
                var bounds = _metafile.GetBounds();
                var oldTransform = graphics._context.Transform;
                var newTransform = oldTransform;
                var sx = (float)(dstRect.Width / bounds.Width * _scaleFactorX);
                var sy = (float)(dstRect.Height / bounds.Height * _scaleFactorY);
                newTransform.M31 += ((float)dstRect.X - bounds.Left * sx) * newTransform.M11;
                newTransform.M32 += ((float)dstRect.Y - bounds.Top * sy) * newTransform.M22;
                newTransform.M11 *= sx;
                newTransform.M22 *= sy;
                graphics._context.Transform = newTransform;
                graphics._context.DrawGdiMetafile(_metafile);
                graphics._context.Transform = oldTransform;
            }
        }

        private abstract class ClipRegion : IClipRegion
        {
            ~ClipRegion()
            {
                Dispose();
            }

            public abstract void Set(C1DXGraphics graphics);
            public abstract void Remove(C1DXGraphics graphics);

            public virtual void Dispose()
            {
            }
        }

        private class RectClipRegion : ClipRegion
        {
            private Rect _bounds;

            public RectClipRegion(Rect bounds)
            {
                _bounds = bounds;
            }

            public override void Set(C1DXGraphics graphics)
            {
                graphics._context.PushAxisAlignedClip(new C1.Util.DX.RectF((float)_bounds.X, (float)_bounds.Y, (float)_bounds.Width, (float)_bounds.Height), C1.Util.DX.Direct2D.AntialiasMode.PerPrimitive);
            }

            public override void Remove(C1DXGraphics graphics)
            {
                graphics._context.PopAxisAlignedClip();
            }
        }

        private class PathClipRegion : ClipRegion
        {
            private IPath _path;

            public PathClipRegion(IPath path)
            {
                _path = path;
            }

            public override void Dispose()
            {
                if (_path != null)
                {
                    _path.Dispose();
                    _path = null;
                }
            }

            public override void Set(C1DXGraphics graphics)
            {
                var path = (Path)_path;
                var bounds = path.PathGeometry.GetBounds();
                var layerParameters = new LayerParameters
                {
                    ContentBounds = bounds,
                    Opacity = 1,
                    MaskTransform = C1.Util.DX.Matrix3x2.Identity
                };
                layerParameters.SetGeometricMask(path.PathGeometry);
                graphics._context.PushLayer(ref layerParameters, null);
            }

            public override void Remove(C1DXGraphics graphics)
            {
                graphics._context.PopLayer();
            }
        }

        private partial class Path : IPath
        {
            private PathGeometry _pathGeometry;

            public Path(PathGeometry pathGeometry)
            {
                _pathGeometry = pathGeometry;
            }

            public IPathSink Open()
            {
                return new PathSink(_pathGeometry.Open());
            }

            public void Dispose()
            {
                if (_pathGeometry != null)
                {
                    _pathGeometry.Dispose();
                    _pathGeometry = null;
                }
            }

            public PathGeometry PathGeometry
            {
                get { return _pathGeometry; }
            }
        }

        private partial class PathSink : IPathSink
        {
            private GeometrySink _geometrySink;

            public PathSink(GeometrySink geometrySink)
            {
                _geometrySink = geometrySink;
            }

            public void SetFillMode(FillMode fillMode)
            {
                _geometrySink.SetFillMode((C1.Util.DX.Direct2D.FillMode)fillMode);
            }

            public void BeginFigure(Point point, FigureBegin figureBegin)
            {
                _geometrySink.BeginFigure(new C1.Util.DX.Point2F((float)point.X, (float)point.Y), (C1.Util.DX.Direct2D.FigureBegin)figureBegin);
            }

            public void EndFigure(FigureEnd figureEnd)
            {
                _geometrySink.EndFigure((C1.Util.DX.Direct2D.FigureEnd)figureEnd);
            }

            public void AddArc(ArcSegment arcSegment)
            {
                var d2dSegment = new C1.Util.DX.Direct2D.ArcSegment
                {
                    ArcSize = (C1.Util.DX.Direct2D.ArcSize)arcSegment.ArcSize,
                    Point = { X = (float)arcSegment.Point.X, Y = (float)arcSegment.Point.Y },
                    RotationAngle = arcSegment.RotationAngle,
                    Size = { Width = (float)arcSegment.Size.Width, Height = (float)arcSegment.Size.Height },
                    SweepDirection = (C1.Util.DX.Direct2D.SweepDirection)arcSegment.SweepDirection
                };
                _geometrySink.AddArc(d2dSegment);
            }

            public void AddLine(Point pointTo)
            {
                _geometrySink.AddLine(new C1.Util.DX.Point2F((float)pointTo.X, (float)pointTo.Y));
            }

            public void Close()
            {
                _geometrySink.Close();
            }

            public void Dispose()
            {
                if (_geometrySink != null)
                {
                    _geometrySink.Dispose();
                    _geometrySink = null;
                }
            }
        }

        private bool _disposeFactories;
        private bool _disposeDeviceContext;

        #region Context
        private C1.Util.DX.Direct2D.DeviceContext _context;
        private C1.Util.DX.Direct2D.Factory2 _factory;
        private C1.Util.DX.DirectWrite.Factory _dwFactory;
        private ImagingFactory2 _imagingFactory;
        private C1.Util.DX.Direct2D.Device _device;
        private Bitmap1 _targetImage;
        private C1.Util.DX.Direct2D.Image _displayTarget;
                
        private void DisposeDXResources()
        {
            if (_targetImage != null)
            {
                if (_displayTarget != null)
                {
                    _displayTarget.Dispose();
                    _displayTarget = null;
                }
                _targetImage.Dispose();
                _targetImage = null;
            }

            if (_context != null)
            {
                if (_disposeDeviceContext)
                {
                    _context.Dispose();
                }
                _context = null;
            }
            if (_device != null)
            {
                if (_disposeDeviceContext)
                {
                    _device.Dispose();
                }
                _device = null;
            }
           
            if (_solidBrush != null)
            {
                _solidBrush.Dispose();
                _solidBrush = null;
            }

            if (_pens != null)
            {
                foreach (var pen in _pens)
                {
                    if (pen != null)
                        pen.Dispose();
                }
                _pens = null;
            }

            if (_dwFactory != null)
            {
                if (_disposeFactories)
                {
                    _dwFactory.Dispose();
                }
                _dwFactory = null;
            }

            if (_factory != null)
            {
                if (_disposeFactories)
                {
                    _factory.Dispose();
                }
                _factory = null;
            }
            if (_imagingFactory != null)
            {
                if (_disposeFactories)
                {
                    _imagingFactory.Dispose();
                }
                _imagingFactory = null;
            }
        }

        public override void Dispose()
        {
            if (_targetImage != null && _context.EndDraw())
            {
                if(!_disposeDeviceContext)
                    _context.SetTarget(_displayTarget);
            }
            DisposeDXResources();
        }

        public void BeginGetImage(Size pixelSize, Point dpi)
        {
            if (_targetImage != null)
            {
                throw new InvalidOperationException();
            }

            var targetBitmapProp = new C1.Util.DX.Direct2D.BitmapProperties1(new C1.Util.DX.Direct2D.PixelFormat(Format.B8G8R8A8UNorm, C1.Util.DX.Direct2D.AlphaMode.Premultiplied), (float)dpi.X, (float)dpi.Y,  C1.Util.DX.Direct2D.BitmapOptions.Target);
            var targetSize = new C1.Util.DX.Size2L((int)(pixelSize.Width + 0.5), (int)(pixelSize.Height + 0.5));
            _targetImage = C1.Util.DX.Direct2D.Bitmap1.Create(_context, targetSize, targetBitmapProp);
            _displayTarget = _disposeDeviceContext? null : _context.GetTarget();
            _context.SetTarget(_targetImage);
            _context.BeginDraw();
        }

        public C1Image EndGetImage(bool beginNextGetImage)
        {
            if (_targetImage == null)
            {
                throw new InvalidOperationException();
            }


            if (!_context.EndDraw())
            {
                DisposeDXResources();
                return null;
            }

            var containerFormat = C1.Util.DX.WIC.ContainerFormatGuids.Png;
            var memoryStream = new MemoryStream();
            using (var stream = WicStream.Create(_imagingFactory, memoryStream))
            using (var bitmapEncoder = BitmapEncoder.Create(_imagingFactory, containerFormat))
            {
                bitmapEncoder.Initialize(stream);
                using (var bitmapFrameEncode = bitmapEncoder.CreateNewFrame(null))
                {
                    bitmapFrameEncode.Initialize(null);
                    var device = _device ?? _context.GetDevice();
                    using (var imageEncoder = ImageEncoder.Create(_imagingFactory, device))
                    {
                        imageEncoder.WriteFrame(_targetImage, bitmapFrameEncode);
                        bitmapFrameEncode.Commit();
                        bitmapEncoder.Commit();
                    }
                    if (device != _device)
                        device.Dispose();
                }
            }

            if (beginNextGetImage)
            {
                _context.BeginDraw();
            }
            else
            {
                _context.SetTarget(_displayTarget);
                if (_displayTarget != null)
                {
                    _displayTarget.Dispose();
                    _displayTarget = null;
                }
                _targetImage.Dispose();
                _targetImage = null;
            }
            return new C1Image(memoryStream, C1ImageFormat.Png);
        }
        #endregion

        #region Methods
        public override Rect InflateHalfLine(Rect rect, double left, double top, double right, double bottom)
        {
            return new Rect(rect.Left - left / 2, rect.Top - top / 2, rect.Width + left / 2 + right / 2, rect.Height + top / 2 + bottom / 2);
        }

        public override Rect DeflateHalfLine(Rect rect, double left, double top, double right, double bottom)
        {
            return new Rect(rect.Left + left / 2, rect.Top + top / 2, Math.Max(0, rect.Width - left / 2 - right / 2), Math.Max(0, rect.Height - top / 2 - bottom / 2));
        }

        public override IClipRegion CreateClipRegion(Rect bounds)
        {
            return new RectClipRegion(bounds);
        }

        public override IClipRegion CreateClipRegion(IPath graphicsPath)
        {
            return new PathClipRegion(graphicsPath);
        }

        public override IPath CreatePath()
        {
            return new Path(C1.Util.DX.Direct2D.PathGeometry.Create(_factory));
        }

        public override void FillRectangle(Color color, Rect bounds)
        {
            SolidBrush.SetColor(new C1.Util.DX.ColorF(color));
            _context.FillRectangle(new C1.Util.DX.RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height),
                SolidBrush);
        }

        public override void FillEllipse(Color color, Rect bounds)
        {
            SolidBrush.SetColor(new C1.Util.DX.ColorF(color));
            var halfWidth = (float)bounds.Width / 2;
            var halfHeight = (float)bounds.Height / 2;
            var d2dEllipse = new C1.Util.DX.Direct2D.Ellipse(new C1.Util.DX.Point2F((float)bounds.X + halfWidth, (float)bounds.Y + halfHeight), halfWidth, halfHeight);
            _context.FillEllipse(d2dEllipse, SolidBrush);
        }

        public override C1TextLayout CreateTextLayout(string text, IC1TextFormat textFormat, double maxWidth, double maxHeight, bool gdiCompatible)
        {
            return new C1DXTextLayout(_dwFactory, text, textFormat, maxWidth, maxHeight, gdiCompatible);
        }

        public Matrix CreateRotatedMatrix(double angle, Point center)
        {
            var result = C1.Util.DX.Matrix3x2.Rotation((float) angle, new C1.Util.DX.Point2F((float) center.X, (float) center.Y));
            return new Matrix(result.M11, result.M12, result.M21, result.M22, result.M31, result.M32);
        }
        #endregion

        #region SmoothingMode
        /// <summary>
        /// Sets the smoothing mode of the graphics surface.
        /// </summary>
        /// <param name="mode">The new smoothing mode.</param>
        public override void SetSmoothingMode(SmoothingMode mode)
        {
            switch (mode)
            {
                case SmoothingMode.Derfault:
                case SmoothingMode.HighSpeed:
                case SmoothingMode.None:
                    _context.SetAntialiasMode(C1.Util.DX.Direct2D.AntialiasMode.Aliased);
                    break;
                case SmoothingMode.HighQutility:
                case SmoothingMode.Antialias:
                    _context.SetAntialiasMode(C1.Util.DX.Direct2D.AntialiasMode.PerPrimitive);
                    break;
            }
        }

        /// <summary>
        /// Gets the smoothing mode of the graphics surface.
        /// </summary>
        /// <returns>The current smoothing mode.</returns>
        public override SmoothingMode GetSmoothingMode()
        {
            var mode = _context.GetAntialiasMode();
            switch (mode)
            {
                case C1.Util.DX.Direct2D.AntialiasMode.PerPrimitive:
                    return SmoothingMode.Antialias;
                case C1.Util.DX.Direct2D.AntialiasMode.Aliased:
                    return SmoothingMode.None;
                default:
                    return SmoothingMode.None;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the <see cref="C1.Util.DX.Direct2D.Factory2"/> object.
        /// </summary>
        public C1.Util.DX.Direct2D.Factory2 Factory
        {
            get { return _factory; }
        }

        /// <summary>
        /// Gets the <see cref="C1.Util.DX.Direct2D.Device"/> object.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double")]
        public C1.Util.DX.Direct2D.Device Device
        {
            get { return _device; }
        }

        /// <summary>
        /// Gets the <see cref="C1.Util.DX.WIC.ImagingFactory2"/> object.
        /// </summary>
        public ImagingFactory2 ImagingFactory
        {
            get { return _imagingFactory; }
        }

        /// <summary>
        /// Gets the <see cref="C1.Util.DX.Direct2D.DeviceContext"/> object.
        /// </summary>
        public C1.Util.DX.Direct2D.DeviceContext Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Gets the <see cref="C1.Util.DX.DirectWrite.Factory"/> object.
        /// </summary>
        public C1.Util.DX.DirectWrite.Factory DWFactory
        {
            get { return _dwFactory; }
        }

        public C1.Util.DX.Direct2D.SolidColorBrush SolidBrush
        {
            get
            {
                if (_solidBrush == null)
                {
                    _solidBrush = C1.Util.DX.Direct2D.SolidColorBrush.Create(_context, C1.Util.DX.ColorF.White);
                }
                return _solidBrush;
            }
        }

        public StrokeStyle SolidPen
        {
            get{return GetPen(DashStyle.Solid);}
        }

        /// <summary>
        /// Gets or sets the current transform matrix.
        /// </summary>
        public override Matrix Transform
        {
            get
            {
                var m = _context.Transform;
                return new Matrix(m.M11, m.M12, m.M21, m.M22, m.M31, m.M32);
            }
            set
            {
                var m = new C1.Util.DX.Matrix3x2(value.M11, value.M12, value.M21, value.M22, value.M31, value.M32);
                _context.Transform = m;
            }
        }

        /// <summary>
        /// Gets a value that specifies the horizontal resolution associated with a graphics surface.
        /// </summary>
        public override double DpiX
        {
            get
            {
                return 96;
            }
        }

        /// <summary>
        /// Gets a value that specifies the vertical resolution associated with a graphics surface.
        /// </summary>
        public override double DpiY
        {
            get
            {
                return 96;
            }
        }
        #endregion

        private C1.Util.DX.Direct2D.SolidColorBrush _solidBrush;

        C1TextLayout IC1TextMeasurementContext.CreateTextLayout(string text, IC1TextFormat textFormat, double maxWidth, double maxHeight, bool gdiCompatible)
        {
            return CreateTextLayout(text, textFormat, maxWidth, maxHeight, gdiCompatible);
        }

        C1Graphics IC1DXTextRenderer.Graphics
        {
            get
            {
                return this;
            }
        }

        void IC1DXTextRenderer.DrawGlyphRun(C1DXTextLayout textLayout, double baselineOriginX, double baselineOriginY, Rect bounds, GlyphOrientationAngle orientationAngle, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, C1.Util.DX.DirectWrite.Font font, Color color, MeasuringMode measuringMode)
        {
            SolidBrush.SetColor(new C1.Util.DX.ColorF(color));
            _context.DrawGlyphRun(new DXPoint2F((float)baselineOriginX, (float)baselineOriginY), glyphRun, glyphRunDescription, SolidBrush, measuringMode);
        }

        bool IC1DXTextRenderer.IsTransformShouldBeAppliedBeforeDrawGlyphRun(GlyphOrientationAngle orientationAngle, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription)
        {
            return true;
        }
    }
}
#endif
