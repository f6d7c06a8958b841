// Written for this build from their caller, ContentStreamProcessor (014's obfuscated reader: the processor of a page's
// or form's content stream), which no part held: a colour in a colour space
// (ColorState), the current path (PathBuilder, over 587's C1PathFigure segments), the decoded image that a derived
// renderer makes and PdfImageDecoder fills (DecodedImage: pixels read from an image file or set one by one, the mask and
// inversion that the processor applies) and a page's annotations
// (Annotation, AnnotationList); its operator handler is in ContentOperator.cs. Members are those the processor calls;
// its obfuscated calls of them are mended to these names.
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = C1.Win.Interop.Point;
using C1.TorveRex.Reader.Font.Shape;
using C1.Win.Interop;

/// <summary>
/// A stroking or non-stroking colour: the colour space that its operands are read in, and the colour.
/// </summary>
internal struct ColorState
{
    /// <summary>The colour space (AdobeColorSpace d gray, e RGB, f CMYK, h separation, i pattern, j DeviceN, k unknown).</summary>
    public AdobeColorSpace Space;

    /// <summary>The colour, with the alpha that /CA or /ca set.</summary>
    public Color Color;

    public ColorState(AdobeColorSpace space, Color color)
    {
        Space = space;
        Color = color;
    }
}

/// <summary>
/// The current path of a content stream, in user space: its subpaths (m starts one, h closes it) of lines and
/// cubic Bézier curves, with the current point.
/// </summary>
internal class PathBuilder
{
    readonly C1PathFigureCollection _figures = new C1PathFigureCollection();
    C1PathFigure _current;
    Point _currentPoint;

    /// <summary>The subpaths, in order.</summary>
    public C1PathFigureCollection Figures
    {
        get { return _figures; }
    }

    /// <summary>
    /// Begins a subpath at the point (m).
    /// </summary>
    public void MoveTo(double x, double y)
    {
        _current = new C1PathFigure { StartPoint = new Point(x, y), IsFilled = true };
        _figures.Add(_current);
        _currentPoint = _current.StartPoint;
    }

    // the open subpath; a segment with none begins one at the current point
    C1PathFigure Current
    {
        get
        {
            if (_current == null)
                MoveTo(_currentPoint.X, _currentPoint.Y);
            return _current;
        }
    }

    /// <summary>
    /// A line from the current point (l).
    /// </summary>
    public void LineTo(double x, double y)
    {
        Point point = new Point(x, y);
        Current.Segments.Add(new C1LineSegment { Point = point });
        _currentPoint = point;
    }

    /// <summary>
    /// A cubic Bézier curve from the current point with two control points (c).
    /// </summary>
    public void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
    {
        Point end = new Point(x3, y3);
        Current.Segments.Add(new C1BezierSegment { Point1 = new Point(x1, y1), Point2 = new Point(x2, y2), Point3 = end });
        _currentPoint = end;
    }

    /// <summary>
    /// A cubic Bézier curve whose first control point is the current point (v).
    /// </summary>
    public void CurveTo(double x2, double y2, double x3, double y3)
    {
        CurveTo(_currentPoint.X, _currentPoint.Y, x2, y2, x3, y3);
    }

    /// <summary>
    /// Closes the open subpath (h): a line back to its start, which becomes the current point.
    /// </summary>
    public void Close()
    {
        if (_current == null)
            return;
        _current.IsClosed = true;
        _currentPoint = _current.StartPoint;
        _current = null;
    }

    /// <summary>
    /// A closed rectangular subpath (re).
    /// </summary>
    public void AddRectangle(double x, double y, double width, double height)
    {
        MoveTo(x, y);
        LineTo(x + width, y);
        LineTo(x + width, y + height);
        LineTo(x, y + height);
        Close();
    }

    /// <summary>
    /// Ends the path: a painting operator or n leaves no current path.
    /// </summary>
    public void Clear()
    {
        _figures.Clear();
        _current = null;
        _currentPoint = new Point(0, 0);
    }
}

