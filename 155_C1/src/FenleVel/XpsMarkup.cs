// In no part: the XPS page markup 519's fragment renderers (FragmentRenderer and its kinds, PageRenderer) write
// through, under the obfuscated names they call: SvgRenderContext (the vector markup: lines, polylines, polygons
// filled with a colour or a linear gradient, rectangles, clipped canvases; p_a is its XmlWriter) and FragmentWriter
// (a page's fragments: backgrounds and borders of boxes, and what has no markup of its own, text and pictures
// among them, painted through GDI+ into a picture the page shows). Beside them the values they pass: BorderGeometry
// (a box's rounded corners), OffsetsI (a border's widths in pixels), DrawParams (a fragment's areas in pixels) and
// PageObject (an image part of the package). Written from their callers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Xps.Packaging;
using C1.FenleVel;
using C1.FenleVel.Scripting;

/// <summary>Paints part of a page through GDI+ (the page's area <paramref name="bounds"/> in its pixels).</summary>
internal delegate void XpsPaintHandler(Graphics graphics, Rectangle bounds, object state);

/// <summary>Writes the vector markup of a page: Path elements (their data in the abbreviated geometry syntax) and
/// clipped Canvas elements.</summary>
internal class SvgRenderContext
{
    /// <summary>The shape at a line's ends (XPS's StrokeStartLineCap/StrokeEndLineCap).</summary>
    public enum LineCap
    {
        Flat,
        Square,
        Round,
        Triangle,
    }

    private readonly XmlWriter _writer;

    public SvgRenderContext(XmlWriter writer)
    {
        if (writer == null)
            throw new ArgumentNullException(nameof(writer));
        _writer = writer;
    }

    /// <summary>The page's markup writer.</summary>
    public XmlWriter p_a
    {
        get { return _writer; }
    }

    protected static string F(double value)
    {
        return XpsPackageWriter.Format(value);
    }

    protected static string ColorText(Color color)
    {
        return "#" + color.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
    }

    protected static string RectangleData(double x, double y, double width, double height)
    {
        return string.Format("M {0},{1} L {2},{1} {2},{3} {0},{3} Z", F(x), F(y), F(x + width), F(y + height));
    }

    protected static string PointsData(PointD[] points, bool closed)
    {
        StringBuilder data = new StringBuilder();
        for (int i = 0; i < points.Length; i++)
        {
            data.Append(i == 0 ? "M " : (i == 1 ? " L " : " "));
            data.Append(F(points[i].X)).Append(',').Append(F(points[i].Y));
        }
        if (closed)
            data.Append(" Z");
        return data.ToString();
    }

    /// <summary>The clip of the Canvas element just started.</summary>
    public void m_z(Rectangle clip)
    {
        _writer.WriteAttributeString("Clip", RectangleData(clip.X, clip.Y, clip.Width, clip.Height));
    }

    public void WriteClip(RectangleD clip)
    {
        _writer.WriteAttributeString("Clip", RectangleData(clip.X, clip.Y, clip.Width, clip.Height));
    }

    /// <summary>A Path's stroke attributes; a null or empty dash pattern is a solid line (dashes are in
    /// line widths).</summary>
    private void WriteStroke(Color color, double width, LineCap cap, string dash)
    {
        _writer.WriteAttributeString("Stroke", ColorText(color));
        _writer.WriteAttributeString("StrokeThickness", F(width));
        _writer.WriteAttributeString("StrokeStartLineCap", cap.ToString());
        _writer.WriteAttributeString("StrokeEndLineCap", cap.ToString());
        if (!string.IsNullOrEmpty(dash))
        {
            _writer.WriteAttributeString("StrokeDashArray", dash.Trim());
            _writer.WriteAttributeString("StrokeDashCap", cap == LineCap.Triangle ? "Flat" : cap.ToString());
        }
    }

    private bool CanStroke(Color color, double width)
    {
        return !Utils.IsColorEmpty(color) && color.A != 0 && width > 0;
    }

