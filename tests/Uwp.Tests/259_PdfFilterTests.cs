using System.IO;
using C1.Xaml.Pdf;
using C1.Xaml.RichTextBox.PdfFilter;
using Xunit;

// The UWP rich text box's PDF filter (C1.UWP.RichTextBox.PdfFilter): PrintDocument lays a document out into pages and
// draws each into a TorveRexDocument. Laying out a real document makes WinRT brushes and text blocks, which need the
// Windows runtime; what runs here is the path where no page comes out of the layout.
public class PdfFilterTests
{
    // No document to lay out: the export reports false instead of throwing, and the PDF keeps its one blank page.
    [Fact]
    public void AFailedExportReportsFalseAndAddsNoPage()
    {
        var pdf = new TorveRexDocument();
        Assert.False(PdfFilter.PrintDocument(null, pdf, new Windows.UI.Xaml.Thickness(36)));

        var ms = new MemoryStream();
        pdf.Save(ms);
        string text = System.Text.Encoding.Latin1.GetString(ms.ToArray());
        Assert.StartsWith("%PDF-1.", text);
        Assert.Contains("/Count 1", text);
    }
}
