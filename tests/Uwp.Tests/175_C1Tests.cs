using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using C1.Font;
using C1.Font.OpenType;
using C1.Xaml.PdfViewer;
using Xunit;

// The UWP PDF viewer (C1.UWP.PdfViewer): its font layer's UWP build (outlines on Windows.Foundation points), the
// standard security handler that opens a password-protected document, and the search results it pages through.
public class UwpPdfViewerTests
{
    static byte[] Hex(string hex)
    {
        return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
    }

    static byte[] Ascii(string s)
    {
        return System.Text.Encoding.ASCII.GetBytes(s);
    }

    // An embedded TrueType program read as the UWP viewer's fonts read it: 'O' is two closed contours, at most 0.77 em
    // above the baseline (y grows downward), scaled by GlyphOutlines' 1000 and the character's matrix.
    [Fact]
    public void ReadsGlyphOutlinesOfATrueTypeFont()
    {
        var font = new OpenTypeSourceParser(File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"));
        ushort o = font.Cmap.GetCMap(C1.Font.OpenType.PlatformID.Windows, 1).GetGlyphId('O');
        var outlines = new GlyphOutlines(font.GetGlyphOutlines(o, 1), new C1Matrix(0.001, 0, 0, 0.001, 0, 0), null);
        Assert.Equal(2, outlines.Data.Figures.Count);
        var start = outlines.Data.Figures[0].StartPoint;
        Assert.InRange(start.Y, -0.77, 0.02);
        Assert.InRange(start.X, 0, 0.8);
    }

    // The values of a document that qpdf encrypted with user password "user" and owner password "owner", 128-bit RC4
    // (revision 3) and 40-bit (revision 2): the right passwords open it, a wrong one does not, and a U entry of the
    // wrong length is refused.
    [Fact]
    public void ChecksTheStandardSecurityHandlerPasswords()
    {
        var id = Hex("21248352e65020e2951a209d444c035c");
        var o3 = Hex("0ba3835f88f90388e74e54584125ce142be0de24c6b0d37746e075b891756671");
        var u3 = Hex("500e51e691c80c6c9d022c2abc0de89d0122456a91bae5134273a6db134c87c4");
        var o2 = Hex("94e8094419662a774442fb072e3d9f19e9d130ec09a4d0061e78fe920f7ab62f");
        var u2 = Hex("3cdb533fa1e6891a9ae3bea969532f1dfb1a182ab447cad2378e33e79309c3f8");
        var security = new StandardEncryption();

        Assert.True(security.CheckUserPassword(Ascii("user"), id, 128, 3, o3, u3, -4, true).IsPassword);
        Assert.False(security.CheckUserPassword(Ascii("owner"), id, 128, 3, o3, u3, -4, true).IsPassword);
        Assert.True(security.CheckOwnerPassword(Ascii("owner"), id, 128, 3, o3, u3, -4, true).IsPassword);
        Assert.False(security.CheckOwnerPassword(Ascii("user"), id, 128, 3, o3, u3, -4, true).IsPassword);

        Assert.True(security.CheckUserPassword(Ascii("user"), id, 40, 2, o2, u2, -4, true).IsPassword);
        Assert.True(security.CheckOwnerPassword(Ascii("owner"), id, 40, 2, o2, u2, -4, true).IsPassword);
        Assert.False(security.CheckUserPassword(new byte[0], id, 40, 2, o2, u2, -4, true).IsPassword);

        Assert.Throws<PdfPasswordException>(() => security.CheckUserPassword(Ascii("user"), id, 128, 3, o3, u3.Take(16).ToArray(), -4, true));
    }

    // Search results kept per page: a result number runs through the pages in order, a page's results are replaced once
    // its text is fixed (which tells the viewer), and a text index is placed on its page.
    [Fact]
    public void KeepsSearchResultsPerPage()
    {
        var texts = new PageTexts();
        texts.Add(0, new PageText("one two one"));
        texts.Add(1, new PageText("two"));
        var found = new FindIndexes { Texts = texts, FindText = "one" };
        found.Add(0, 0);
        found.Add(0, 8);
        found.Add(1, 5);
        Assert.Equal(3, found.Count);
        Assert.Equal(new[] { 0, 8, 5 }, Enumerable.Range(0, 3).Select(i => found[i]));

        int fixes = 0;
        found.OnFixIndexesed += (s, e) => fixes++;
        found.Fix(1, new List<int> { 1 }, "a one");
        Assert.True(found.IsFixed(1));
        Assert.False(found.IsFixed(0));
        Assert.Equal(1, fixes);
        Assert.Equal(1, found[2]);
        Assert.Equal("one two onea one", texts.ToString());
        Assert.Equal(1, texts.GetPageNumberByIndex(12));
        Assert.Equal(0, texts.GetPageNumberByIndex(3));
    }
}
