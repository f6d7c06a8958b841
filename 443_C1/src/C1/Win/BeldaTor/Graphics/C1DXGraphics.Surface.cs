// Written from the callers of 443's Direct2D surface (C1DXGraphics, src/C1/Win/BeldaTor/Graphics): what the drawing
// surface's base asks of it beyond what that file draws (its resolution, dashed lines, ellipses, paths filled, clips
// that end when disposed, strings and GDI+ pictures, text measured through the context's GDI+ Graphics as
// C1GdiGraphics measures), and the Windows Forms viewer's use of it (268's C1PageHolder and pane: one surface made over
// the host's device and factories, whose context is set for each page drawn, InitContext ... CleanUpContext, with the
// GDI-compatible text flag and the page fill colour of a report server's pages).
using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.WIC;
using C1.Win.Interop;
using Color = System.Drawing.Color;
using DashStyle = C1.Win.BeldaTor.DashStyle;

namespace C1.Win.BeldaTor.Util
{
    public partial class C1DXGraphics : IC1TextMeasurementContext
    {
        private DeviceContext _initialContext;
        private int _clipDepth;

        /// <summary>
        /// A surface over a host's device and factories (the viewer's): the context may be null, and is then set for each
        /// drawing by <see cref="InitContext"/>.
        /// </summary>
        public C1DXGraphics(DeviceContext context, C1.Util.DX.Direct2D.Device device, C1.Util.DX.Direct2D.Factory factory,
            ImagingFactory2 imagingFactory, C1.Util.DX.DirectWrite.Factory dwFactory)
        {
            _context = context;
            _initialContext = context;
            Device = device;
            _factory = factory as Factory1 ?? new Factory1();
            _dwFactory = dwFactory ?? C1.Util.DX.DirectWrite.Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);
            _imagingFactory = imagingFactory ?? ImagingFactory2.Create();
        }

        /// <summary>The Direct2D device the surface was made over (null when made over a context).</summary>
        public C1.Util.DX.Direct2D.Device Device { get; }

        /// <summary>Text drawn for a GDI-compatible target (grid-fitted glyphs, as GDI draws them).</summary>
        public bool GdiCompatibleContext { get; set; }

        /// <summary>The colour a page is filled with before its content (a report server's pages); transparent: none.</summary>
        public ColorF FillColor { get; set; }

        /// <summary>
        /// Starts drawing on a context: the surface draws there until <see cref="CleanUpContext"/>. The fill colour, if
        /// one is set, fills the context's current clip first.
        /// </summary>
        public void InitContext(DeviceContext context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
            _clipDepth = 0;
            if (context.HasTarget)
                context.Graphics.TextRenderingHint = GdiCompatibleContext
                    ? System.Drawing.Text.TextRenderingHint.AntiAliasGridFit : System.Drawing.Text.TextRenderingHint.AntiAlias;
            if (FillColor.A > 0)
                context.Clear(FillColor);
        }

        /// <summary>Ends drawing on the context: clips left pushed are popped, the fill colour is cleared and the context
        /// the surface was made with is back.</summary>
        public void CleanUpContext()
        {
            if (_context != null)
                for (; _clipDepth > 0; _clipDepth--)
                    _context.PopAxisAlignedClip();
            _clipDepth = 0;
            FillColor = default(ColorF);
            _context = _initialContext;
        }

        public override double DpiX { get { return 96; } }
        public override double DpiY { get { return 96; } }

        object IC1TextMeasurementContext.Handle { get { return _context != null && _context.HasTarget ? (object)_context.Graphics : null; } }
        double IC1TextMeasurementContext.ToPixels(double value) { return value * 96 / 1440; }
        double IC1TextMeasurementContext.FromPixels(double value) { return value * 1440 / 96; }

        public override SmoothingMode GetSmoothingMode()
        {
            return _context == null ? SmoothingMode.Invalid : _context.AntialiasMode == AntialiasMode.Aliased ? SmoothingMode.None : SmoothingMode.AntiAlias;
        }

        public override void SetSmoothingMode(SmoothingMode mode)
        {
            if (_context != null && mode != SmoothingMode.Invalid)
                _context.AntialiasMode = mode == SmoothingMode.None || mode == SmoothingMode.HighSpeed || mode == SmoothingMode.Default
                    ? AntialiasMode.Aliased : AntialiasMode.PerPrimitive;
        }