    /// <summary>A line.</summary>
    public void m_j(PointD p1, PointD p2, Color color, double width, LineCap cap, string dash)
    {
        if (!CanStroke(color, width))
            return;
        _writer.WriteStartElement("Path");
        _writer.WriteAttributeString("Data", PointsData(new PointD[] { p1, p2 }, false));
        WriteStroke(color, width, cap, dash);
        _writer.WriteEndElement();
    }

    /// <summary>A polyline (a polygon's outline where <paramref name="closed"/>).</summary>
    public void m_m(PointD[] points, bool closed, Color color, double width, LineCap cap, string dash)
    {
        if (points == null || points.Length < 2 || !CanStroke(color, width))
            return;
        _writer.WriteStartElement("Path");
        _writer.WriteAttributeString("Data", PointsData(points, closed));
        WriteStroke(color, width, cap, dash);
        _writer.WriteEndElement();
    }

    /// <summary>A polygon filled with a colour, outlined where the line has a colour and width.</summary>
    public void m_n(PointD[] points, Color lineColor, double width, LineCap cap, Color fillColor, string dash)
    {
        if (points == null || points.Length < 2)
            return;
        _writer.WriteStartElement("Path");
        _writer.WriteAttributeString("Data", PointsData(points, true));
        if (!Utils.IsColorEmpty(fillColor))
            _writer.WriteAttributeString("Fill", ColorText(fillColor));
        if (CanStroke(lineColor, width))
            WriteStroke(lineColor, width, cap, dash);
        _writer.WriteEndElement();
    }

    /// <summary>A polygon filled with a linear gradient: the brush's first and last colours (its interpolation
    /// colours where it has them), from the start to the end of <paramref name="bounds"/> along the brush's
    /// angle.</summary>
    public void m_o(PointD[] points, Color lineColor, double width, LineCap cap, string dash, LinearGradientBrush brush, Rectangle bounds)
    {
        if (points == null || points.Length < 2 || brush == null)
            return;
        _writer.WriteStartElement("Path");
        _writer.WriteAttributeString("Data", PointsData(points, true));
        if (CanStroke(lineColor, width))
            WriteStroke(lineColor, width, cap, dash);
        _writer.WriteStartElement("Path.Fill");
        _writer.WriteStartElement("LinearGradientBrush");
        _writer.WriteAttributeString("MappingMode", "Absolute");
        PointD start, end;
        GradientEnds(brush, bounds, out start, out end);
        _writer.WriteAttributeString("StartPoint", F(start.X) + "," + F(start.Y));
        _writer.WriteAttributeString("EndPoint", F(end.X) + "," + F(end.Y));
        _writer.WriteStartElement("LinearGradientBrush.GradientStops");
        ColorBlend blend = null;
        try
        {
            blend = brush.InterpolationColors;
        }
        catch (ArgumentException)
        {
            // a brush of two colours has no interpolation colours
        }
        if (blend != null && blend.Colors != null && blend.Colors.Length >= 2)
        {
            for (int i = 0; i < blend.Colors.Length; i++)
                WriteGradientStop(blend.Colors[i], blend.Positions[i]);
        }
        else
        {
            Color[] colors = brush.LinearColors;
            WriteGradientStop(colors[0], 0);
            WriteGradientStop(colors[colors.Length - 1], 1);
        }
        _writer.WriteEndElement();
        _writer.WriteEndElement();
        _writer.WriteEndElement();
        _writer.WriteEndElement();
    }

    private void WriteGradientStop(Color color, double offset)
    {
        _writer.WriteStartElement("GradientStop");
        _writer.WriteAttributeString("Color", ColorText(color));
        _writer.WriteAttributeString("Offset", F(offset));
        _writer.WriteEndElement();
    }

