using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace C1.Win.BrateTra.Util.Styles
{
    /// <summary>
    /// Defines the border appearance and edges.
    /// </summary>
    internal class Border : IDisposable
    {
        /// <summary>
        /// Guards Dispose so a second call, or the finalizer after Dispose, does nothing.
        /// </summary>
        bool _disposed;

        internal Border()
        {
            // empty
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Border"/> with a brush and thickness.
        /// </summary>
        /// <param name="brush">The brush used for color.</param>
        /// <param name="thickness">The border width.</param>
        internal Border(Brush brush, int thickness)
        {
            _brush = brush;
            _insets = new Margins(thickness, thickness, thickness, thickness);
        }

        /// <summary>
        /// Initializes a new instance of Border with a brush and edge thicknesses.
        /// </summary>
        /// <param name="brush">The brush used for color.</param>
        /// <param name="left">The left edge width.</param>
        /// <param name="right">The right edge width.</param>
        /// <param name="top">The top edge width.</param>
        /// <param name="bottom">The bottom edge width.</param>
        internal Border(Brush brush, int left, int right, int top, int bottom)
        {
            _brush = brush;
            _insets = new Margins(left, right, top, bottom);
        }

        /// <summary>
        /// Initializes a new instance of Border with a color and thickness.
        /// </summary>
        /// <param name="color">The border color.</param>
        /// <param name="thickness">The border width.</param>
        internal Border(Color color, int thickness)
        {
            _brush = new SolidBrush(color);
            _shouldDisposeBrush = true;
            _insets = new Margins(thickness, thickness, thickness, thickness);
        }

        /// <summary>
        /// Initializes a new instance of Border with a color and edge widths.
        /// </summary>
        /// <param name="color">The border color.</param>
        /// <param name="left">The left edge width.</param>
        /// <param name="right">The right edge width.</param>
        /// <param name="top">The top edge width.</param>
        /// <param name="bottom">The bottom edge width.</param>
        internal Border(Color color, int left, int right, int top, int bottom)
        {
            _brush = new SolidBrush(color);
            _shouldDisposeBrush = true;
            _insets = new Margins(left, right, top, bottom);
        }

        internal Brush _brush;
        bool _shouldDisposeBrush;

        /// <summary>
        /// Zero insets by default, so a Border built without arguments takes no space.
        /// </summary>
        internal Margins _insets = new Margins(0, 0, 0, 0);

        #region Public methods

        /// <summary>
        /// The finalizer passes false, so the brush is not touched then; by that point it may
        /// already have been finalized.
        /// </summary>
        ~Border()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> if the managed resources should also be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // Only a brush this border built from a Color is disposed; a Brush passed in by
                // the caller stays owned by the caller.
                if (_brush != null && _shouldDisposeBrush)
                    _brush.Dispose();
            }

            _disposed = true;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Returns the area left inside this border's own insets, which a compound border uses as
        /// the rectangle for its inner part.
        /// </summary>
        internal Rectangle InnerRect(Rectangle r, bool rtl)
        {
            return StyleContext.InnerRect(r, GetInsets(), rtl);
        }

        #endregion

        #region Public and Embeddable Methods

        /// <summary>
        /// Returns the margins in which content can be placed.
        /// </summary>
        public virtual Margins GetInsets()
        {
            // Returns a copy, so a caller that changes the margins does not change this border's
            // insets.
            return (Margins)_insets.Clone();
        }

        /// <summary>
        /// Draws the border within the rectangle.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> to draw the border on.</param>
        /// <param name="rc">The bounding rectangle to draw the border in.</param>
        /// <param name="rtl">A boolean value that is true if the text is right-to-left.</param>
        /// <param name="drawTopEdge">determines whether ot not the top edge should be drawn(the default value is false).</param>
        /// <param name="colorMode">intensity of dimming color in disabled mode.</param>
        public virtual void Render(Graphics g, Rectangle rc, bool rtl, bool drawTopEdge = false, DrawColorMode colorMode = DrawColorMode.Color)
        {
            int cx = rc.Width;
            int cy = rc.Height;

            // Nothing is drawn without a brush or when the rectangle has no area, which lets
            // BorderEmpty report insets but paint nothing.
            if (_brush == null || cx <= 0 || cy <= 0)
                return;

            // Each inset is clamped to the rectangle size so an edge never paints outside rc; a
            // 5-pixel edge in a 3-pixel-wide cell fills just 3 pixels.
            int left = Math.Min(cx, _insets.Left);
            int top = Math.Min(cy, _insets.Top);
            int right = Math.Min(cx, _insets.Right);
            int bottom = Math.Min(cy, _insets.Bottom);

            // When drawTopEdge is set, the top edge takes the bottom thickness, so a border with
            // top 0 and bottom 1 also draws a 1-pixel top line.
            if (drawTopEdge)
                top = bottom;

            // In right-to-left layout the left and right thicknesses trade places, so a border of
            // 0 left and 2 right paints its 2-pixel edge on the left side.
            if (rtl)
            {
                int tmp = left;
                left = right;
                right = tmp;
            }

            // The grayscale brush is a new object made for this one call, and it is disposed at
            // the end; the stored _brush is never disposed here.
            Brush br = _brush;
            if (colorMode == DrawColorMode.Grayscale)
                br = RenderUtils.ConvertToGrayscale(_brush);

            // Left edge
            if (left > 0)
                g.FillRectangle(br, rc.X, rc.Y, left, cy);

            // Top edge
            if (top > 0)
                g.FillRectangle(br, rc.X, rc.Y, cx, top);

            // Right edge
            if (right > 0)
                g.FillRectangle(br, rc.X + cx - right, rc.Y, right, cy);

            // Bottom edge
            if (bottom > 0)
                g.FillRectangle(br, rc.X, rc.Y + cy - bottom, cx, bottom);

            // Only the converted brush is disposed, because br is _brush itself in color mode and
            // that brush belongs to this border.
            if (colorMode == DrawColorMode.Grayscale)
                br.Dispose();
        }

        #endregion
    }

    /// <summary>
    /// Draws an empty border.
    /// </summary>
    internal class BorderEmpty : Border
    {
        internal BorderEmpty() : base() { }
        internal BorderEmpty(int thickness) : base()
        {
            _insets = new Margins(thickness, thickness, thickness, thickness);
        }
        internal BorderEmpty(int left, int right, int top, int bottom) : base()
        {
            _insets = new Margins(left, right, top, bottom);
        }
    }

    /// <summary>
    /// Groups two borders together.
    /// </summary>
    internal class BorderCompound : Border
    {
        bool _disposed = false;

        internal Border _outer;
        bool _shouldDisposeOuterBorder;

        internal Border _inner;
        bool _shouldDisposeInnerBorder;

        protected BorderCompound() : base()
        {
        }
        internal BorderCompound(Border outer, Border inner) : base ()
        {
            _outer = outer;
            _inner = inner;
        }

        /// <summary>
        /// The parts are disposed only when the flags mark them as owned; borders passed to the
        /// constructor are never disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                if (_outer != null && _shouldDisposeOuterBorder)
                    _outer.Dispose();
                if (_inner != null && _shouldDisposeInnerBorder)
                    _inner.Dispose();
            }
            _disposed = true;
            base.Dispose(disposing);
        }

        protected bool ShouldDisposeOuterBorder
        {
            get { return _shouldDisposeOuterBorder; }
            set { _shouldDisposeOuterBorder = value;  }
        }
        protected bool ShouldDisposeInnerBorder
        {
            get { return _shouldDisposeInnerBorder; }
            set { _shouldDisposeInnerBorder = value;  }
        }

        /// <summary>
        /// The first border added becomes the outer part and is not owned, so the caller still
        /// disposes it. A later one is wrapped together with the current outer part in a new
        /// compound that this object owns.
        /// </summary>
        internal void AddOuter(Border b)
        {
            if (_outer == null)
            {
                _outer = b;
                _shouldDisposeOuterBorder = false;
                return;
            }
            // The new border goes outside the existing outer part, so repeated AddOuter calls
            // build outward from the middle.
            _outer = new BorderCompound(b, _outer);
            _shouldDisposeOuterBorder = true;
        }

        internal void AddInner(Border b)
        {
            if (_inner == null)
            {
                _inner = b;
                _shouldDisposeInnerBorder = false;
                return;
            }
            // The new border goes inside the existing inner part, so repeated AddInner calls build
            // inward, in the order they are added.
            _inner = new BorderCompound(_inner, b);
            _shouldDisposeInnerBorder = true;
        }

        /// <summary>
        /// The total space is the sum of each part, edge by edge. Outer insets of 1 and inner
        /// insets of 2 give 3 on that edge. Both parts must be set, or this throws.
        /// </summary>
        public override Margins GetInsets()
        {
            var m1 = _outer.GetInsets();
            var m2 = _inner.GetInsets();
            return new Margins(m1.Left + m2.Left, m1.Right + m2.Right, m1.Top + m2.Top, m1.Bottom + m2.Bottom);
        }

        /// <summary>
        /// The outer part paints first, then the inner part paints in the rectangle left inside the
        /// outer insets, so the two never overlap. drawTopEdge is not passed down to the parts.
        /// </summary>
        public override void Render(Graphics g, Rectangle r, bool rtl, bool drawTopEdge = false, DrawColorMode colorMode = DrawColorMode.Color)
        {
            _outer.Render(g, r, rtl, false, colorMode);
            r = _outer.InnerRect(r, rtl);
            _inner.Render(g, r, rtl, false, colorMode);
        }
    }

    /// <summary>
    /// Draws a shadow-like border.
    /// </summary>
    class BorderRaised : BorderCompound
    {
        internal BorderRaised()
        {
            // Dark lines on the right and bottom go outside light lines on the left and top,
            // giving a raised look.
            _outer = new Border(SystemColors.ControlDark, 0, 1, 0, 1);
            ShouldDisposeOuterBorder = true;
            _inner = new Border(SystemColors.ControlLightLight, 1, 0, 1, 0);
            ShouldDisposeInnerBorder = true;
        }

        /// <summary>
        /// Initializes a new instance of BorderRaised
        /// </summary>
        /// <param name="horz">The horizontal width of the border.</param>
        /// <param name="vert">The vertical thickness of the border.</param>
        internal BorderRaised(int horz, int vert)
        {
            // vert sets the thickness of the left and right edges and horz sets the top and
            // bottom, the reverse of what the names suggest. For example, (1, 2) gives 2-pixel
            // side edges and 1-pixel top and bottom edges.
            _outer = new Border(SystemColors.ControlDark, 0, vert, 0, horz);
            ShouldDisposeOuterBorder = true;
            _inner = new Border(SystemColors.ControlLightLight, vert, 0, horz, 0);
            ShouldDisposeInnerBorder = true;
        }
    }

    /// <summary>
    /// Draws a shadow-like border.
    /// </summary>
    class BorderInset : BorderCompound
    {
        internal BorderInset() : base()
        {
            // The same layout as BorderRaised with the colors swapped, so the cell looks pressed
            // in.
            _outer = new Border(SystemColors.ControlLightLight, 0, 1, 0, 1);
            ShouldDisposeOuterBorder = true;
            _inner = new Border(SystemColors.ControlDark, 1, 0, 1, 0);
            ShouldDisposeInnerBorder = true;
        }

        /// <summary>
        /// Initializes a new instance of BorderInset
        /// </summary>
        /// <param name="horz">The horizontal width of the border.</param>
        /// <param name="vert">The vertical width of the border.</param>
        internal BorderInset(int horz, int vert) : base()
        {
            _outer = new Border(SystemColors.ControlLightLight, 0, vert, 0, horz);
            ShouldDisposeOuterBorder = true;
            _inner = new Border(SystemColors.ControlDark, vert, 0, horz, 0);
            ShouldDisposeInnerBorder = true;
        }
    }

    /// <summary>
    /// Draws a border with a groove motif.
    /// </summary>
    class BorderGroove : BorderCompound
    {
        internal BorderGroove() : base()
        {
            // An inset frame outside a raised one forms a groove, which takes 2 pixels on each
            // edge by default.
            _outer = new BorderInset();
            ShouldDisposeOuterBorder = true;
            _inner = new BorderRaised();
            ShouldDisposeInnerBorder = true;
        }

        /// <summary>
        /// Initializes a new instance of BorderGroove
        /// </summary>
        /// <param name="horz">The horizontal width of the border.</param>
        /// <param name="vert">The vertical width of the border.</param>
        internal BorderGroove(int horz, int vert) : base()
        {
            _outer = new BorderInset(horz, vert);
            ShouldDisposeOuterBorder = true;
            _inner = new BorderRaised(horz, vert);
            ShouldDisposeInnerBorder = true;
        }
    }

    internal class BorderFillet : BorderCompound
    {
        internal BorderFillet() : base()
        {
            // The reverse of BorderGroove: a raised frame outside an inset one forms a ridge.
            _outer = new BorderRaised();
            ShouldDisposeOuterBorder = true;
            _inner = new BorderInset();
            ShouldDisposeInnerBorder = true;
        }

        /// <summary>
        /// Initializes a new instance of BorderFillet
        /// </summary>
        /// <param name="horz">The horizontal width of the border.</param>
        /// <param name="vert">The vertical width of the border.</param>
        internal BorderFillet(int horz, int vert) : base()
        {
            _outer = new BorderRaised(horz, vert);
            ShouldDisposeOuterBorder = true;
            _inner = new BorderInset(horz, vert);
            ShouldDisposeInnerBorder = true;
        }
    }

    /// <summary>
    /// Draws a border with multiple colored lines.
    /// </summary>
    class BorderMulti : BorderCompound
    {
        protected BorderMulti() : base()
        {
            // empty
        }

        /// <summary>
        /// Initializes a new instance of BorderMulti.
        /// </summary>
        /// <param name="color">Border color.</param>
        /// <param name="levels">Number of lines to draw.</param>
        /// <param name="thickness">Thickness of each line.</param>
        internal BorderMulti(Color color, int levels, int thickness) : base()
        {
            BuildMultiBorder(color, levels, thickness, thickness);
        }

        /// <summary>
        /// Initializes a new instance of BorderMulti.
        /// </summary>
        /// <param name="color">Border color.</param>
        /// <param name="levels">Number of lines to draw.</param>
        /// <param name="thickness">Thickness of each line.</param>
        /// <param name="spacing">The amount of space to leave between each line.</param>
        internal BorderMulti(Color color, int levels, int thickness, int spacing) : base()
        {
            BuildMultiBorder(color, levels, thickness, spacing);
        }

        /// <summary>
        /// Initializes a new instance of BorderMulti.
        /// </summary>
        /// <param name="color">Border color.</param>
        /// <param name="thickness">Array of thickness values for each line.
        /// First value is always the thickness of the outer line.
        /// Subsequent values are pairs of values that indicate the inner
        /// spacing and line thickness for each line thereafter.</param>
        internal BorderMulti(Color color, int[] thickness) : base()
        {
            // At least three values are needed: the outer line, then one spacing and line pair.
            // Any unpaired value left at the end of the array is ignored.
            if (thickness.Length < 3)
                throw new System.ArgumentException("BorderMulti needs an array with at least three values.");
            _outer = new Border(color, thickness[0]);
            ShouldDisposeOuterBorder = true;
            // The odd indexes hold spacing and the even indexes after them hold line thickness.
            // For example, {1,2,1} gives a 1-pixel line, a 2-pixel gap and a 1-pixel line, for 4
            // pixels in all.
            for (int ix = 1; ix < thickness.Length-1; ix += 2)
            {
                AddInner(new BorderEmpty(thickness[ix]));
                AddInner(new Border(color, thickness[ix+1]));
            }
        }

        /// <summary>
        /// Constructs a border with multiple colored lines.
        /// </summary>
        /// <param name="color">Border color.</param>
        /// <param name="levels">Number of lines to draw.</param>
        /// <param name="thickness">Thickness of each line.</param>
        /// <param name="spacing">The amount of space to leave between each line.</param>
        protected void BuildMultiBorder(Color color, int levels, int thickness, int spacing)
        {
            // Levels count the lines, the outer one included. Three levels of thickness 1 and
            // spacing 2 give 1+2+1+2+1 = 7 pixels per edge.
            if (levels < 2)
                throw new System.ArgumentException("BorderMulti needs at least two levels");
            _outer = new Border(color, thickness);
            ShouldDisposeOuterBorder = true;
            while (levels > 1)
            {
                AddInner(new BorderEmpty(spacing));
                AddInner(new Border(color, thickness));
                levels--;
            }
        }
    }

    /// <summary>
    /// Draws a border with two or more colored lines.
    /// </summary>
    class BorderDouble : BorderMulti
    {
        /// <summary>
        /// Initializes a new instance of BorderDouble.
        /// </summary>
        /// <param name="color">Border color.</param>
        /// <param name="thickness">Thickness of each line.</param>
        internal BorderDouble(Color color, int thickness) : base()
        {
            BuildMultiBorder(color, 2, thickness, thickness);
        }

        /// <summary>
        /// Initializes a new instance of BorderDouble.
        /// </summary>
        /// <param name="color">Border color.</param>
        /// <param name="thickness">Thickness of each line.</param>
        /// <param name="spacing">The amount of space to leave between each line.</param>
        internal BorderDouble(Color color, int thickness, int spacing) : base()
        {
            BuildMultiBorder(color, 2, thickness, spacing);
        }
    }

    /// <summary>
    /// Provides a border rendering that uses the C# <see cref="Graphics"/> DrawRectangle method.
    /// </summary>
    class BorderPen : Border
    {
        internal Pen _pen;

        protected BorderPen() : base()
        {
            // empty
        }

        /// <summary>
        /// Initializes a new instance of BorderPen with the specified Pen.
        /// </summary>
        /// <param name="pen">Pen to use for border.</param>
        public BorderPen(Pen pen) : base()
        {
            Pen = pen;
        }

        /// <summary>
        /// Gets or sets the pen used to draw this border.
        /// </summary>
        public Pen Pen
        {
            get { return _pen; }
            set
            {
                _pen = value;
                // The insets come from the pen width rounded down to a whole number, so a width of
                // 1.5 reserves 1 pixel.
                int t = (int)_pen.Width;
                _insets = new Margins(t, t, t, t);
            }
        }

        /// <summary>
        /// Draws the border within the rectangle.
        /// </summary>
        /// <param name="g">The <see cref="Graphics"/> to draw the border on.</param>
        /// <param name="r">The bounding rectangle to draw the border in.</param>
        /// <param name="rtl">A boolean value that is true if the text is right-to-left.</param>
        /// <param name="drawTopEdge">determines whether ot not the top edge should be drawn(the default value is false).</param>
        /// <param name="colorMode">intensity of dimming color in disabled mode.</param>
        public override void Render(Graphics g, Rectangle r, bool rtl, bool drawTopEdge = false, DrawColorMode colorMode = DrawColorMode.Color)
        {
            // An odd pen width means the pen is centered on the rectangle edge and spills
            // unevenly. Trimming one pixel of width and height keeps the right and bottom strokes
            // inside the cell.
            bool thick = (_insets.Left % 2) != 0;
            // Moves the outline half the pen width inward. A width of 3 gives t=1, and after the
            // odd-width trim the rectangle is 3 pixels smaller on each axis.
            int t = _insets.Left / 2;
            r.Inflate(-t, -t);
            if (thick)              // make room for thick pens
            {
                r.Height -= 1;
                r.Width -= 1;
            }
            if (r.Width <= 0 || r.Height <= 0)
                return;

            if (colorMode == DrawColorMode.Grayscale)
            {
                // The grayscale pen is a new copy made for this call, and it is disposed right
                // after drawing.
                using (Pen pgr = RenderUtils.ConvertToGrayscale(_pen))
                    g.DrawRectangle(pgr, r);
            }
            else
                g.DrawRectangle(_pen, r);
        }
    }

    /// <summary>
    /// Draws a dashed-line border.
    /// </summary>
    class BorderDashed : BorderPen
    {
        bool _disposed = false;

        /// <summary>
        /// Initializes a new instance of BorderDashed.
        /// </summary>
        /// <param name="color">Border color.</param>
        /// <param name="thickness">Line thickness.</param>
        public BorderDashed(Color color, float thickness)
        {
            Pen = new Pen(color, thickness);
        }

        /// <summary>
        /// Initializes a new instance of BorderDashed.
        /// </summary>
        /// <param name="color">Border color.</param>
        /// <param name="thickness">Line thickness.</param>
        /// <param name="style">Dash style.</param>
        public BorderDashed(Color color, float thickness, DashStyle style)
        {
            // The Pen setter must run before DashStyle is changed, because it reads the width into
            // the insets and every later line works on that same pen.
            Pen = new Pen(color, thickness);
            Pen.DashStyle = style;
            // Fixed dash patterns are used for these styles; any other style keeps the pen's own
            // default pattern.
            switch (style)
            {
                case DashStyle.Dash:
                    Pen.DashPattern = new float[] { 8, 8 };
                    break;
                case DashStyle.DashDot:
                    Pen.DashPattern = new float[] { 8, 8, 1, 8 };
                    break;
                case DashStyle.DashDotDot:
                    Pen.DashPattern = new float[] { 8, 8, 1, 8, 1, 8 };
                    break;
                case DashStyle.Dot:
                    Pen.DashPattern = new float[] { 1, 6 };
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            if (disposing)
            {
                // This border always creates its pen itself, so it disposes the pen. The base
                // BorderPen never disposes a pen that was passed in.
                if (Pen != null)
                    Pen.Dispose();
            }
            _disposed = true;
            base.Dispose(disposing);
        }
    }

    internal class StyleEventArgs : EventArgs
    {
        internal readonly Style style;

        internal StyleEventArgs(Style s)
        {
            style = s;
        }
    }
}
