/*
 * Draws chart marker symbols with GDI+ around a given centre point. Render picks a Draw method
 * from the shape. Each Draw method first calls PrepareDraw, which lazily creates the pen, the fill
 * brush and an optional border pen, and maps the location through an optional transform. The
 * method then builds the shape's outline relative to the origin once, caches it in points, and
 * offsets a rounded copy to the location. Setters that change size, shape, colour or transform
 * discard the cached points or GDI+ objects they affect, and ReleaseResources disposes what the
 * renderer holds.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.DorviRoBase;

internal class SymbolRenderer
{
    private const float Sqrt2 = 1.4142135f;
    /// <summary>
    /// This is the cosine of 45 degrees, used to place diagonal arm ends about as far from the
    /// centre as the straight arms.
    /// </summary>
    private const float HalfSqrt2 = 0.70710677f;
    private const float Sqrt3 = 1.7320508f;
    /// <summary>
    /// InvSqrt3 and OneThird size the triangle so that its height is close to the symbol size.
    /// </summary>
    private const float InvSqrt3 = 0.57735026f;
    private const float OneThird = 0.33333334f;

    private int size;
    private SymbolShapeEnum shape;
    private Color fillColor;
    /// <summary>
    /// The drawn width in pixels, including half the pen width. It equals size until a Draw method
    /// rebuilds points, then holds the computed value.
    /// </summary>
    private int extent;
    private Brush fillBrush;
    private Pen pen;
    private Pen borderPen;
    /// <summary>
    /// The shape outline relative to the origin, built on the first draw after a change and then
    /// reused; null means it must be rebuilt.
    /// </summary>
    private Point[] points;
    private Matrix transform;
    /// <summary>
    /// Border drawing happens only when borderColor is not empty; with the default empty colour,
    /// symbols are drawn with the fill pen alone.
    /// </summary>
    private int borderWidth = 1;
    private Color borderColor = Color.Empty;

    public SymbolRenderer()
    {
        // The default renderer has the None shape, so every draw returns without painting.
        this.Initialize(SymbolShapeEnum.None, Color.Black, 0, null);
    }

    public SymbolRenderer(SymbolShapeEnum shape, Color color, int size)
    {
        this.Initialize(shape, color, size, null);
    }

    public SymbolRenderer(SymbolShapeEnum shape, Color color, int size, Matrix matrix)
    {
        this.Initialize(shape, color, size, matrix);
    }

    private void Initialize(SymbolShapeEnum shape, Color color, int size, Matrix matrix)
    {
        this.shape = shape;
        this.fillColor = color;
        this.size = size;
        this.extent = size;
        if (matrix == null)
        {
            this.transform = null;
        }
        else
        {
            // A clone is kept, so later changes to the caller's matrix, or its disposal, do not
            // affect this renderer.
            this.transform = (Matrix)(matrix.Clone());
        }
    }

    /// <summary>
    /// Afterwards the pen, brush and border pen are recreated lazily on the next draw, but the
    /// transform is gone, so locations are no longer mapped.
    /// </summary>
    public void ReleaseResources()
    {
        if (this.transform != null)
        {
            this.transform.Dispose();
            this.transform = null;
        }
        if (this.fillBrush != null)
        {
            this.fillBrush.Dispose();
            this.fillBrush = null;
        }
        if (this.pen != null)
        {
            this.pen.Dispose();
            this.pen = null;
        }
        if (this.borderPen != null)
        {
            this.borderPen.Dispose();
            this.borderPen = null;
        }
    }

    internal int ToPixel(float value)
    {
        return C1.Win.DorviRoBase.ChartPainter.Round(value);
    }

    internal int ToPixel(double value)
    {
        return C1.Win.DorviRoBase.ChartPainter.Round(value);
    }

    public Color FillColor()
    {
        return this.fillColor;
    }

    public void FillColor(Color value)
    {
        // A new colour disposes the brush and pen so that PrepareDraw recreates them in that
        // colour; the cached points stay valid because they do not depend on colour.
        if (!this.fillColor.Equals(value))
        {
            if (this.fillBrush != null)
            {
                this.fillBrush.Dispose();
                this.fillBrush = null;
            }
            if (this.pen != null)
            {
                this.pen.Dispose();
                this.pen = null;
            }
        }
        this.fillColor = value;
    }

    public Color BorderColor()
    {
        return this.borderColor;
    }

    /// <summary>
    /// An existing border pen is recoloured in place, or released when the colour becomes empty.
    /// If the colour was empty before, PrepareDraw creates the pen on the next draw.
    /// </summary>
    public void BorderColor(Color value)
    {
        if (!this.borderColor.Equals(value) && this.borderPen != null)
        {
            if (value.IsEmpty)
            {
                this.borderPen.Dispose();
                this.borderPen = null;
            }
            else
                this.borderPen.Color = value;
        }
        this.borderColor = value;
    }

    public int BorderWidth()
    {
        return this.borderWidth;
    }

    public void BorderWidth(int value)
    {
        // An existing border pen is resized in place; otherwise PrepareDraw uses this width when
        // it creates the pen.
        if (this.borderWidth != value && this.borderPen != null)
        {
            this.borderPen.Width = (float)value;
        }
        this.borderWidth = value;
    }

    public int Size()
    {
        return this.size;
    }

    public void Size(int value)
    {
        // A new size invalidates the cached outline and the pen, whose width depends on size, and
        // resets the extent to the raw size until the next draw.
        if (this.size != value)
        {
            this.points = null;
            if (this.pen != null)
            {
                this.pen.Dispose();
                this.pen = null;
            }
        }
        this.size = value;
        this.extent = this.size;
    }

    public SymbolShapeEnum Shape()
    {
        return this.shape;
    }

    public void Shape(SymbolShapeEnum value)
    {
        if (this.shape != value)
        {
            this.points = null;
        }
        this.shape = value;
    }

    /// <summary>
    /// This returns the renderer's own clone, not a copy, so changes made to it affect later draws.
    /// </summary>
    public Matrix Transform()
    {
        return this.transform;
    }

    public void Transform(Matrix value)
    {
        if (value == null)
        {
            this.transform = null;
        }
        else
        {
            this.transform = (Matrix)value.Clone();
        }
        // The cached points are cleared here too, so the next draw rebuilds the outline.
        this.points = null;
    }

    /// <summary>
    /// Returns false only for the None shape. Otherwise the pen and brush are non-null afterwards,
    /// and the border pen is too unless the border colour is empty.
    /// </summary>
    private bool PrepareDraw(ref PointF location)
    {
        if (this.shape == SymbolShapeEnum.None)
        {
            return false;
        }
        if (this.pen == null)
        {
            // The pen width is a tenth of the size by integer division, with a minimum of 1: size
            // 9 gives 1 and size 25 gives 2.
            int penWidth = 1;
            if (this.size >= 10)
            {
                penWidth = this.size / 10;
            }
            this.pen = new Pen(this.fillColor, (float)penWidth);
        }
        if (this.fillBrush == null)
        {
            this.fillBrush = new SolidBrush(this.fillColor);
        }
        if (!this.borderColor.IsEmpty && this.borderPen == null)
        {
            this.borderPen = new Pen(this.borderColor, (float)this.borderWidth);
        }
        // Only the centre point is transformed; the outline itself is never rotated or scaled by
        // the matrix.
        if (this.transform != null)
        {
            PointF[] transformed;
            PointF[] source = new PointF[1];
            source[0] = location;
            transformed = source;
            this.transform.TransformPoints(transformed);
            location = transformed[0];
        }
        return true;
    }

    /// <summary>
    /// Copies the cached outline so the cache stays relative to the origin, then adds the location
    /// rounded per axis with Math.Round's default to-even rule, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    private Point[] OffsetPoints(PointF location)
    {
        Point[] result = (Point[])this.points.Clone();
        for (int index = 0; index < result.Length; index++)
        {
            result[index].X += (int)Math.Round((double)location.X, 0);
            result[index].Y += (int)Math.Round((double)location.Y, 0);
        }
        return result;
    }

    internal void DrawCircle(Graphics g, PointF location, bool filled)
    {
        if (this.PrepareDraw(ref location))
        {
            if (this.points == null)
            {
                // (size + 1) >> 1 is half the size rounded up, so size 7 gives radius 4.
                int radius = this.size + 1 >> 1;
                Point[] shapePoints = new Point[2];
                shapePoints[0] = new Point(-radius, -radius);
                // Unlike in the polygon shapes, the second entry holds the bounding box width and
                // height, not a corner: size 7 gives a box at (-4, -4) sized 8 by 8.
                shapePoints[1] = new Point(radius + radius, radius + radius);
                this.points = shapePoints;
                this.extent = 2 * radius + this.ToPixel(this.pen.Width / 2f);
            }
            int x;
            int y;
            x = (int)Math.Round((double)location.X, 0);
            y = (int)Math.Round((double)location.Y, 0);
            // Without a border, the outline is stroked in the fill colour before the optional
            // fill; with a border, the fill comes first and the border is drawn over it.
            if (this.borderPen == null)
            {
                g.DrawEllipse(this.pen, this.points[0].X + x, this.points[0].Y + y, this.points[1].X, this.points[1].Y);
            }
            if (filled)
            {
                g.FillEllipse(this.fillBrush, this.points[0].X + x, this.points[0].Y + y, this.points[1].X, this.points[1].Y);
            }
            if (this.borderPen != null)
            {
                // The border pen is shared by all shapes, so its alignment is set to Outset for
                // this one call and restored to Center afterwards.
                this.borderPen.Alignment = PenAlignment.Outset;
                g.DrawEllipse(this.borderPen, this.points[0].X + x, this.points[0].Y + y, this.points[1].X, this.points[1].Y);
                this.borderPen.Alignment = PenAlignment.Center;
            }
        }
    }

    internal void DrawSquare(Graphics g, PointF location, bool filled)
    {
        if (this.PrepareDraw(ref location))
        {
            if (this.points == null)
            {
                // The geometry matches the circle's: size 7 gives a rectangle at (-4, -4) sized 8
                // by 8 around the centre.
                int half = this.size + 1 >> 1;
                Point[] shapePoints = new Point[2];
                shapePoints[0] = new Point(-half, -half);
                shapePoints[1] = new Point(half + half, half + half);
                this.points = shapePoints;
                this.extent = 2 * half + this.ToPixel(this.pen.Width / 2f);
            }
            int x;
            int y;
            x = (int)Math.Round((double)location.X, 0);
            y = (int)Math.Round((double)location.Y, 0);
            if (this.borderPen == null)
            {
                g.DrawRectangle(this.pen, this.points[0].X + x, this.points[0].Y + y, this.points[1].X, this.points[1].Y);
            }
            if (filled)
            {
                g.FillRectangle(this.fillBrush, this.points[0].X + x, this.points[0].Y + y, this.points[1].X, this.points[1].Y);
            }
            if (this.borderPen != null)
            {
                this.borderPen.Alignment = PenAlignment.Outset;
                g.DrawRectangle(this.borderPen, this.points[0].X + x, this.points[0].Y + y, this.points[1].X, this.points[1].Y);
                this.borderPen.Alignment = PenAlignment.Center;
            }
        }
    }

    internal void DrawDiamond(Graphics g, PointF location, bool filled)
    {
        if (this.PrepareDraw(ref location))
        {
            if (this.points == null)
            {
                int half = this.size + 1 >> 1;
                Point[] shapePoints = new Point[4];
                // The vertices are top, right, bottom and left, each half the size rounded up from
                // the centre; size 7 puts them 4 pixels out.
                shapePoints[0] = new Point(0, -half);
                shapePoints[1] = new Point(half, 0);
                shapePoints[2] = new Point(0, half);
                shapePoints[3] = new Point(-half, 0);
                this.points = shapePoints;
                this.extent = 2 * half + this.ToPixel(this.pen.Width / 2f);
            }
            Point[] polygon;
            polygon = this.OffsetPoints(location);
            if (this.borderPen == null)
            {
                g.DrawPolygon(this.pen, polygon);
            }
            if (filled)
            {
                g.FillPolygon(this.fillBrush, polygon);
            }
            if (this.borderPen != null)
            {
                this.borderPen.Alignment = PenAlignment.Outset;
                g.DrawPolygon(this.borderPen, polygon);
                this.borderPen.Alignment = PenAlignment.Center;
            }
        }
    }

    internal void DrawVerticalLine(Graphics g, PointF location)
    {
        if (this.PrepareDraw(ref location))
        {
            if (this.points == null)
            {
                int half = this.size + 1 >> 1;
                Point[] shapePoints = new Point[2];
                shapePoints[0] = new Point(0, -half);
                shapePoints[1] = new Point(0, half);
                this.points = shapePoints;
                this.extent = 2 * half + this.ToPixel(this.pen.Width / 2f);
            }
            Point[] line = this.OffsetPoints(location);
            // With a border, the line is drawn twice. First comes a wide border-coloured stroke,
            // then the fill-coloured stroke over it with square caps, so its ends stay inside the
            // outline by the border width.
            if (this.borderPen != null)
            {
                this.DrawOutlinePolyline(g, line);
                this.DrawSquareCapLines(g, line);
            }
            else
            {
                g.DrawLines(this.pen, line);
            }
        }
    }

    internal void DrawHorizontalLine(Graphics g, PointF location)
    {
        if (this.PrepareDraw(ref location))
        {
            if (this.points == null)
            {
                int half = this.size + 1 >> 1;
                Point[] shapePoints = new Point[2];
                shapePoints[0] = new Point(-half, 0);
                shapePoints[1] = new Point(half, 0);
                this.points = shapePoints;
                this.extent = 2 * half + this.ToPixel(this.pen.Width / 2f);
            }
            Point[] line = this.OffsetPoints(location);
            if (this.borderPen != null)
            {
                this.DrawOutlinePolyline(g, line);
                this.DrawSquareCapLines(g, line);
            }
            else
            {
                g.DrawLines(this.pen, line);
            }
        }
    }

    internal void DrawCross(Graphics g, PointF location)
    {
        if (this.PrepareDraw(ref location))
        {
            if (this.points == null)
            {
                int half = this.size + 1 >> 1;
                Point[] shapePoints = new Point[4];
                // Entries 0 and 1 form the horizontal arm and entries 2 and 3 the vertical arm;
                // the drawing code below pairs them that way.
                shapePoints[0] = new Point(-half, 0);
                shapePoints[1] = new Point(half, 0);
                shapePoints[2] = new Point(0, -half);
                shapePoints[3] = new Point(0, half);
                this.points = shapePoints;
                this.extent = 2 * half + this.ToPixel(this.pen.Width / 2f);
            }
            Point[] lines = this.OffsetPoints(location);
            if (this.borderPen != null)
            {
                this.DrawSegment(g, lines[0], lines[1]);
                this.DrawSegment(g, lines[2], lines[3]);
                // Square caps on the fill pen match the square-capped outline drawn just before;
                // they are reset to flat because the pen is shared with the other shapes.
                this.pen.StartCap = LineCap.Square;
                this.pen.EndCap = LineCap.Square;
                g.DrawLine(this.pen, lines[0], lines[1]);
                g.DrawLine(this.pen, lines[2], lines[3]);
                this.pen.StartCap = LineCap.Flat;
                this.pen.EndCap = LineCap.Flat;
            }
            else
            {
                g.DrawLine(this.pen, lines[0], lines[1]);
                g.DrawLine(this.pen, lines[2], lines[3]);
            }
        }
    }

    internal void DrawDiagonalCross(Graphics g, PointF location)
    {
        if (this.PrepareDraw(ref location))
        {
            if (this.points == null)
            {
                // The arm length is truncated to int after scaling by HalfSqrt2: size 9 gives half
                // 5 and arm ends at (±3, ±3).
                int half = (int)((this.size + 1 >> 1) * HalfSqrt2);
                Point[] shapePoints = new Point[4];
                shapePoints[0] = new Point(-half, -half);
                shapePoints[1] = new Point(half, half);
                shapePoints[2] = new Point(-half, half);
                shapePoints[3] = new Point(half, -half);
                this.points = shapePoints;
                this.extent = 2 * half + this.ToPixel(this.pen.Width / 2f);
            }
            Point[] lines = this.OffsetPoints(location);
            if (this.borderPen != null)
            {
                this.DrawSegment(g, lines[0], lines[1]);
                this.DrawSegment(g, lines[2], lines[3]);
                this.pen.StartCap = LineCap.Square;
                this.pen.EndCap = LineCap.Square;
                g.DrawLine(this.pen, lines[0], lines[1]);
                g.DrawLine(this.pen, lines[2], lines[3]);
                this.pen.StartCap = LineCap.Flat;
                this.pen.EndCap = LineCap.Flat;
            }
            else
            {
                g.DrawLine(this.pen, lines[0], lines[1]);
                g.DrawLine(this.pen, lines[2], lines[3]);
            }
        }
    }

    internal void DrawStar(Graphics g, PointF location)
    {
        if (this.PrepareDraw(ref location))
        {
            if (this.points == null)
            {
                int half = this.size + 1 >> 1;
                // Unlike DrawDiagonalCross, the diagonal arms here are rounded through ToPixel
                // rather than truncated; their ends sit about half the size from the centre, like
                // the straight arms.
                int diagonal = this.ToPixel(half * HalfSqrt2);
                Point[] shapePoints = new Point[8];
                shapePoints[0] = new Point(-half, 0);
                shapePoints[1] = new Point(half, 0);
                shapePoints[2] = new Point(0, -half);
                shapePoints[3] = new Point(0, half);
                shapePoints[4] = new Point(-diagonal, -diagonal);
                shapePoints[5] = new Point(diagonal, diagonal);
                shapePoints[6] = new Point(-diagonal, diagonal);
                shapePoints[7] = new Point(diagonal, -diagonal);
                this.points = shapePoints;
                this.extent = 2 * half + this.ToPixel(this.pen.Width / 2f);
            }
            Point[] lines = this.OffsetPoints(location);
            if (this.borderPen != null)
            {
                this.DrawSegment(g, lines[0], lines[1]);
                this.DrawSegment(g, lines[2], lines[3]);
                this.DrawSegment(g, lines[4], lines[5]);
                this.DrawSegment(g, lines[6], lines[7]);
                this.pen.StartCap = LineCap.Square;
                this.pen.EndCap = LineCap.Square;
                g.DrawLine(this.pen, lines[0], lines[1]);
                g.DrawLine(this.pen, lines[2], lines[3]);
                g.DrawLine(this.pen, lines[4], lines[5]);
                g.DrawLine(this.pen, lines[6], lines[7]);
                this.pen.StartCap = LineCap.Flat;
                this.pen.EndCap = LineCap.Flat;
            }
            else
            {
                g.DrawLine(this.pen, lines[0], lines[1]);
                g.DrawLine(this.pen, lines[2], lines[3]);
                g.DrawLine(this.pen, lines[4], lines[5]);
                g.DrawLine(this.pen, lines[6], lines[7]);
            }
        }
    }

    internal void DrawTriangle(Graphics g, PointF location, bool filled, bool inverted)
    {
        if (this.PrepareDraw(ref location))
        {
            if (this.points == null)
            {
                // The apex sits twice the height above the centre and the base one height below,
                // so the centre is the triangle's centroid. With halfWidth about size over √3, the
                // triangle is near-equilateral with a total height close to size.
                int height = this.ToPixel(this.size * OneThird + 0.5);
                int halfWidth = this.ToPixel(this.size * InvSqrt3 + 0.5);
                if (inverted)
                {
                    // Negating the height puts the apex below the centre. The flag is baked into
                    // the cached points, which Shape clears when the shape changes between the
                    // upright and inverted kinds.
                    height = -height;
                }
                Point[] shapePoints = new Point[3];
                shapePoints[0] = new Point(0, -(height + height));
                shapePoints[1] = new Point(halfWidth, height);
                shapePoints[2] = new Point(-halfWidth, height);
                this.points = shapePoints;
                // When inverted, height is negative, so its magnitude is used for the extent.
                this.extent = 3 * Math.Abs(height) + this.ToPixel(this.pen.Width / 2f);
            }
            Point[] polygon;
            polygon = this.OffsetPoints(location);
            if (this.borderPen == null)
            {
                g.DrawPolygon(this.pen, polygon);
            }
            if (filled)
            {
                g.FillPolygon(this.fillBrush, polygon);
            }
            if (this.borderPen != null)
            {
                this.borderPen.Alignment = PenAlignment.Outset;
                g.DrawPolygon(this.borderPen, polygon);
                this.borderPen.Alignment = PenAlignment.Center;
            }
        }
    }

    internal int Extent()
    {
        return this.extent;
    }

    public void Render(Graphics g, PointF location)
    {
        // The border width is capped at the symbol size, e.g. width 6 with size 4 becomes 4; the
        // field itself changes, so the cap persists after this call.
        if (this.borderWidth > this.size)
        {
            this.borderWidth = this.size;
        }
        // Box and Square share DrawSquare and differ only in filling, as do Dot and Circle,
        // Diamond and OpenDiamond, and the two triangle pairs; a shape without a case draws
        // nothing.
        switch (this.shape)
        {
            case SymbolShapeEnum.Box:
                this.DrawSquare(g, location, true);
                return;

            case SymbolShapeEnum.Circle:
                this.DrawCircle(g, location, false);
                return;

            case SymbolShapeEnum.Cross:
                this.DrawCross(g, location);
                return;

            case SymbolShapeEnum.DiagCross:
                this.DrawDiagonalCross(g, location);
                return;

            case SymbolShapeEnum.Diamond:
                this.DrawDiamond(g, location, true);
                return;

            case SymbolShapeEnum.Dot:
                this.DrawCircle(g, location, true);
                return;

            case SymbolShapeEnum.HorizontalLine:
                this.DrawHorizontalLine(g, location);
                return;

            case SymbolShapeEnum.InvertedTri:
                this.DrawTriangle(g, location, true, true);
                return;

            case SymbolShapeEnum.None:
                return;

            case SymbolShapeEnum.OpenDiamond:
                this.DrawDiamond(g, location, false);
                return;

            case SymbolShapeEnum.OpenInvertedTri:
                this.DrawTriangle(g, location, false, true);
                return;

            case SymbolShapeEnum.OpenTri:
                this.DrawTriangle(g, location, false, false);
                return;

            case SymbolShapeEnum.Square:
                this.DrawSquare(g, location, false);
                return;

            case SymbolShapeEnum.Star:
                this.DrawStar(g, location);
                return;

            case SymbolShapeEnum.Tri:
                this.DrawTriangle(g, location, true, false);
                return;

            case SymbolShapeEnum.VerticalLine:
                this.DrawVerticalLine(g, location);
                return;
        }
    }

    public void RenderAt(Graphics g, Point location)
    {
        // The integer point is converted to PointF and rendered as the symbol's centre.
        PointF point = new PointF((float)location.X, (float)location.Y);
        this.Render(g, point);
    }

    internal void DrawOutlinePolyline(Graphics g, Point[] line)
    {
        float width = this.borderPen.Width;
        this.borderPen.StartCap = LineCap.Square;
        this.borderPen.EndCap = LineCap.Square;
        // The widened stroke is the symbol pen's width plus the border width on each side, e.g. a
        // 2 pixel pen with a 1 pixel border gives 4. Width and caps are restored afterwards
        // because the border pen is shared.
        this.borderPen.Width = width * 2f + this.pen.Width;
        g.DrawLines(this.borderPen, line);
        this.borderPen.Width = width;
        this.borderPen.StartCap = LineCap.Flat;
        this.borderPen.EndCap = LineCap.Flat;
    }

    internal void DrawSegment(Graphics g, Point start, Point end)
    {
        Graphics graphics = g;
        // The two points are wrapped as a one-segment polyline for DrawOutlinePolyline.
        Point[] line = new Point[2];
        line[0] = start;
        line[1] = end;
        this.DrawOutlinePolyline(graphics, line);
    }

    internal void DrawSquareCapLines(Graphics g, Point[] line)
    {
        // Square caps extend each end by half the pen width to meet the outline's square caps;
        // they are reset to flat for the other shapes.
        this.pen.StartCap = LineCap.Square;
        this.pen.EndCap = LineCap.Square;
        g.DrawLines(this.pen, line);
        this.pen.StartCap = LineCap.Flat;
        this.pen.EndCap = LineCap.Flat;
    }

    internal void DrawCappedSegment(Graphics g, Point start, Point end)
    {
        Graphics graphics = g;
        // This is the two-point counterpart of DrawSquareCapLines.
        Point[] line = new Point[2];
        line[0] = start;
        line[1] = end;
        this.DrawSquareCapLines(graphics, line);
    }
}
