namespace GrapeCity.Documents.Pdf
{
    // Written from their callers (the graphics state, the content stream reader and writer, the annotations): the
    // PDF's own enumerations, with the values the file format gives them.

    /// <summary>
    /// The text rendering mode (operator Tr); the values are the operator's operands.
    /// </summary>
    internal enum TextRenderingMode
    {
        Fill = 0,
        Stroke = 1,
        FillStroke = 2,
        Invisible = 3,
        FillClip = 4,
        StrokeClip = 5,
        FillStrokeClip = 6,
        Clip = 7,
    }

    /// <summary>
    /// The blend modes of an ExtGState's BM entry; the names are the PDF names.
    /// </summary>
    internal enum PdfBlendMode
    {
        Normal,
        Compatible,
        Multiply,
        Screen,
        Overlay,
        Darken,
        Lighten,
        ColorDodge,
        ColorBurn,
        HardLight,
        SoftLight,
        Difference,
        Exclusion,
        Hue,
        Saturation,
        Color,
        Luminosity,
    }

    /// <summary>
    /// The line ending styles of line, polyline and free text annotations (LE entry); the names are the PDF names.
    /// </summary>
    internal enum LineEndingStyle
    {
        None,
        Square,
        Circle,
        Diamond,
        OpenArrow,
        ClosedArrow,
        Butt,
        ROpenArrow,
        RClosedArrow,
        Slash,
    }
}

namespace GrapeCity.Documents.Drawing
{
    /// <summary>
    /// The line cap (operator J): butt (0), round (1), projecting square (2).
    /// </summary>
    internal enum PenLineCap
    {
        Flat = 0,
        Round = 1,
        Square = 2,
    }

    /// <summary>
    /// The line join (operator j): miter (0), round (1), bevel (2).
    /// </summary>
    internal enum PenLineJoin
    {
        Miter = 0,
        Round = 1,
        Bevel = 2,
    }

    /// <summary>
    /// The fill rule of a path (f or f*).
    /// </summary>
    internal enum FillRule
    {
        NonZero,
        Nonzero = NonZero,
        EvenOdd,
    }

    /// <summary>
    /// A pen's dash style: solid, or the pen's own dash pattern.
    /// </summary>
    internal enum DashStyle
    {
        Solid,
        Custom,
    }
}

namespace GrapeCity.Documents.Pdf.Text
{
    /// <summary>
    /// A font's weight (a font descriptor's FontWeight: 100 to 900).
    /// </summary>
    internal enum FontWeight
    {
        Thin = 100,
        ExtraLight = 200,
        Light = 300,
        Normal = 400,
        W400 = 400,
        Medium = 500,
        SemiBold = 600,
        DemiBold = 600,
        Bold = 700,
        ExtraBold = 800,
        Black = 900,
    }

    /// <summary>
    /// A font's width class (a font descriptor's FontStretch names, OS/2 usWidthClass 1 to 9).
    /// </summary>
    internal enum FontStretch
    {
        UltraCondensed = 1,
        ExtraCondensed = 2,
        Condensed = 3,
        SemiCondensed = 4,
        Normal = 5,
        SemiExpanded = 6,
        Expanded = 7,
        ExtraExpanded = 8,
        UltraExpanded = 9,
    }
}
