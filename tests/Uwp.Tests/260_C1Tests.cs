using System;
using System.IO;
using C1.Util;
using Xunit;

// The font reader of the UWP PDF library (C1.UWP.Pdf): a TrueType file's tables, names, character map and widths, as
// the PDF writer measures and embeds its fonts, and the choice of a substitute font for a text. The fonts are
// Debian's DejaVu files (fonts-dejavu-core).
public class FontReaderTests
{
    const string Fonts = "/usr/share/fonts/truetype/dejavu/";
    const string Hebrew = "\u05E9\u05DC\u05D5\u05DD";

    static FontSubSet Read(string file) => RawFontSubSet.GetFontSubSet(File.ReadAllBytes(Fonts + file));

    // A font file is read: its names and style from the name and OS/2 tables, a character's glyph from the cmap and
    // its width from hmtx in thousandths of the em (DejaVu Sans 'A': 1401 of 2048 units), nothing for an unmapped one.
    [Fact]
    public void ReadsATrueTypeFontFile()
    {
        var sans = Read("DejaVuSans.ttf");
        Assert.False(sans.IsInvalid);
        Assert.Equal("DejaVu Sans", sans.FontFamilyName);
        Assert.Equal("DejaVuSans", sans.BaseFont2Name);
        Assert.False(sans.CoreFontBold);
        Assert.True(Read("DejaVuSans-Bold.ttf").CoreFontBold);

        var a = sans.GetMetrics('A', false);
        Assert.Equal(36, a.Index);
        Assert.Equal(684, a.Width);
        Assert.True(sans.IsCharSupported('\u05E9'));
        Assert.True(sans.GetMetrics('\uE000', false).IsEmpty);
        Assert.Equal(3, sans.GetCountMetrics("a b\uE000"));
    }

    // The substitute for a text is a font that has its characters; the first that covers any is taken, then only fonts
    // of the requested font's pitch compete; none when no candidate has a character of it.
    [Fact]
    public void ChoosesASubstituteFontForAText()
    {
        var sans = Read("DejaVuSans.ttf");
        var mono = Read("DejaVuSansMono.ttf");
        var serif = Read("DejaVuSerif.ttf");

        Assert.Equal(0, mono.GetCountMetrics(Hebrew));
        Assert.Same(sans, serif.GetAlternativeFont(Hebrew, new[] { mono, sans }));
        Assert.Same(sans, serif.GetAlternativeFont("abc", new[] { mono, sans }));
        Assert.Same(mono, mono.GetAlternativeFont("abc", new[] { sans, mono }));
        Assert.Null(serif.GetAlternativeFont("\u4E2D\u6587", new[] { mono, sans }));
    }

    // What is no TrueType font is refused: data too short to hold the table directory, or another file's bytes.
    [Fact]
    public void RefusesWhatIsNoTrueTypeFont()
    {
        Assert.Throws<ArgumentNullException>(() => RawFontSubSet.GetFontSubSet(new byte[100]));
        var ex = Assert.Throws<Exception>(() => RawFontSubSet.GetFontSubSet(new byte[4096]));
        Assert.Equal("Font is not a TrueType font.", ex.Message);
    }
}
