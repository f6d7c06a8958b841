using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using C1.FenleVel;
using Xunit;

namespace NetFx.Tests
{
    // text in a print document (C1.TalleRen.4): 519's GDI tab text (the default layout) measures and draws through
    // 266's Win32 over the GDI stand-in (stubs/Gdi32); 015's GDI+ text (UseGdiPlusTextRendering) reads its font metrics
    // there (its wrapping and drawing are not tested: libgdiplus measures and places strings in pixels whatever the
    // page unit, and that layout works in document units)
    [Collection("C1PrintDocument")]
    public class PrintDocumentTextTests
    {
        const string Words = "The quick brown fox jumps over the lazy dog while the print document lays its text out line by line. ";

        static C1PrintDocument NewDocument(bool gdiPlus)
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            doc.UseGdiPlusTextRendering = gdiPlus;
            return doc;
        }

        // the pixels that are not white inside a fragment's bounds (in units a given number to the inch: the
        // document's 300, the report's twips) of the page drawn at 96 dpi
        static int Inked(Bitmap bmp, RenderFragment f, float perInch = 300)
        {
            float k = 96 / perInch;
            var r = Rectangle.Round(new RectangleF((float)f.Bounds.X * k, (float)f.Bounds.Y * k, (float)f.Bounds.Width * k, (float)f.Bounds.Height * k));
            r.Intersect(new Rectangle(0, 0, bmp.Width, bmp.Height));
            int n = 0;
            for (int y = r.Top; y < r.Bottom; y++)
                for (int x = r.Left; x < r.Right; x++)
                    if (bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                        n++;
            return n;
        }

        [Fact]
        public void ALongTextWrapsOverLinesAndPagesAndDrawsItsGlyphs()
        {
            var doc = NewDocument(false);
            var text = new RenderText(string.Concat(Enumerable.Repeat(Words, 120)));
            doc.Body.Children.Add(text);
            doc.Generate();

            Assert.True(doc.Pages.Count >= 2, "pages: " + doc.Pages.Count);
            var first = text.Fragments.Cast<RenderFragment>().First();
            Assert.Equal(0, first.PageIndex);
            Assert.True(text.Fragments.Count >= 2);
            // the first fragment fills the page's body (A4, one-inch margins) with many lines
            Assert.True(first.Bounds.Height > 2000, "height: " + first.Bounds.Height);
            using (var bmp = PrintDocumentGenerationTests.Drawn(doc.Pages[0], 800, 1130))
            {
                int inked = Inked(bmp, first);
                Assert.True(inked > 10000, "inked: " + inked);
                // the margins stay white
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(40, 40).ToArgb());
            }
        }

        [Fact]
        public void ALongerTextNeedsMoreHeightAndABiggerFontMeasuresTaller()
        {
            var doc = NewDocument(false);
            var one = new RenderText("Short text.");
            var many = new RenderText(string.Concat(Enumerable.Repeat(Words, 5)));
            var big = new RenderText("Short text.");
            big.Style.Font = new Font(one.Style.Font.FontFamily, one.Style.Font.Size * 3);
            doc.Body.Children.Add(one);
            doc.Body.Children.Add(many);
            doc.Body.Children.Add(big);
            doc.Generate();

            double h1 = ((RenderFragment)one.Fragments[0]).Bounds.Height;
            double hMany = ((RenderFragment)many.Fragments[0]).Bounds.Height;
            double hBig = ((RenderFragment)big.Fragments[0]).Bounds.Height;
            Assert.True(hMany >= 3 * h1, h1 + " / " + hMany);
            Assert.True(hBig > 2.5 * h1 && hBig < 3.5 * h1, h1 + " / " + hBig);
        }

        [Fact]
        public void ATablesRowsGrowByTheirText()
        {
            var doc = NewDocument(false);
            var table = new RenderTable(doc);
            table.Cells[0, 0].Text = "One line";
            table.Cells[0, 1].Text = "Two";
            table.Cells[1, 0].Text = string.Concat(Enumerable.Repeat(Words, 3));
            table.Cells[1, 1].Text = "x";
            table.Cols[0].Width = "2in";
            doc.Body.Children.Add(table);
            doc.Generate();

            var f = (RenderTableFragment)table.Fragments[0];
            var rows = f.Children.Cast<RenderFragment>().ToArray();
            double row0 = rows[0].Bounds.Height, row1 = rows[2].Bounds.Height;
            Assert.True(row1 > 3 * row0, row0 + " / " + row1);
            using (var bmp = PrintDocumentGenerationTests.Drawn(doc.Pages[0], 800, 1130))
                Assert.True(Inked(bmp, rows[2]) > 500);
        }

