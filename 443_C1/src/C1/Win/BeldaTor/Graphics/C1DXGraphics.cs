using System;
using System.Drawing;
using System.Text;
using C1.Win.Interop;
using System.Collections.Generic;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.WIC;

namespace C1.Win.BeldaTor.Util
{
    using Util = global::C1.Util;
    using DashStyle = global::C1.Util.DX.Direct2D.DashStyle;
    using Matrix3x2 = global::C1.Util.DX.Matrix3x2;
    using BitmapProperties = global::C1.Util.DX.Direct2D.BitmapProperties;

	public partial class C1DXGraphics : C1Graphics
    {
        private DeviceContext _context;
        private Factory1 _factory;
        private Util.DX.DirectWrite.Factory _dwFactory;
        private Util.DX.WIC.ImagingFactory2 _imagingFactory;

        private SolidColorBrush _solidBrush;
        /// <summary>
        /// One cached stroke style per LineStyle, indexed by (int)lineStyle, so the LineStyle
        /// values must run from zero without gaps.
        /// </summary>
        private StrokeStyle[] _pens = new StrokeStyle[Enum.GetValues(typeof(LineStyle)).Length];

		public C1DXGraphics(DeviceContext context)
		{
			_context = context;
            // The base factory reference is released right after querying Factory1. The Factory1
            // reference is owned here and released in Dispose.
            using (Util.DX.Direct2D.Factory tmpFactory = _context.GetFactory())
                _factory = tmpFactory.QueryInterface<Factory1>();
            _dwFactory = Util.DX.DirectWrite.Factory.Create(Util.DX.DirectWrite.FactoryType.Shared);
            _imagingFactory = Util.DX.WIC.ImagingFactory2.Create();
        }

        /// <summary>
        /// Creates a stroke style on first use and reuses it afterwards. An unlisted style throws
        /// before anything is cached. Cached styles are released only in Dispose.
        /// </summary>
        private StrokeStyle GetPen(LineStyle lineStyle)
        {
            StrokeStyle ss = _pens[(int)lineStyle];
            if (ss == null)
            {
                StrokeStyleProperties props = new StrokeStyleProperties();
                props.LineJoin = LineJoin.Miter;
                // An unbounded miter limit keeps sharp corners from being cut back to a bevel,
                // however acute the angle.
                props.MiterLimit = float.MaxValue;
                // Square dash caps extend each dash by half the line width at both ends, so dots
                // and dashes keep visible length on thick lines.
                props.DashCap = CapStyle.Square;
                switch (lineStyle)
                {
                    case LineStyle.Dash:
                        props.DashStyle = DashStyle.Dash;
                        break;
                    case LineStyle.DashDot:
                        props.DashStyle = DashStyle.DashDot;
                        break;
                    case LineStyle.DashDotDot:
                        props.DashStyle = DashStyle.DashDotDot;
                        break;
                    case LineStyle.Dot:
                        props.DashStyle = DashStyle.Dot;
                        break;
                    case LineStyle.Solid:
                        props.DashStyle = DashStyle.Solid;
                        break;
                    default:
                        throw new NotImplementedException();
                }
                ss = StrokeStyle.Create(_factory, ref props);
                _pens[(int)lineStyle] = ss;
            }
            return ss;
        }

        protected override object GetTextMeasurementContextHandle()
		{
			return _dwFactory;
		}

