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
}
