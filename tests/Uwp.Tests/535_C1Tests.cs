using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using C1.Xaml.PdfViewer;
using Windows.Foundation;
using Xunit;

// The UWP PDF viewer control's document (C1.UWP.PdfViewer, part 535_C1): the pages the viewer pages through (one page
// context per page, sized in pixels, made once), the page wrappers its selection reads, its
// links (to a page or a URI), closing; then the commands, the scroll rule and the page list. The control itself and
// its page elements are XAML objects, which do not run on Linux.
public class UwpPdfViewerDocumentTests
{
    // A document of three pages (Letter, A4, Letter inherited), each with one line of WinAnsi text; page 1 carries a
    // link to page 3 (/Fit) and a link to a web address.
    static byte[] ThreePages()
    {
        string[] bodies =
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R 4 0 R 5 0 R] /Count 3 /MediaBox [0 0 612 792] /Resources << /Font << /F1 6 0 R >> >> >>",
            "<< /Type /Page /Parent 2 0 R /Contents 7 0 R /Annots [10 0 R 11 0 R] >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 8 0 R >>",
            "<< /Type /Page /Parent 2 0 R /Contents 9 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            Stream("BT /F1 12 Tf 72 700 Td (First) Tj ET"),
            Stream("BT /F1 12 Tf 72 700 Td (Second) Tj ET"),
            Stream("BT /F1 12 Tf 72 700 Td (Third) Tj ET"),
            "<< /Type /Annot /Subtype /Link /Rect [72 600 200 620] /A << /S /GoTo /D [5 0 R /Fit] >> >>",
            "<< /Type /Annot /Subtype /Link /Rect [72 560 200 580] /A << /S /URI /URI (https://example.org/doc) >> >>",
        };
        return UwpPdfFile.Write(bodies);
    }

    static string Stream(string content) => UwpPdfFile.Stream(content);

    static TorveRexDocument Open(out PdfParser parser, Action<int, double, bool, ViewMode?> goTo = null)
    {
        parser = new PdfParser();
        var stream = new MemoryStream(ThreePages());
        parser.Parse(stream);
        return new TorveRexDocument(stream, null, RenderMode.Default, parser, null, goTo);
    }

    // The job: the viewer pages through a document. Its page list holds one context a page, in order, sized in pixels
    // (points at 96/72), and a page's context is made once; each page has a wrapper for the selection.
    [Fact]
    public void PagesThroughADocument()
    {
        var document = Open(out var parser);

        Assert.Equal(3, document.Count);
        var pages = new List<TorveRexPageContext>();
        foreach (var page in document)           // as the page list enumerates its items
            pages.Add(page);
        Assert.Equal(new[] { 816.0, 793.3333, 816.0 }, pages.Select(p => Math.Round(p.Width, 4)));
        Assert.Equal(new[] { 1056.0, 1122.6667, 1056.0 }, pages.Select(p => Math.Round(p.Height, 4)));
        Assert.Same(pages[1], document[1]);
        Assert.All(pages, p => Assert.False(p.IsPageLoaded));

        Assert.Equal(parser.Pages, document._PageWrappers.Select(w => w.PdfPage));
        Assert.Equal(595, document._PageWrappers[1].Width);
        Assert.Equal(842, document._PageWrappers[1].Height);
        Assert.Equal(0, document.SelectionLength);
    }

    // A link to a page asks the viewer to go to that page (1-based, whole page for /Fit); a link to an address raises
    // RequestNavigate with the URI. Suspended layout ignores links.
    [Fact]
    public void FollowsLinksToPagesAndAddresses()
    {
        var goneTo = new List<(int page, ViewMode? mode)>();
        var document = Open(out var parser, (page, top, select, mode) => goneTo.Add((page, mode)));
        var requests = new List<Uri>();
        document.RequestNavigate += (s, e) => requests.Add(e.Uri);
        var annots = new[] { parser.Objects[10].Dictionary, parser.Objects[11].Dictionary };   // page 1's /Annots

        parser.OnNavigateLink(annots[0], parser.Pages);
        Assert.Equal((3, (ViewMode?)ViewMode.OnePage), Assert.Single(goneTo));

        parser.OnNavigateLink(annots[1], parser.Pages);
        Assert.Equal(new Uri("https://example.org/doc"), requests.Last());

        document.IsLayoutSuspended = true;
        parser.OnNavigateLink(annots[1], parser.Pages);
        Assert.Equal(2, requests.Count);
    }

    // Closing the document releases its pages: no pages, no wrappers.
    [Fact]
    public void ClosesTheDocument()
    {
        var document = Open(out _);
        var wrapper = document._PageWrappers[0];
        document.Close();
        Assert.Empty(document);
        Assert.Empty(document._PageWrappers);
        Assert.Equal(0, wrapper.Width);
        Assert.Throws<NotSupportedException>(() => document.Add(null));
    }

    // Closing also closes and lets go of the page contexts the viewer read before, though the pages are cleared first.
    [Fact]
    public void ClosingReleasesThePageContextsReadBefore()
    {
        var document = Open(out _);
        _ = document[0];                         // the viewer reads a page: its context is made and cached
        document.Close();
        Assert.Empty(document._cache);
    }

    // The page list that GetPages returns counts the parser's pages and makes no element for an index out of range.
    [Fact]
    public void ListsThePagesForGetPages()
    {
        var document = Open(out var parser);
        var list = new PdfPagesList(parser);
        Assert.Equal(3, list.Count);
        Assert.True(list.IsReadOnly);
        Assert.Throws<ArgumentOutOfRangeException>(() => list[3]);
        Assert.Throws<NotSupportedException>(() => list.RemoveAt(0));
        Assert.Equal(-1, list.IndexOf(null));
    }

    // The page and zoom commands: each runs only when the viewer's state allows, and tells bound buttons when to ask.
    [Fact]
    public void CommandsFollowTheViewersState()
    {
        int page = 1, pageCount = 3;
        var next = new DelegateCommand(p => page < pageCount, p => page++);
        int asked = 0;
        next.CanExecuteChanged += (s, e) => asked++;

        next.Execute(null);
        next.Execute(null);
        Assert.False(next.CanExecute(null));
        next.Execute(null);                      // on the last page: nothing happens
        Assert.Equal(3, page);
        next.OnCanExecuteChanged();
        Assert.Equal(1, asked);
        Assert.True(new DelegateCommand(null, p => { }).CanExecute(null));
        Assert.Throws<ArgumentNullException>(() => new DelegateCommand(p => true, null));
    }

    // A selection dragged past the viewport's edge scrolls by the least amount that shows its rectangle.
    [Fact]
    public void ScrollsARectangleIntoView()
    {
        // viewport 100 x 200 at (50, 300)
        Assert.Equal(new Point(50, 300), ScrollViewerExtensions.GetScrollOffset(50, 300, 100, 200, new Rect(60, 350, 20, 20)));   // inside
        Assert.Equal(new Point(30, 300), ScrollViewerExtensions.GetScrollOffset(50, 300, 100, 200, new Rect(30, 350, 20, 20)));   // left of it
        Assert.Equal(new Point(50, 330), ScrollViewerExtensions.GetScrollOffset(50, 300, 100, 200, new Rect(60, 510, 20, 20)));   // below it
        Assert.Equal(new Point(40, 280), ScrollViewerExtensions.GetScrollOffset(50, 300, 100, 200, new Rect(40, 280, 300, 50)));  // wider: its left edge
    }
}

// A PDF file of the given objects (numbered from 1, the first the catalog) with its cross-reference table; also used by
// 291_C1XamlPdfTests.cs.
static class UwpPdfFile
{
    public static byte[] Write(params string[] bodies)
    {
        var file = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int n = 1; n <= bodies.Length; n++)
        {
            offsets.Add(file.Length);
            file.Append(n).Append(" 0 obj\n").Append(bodies[n - 1]).Append("\nendobj\n");
        }
        int xref = file.Length;
        file.Append("xref\n0 ").Append(bodies.Length + 1).Append("\n0000000000 65535 f \n");
        offsets.ForEach(o => file.Append(o.ToString("D10")).Append(" 00000 n \n"));
        file.Append("trailer\n<< /Size ").Append(bodies.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
        return System.Text.Encoding.Latin1.GetBytes(file.ToString());
    }

    public static string Stream(string content) => "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream";
}