		protected override void InternalDrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, LineStyle lineStyle)
		{
            // The one shared brush is recolored before every draw, so its color from an earlier
            // call never carries over.
            SolidBrush.SetColor(new ColorF(lineColor));
            _context.DrawLine(new Point2F((float)x1, (float)y1), new Point2F((float)x2, (float)y2), SolidBrush, (float)lineWidth, GetPen(lineStyle));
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
                // EMF data is kept as a Direct2D GDI metafile and scaled at draw time rather than
                // rasterized here.
                return new DXMetafile(_factory.CreateGdiMetafile(image.Data));
            }
            else
            {
                // Rewinds the stream so decoding starts at the first byte even if the stream was
                // read before.
                image.Data.Seek(0, System.IO.SeekOrigin.Begin);
                // Only the first frame is decoded, so multi-frame images show their first frame.
                using (var  decoder = BitmapDecoder.Create(_imagingFactory, image.Data, DecodeOptions.None))
                using (var decoderFrame = decoder.GetFrame(0))
                using (var formatConverter = FormatConverter.Create(_imagingFactory))
                {
                    // Direct2D bitmaps need premultiplied BGRA, so other source formats are
                    // converted first.
                    formatConverter.Initialize(decoderFrame, Util.DX.WIC.PixelFormat.Format32bppPBGRA);
                    // The default pixel format takes the format from the converter. 96 DPI makes
                    // one bitmap pixel one DIP.
                    var bmp = _context.CreateBitmapFromWicBitmap(formatConverter, new BitmapProperties(new Util.DX.Direct2D.PixelFormat(), 96f, 96f));
                    return new DXBitmap(bmp);
                }
            }
		}

		protected override void InternalDrawImage(INativeImage image, Rect dstRect)
		{
            ((NativeImage)image).Draw(_context, dstRect);
        }

		/// <summary>
		/// Brush and stroke styles are released before the factories that made them. The device
		/// context is passed in and is not released here.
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
                foreach (StrokeStyle ss in _pens)
                    if (ss != null) ss.Dispose();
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

		public override double ToPixes(Unit unit)
		{
			return unit.Convert(UnitTypeEnum.Dip);
		}

		public override double FromPixels(double value)
		{
			return Unit.Convert(value, UnitTypeEnum.Dip, UnitTypeEnum.Dip);
		}

		public override Rect InflateHalfLine(Rect rect, double left, double top, double right, double bottom)
		{
			// Strokes are centered on the geometry, so half of each line width lies outside. With
			// rect (10,10,100,50) and all widths 2 the result is (9,9,102,52).
			return new Rect(rect.Left - left/2, rect.Top - top/2, rect.Width + left/2 + right/2, rect.Height + top/2 + bottom/2);
		}

		public override Rect DeflateHalfLine(Rect rect, double left, double top, double right, double bottom)
		{
			// Inverse of InflateHalfLine: (10,10,100,50) with all widths 2 gives (11,11,98,48).
			return new Rect(rect.Left + left / 2, rect.Top + top / 2, rect.Width - left / 2 - right / 2, rect.Height - top / 2 - bottom / 2);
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
            return new Path(PathGeometry.Create(_factory));
        }

		public override void DrawRectangle(Rect bounds, Color color, double lineWidth, LineStyle style)
		{
            SolidBrush.SetColor(new ColorF(color));
            _context.DrawRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), SolidBrush, (float)lineWidth, GetPen(style));
        }

		public override void DrawPath(IPath path, Color color, double lineWidth, LineStyle style)
		{
            SolidBrush.SetColor(new ColorF(color));
            _context.DrawGeometry(((Path)path).PathGeometry, SolidBrush, (float)lineWidth, GetPen(style));
        }

		public override void FillRectangle(Color color, Rect bounds)
		{
            SolidBrush.SetColor(new ColorF(color));
            _context.FillRectangle(new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), SolidBrush);
        }

#if C1_DX
		public void DrawTextLayout(double x, double y, C1DXTextLayout textLayout)
		{
		}