        [Fact]
        public void TheGdiPlusTextMeasuresItsLineByTheFontsMetrics()
        {
            var doc = NewDocument(true);
            var small = new RenderText("Hello world");
            var big = new RenderText("Hello world");
            big.Style.Font = new Font(small.Style.Font.FontFamily, small.Style.Font.Size * 3);
            doc.Body.Children.Add(small);
            doc.Body.Children.Add(big);
            doc.Generate();

            var f = (RenderFragment)small.Fragments[0];
            double h = f.Bounds.Height, hBig = ((RenderFragment)big.Fragments[0]).Bounds.Height;
            // one line: the font's height at the document's 300 units to the inch (10 pt: about 42 and a bit more)
            Assert.InRange(h, 40, 60);
            Assert.InRange(hBig / h, 2.5, 3.5);
        }

        [Fact]
        public void AReportsTextFieldsAreDrawnAndExportedAsText()
        {
            var r = TalleRenReportTests.NewReport();
            r.Load(TalleRenReportTests.Doc(TalleRenReportTests.Definition), "Products");
            r.DataSource.Recordset = TalleRenReportTests.Products();
            r.Render();

            // the page's fields drawn: the title's text inks its box
            var doc = r.BeldaTor;
            var title = doc.Pages[0].Fragments.Cast<RenderFragment>()
                .SelectMany(Flatten).First(f => f.RenderObject is RenderText t && t.Text == "Product list");
            using (var bmp = PrintDocumentGenerationTests.Drawn(doc.Pages[0], 800, 1130))
                Assert.True(Inked(bmp, title, 1440) > 100);

            // the text filter that lays the fields out by their measured text (not the classic one)
            r.CompatibilityOptions.UseTextFilterClassic = false;
            var ms = new MemoryStream();
            r.RenderToStream(ms, C1.TalleRen.FileFormatEnum.Text);
            string text = Encoding.UTF8.GetString(ms.ToArray());
            Assert.Contains("Product list", text);
            Assert.Contains("Cajun Seasoning", text);
        }

        static System.Collections.Generic.IEnumerable<RenderFragment> Flatten(RenderFragment f)
        {
            yield return f;
            foreach (RenderFragment c in f.Children)
                foreach (var d in Flatten(c))
                    yield return d;
        }
    }

    // the GDI stand-in's clip region and InvertRect, as the preview pane draws its text selection (106's _invertRect:
    // the graphics' clip selected into its DC, each selected rectangle inverted there)
    public class GdiStandInInvertTests
    {
        [Fact]
        public void ARectangleIsInvertedWithinTheSelectedClipOnly()
        {
            Color paper = Color.FromArgb(10, 20, 30), inverted = Color.FromArgb(245, 235, 225);
            using (var bmp = new Bitmap(20, 20))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(paper);
                    g.SetClip(new Rectangle(0, 0, 8, 8));
                    using (Region clip = g.Clip)
                    {
                        IntPtr hrgn = clip.GetHrgn(g);
                        IntPtr hdc = g.GetHdc();
                        try
                        {
                            Assert.Equal(2, Gdi32.SelectClipRgn(hdc, hrgn));    // SIMPLEREGION
                            Assert.True(Gdi32.InvertRect(hdc, new Rectangle(2, 2, 10, 10)));
                            Gdi32.SelectClipRgn(hdc, IntPtr.Zero);
                        }
                        finally
                        {
                            g.ReleaseHdc(hdc);
                        }
                    }
                }
                Assert.Equal(inverted.ToArgb(), bmp.GetPixel(3, 3).ToArgb());
                Assert.Equal(paper.ToArgb(), bmp.GetPixel(9, 9).ToArgb());     // in the rectangle, outside the clip
                Assert.Equal(paper.ToArgb(), bmp.GetPixel(1, 1).ToArgb());     // outside the rectangle
            }
        }
    }
}
