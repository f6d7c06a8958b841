using System;
using System.Drawing;
using System.IO;
using System.Linq;
using C1.TorveRex;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
using Xunit;

namespace NetFx.Tests
{
    using Point = C1.Win.Interop.Point;
    using Rect = C1.Win.Interop.Rect;
    using Font = System.Drawing.Font;

    // 443's PDF document source: a PDF written by 014's writer, read back through 014's reader, its pages drawn by the
    // source's page renderer, its outline and its text
    public class TorveRexDocumentSourceTests
    {
        const double Dip = 96.0 / 72;

        static string Hex(TorveRexDocument doc, string text)
        {
            return "<" + string.Concat(doc.TextToBytes(text).Select(b => b.ToString("X2"))) + ">";
        }

        // two US Letter pages: page 1 a blue rectangle (72..272 x 72..172 points from the top left), a red image
        // (300..400 x 72..172) and "Hello PDF" in DejaVu Sans 24 (embedded: drawn from its glyph outlines) on the
        // baseline 292 points from the top; page 2 "Second page word" in DejaVu Serif, not embedded (drawn in a GDI+
        // font); an outline entry for each page
        static byte[] MakePdf()
        {
            var doc = new TorveRexDocument();
            doc.EmbedTrueTypeFonts = true;
            doc.Write("0 0 1 rg 72 620 200 100 re f\r\n");
            doc.SetFont(new Font("DejaVu Sans", 24f));
            doc.Write("0 g BT\r\n" + doc._cmdFont + "72 500 Td\r\n" + Hex(doc, "Hello PDF") + " Tj\r\nET\r\n");
            // the writer keeps the image until the file is saved
            var bmp = new Bitmap(4, 4);
            using (var g = Graphics.FromImage(bmp))
                g.Clear(Color.Red);
            doc.DrawImage(bmp, new RectangleF(300, 72, 100, 100));
            doc.NewPage();
            doc.EmbedTrueTypeFonts = false;
            doc.SetFont(new Font("DejaVu Serif", 20f));
            doc.Write("0 g BT\r\n" + doc._cmdFont + "72 500 Td\r\n" + Hex(doc, "Second page word") + " Tj\r\nET\r\n");
            doc._bookmarks.Add(new PdfBookmark("Chapter one", 0, doc.Pages[0], 700));
            doc._bookmarks.Add(new PdfBookmark("Chapter two", 0, doc.Pages[1], 500));
            var ms = new MemoryStream();
            doc.Save(ms);
            bmp.Dispose();
            return ms.ToArray();
        }

        // the two pages' source
        static TorveRexDocumentSource Load()
        {
            var source = new TorveRexDocumentSource();
            source.LoadFromStream(new MemoryStream(MakePdf()));
            return source;
        }

