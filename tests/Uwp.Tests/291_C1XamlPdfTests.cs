using System.IO;
using System.Linq;
using C1.Xaml.Pdf.Reader;
using C1.Xaml.PdfViewer;
using Xunit;

// 291_C1XamlPdf's reader (built by 175_C1's UWP target with the viewer's parser): a page's link annotations read
// through PdfAnnotationBase.Parse: the link's action or destination, its highlighting and quad points. (The file
// writer UwpPdfFile is in 535_C1Tests.cs.)
public class UwpPdfReaderAnnotationTests
{
    static PdfParser Open()
    {
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(UwpPdfFile.Write(
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 /MediaBox [0 0 612 792] >>",
            "<< /Type /Page /Parent 2 0 R /Annots [5 0 R 6 0 R 7 0 R 8 0 R] >>",
            "<< /Type /Page /Parent 2 0 R >>",
            "<< /Type /Annot /Subtype /Link /Rect [72 600 200 620] /A << /S /URI /URI (https://example.org/) >> /H /O >>",
            "<< /Type /Annot /Subtype /Link /Rect [72 500 200 520] /Dest [4 0 R /XYZ 0 792 null] /QuadPoints [72 500 200 500 200 x 72 520] >>",
            "<< /Type /Annot /Subtype /Text /Rect [10 10 30 30] /Contents (a note) >>",
            "<< /Type /Annot /Rect [10 10 30 30] >>")));
        return parser;
    }

    [Fact]
    public void ReadsALinksActionOrDestination()
    {
        var parser = Open();

        var web = Assert.IsType<PdfLink>(PdfAnnotationBase.Parse(parser.Objects[5]));
        Assert.Equal("https://example.org/", Assert.IsType<PdfActionUri>(web.Action).Uri);
        Assert.Null(web.Dest);
        Assert.Equal(PdfLinkHighlightingMode.Outline, web.HighlightingMode);
        Assert.Equal(new Windows.Foundation.Rect(72, 600, 128, 20), web.Rect);

        var toPage = Assert.IsType<PdfLink>(PdfAnnotationBase.Parse(parser.Objects[6]));
        Assert.Null(toPage.Action);
        Assert.Same(parser.Objects[4], toPage.Dest.Page);
        Assert.Equal("/XYZ", toPage.Dest.Kind);
        Assert.Equal(new double?[] { 0, 792, null }, toPage.Dest.Parameters);
        Assert.Equal(PdfLinkHighlightingMode.None, toPage.HighlightingMode);
        Assert.Equal(new double[] { 72, 500, 200, 500, 200, 0, 72, 520 }, toPage.QuadPoints);   // a bad number reads 0
    }

    // Only links are read; an annotation of another subtype, or without one, gives null.
    [Fact]
    public void ReadsOnlyLinks()
    {
        var parser = Open();
        Assert.Null(PdfAnnotationBase.Parse(parser.Objects[7]));
        Assert.Null(PdfAnnotationBase.Parse(parser.Objects[8]));
    }
}

// 291's name tree reader (PdfNameDict): a leaf's /Names list is read as key/value pairs.
public class UwpPdfReaderNameTreeTests
{
    [Fact]
    public void ReadsALeafsKeysAndValuesInPairs()
    {
        var parser = new PdfParser();
        parser.Parse(new MemoryStream(UwpPdfFile.Write(
            "<< /Type /Catalog /Pages 2 0 R /Names 3 0 R >>",
            "<< /Type /Pages /Kids [5 0 R] /Count 1 /MediaBox [0 0 612 792] >>",
            "<< /URLS 4 0 R >>",
            "<< /Names [(home) (https://example.org/) (help) (https://example.org/help)] >>",
            "<< /Type /Page /Parent 2 0 R >>")));

        var tree = new PdfNameDict(parser.Objects[3].Dictionary).GetNameTree("/URLS");

        Assert.Equal(new[] { "help", "home" }, tree.Keys.OrderBy(k => k));
    }
}