#endif

        #region NativeImage

        private abstract class NativeImage : INativeImage
        {
            public abstract Win.Interop.Size GetSize();
            public abstract void Dispose();
            public abstract void Draw(DeviceContext context, Rect dstRect);
        }

        private class DXBitmap : NativeImage
        {
            private Util.DX.Direct2D.Bitmap _bitmap;
            public DXBitmap(Util.DX.Direct2D.Bitmap bitmap)
            {
                _bitmap = bitmap;
            }

            public override Win.Interop.Size GetSize()
            {
                Size2L size = _bitmap.GetPixelSize();
                return new Win.Interop.Size(size.Width, size.Height);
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
                context.DrawBitmap(_bitmap, new RectF((float)dstRect.X, (float)dstRect.Y, (float)dstRect.Width, (float)dstRect.Height), 1.0f, BitmapInterpolationMode.Linear);
            }
        }

        private class DXMetafile : NativeImage
        {
            private GdiMetafile _metafile;
            public DXMetafile(GdiMetafile metafile)
            {
                _metafile = metafile;
            }

            public override Win.Interop.Size GetSize()
            {
                RectF bounds = _metafile.GetBounds();
                // Size is in metafile bound units, not decoded pixels.
                return new Win.Interop.Size(bounds.Width, bounds.Height);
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
                // Maps metafile bounds onto dstRect. Bounds 200x100 drawn into (50,20,100,100)
                // gives scale 0.5 by 1 and offset 50,20.
                RectF bounds = _metafile.GetBounds();
                Matrix3x2 trans0 = context.Transform;
                float sx = (float)(dstRect.Width / bounds.Width);
                float sy = (float)(dstRect.Height / bounds.Height);
                float tx = (float)dstRect.X - bounds.Left * sx;
                float ty = (float)dstRect.Y - bounds.Top * sy;
                context.Transform = new Matrix3x2(sx, 0, 0, sy, tx, ty) * trans0;
                context.DrawGdiMetafile(_metafile);
                // Restores the caller's transform so later drawing is not scaled or shifted.
                context.Transform = trans0;
            }
        }

        #endregion

        #region ClipRegion

        private abstract class ClipRegion : IClipRegion
        {
            ~ClipRegion()
            {
                Dispose();
            }

            public virtual void Dispose()
            {
            }

            public abstract void Set(C1DXGraphics graphics);

            public abstract void Remove(C1DXGraphics graphics);
        }

        private class RectClipRegion : ClipRegion
        {
            Rect _bounds;
            public RectClipRegion(Rect bounds)
            {
                _bounds = bounds;
            }

            public override void Set(C1DXGraphics graphics)
            {
                // Axis-aligned clips form a stack, so Remove must be called in reverse order of
                // Set, and only after any layers pushed later are popped.
                graphics._context.PushAxisAlignedClip(new RectF((float)_bounds.X, (float)_bounds.Y, (float)_bounds.Width, (float)_bounds.Height), AntialiasMode.PerPrimitive);
            }

            public override void Remove(C1DXGraphics graphics)
            {
                graphics._context.PopAxisAlignedClip();
            }
        }

        private class PathClipRegion : ClipRegion
        {
            IPath _path;
            public PathClipRegion(IPath path)
            {
                _path = path;
            }

            /// <summary>
            /// The clip region owns the path and releases it with itself.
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
                LayerParameters layerParams = new LayerParameters();
                // Infinite content bounds leave only the geometric mask limiting what is drawn.
                layerParams.ContentBounds = RectF.Infinite;
                layerParams.SetGeometricMask(((Path)_path).PathGeometry);
                layerParams.Opacity = 1.0f;
                layerParams.MaskTransform = Matrix3x2.Identity;
                // With a null layer on a device context, Direct2D supplies the layer resources
                // itself. PopLayer must balance this push.
                graphics._context.PushLayer(ref layerParams, null);
            }

            public override void Remove(C1DXGraphics graphics)
            {
                graphics._context.PopLayer();
            }
        }

        #endregion

        #region IPath, IPathSink

        private class Path : IPath
        {
            private PathGeometry _pathGeometry;
            public Path(PathGeometry pathGeometry)
            {
                _pathGeometry = pathGeometry;
            }

            /// <summary>
            /// A Direct2D path geometry can be opened only once, and its sink must be closed before
            /// the geometry is drawn or used as a clip.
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

            public PathGeometry PathGeometry { get { return _pathGeometry; } }
        }

        private class PathSink : IPathSink
        {
            private GeometrySink _geometrySink;

            public PathSink(GeometrySink geometrySink)
            {
                _geometrySink = geometrySink;
            }

            public void SetFillMode(FillMode fillMode)
            {
                _geometrySink.SetFillMode((Util.DX.Direct2D.FillMode)fillMode);
            }

            public void BeginFigure(Win.Interop.Point point, FigureBegin figureBegin)
            {
                _geometrySink.BeginFigure(new Point2F((float)point.X, (float)point.Y), (Util.DX.Direct2D.FigureBegin)figureBegin);
            }

            public void EndFigure(FigureEnd figureEnd)
            {
                _geometrySink.EndFigure((Util.DX.Direct2D.FigureEnd)figureEnd);
            }

            public void AddArc(ArcSegment arcSegment)
            {
                Util.DX.Direct2D.ArcSegment dxArcSegment = new Util.DX.Direct2D.ArcSegment();
                dxArcSegment.ArcSize = (Util.DX.Direct2D.ArcSize)arcSegment.ArcSize;
                dxArcSegment.Point.X = (float)arcSegment.Point.X;
                dxArcSegment.Point.Y = (float)arcSegment.Point.Y;
                dxArcSegment.RotationAngle = arcSegment.RotationAngle;
                dxArcSegment.Size.Width = (float)arcSegment.Size.Width;
                dxArcSegment.Size.Height = (float)arcSegment.Size.Height;
                dxArcSegment.SweepDirection = (Util.DX.Direct2D.SweepDirection)arcSegment.SweepDirection;
                _geometrySink.AddArc(dxArcSegment);

            }

            public void AddLine(Win.Interop.Point pointTo)
            {
                _geometrySink.AddLine(new Point2F((float)pointTo.X, (float)pointTo.Y));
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

        #endregion

        /// <summary>
        /// Exposes the context passed to the constructor. Clips and layers pushed through this
        /// object expect callers to leave that context's stacks balanced.
        /// </summary>
        public DeviceContext Context { get { return _context; } }
        public Util.DX.DirectWrite.Factory DWFactory { get { return _dwFactory;  } }
        public SolidColorBrush SolidBrush
        {
            get
            {
                // Created lazily in white; each draw call sets the color it needs.
                if (_solidBrush == null)
                    _solidBrush = SolidColorBrush.Create(_context, Util.DX.ColorF.White);
                return _solidBrush;
            }
        }
        /// <summary>
        /// Returns the cached solid stroke style, which Dispose releases, so callers must not
        /// dispose it.
        /// </summary>
        public StrokeStyle SolidPen { get { return GetPen(LineStyle.Solid); } }
    }
}