    /// <summary>Where a gradient of the brush's angle (its transform's rotation) starts and ends over the
    /// bounds: through the centre, across the bounds.</summary>
    private static void GradientEnds(LinearGradientBrush brush, Rectangle bounds, out PointD start, out PointD end)
    {
        float[] m = brush.Transform.Elements;
        double angle = GraphicsUtils.GetRadian(m[1], m[2], m[3], m[4], m[5]);
        double cx = bounds.X + bounds.Width / 2.0, cy = bounds.Y + bounds.Height / 2.0;
        double cos = Math.Cos(angle), sin = Math.Sin(angle);
        double half = (Math.Abs(bounds.Width * cos) + Math.Abs(bounds.Height * sin)) / 2;
        start = new PointD(cx - cos * half, cy - sin * half);
        end = new PointD(cx + cos * half, cy + sin * half);
    }

    /// <summary>A rectangle's outline.</summary>
    public void m_h(Rectangle bounds, Color color, float width)
    {
        if (!CanStroke(color, width))
            return;
        _writer.WriteStartElement("Path");
        _writer.WriteAttributeString("Data", RectangleData(bounds.X, bounds.Y, bounds.Width, bounds.Height));
        WriteStroke(color, width, LineCap.Flat, null);
        _writer.WriteEndElement();
    }

    /// <summary>A rectangle (with rounded corners where the geometry says) filled with a colour.</summary>
    protected void FillBox(RectangleD rect, BorderGeometry geometry, Color color)
    {
        if (Utils.IsColorEmpty(color) || color.A == 0 || rect.Width <= 0 || rect.Height <= 0)
            return;
        _writer.WriteStartElement("Path");
        _writer.WriteAttributeString("Data", geometry != null ? geometry.PathData(rect) : RectangleData(rect.X, rect.Y, rect.Width, rect.Height));
        _writer.WriteAttributeString("Fill", ColorText(color));
        _writer.WriteEndElement();
    }

    /// <summary>A picture (a part of the package) shown in a rectangle.</summary>
    protected void WriteImageBrushBox(Rectangle bounds, Uri image, int width, int height)
    {
        _writer.WriteStartElement("Path");
        _writer.WriteAttributeString("Data", RectangleData(bounds.X, bounds.Y, bounds.Width, bounds.Height));
        _writer.WriteStartElement("Path.Fill");
        _writer.WriteStartElement("ImageBrush");
        _writer.WriteAttributeString("ImageSource", image.OriginalString);
        _writer.WriteAttributeString("Viewbox", string.Format("0,0,{0},{1}", width, height));
        _writer.WriteAttributeString("ViewboxUnits", "Absolute");
        _writer.WriteAttributeString("Viewport", string.Format("{0},{1},{2},{3}", bounds.X, bounds.Y, bounds.Width, bounds.Height));
        _writer.WriteAttributeString("ViewportUnits", "Absolute");
        _writer.WriteAttributeString("TileMode", "None");
        _writer.WriteEndElement();
        _writer.WriteEndElement();
        _writer.WriteEndElement();
    }
}

/// <summary>Writes the fragments of one page (<see cref="p_b"/>) into its markup.</summary>
internal class FragmentWriter : SvgRenderContext
{
    private readonly PageRenderer _page;
    private readonly XpsPackageWriter _package;

    public FragmentWriter(XmlWriter writer, PageRenderer page)
        : base(writer)
    {
        if (page == null)
            throw new ArgumentNullException(nameof(page));
        _page = page;
        _package = page.XpsOwner.Package;
    }

    /// <summary>The page written.</summary>
    public PageRenderer p_b
    {
        get { return _page; }
    }

