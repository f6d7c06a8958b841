using System.IO;
using System.Linq;
using C1.Font;
using C1.Font.OpenType;
using C1.Font.Shape;
using Xunit;

// The PDF viewer's font layer (C1.Font in C1.WPF.PdfViewer): a TrueType file read as the viewer's TrueType and
// CIDFontType2 fonts read an embedded font program: the table directory, the character map, glyph names from the post
// table, advance widths, and glyph outlines (simple and composite glyphs) turned into path geometry. The font is
// Debian's DejaVu Sans (fonts-dejavu-core).
public class PdfViewerFontTests
{
    static OpenTypeSourceParser Sans()
    {
        return new OpenTypeSourceParser(File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"));
    }

    // A character code goes through the Windows Unicode cmap to its glyph, which the post table names the same way;
    // its advance width is in ems (DejaVu Sans 'A': 1401 of 2048 units).
    [Fact]
    public void MapsCharactersToGlyphsAndWidths()
    {
        var font = Sans();
        Assert.False(font.HasCFFData);
        Assert.Null(font.CFFTypeSourceParser);
        Assert.Equal(2048, font.Head.UnitsPerEm);

        var cmap = font.Cmap.GetCMap(PlatformID.Windows, 1);
        ushort a = cmap.GetGlyphId('A');
        Assert.Equal(36, a);
        Assert.Equal(a, font.Post.GetGlyphIdByName("A"));
        Assert.Equal(cmap.GetGlyphId(0x20AC), font.Post.GetGlyphIdByName("Euro"));
        Assert.Equal(0, cmap.GetGlyphId(0xE000)); // a private-use code the font does not map
        Assert.Equal(0, font.Post.GetGlyphIdByName("no-such-glyph"));
        Assert.Equal(1401.0 / 2048, font.GetAdvancedWidth(a), 6);
        Assert.Null(font.Cmap.GetCMap(PlatformID.Custom, 0));
    }

    // A glyph's contours become closed figures in thousandths of the em, y pointing down: 'O' has two contours, a
    // space none, and the composite 'Aacute' is 'A' (two contours) plus the accent placed above it.
    [Fact]
    public void TurnsGlyphsIntoOutlines()
    {
        var font = Sans();
        var cmap = font.Cmap.GetCMap(PlatformID.Windows, 1);

        var o = font.GetGlyphOutlines(cmap.GetGlyphId('O'), 1000);
        Assert.Equal(2, o.Figures.Count);
        Assert.True(o.Figures.All(f => f.IsClosed && f.IsFilled && f.Segments.Count > 4));
        Assert.Equal(C1FillRule.Nonzero, o.FillRule);
        var ys = o.Figures.SelectMany(f => f.Segments.OfType<C1LineSegment>().Select(s => s.Point.Y)
            .Concat(f.Segments.OfType<C1QuadraticBezierSegment>().Select(s => s.Point2.Y))).ToList();
        Assert.True(ys.Min() < -700 && ys.Max() > -20 && ys.Max() < 30); // cap height about 0.73 em above the baseline

        Assert.Empty(font.GetGlyphOutlines(cmap.GetGlyphId(' '), 1000).Figures);

        var aacute = font.GetGlyphOutlines(cmap.GetGlyphId('\u00C1'), 1000);
        var plainA = font.GetGlyphOutlines(cmap.GetGlyphId('A'), 1000);
        Assert.Equal(plainA.Figures.Count + 1, aacute.Figures.Count);
        Assert.True(aacute.Figures.Last().StartPoint.Y < -750); // the accent sits above the cap height
    }

    // The outlines' own matrix: GlyphOutlines scales them by 1000 before the character's matrix.
    [Fact]
    public void GlyphOutlinesApplyTheirMatrix()
    {
        var geometry = new C1PathGeometry();
        var figure = new C1PathFigure { StartPoint = new System.Windows.Point(1, 2) };
        figure.Segments.Add(new C1LineSegment { Point = new System.Windows.Point(3, 4) });
        geometry.Figures.Add(figure);

        new GlyphOutlines(geometry, new C1Matrix(0.001, 0, 0, 0.002, 5, 6), null);
        Assert.Equal(new System.Windows.Point(6, 10), figure.StartPoint);
        Assert.Equal(new System.Windows.Point(8, 14), ((C1LineSegment)figure.Segments[0]).Point);
    }

    // A second matrix moves the points once more by that matrix alone (they already carry the first), while the
    // geometry's TransformMatrix keeps the product of both.
    [Fact]
    public void GeometryTransformedTwiceAppliesEachMatrixOnce()
    {
        var geometry = new C1PathGeometry();
        var figure = new C1PathFigure { StartPoint = new System.Windows.Point(1, 2) };
        geometry.Figures.Add(figure);

        geometry.SetTransforMatrix(new C1Matrix(2, 0, 0, 2, 0, 0));
        geometry.SetTransforMatrix(new C1Matrix(1, 0, 0, 1, 10, 20));
        Assert.Equal(new System.Windows.Point(12, 24), figure.StartPoint);
        Assert.Equal(new C1Matrix(2, 0, 0, 2, 10, 20), geometry.TransformMatrix);
    }

    // A small OpenType font with CFF outlines (made with fontTools' FontBuilder: glyphs .notdef, space, A (a square),
    // O (a round contour and a square hole), uni2713 (a name of its own in the CFF strings)), as a PDF embeds in a
    // FontFile3 stream.
    const string CffFont =
        "T1RUTwAJAIAAAwAQQ0ZGIEh6N7IAAAIsAAAAqU9TLzLE/2uRAAABAAAAAGBjbWFwTlLaAAAAAcAAAABMaGVhZC/38DwAAACcAAAANmhoZWEFegIi" +
        "AAAA1AAAACRobXR4CoIAAAAAAtgAAAAUbWF4cAAFUAAAAAD4AAAABm5hbWUyLWmCAAABYAAAAGBwb3N0AAMAAAAAAgwAAAAgAAEAAAABAABK741s" +
        "Xw889QADA+gAAAAA50TWUAAAAADnRNZQAAAAAAJYArwAAAADAAIAAAAAAAAAAQAAAyD/OAAAArwAAAAoAlgAAQAAAAAAAAAAAAAAAAAAAAUAAFAA" +
        "AAUAAAADAhoBkAAFAAQAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAEAAIAAAAAAAAAAAAA/Pz8/AAAAICcTAyAAAAAAAyAAyAAA" +
        "AAAAAAAAAAAAAAAAACAAAAAAAAQANgABAAAAAAABAAcAAAABAAAAAAACAAcABwADAAEECQABAA4ADgADAAEECQACAA4AHFRlc3RDRkZSZWd1bGFy" +
        "AFQAZQBzAHQAQwBGAEYAUgBlAGcAdQBsAGEAcgAAAAIAAAADAAAAFAADAAEAAAAUAAQAOAAAAAoACAACAAIAIABBAE8nE///AAAAIABBAE8nE///" +
        "/+H/wf+02PEAAQAAAAAAAAAAAAAAAwAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAEABAEAAQEBCFRlc3RDRkYAAQEBE/gcAouL+Oz5UAXJ" +
        "D4v3PRLSEQACAQEIEHVuaTI3MTNUZXN0IENGRgAAAAABACIAMAGHAAUBAQ0QHE5a+IjvFvgk+VD8JAYO944O+OzvFvgk+VD8JAYO+RT3wBb3Ovca" +
        "9zH3VfdV+xr3Mfs6+zr7Gvsx+1X7Vfca+zH3Oh8n91wV98D3XPvABw75UO8W+CT5UPwkBg4AAAAB9AAAAPoAAAJYAAACgAAAArwAAA==";

    // The CFF program is found through the table directory ("OTTO") and read: names through the charset and the
    // strings, widths from the charstrings, and the Type 2 outlines (lines and cubic curves) in thousandths of the em,
    // y pointing down.
    [Fact]
    public void ReadsCffOutlines()
    {
        var font = new OpenTypeSourceParser(System.Convert.FromBase64String(CffFont));
        Assert.True(font.HasCFFData);
        var cff = font.CFFTypeSourceParser;
        Assert.False(cff.UsesCIDFontOperators);
        Assert.Equal("A", cff.GetGlyphName(2));
        Assert.Equal("uni2713", cff.GetGlyphName(4));
        Assert.Equal(4, cff.GetGlyphId("uni2713"));
        Assert.Equal(3, font.Cmap.GetCMap(PlatformID.Windows, 1).GetGlyphId('O'));
        Assert.Equal(0.64, cff.GetAdvancedWidth(3), 6);
        Assert.Equal(0.25, cff.GetAdvancedWidth(1), 6); // the space: a width and endchar

        var a = cff.GetGlyphOutlines(2, 1000).Figures.Single();
        Assert.Equal(new System.Windows.Point(100, 0), a.StartPoint);
        Assert.Equal(new[] { new System.Windows.Point(500, 0), new System.Windows.Point(500, -700), new System.Windows.Point(100, -700) },
            a.Segments.Cast<C1LineSegment>().Select(l => l.Point));

        var o = cff.GetGlyphOutlines(3, 1000).Figures;
        Assert.Equal(2, o.Count);
        var curves = o[0].Segments.Cast<C1BezierSegment>().ToList();
        Assert.Equal(4, curves.Count);
        Assert.Equal(new System.Windows.Point(600, -350), curves[0].Point3);
        Assert.Equal(new System.Windows.Point(466, 0), curves[0].Point1);
        Assert.Equal(new System.Windows.Point(300, 0), curves[3].Point3);
        Assert.Equal(new System.Windows.Point(200, -200), o[1].StartPoint);
        Assert.Equal(3, o[1].Segments.Count);
        Assert.Empty(cff.GetGlyphOutlines(1, 1000).Figures);
    }
}
