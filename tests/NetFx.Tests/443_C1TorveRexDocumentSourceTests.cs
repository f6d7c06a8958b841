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
                var found = source.FindText("WORD", 0, false, true, false);
                Assert.Equal(1, found.GetPage().PageIndex);
                Assert.Equal("word", source.GetDocumentRange(found.GetStart(), found.GetEnd(), null).GetText());
                Assert.Null(source.FindText("WORD", 0, true, true, false));
                // a point on the second page's word hit-tests to its text; the word there is selected
                Rect bounds = found.GetBounds();
                var hit = source.GetLoadedPage(1).HitTest(null, new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
                Assert.True(hit.IsInsideText);
                Assert.Equal("word", source.GetWordDocumentRange(hit.TextPosition, null).GetText());
                Assert.Equal("Hello PDF\r\nSecond page word", source.GetWholeDocumentRange(null).GetText());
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
            }
        }
    }
}