    /// <summary>
    /// Paints an area through GDI+ into a picture at the page's resolution and shows it there (what has no
    /// markup of its own); a non-empty <paramref name="clip"/> limits it.
    /// </summary>
    public void m_b(Rectangle bounds, Rectangle clip, XpsPaintHandler painter, object state, object unused)
    {
        if (painter == null)
            throw new ArgumentNullException(nameof(painter));
        Rectangle area = clip.IsEmpty ? bounds : Rectangle.Intersect(bounds, clip);
        if (area.Width <= 0 || area.Height <= 0)
            return;
        float dpi = _page.p_d;
        byte[] png;
        using (Bitmap bitmap = new Bitmap(area.Width, area.Height, PixelFormat.Format32bppArgb))
        {
            bitmap.SetResolution(dpi, dpi);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                graphics.TranslateTransform(-area.X, -area.Y);
                painter(graphics, bounds, state);
            }
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }
        }
        Uri part = _package.WriteImage(XpsImageType.PngImageType, png);
        WriteImageBrushBox(area, part, area.Width, area.Height);
    }

    /// <summary>A fragment's background: its style's back colour in the box (rounded as the geometry says).</summary>
    public void m_c(RenderFragment fragment, RectangleD rect, BorderGeometry geometry)
    {
        FillBox(rect, geometry, fragment.RenderObject.Style.GetBackColor(fragment));
    }

    /// <summary>A box's background from a style, in a context (a table's cells, rows and columns).</summary>
    public void m_d(Rectangle bounds, BorderGeometry geometry, Style style, IScriptContext context, object unused)
    {
        if (style == null)
            return;
        FillBox(new RectangleD(bounds.X, bounds.Y, bounds.Width, bounds.Height), geometry, style.GetBackColor(context));
    }

    /// <summary>A fragment's borders: each side of its style that is drawn, as a band of its width inside
    /// <paramref name="bounds"/>.</summary>
    public void m_r(RenderFragment fragment, Rectangle bounds, OffsetsI offsets)
    {
        Style style = fragment.RenderObject.Style;
        double l = bounds.Left, t = bounds.Top, r = bounds.Right, b = bounds.Bottom;
        if (offsets.Top > 0)
            WriteBorderSide(style.GetBorderTop(fragment), l, t + offsets.Top / 2.0, r, t + offsets.Top / 2.0, offsets.Top);
        if (offsets.Bottom > 0)
            WriteBorderSide(style.GetBorderBottom(fragment), l, b - offsets.Bottom / 2.0, r, b - offsets.Bottom / 2.0, offsets.Bottom);
        if (offsets.Left > 0)
            WriteBorderSide(style.GetBorderLeft(fragment), l + offsets.Left / 2.0, t, l + offsets.Left / 2.0, b, offsets.Left);
        if (offsets.Right > 0)
            WriteBorderSide(style.GetBorderRight(fragment), r - offsets.Right / 2.0, t, r - offsets.Right / 2.0, b, offsets.Right);
    }

    private void WriteBorderSide(LineDef line, double x1, double y1, double x2, double y2, int width)
    {
        if (line == null)
            return;
        m_j(new PointD(x1, y1), new PointD(x2, y2), line.Color, width, LineCap.Flat, RenderUtils.DashPatternString(line));
    }

    /// <summary>A text fragment's text, as its layout draws it.</summary>
    public void m_f(RenderFragment fragment, Rectangle bounds, TextLayoutBase textLayout, Rectangle clip)
    {
        if (textLayout == null)
            return;
        m_b(bounds, clip, (graphics, area, state) => textLayout.Draw(graphics, 0, textLayout.FilledLength, area, true), null, null);
    }

    /// <summary>A picture in a rectangle, placed as its alignment says.</summary>
    public void m_m(Rectangle bounds, Image image, string imageName, ImageAlign imageAlign, object unused)
    {
        if (image == null)
            return;
        m_b(bounds, Rectangle.Empty, (graphics, area, state) => GraphicsUtils.DrawImage(graphics, image, area, imageAlign, null, true), null, null);
    }
}

/// <summary>A box's rounded corners: its radii (<see cref="Left"/> horizontal, <see cref="Top"/> vertical) and
/// which corners they round.</summary>
internal class BorderGeometry
{
    public RectangleD Bounds;
    public double Left;
    public double Top;
    public BorderShape RoundBorderMode = BorderShape.Full;