        [Fact]
        public void LoadsThePagesAtTheirSize()
        {
            using (var source = Load())
            {
                Assert.Equal(2, source.PageCount);
                C1Page page = source.GetLoadedPage(1);
                Assert.Equal(612 * Dip, page.FullWidth, 3);
                Assert.Equal(792 * Dip, page.FullHeight, 3);
                Assert.True(source.Features.SupportsPaginated);
                Assert.False(source.Features.SupportsNonPaginated);
                Assert.True(source.Features.SupportsTextSearchInPaginatedMode);
                Assert.Null(source.GetLoadedPage(2));
            }
            // from a file: named by it
            string file = Path.Combine(Path.GetTempPath(), "pdfsource-" + Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllBytes(file, MakePdf());
            try
            {
                using (var source = new TorveRexDocumentSource())
                {
                    source.LoadFromFile(file);
                    Assert.Equal(2, source.PageCount);
                    Assert.Equal(Path.GetFileName(file), source.DocumentName);
                    Assert.Equal(file, source.DocumentLocation);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void DrawsTheFirstPageWithItsFillImageAndText()
        {
            using (var source = Load())
            using (var bmp = new Bitmap(816, 1056))
            {
                using (var g = Graphics.FromImage(bmp))
                using (var gr = new C1GdiGraphics(g))
                {
                    g.PageUnit = GraphicsUnit.Pixel;
                    source.GetLoadedPage(0).Draw(gr, new Point(0, 0), null, null, new DrawAttrs { FillColor = Color.White });
                }
                Func<double, double, Color> at = (x, y) => bmp.GetPixel((int)(x * Dip), (int)(y * Dip));
                Assert.Equal(Color.Blue.ToArgb(), at(172, 122).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), at(350, 122).ToArgb());
                Assert.Equal(Color.White.ToArgb(), at(500, 400).ToArgb());
                // the text's glyphs: dark pixels above the baseline where the words stand, none below the descenders
                int dark = 0, below = 0;
                for (int x = (int)(72 * Dip); x < (int)(200 * Dip); x++)
                {
                    for (int y = (int)(272 * Dip); y < (int)(292 * Dip); y++)
                        if (bmp.GetPixel(x, y).GetBrightness() < 0.3) dark++;
                    for (int y = (int)(300 * Dip); y < (int)(320 * Dip); y++)
                        if (bmp.GetPixel(x, y).GetBrightness() < 0.3) below++;
                }
                Assert.True(dark > 300, "dark text pixels: " + dark);
                Assert.Equal(0, below);
            }
            // the viewer's Direct2D surface (over GDI+ here) takes the page as a picture of its size
            using (var source = Load())
            using (var bmp = new Bitmap(816, 1056))
            {
                using (var g = Graphics.FromImage(bmp))
                using (var dx = new C1DXGraphics(C1.Util.DX.Direct2D.DeviceContext.FromGraphics(g), null, null, null, null))
                    source.GetLoadedPage(0).Draw(dx, new Point(0, 0), null, null, new DrawAttrs { FillColor = Color.White });
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel((int)(172 * Dip), (int)(122 * Dip)).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel((int)(350 * Dip), (int)(122 * Dip)).ToArgb());
            }
        }

        [Fact]
        public void ReadsTheOutlineWithItsTargets()
        {
            using (var source = Load())
            {
                var nodes = source.Document.Outlines;
                Assert.Equal(new[] { "Chapter one", "Chapter two" }, nodes.Select(n => n.Caption));
                var position = source.GetLinkTargetPosition(nodes[1].LinkTarget);
                Assert.Equal(1, position.PageIndex);
                Assert.Equal((792 - 500) * Dip, position.PageBounds.Y, 3);
                Assert.Equal(0, source.GetLinkTargetPosition(nodes[0].LinkTarget).PageIndex);
            }
        }

        [Fact]
        public void FindsSelectsAndCopiesTheText()
        {
            using (var source = Load())
            {
                Assert.Equal("Hello PDF", source.GetPageText(0));
                Assert.Contains("word", source.GetPageText(1));
                C1FoundPosition found;
                using (var search = new C1TextSearchManager(source))
                {
                    found = search.FindStart(0, false, new C1FindTextParams("WORD", true, false));
                    Assert.Null(search.FindStart(0, false, new C1FindTextParams("WORD", true, true)));
                }
                Assert.Equal(1, found.GetPage().PageIndex);
                Assert.Equal("word", source.GetDocumentRange(found.GetStart(), found.GetEnd(), null).GetText());
                // a point on the second page's word hit-tests to its text; the word there is selected
                Rect bounds = found.GetBounds();
                var hit = source.GetLoadedPage(1).HitTest(null, new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
                Assert.True(hit.IsInsideText);
                Assert.Equal("word", source.GetWordDocumentRange(hit.TextPosition, null).GetText());
                Assert.Equal("Hello PDF\r\nSecond page word", source.GetWholeDocumentRange(null).GetText());
                // the viewer's search: the text search manager finds it through the source, and highlights it on its page
                using (var search = new C1TextSearchManager(source))
                {
                    var first = search.FindStart(0, true, new C1FindTextParams("page", false, false));
                    Assert.Equal(1, first.GetPage().PageIndex);
                    Assert.Single(search.FoundPositions);
                    var highlights = new System.Collections.Generic.List<C1FragmentHighlight>();
                    search.GetFragmentHighligh(highlights, source.GetLoadedPage(1).Fragments[0], new C1HighlightAttrs(), new C1HighlightAttrs());
                    var range = (C1TextRange)Assert.Single(highlights).Range;
                    Assert.Equal("page", source.GetPageText(1).Substring(range.StartPosition, range.Length));
                }
            }
        }

        [Fact]
        public void TurnsRotatedPagesAndFollowsTheirLinks()
        {
            // a hand-made file: page 1 is 200 x 100 points turned a quarter clockwise, with a link to the top 50 points
            // from the bottom of page 2
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 /MediaBox [0 0 200 100] >>",
                "<< /Type /Page /Parent 2 0 R /Rotate 90 /Annots [<< /Type /Annot /Subtype /Link /Rect [10 10 60 30] /Dest [4 0 R /XYZ 0 50 null] >>] >>",
                "<< /Type /Page /Parent 2 0 R >>",
            };
            var pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            var offsets = objects.Select((o, i) => { int at = pdf.Length; pdf.Append(i + 1).Append(" 0 obj\n").Append(o).Append("\nendobj\n"); return at; }).ToList();
            int xref = pdf.Length;
            pdf.Append("xref\n0 5\n0000000000 65535 f \n").Append(string.Concat(offsets.Select(o => o.ToString("D10") + " 00000 n \n")));
            pdf.Append("trailer\n<< /Size 5 /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            using (var source = new TorveRexDocumentSource())
            {
                source.LoadFromStream(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(pdf.ToString())));
                C1Page page = source.GetLoadedPage(0);
                Assert.Equal(100 * Dip, page.FullWidth, 3);
                Assert.Equal(200 * Dip, page.FullHeight, 3);
                // the link's area turned with the page: x from its y (10..30), y from its x (10..60)
                var hit = page.HitTest(null, new Point(20 * Dip, 50 * Dip));
                var target = Assert.IsType<C1LinkTargetPage>(hit.Hyperlink.LinkTarget);
                Assert.Equal("Page 2", hit.ToolTip);
                Assert.Equal(1, source.GetLinkTargetPosition(target).PageIndex);
                Assert.Equal(50 * Dip, source.GetLinkTargetPosition(target).PageBounds.Y, 3);
                Assert.Null(page.HitTest(null, new Point(50 * Dip, 50 * Dip)).Hyperlink);
            }
        }

        [Fact]
        public void RefusesDataThatIsNoPdf()
        {
            using (var source = new TorveRexDocumentSource())
            {
                var error = Assert.Throws<BeldaTorSourceException>(() => source.LoadFromStream(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("plain text, no PDF"))));
                Assert.Equal("The data is not a PDF document.", error.Message);
                Assert.Equal(0, source.PageCount);
                Assert.False(source.HasData);
                // a file that starts as a PDF but has no cross-reference table: the reader's error, as the source's
                error = Assert.Throws<BeldaTorSourceException>(() => source.LoadFromStream(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj << >> endobj\n"))));
                Assert.StartsWith("The PDF document cannot be read: ", error.Message);
                Assert.Equal(0, source.PageCount);
                Assert.False(source.IsBusy);
            }
        }
    }
}
