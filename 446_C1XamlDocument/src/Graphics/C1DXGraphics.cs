/*
 * Implements C1Graphics over a Direct2D device context. Lines, rectangles and paths are drawn with
 * a single reused solid brush that is recolored on each call, and stroke styles are cached per
 * LineStyle. The constructor takes the Direct2D factory from the context and creates a shared
 * DirectWrite factory, which is handed out as the text measurement handle, plus a WIC imaging
 * factory used to decode bitmaps. Clip regions push an axis-aligned clip or a masked layer and pop
 * it again, so Set and Remove calls must nest. Dispose releases the brush, the pens and the
 * factories, but not the context.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Windows.UI;
using Windows.Foundation;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.WIC;
using C1.Util.DX.DirectWrite;

namespace C1.Xaml.Document.Graphics
{
    public class C1DXGraphics : C1Graphics
    {
        /// <summary>
        /// Supplied by the caller. Dispose never releases it.
        /// </summary>
        private DeviceContext _context;

        /// <summary>
        /// One slot per LineStyle value, indexed by the enum's integer value. This works only while
        /// those values run contiguously from zero.
        /// </summary>
        private StrokeStyle[] _pens = new StrokeStyle[Enum.GetValues(typeof(LineStyle)).Length];

        private Factory2 _factory;
        private C1.Util.DX.DirectWrite.Factory _dwFactory;
        private ImagingFactory2 _imagingFactory;

        /// <summary>
        /// Created lazily by SolidBrush. Each drawing method sets its color just before use.
        /// </summary>
        private SolidColorBrush _solidBrush;

        /// <summary>
        /// On first request for a style, builds and caches it. A miter join with an unbounded miter
        /// limit keeps corners sharp instead of beveled. Unknown styles throw, and nothing is
        /// cached for them.
        /// </summary>
        private StrokeStyle GetPen(LineStyle lineStyle)
        {
            StrokeStyle result = _pens[(int)lineStyle];
            if (result == null)
            {
                StrokeStyleProperties sp = new StrokeStyleProperties();
                sp.LineJoin = LineJoin.Miter;
                sp.MiterLimit = float.MaxValue;
                sp.DashCap = CapStyle.Square;
                switch (lineStyle)
                {
                    case LineStyle.Dash: sp.DashStyle = DashStyle.Dash; break;
                    case LineStyle.DashDot: sp.DashStyle = DashStyle.DashDot; break;
                    case LineStyle.DashDotDot: sp.DashStyle = DashStyle.DashDotDot; break;
                    case LineStyle.Dot: sp.DashStyle = DashStyle.Dot; break;
                    case LineStyle.Solid: sp.DashStyle = DashStyle.Solid; break;
                    default: throw new NotImplementedException();
                }
                // Stroke styles belong to the Direct2D factory, which is why Dispose releases the
                // pens before the factory.
                result = new StrokeStyle(_factory, ref sp);
                _pens[(int)lineStyle] = result;
            }
            return result;
        }

        public C1DXGraphics(DeviceContext context)
        {
            _context = context;
            // The factory reference returned by the context is released at once. The queried
            // Factory2 interface is kept and released in Dispose.
            using (var factory = _context.GetFactory())
                _factory = factory.QueryInterface<Factory2>();
            _dwFactory = new C1.Util.DX.DirectWrite.Factory(C1.Util.DX.DirectWrite.FactoryType.Shared);
            _imagingFactory = ImagingFactory2.CreateInstance();

        }

        /// <summary>
        /// Text measurement receives the DirectWrite factory, the same kind of handle
        /// C1DXTextLayoutContext exposes.
        /// </summary>
        protected override object GetTextMeasurementContextHandle()
        {
            return _dwFactory;
        }

        protected override void InternalDrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, LineStyle lineStyle)
        {
            this.SolidBrush.SetColor(new ColorF(lineColor));
            _context.DrawLine(new Point2F((float)x1, (float)y1), new Point2F((float)x2, (float)y2), this.SolidBrush, (float)lineWidth, GetPen(lineStyle));
        }

        /// <summary>
        /// Only regions made by CreateClipRegion in this class are accepted, because of the cast.
        /// </summary>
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
            // EMF data is handed to Direct2D as a GDI metafile. Every other format is decoded
            // through WIC.
            if (image.Format == C1ImageFormat.Emf)
                return new DXMetafile(((Factory1)_factory).CreateGdiMetafile(image.Data));
            else
            {
                // Rewinds the stream, because earlier reads may have moved its position.
                image.Data.Seek(0, System.IO.SeekOrigin.Begin);
                // Only the first frame is decoded. The decoder, frame and converter are released
                // once the Direct2D bitmap exists.
                using (var decoder = new BitmapDecoder(_imagingFactory, image.Data, DecodeOptions.CacheOnDemand))
                {
                    using (var frame = decoder.GetFrame(0))
                    {
                        using (var converter = new FormatConverter(_imagingFactory))
                        {
                            // Converted to 32bpp premultiplied BGRA, a pixel format Direct2D
                            // bitmaps accept.
                            converter.Initialize(frame, C1.Util.DX.WIC.PixelFormat.Format32bppPBGRA, BitmapDitherType.None, null, 0, BitmapPaletteType.Custom);
                            C1.Util.DX.Direct2D.Bitmap bmp;
                            // At 96 DPI, one bitmap pixel maps to one device-independent unit.
                            _context.CreateBitmapFromWicBitmap(converter, new BitmapProperties(default(C1.Util.DX.Direct2D.PixelFormat), 96, 96), out bmp);
                            return new DXBitmap(bmp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The image must be one returned by InternalCreateImage, or the cast fails.
        /// </summary>
        protected override void InternalDrawImage(INativeImage image, Rect dstRect)
        {
            ((NativeImage)image).Draw(_context, dstRect);
        }

        /// <summary>
        /// Brush and pens are released before the factory that created the pens. Nulling each field
        /// makes a second call do nothing.
        /// </summary>
        public override void Dispose()
        {
            if (_solidBrush != null)
            {
                _solidBrush.Dispose();
                _solidBrush = null;
            }
            if (_pens != null)
            {
                foreach (var item in _pens)
                    if (item != null)
                        item.Dispose();
                _pens = null;
            }
            if (_dwFactory != null)
            {
                _dwFactory.Dispose();
                _dwFactory = null;
            }
            if (_factory != null)
            {
                _factory.Dispose();
                _factory = null;
            }
            if (_imagingFactory != null)
            {
                _imagingFactory.Dispose();
                _imagingFactory = null;
            }
        }

        /// <summary>
        /// Units are converted to DIPs, which this class treats as pixels.
        /// </summary>
        public override double ToPixes(Unit unit)
        {
            return unit.Convert(UnitTypeEnum.Dip);
        }
        public override double FromPixels(double value)
        {
            return Unit.Convert(value, UnitTypeEnum.Dip, UnitTypeEnum.Dip);
        }

        /// <summary>
        /// Grows the rectangle by half of each border width. For example, rect (10,10,100,50) with
        /// every width 2 becomes (9,9,102,52), so a stroke centered on the edge fits inside.
        /// </summary>
        public override Rect InflateHalfLine(Rect rect, double left, double top, double right, double bottom)
        {
            return new Rect(
                rect.Left - left / 2,
                rect.Top - top / 2,
                rect.Width + (left + right) / 2,
                rect.Height + (top + bottom) / 2
            );
        }
        /// <summary>
        /// Inverse of InflateHalfLine: (10,10,100,50) with widths 2 gives (11,11,98,48). If the
        /// side widths add up to more than twice the width or height, the result goes negative.
        /// </summary>
        public override Rect DeflateHalfLine(Rect rect, double left, double top, double right, double bottom)
        {
            return new Rect(
                rect.Left + left / 2,
                rect.Top + top / 2,
                rect.Width - (left + right) / 2,
                rect.Height - (top + bottom) / 2
            );
        }

        public override IClipRegion CreateClipRegion(Rect bounds)
        {
            return new RectClipRegion(bounds);
        }
        public override IClipRegion CreateClipRegion(IPath graphicsPath)
        {
            return new PathClipRegion(graphicsPath);
        }

        /// <summary>
        /// The geometry comes from the Direct2D factory. The caller fills it through Open, and it
        /// is released with the path.
        /// </summary>
        public override IPath CreatePath()
        {
            return new Path(new PathGeometry(_factory));
        }

        public override void DrawRectangle(Rect bounds, Color color, double lineWidth, LineStyle style)
        {
            this.SolidBrush.SetColor(new ColorF(color));
            _context.DrawRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), this.SolidBrush, (float)lineWidth, GetPen(style));
        }
        public override void DrawPath(IPath path, Color color, double lineWidth, LineStyle style)
        {
            this.SolidBrush.SetColor(new ColorF(color));
            _context.DrawGeometry(((Path)path).PathGeometry, this.SolidBrush, (float)lineWidth, GetPen(style));
        }
        public override void FillRectangle(Color color, Rect bounds)
        {
            this.SolidBrush.SetColor(new ColorF(color));
            _context.FillRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), this.SolidBrush);
        }

        public void DrawTextLayout(double x, double y, C1DXTextLayout textLayout)
        {
        }

        public DeviceContext Context
        {
            get { return _context; }
        }
        public C1.Util.DX.DirectWrite.Factory DWFactory
        {
            get { return _dwFactory; }
        }
        /// <summary>
        /// Starts as white, but every drawing method sets the color first, so the initial color
        /// never shows.
        /// </summary>
        public SolidColorBrush SolidBrush
        {
            get
            {
                if (_solidBrush == null)
                    _solidBrush = new SolidColorBrush(_context, ColorF.White);
                return _solidBrush;
            }
        }
        /// <summary>
        /// Shares the cached Solid stroke style rather than creating a new one.
        /// </summary>
        public StrokeStyle SolidPen
        {
            get { return GetPen(LineStyle.Solid); }
        }

        #region private classes

        /// <summary>
        /// Lets InternalDrawImage draw either kind of image without knowing whether it is a bitmap
        /// or a metafile.
        /// </summary>
        private abstract class NativeImage : INativeImage
        {
            public abstract Size GetSize();
            public abstract void Dispose();
            public abstract void Draw(DeviceContext context, Rect dstRect);
        }
        private class DXBitmap : NativeImage
        {
            private C1.Util.DX.Direct2D.Bitmap _bitmap;
            public DXBitmap(C1.Util.DX.Direct2D.Bitmap bitmap)
            {
                _bitmap = bitmap;
            }
            /// <summary>
            /// Reports pixel size, which equals DIP size at the 96 DPI the bitmap was created with.
            /// </summary>
            public override Size GetSize()
            {
                var size = _bitmap.GetPixelSize();
                return new Size(size.Width, size.Height);
            }
            public override void Dispose()
            {
                if (_bitmap != null)
                {
                    _bitmap.Dispose();
                    _bitmap = null;
                }
            }
            public override void Draw(DeviceContext context, Rect dstRect)
            {
                // Drawn at full opacity, with linear interpolation when the bitmap is scaled.
                context.DrawBitmap(_bitmap, new RectF((float)dstRect.X, (float)dstRect.Y, (float)dstRect.Width, (float)dstRect.Height), 1f, BitmapInterpolationMode.Linear);
            }
        }
        private class DXMetafile : NativeImage
        {
            private GdiMetafile _metafile;
            public DXMetafile(GdiMetafile metafile)
            {
                _metafile = metafile;
            }
            public override Size GetSize()
            {
                var rc = _metafile.GetBounds();
                return new Size(rc.Width, rc.Height);
            }
            public override void Dispose()
            {
                if (_metafile != null)
                {
                    _metafile.Dispose();
                    _metafile = null;
                }
            }
            public override void Draw(DeviceContext context, Rect dstRect)
            {
                var rc = _metafile.GetBounds();
                var oldTransform = context.Transform;
                // The move-then-scale is applied before the existing transform.
                // A metafile with zero-width or zero-height bounds divides by zero here.
                var sx = (float)(dstRect.Width / rc.Width);
                var sy = (float)(dstRect.Height / rc.Height);
                // Example: metafile bounds (10,20,200,100) drawn into (0,0,100,50) give sx = sy =
                // 0.5, tx = -5 and ty = -10, so the metafile's top-left corner (10,20) lands at
                // (0,0).
                var tx = (float)dstRect.X - (float)rc.Left * sx;
                var ty = (float)dstRect.Y - (float)rc.Top * sy;
                context.Transform = new Matrix3x2(sx, 0, 0, sy, tx, ty) * oldTransform;
                context.DrawGdiMetafile(_metafile);
                // Restores the saved transform so that later drawing is not scaled.
                context.Transform = oldTransform;
            }
        }
        private abstract class ClipRegion : IClipRegion
        {
            public abstract void Set(C1DXGraphics graphics);
            public abstract void Remove(C1DXGraphics graphics);
            /// <summary>
            /// The finalizer calls Dispose. The base Dispose does nothing; PathClipRegion overrides
            /// it.
            /// </summary>
            ~ClipRegion()
            {
                Dispose();
            }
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
                // Remove pops the most recent axis-aligned clip. Direct2D needs clips and layers
                // popped in reverse order of pushing.
                graphics._context.PushAxisAlignedClip(new RectF((float)_bounds.X, (float)_bounds.Y, (float)_bounds.Width, (float)_bounds.Height), AntialiasMode.PerPrimitive);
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
            /// <summary>
            /// The region owns its path and releases it, from the finalizer too.
            /// </summary>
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
                // Infinite content bounds, full opacity and an identity mask transform make the
                // layer act only as a clip to the geometry.
                LayerParameters lp = new LayerParameters();
                lp.ContentBounds = RectF.Infinite;
                lp.SetGeometricMask(((Path)_path).PathGeometry);
                lp.Opacity = 1;
                lp.MaskTransform = Matrix3x2.Identity;
                graphics._context.PushLayer(ref lp, null);
            }
            public override void Remove(C1DXGraphics graphics)
            {
                graphics._context.PopLayer();
            }
        }
        private class Path : IPath
        {
            private PathGeometry _pathGeometry;
            public Path(PathGeometry pathGeometry)
            {
                _pathGeometry = pathGeometry;
            }
            /// <summary>
            /// Wraps the geometry's sink. Direct2D allows a path geometry to be opened only once.
            /// </summary>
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
        /// <summary>
        /// Forwards figure commands to the Direct2D sink, converting double coordinates to float.
        /// </summary>
        private class PathSink : IPathSink
        {
            private GeometrySink _geometrySink;
            public PathSink(GeometrySink geometrySink)
            {
                _geometrySink = geometrySink;
            }

            public void SetFillMode(FillMode fillMode)
            {
                _geometrySink.SetFillMode(fillMode);
            }

            public void BeginFigure(Point point, FigureBegin figureBegin)
            {
                _geometrySink.BeginFigure(new Point2F((float)point.X, (float)point.Y), figureBegin);
            }

            public void EndFigure(FigureEnd figureEnd)
            {
                _geometrySink.EndFigure(figureEnd);
            }

            /// <summary>
            /// Copies the segment field by field. Only the coordinates are narrowed to float;
            /// angle, size flag and sweep direction pass through unchanged.
            /// </summary>
            public void AddArc(ArcSegment arcSegment)
            {
                C1.Util.DX.Direct2D.ArcSegment seg = new C1.Util.DX.Direct2D.ArcSegment();
                seg.ArcSize = arcSegment.ArcSize;
                seg.Point.X = (float)arcSegment.Point.X;
                seg.Point.Y = (float)arcSegment.Point.Y;
                seg.RotationAngle = arcSegment.RotationAngle;
                seg.Size.Width = (float)arcSegment.Size.Width;
                seg.Size.Height = (float)arcSegment.Size.Height;
                seg.SweepDirection = arcSegment.SweepDirection;
                _geometrySink.AddArc(seg);
            }

            public void AddLine(Point pointTo)
            {
                _geometrySink.AddLine(new Point2F((float)pointTo.X, (float)pointTo.Y));
            }

            /// <summary>
            /// The sink must be closed after the last figure ends, before the geometry is drawn or
            /// used as a clip.
            /// </summary>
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
        #endregion
    }
}