    public BorderGeometry(RectangleD bounds, double radiusX, double radiusY)
    {
        Bounds = bounds;
        Left = radiusX;
        Top = radiusY;
    }

    /// <summary>A box of square corners.</summary>
    public static BorderGeometry p_s
    {
        get { return new BorderGeometry(RectangleD.Empty, 0, 0) { RoundBorderMode = BorderShape.None }; }
    }

    private bool Rounds(BorderShape corner)
    {
        switch (RoundBorderMode)
        {
            case BorderShape.Full:
                return true;
            case BorderShape.HalfTop:
                return corner == BorderShape.TopLeft || corner == BorderShape.TopRight;
            case BorderShape.HalfRight:
                return corner == BorderShape.TopRight || corner == BorderShape.BottomRight;
            case BorderShape.HalfBottom:
                return corner == BorderShape.BottomRight || corner == BorderShape.BottomLeft;
            case BorderShape.HalfLeft:
                return corner == BorderShape.TopLeft || corner == BorderShape.BottomLeft;
            default:
                return RoundBorderMode == corner;
        }
    }

    /// <summary>The outline of <paramref name="rect"/> with the rounded corners.</summary>
    public string PathData(RectangleD rect)
    {
        double rx = Math.Min(Math.Max(0, Left), rect.Width / 2), ry = Math.Min(Math.Max(0, Top), rect.Height / 2);
        double l = rect.X, t = rect.Y, r = rect.X + rect.Width, b = rect.Y + rect.Height;
        bool round = rx > 0 && ry > 0;
        bool tl = round && Rounds(BorderShape.TopLeft), tr = round && Rounds(BorderShape.TopRight);
        bool br = round && Rounds(BorderShape.BottomRight), bl = round && Rounds(BorderShape.BottomLeft);
        string arc = " A " + F(rx) + "," + F(ry) + " 0 0 1 ";
        StringBuilder data = new StringBuilder();
        data.Append("M ").Append(P(tl ? l + rx : l, t));
        data.Append(" L ").Append(P(tr ? r - rx : r, t));
        if (tr) data.Append(arc).Append(P(r, t + ry));
        data.Append(" L ").Append(P(r, br ? b - ry : b));
        if (br) data.Append(arc).Append(P(r - rx, b));
        data.Append(" L ").Append(P(bl ? l + rx : l, b));
        if (bl) data.Append(arc).Append(P(l, b - ry));
        data.Append(" L ").Append(P(l, tl ? t + ry : t));
        if (tl) data.Append(arc).Append(P(l + rx, t));
        data.Append(" Z");
        return data.ToString();
    }

    private static string F(double value)
    {
        return XpsPackageWriter.Format(value);
    }

    private static string P(double x, double y)
    {
        return F(x) + "," + F(y);
    }
}

/// <summary>An image part of the package, with what its markup needs: its type, size and resolution.</summary>
internal class PageObject
{
    public PageObject(Uri uriPart, XpsImageType imageType, SizeF size, float dpiX, float dpiY)
    {
        if (uriPart == null)
            throw new ArgumentNullException(nameof(uriPart));
        UriPart = uriPart;
        ImageType = imageType;
        Size = size;
        DpiX = dpiX;
        DpiY = dpiY;
    }

    public Uri UriPart { get; private set; }

    public XpsImageType ImageType { get; private set; }

    public SizeF Size { get; private set; }

    public float DpiX { get; private set; }

    public float DpiY { get; private set; }
}

namespace C1.FenleVel
{
    /// <summary>Widths of a box's four sides in pixels.</summary>
    public struct OffsetsI
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public OffsetsI(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public bool IsEmpty
        {
            get { return Left == 0 && Top == 0 && Right == 0 && Bottom == 0; }
        }
    }
}