/// <summary>
/// An image decoded for drawing, made by a derived processor's CreateImage: ARGB pixels, row by row.
/// </summary>
internal class DecodedImage : IDisposable
{
    readonly int _width;
    readonly int _height;
    int[] _pixels;

    public DecodedImage(int width, int height)
    {
        _width = width;
        _height = height;
        _pixels = new int[width * height];
    }

    public int Width
    {
        get { return _width; }
    }

    public int Height
    {
        get { return _height; }
    }

    public Color GetPixel(int x, int y)
    {
        return Color.FromArgb(_pixels[y * _width + x]);
    }

    public void SetPixel(int x, int y, Color color)
    {
        _pixels[y * _width + x] = color.ToArgb();
    }

    /// <summary>
    /// Reads the pixels from an image file's bytes (a JPEG, PNG, BMP… that System.Drawing reads), at the image's own
    /// size (a file of another size is drawn scaled to it); false when the bytes are no such file.
    /// </summary>
    public bool Load(byte[] data)
    {
        if (data == null || data.Length == 0)
            return false;
        try
        {
            using (var stream = new System.IO.MemoryStream(data, false))
            using (var file = new Bitmap(stream))
            using (var scaled = new Bitmap(file, _width, _height))
            {
                for (int y = 0; y < _height; y++)
                    for (int x = 0; x < _width; x++)
                        _pixels[y * _width + x] = scaled.GetPixel(x, y).ToArgb();
            }
            return true;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    /// <summary>
    /// Inverts the colour of every pixel, keeping its alpha (an image whose /Decode is [1 0]).
    /// </summary>
    public void Invert()
    {
        for (int i = 0; i < _pixels.Length; i++)
            _pixels[i] = (int)((uint)_pixels[i] & 0xFF000000u) | (~_pixels[i] & 0x00FFFFFF);
    }

    /// <summary>
    /// Takes the mask's gray level as each pixel's alpha (/SMask; /Mask as a stencil image); a mask of another size is
    /// scaled to this image by nearest pixel.
    /// </summary>
    public void ApplyMask(DecodedImage mask)
    {
        if (mask == null || mask._width <= 0 || mask._height <= 0)
            return;
        for (int y = 0; y < _height; y++)
        {
            int my = y * mask._height / _height;
            for (int x = 0; x < _width; x++)
            {
                int mx = x * mask._width / _width;
                Color m = mask.GetPixel(mx, my);
                int alpha = (m.R + m.G + m.B) / 3 * m.A / 255;
                int i = y * _width + x;
                _pixels[i] = (alpha << 24) | (_pixels[i] & 0x00FFFFFF);
            }
        }
    }

    public virtual void Dispose()
    {
        _pixels = new int[0];
    }
}

/// <summary>
/// An annotation of a page (/Annots): its subtype, rectangle in default user space, contents and name.
/// </summary>
internal class Annotation : C1.TorveRex.Reader.PdfObjectWrapper
{
    Annotation(PdfObject source)
    {
        Source = source;
    }

    /// <summary>The /Subtype, as "/Link", "/Text"….</summary>
    public string Subtype
    {
        get { return Source.GetName("/Subtype"); }
    }

    public Rect Rect
    {
        get { return Source.GetRectOrNull("/Rect") ?? ObjectConverter.EmptyRect; }
    }

    public string Contents
    {
        get { return Source.GetName("/Contents"); }
    }

    public string Name
    {
        get { return Source.GetName("/NM"); }
    }

    /// <summary>
    /// The annotation of an annotation dictionary; null for what has no /Subtype.
    /// </summary>
    public static Annotation Create(PdfObject source)
    {
        if (string.IsNullOrEmpty(source.GetName("/Subtype")))
            return null;
        return new Annotation(source);
    }
}

/// <summary>
/// A page's annotations, in the order of its /Annots array.
/// </summary>
internal class AnnotationList : List<Annotation>
{
}