        public override void DrawLine(double x1, double y1, double x2, double y2, Color color, double lineWidth, DashStyle style)
        {
            if (style != DashStyle.None)
                InternalDrawLine(x1, y1, x2, y2, color, lineWidth, ToLineStyle(style));
        }

        public override void DrawRectangle(Rect bounds, Color color, double lineWidth, DashStyle style)
        {
            if (style != DashStyle.None)
                DrawRectangle(bounds, color, lineWidth, ToLineStyle(style));
        }

        public override void DrawPath(IPath path, Color color, double lineWidth, DashStyle style)
        {
            if (style != DashStyle.None)
                DrawPath(path, color, lineWidth, ToLineStyle(style));
        }

        public override void DrawEllipse(Rect bounds, Color color, double lineWidth, DashStyle style)
        {
            if (style == DashStyle.None)
                return;
            SolidBrush.SetColor(new ColorF(color));
            _context.DrawEllipse(EllipseOf(bounds), SolidBrush, (float)lineWidth, GetPen(ToLineStyle(style)));
        }

        public override void FillEllipse(C1Brush brush, Rect bounds)
        {
            var color = C1Graphics.FillColor(brush);
            if (!color.HasValue)
                return;
            SolidBrush.SetColor(new ColorF(color.Value));
            _context.FillEllipse(EllipseOf(bounds), SolidBrush);
        }

        public override void FillPath(C1Brush brush, IPath path)
        {
            var color = C1Graphics.FillColor(brush);
            if (!color.HasValue)
                return;
            SolidBrush.SetColor(new ColorF(color.Value));
            _context.FillGeometry(((Path)path).PathGeometry, SolidBrush);
        }

        static Ellipse EllipseOf(Rect r)
        {
            return new Ellipse(new Point2F((float)(r.X + r.Width / 2), (float)(r.Y + r.Height / 2)), (float)(r.Width / 2), (float)(r.Height / 2));
        }

        /// <summary>Narrows the clip to the region until the result is disposed.</summary>
        public override IDisposable SetClip(IClipRegion clipRegion)
        {
            if (!(clipRegion is ClipRegion))
                throw new ArgumentException("The clip region was not made by this graphics.", nameof(clipRegion));
            InternalSetClip(clipRegion);
            return new ClipScope(this, clipRegion);
        }

        sealed class ClipScope : IDisposable
        {
            C1DXGraphics _g;
            readonly IClipRegion _clip;

            public ClipScope(C1DXGraphics g, IClipRegion clip) { _g = g; _clip = clip; }

            public void Dispose()
            {
                if (_g == null)
                    return;
                _g.InternalRemoveClip(_clip);
                _g = null;
            }
        }

        /// <summary>One line of text with its top left at (x, y), through a DirectWrite text layout of the font.</summary>
        public override void DrawString(string text, System.Drawing.Font font, Color color, double x, double y)
        {
            if (string.IsNullOrEmpty(text))
                return;
            using (var format = _dwFactory.CreateTextFormat(font.FontFamily.Name, null,
                font.Bold ? C1.Util.DX.DirectWrite.FontWeight.Bold : C1.Util.DX.DirectWrite.FontWeight.Normal,
                font.Italic ? C1.Util.DX.DirectWrite.FontStyle.Italic : C1.Util.DX.DirectWrite.FontStyle.Normal,
                C1.Util.DX.DirectWrite.FontStretch.Normal, font.SizeInPoints * 96f / 72f, ""))
            using (var layout = C1.Util.DX.DirectWrite.TextLayout.Create(_dwFactory, text, format, float.MaxValue, float.MaxValue))
            {
                layout.SetWordWrapping(C1.Util.DX.DirectWrite.WordWrapping.NoWrap);
                SolidBrush.SetColor(new ColorF(color));
                _context.DrawTextLayout(new Point2F((float)x, (float)y), layout, SolidBrush, DrawTextOptions.None);
            }
        }

        /// <summary>Draws a GDI+ picture stretched into bounds, as a Direct2D bitmap.</summary>
        public override void DrawImage(System.Drawing.Image image, Rect bounds)
        {
            using (var bmp = new C1.Util.DX.Direct2D.Bitmap(new System.Drawing.Bitmap(image)))
                _context.DrawBitmap(bmp, new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height), 1f, BitmapInterpolationMode.Linear);
        }
    }
}
