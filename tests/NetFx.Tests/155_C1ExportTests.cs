using System;
using System.Drawing;
using System.IO;
using System.Linq;
using C1.FenleVel;
using Xunit;

namespace NetFx.Tests
{
    // C1.FenleVel.C1PrintDocument (155's engine): a table's header rows repeated on each page, and the document's
    // exports. The document is made behind its licence check (PrintDocumentGenerationTests.NewDocument).
    public class PrintDocumentTableHeaderAndExportTests
    {
        // a table of one-inch rows, its first row a header group
        static RenderTable Table(C1PrintDocument doc, int rows, TableHeaderEnum header)
        {
            var table = new RenderTable(doc);
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < 2; c++)
                    table.Cells[r, c].RenderObject = new RenderImage(PrintDocumentGenerationTests.Picture(r == 0 ? Color.Blue : Color.Red)) { Height = "1in" };
            table.RowGroups[0, 1].Header = header;
            doc.Body.Children.Add(table);
            return table;
        }

        [Fact]
        public void ALongTableStartsEachPageWithItsHeaderRows()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            var table = Table(doc, 20, TableHeaderEnum.All);
            doc.Generate();

            // 9.69 inches a page: nine rows, the header and eight more on each following page
            Assert.Equal(3, doc.Pages.Count);
            var parts = table.Fragments.Cast<RenderTableFragment>().ToArray();
            Assert.Equal(Enumerable.Range(0, 9), parts[0].RowsOrdinals);
            Assert.Equal(new[] { 0 }.Concat(Enumerable.Range(9, 8)), parts[1].RowsOrdinals);
            Assert.Equal(new[] { 0, 17, 18, 19 }, parts[2].RowsOrdinals);
            Assert.Equal(1200, parts[2].Bounds.Height, 3);
            // the header's cells stand atop each page's part of the table
            var headerCell = table.Cells[0, 1].RenderObject;
            Assert.Equal(3, headerCell.Fragments.Count);
            for (int p = 0; p < 3; p++)
            {
                Assert.Equal(p, headerCell.Fragments[p].PageIndex);
                Assert.Equal(0, headerCell.Fragments[p].Bounds.Y, 3);
                Assert.Same(parts[p], headerCell.Fragments[p].Parent);
            }
            Assert.Equal(300, parts[1].Children.Cast<RenderFragment>().Single(f => f.RenderObject == table.Cells[9, 0].RenderObject).Bounds.Y, 3);

            // drawn: the header's blue at the top of the third page
            using (var bmp = new Bitmap(800, 1100))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    doc.Pages[2].Draw(g, false);
                }
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(150, 110).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(150, 210).ToArgb());
            }
        }

        [Fact]
        public void AColumnHeaderIsNotRepeatedOnANewPageAndATableHasOneHeader()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            var table = Table(doc, 12, TableHeaderEnum.Column);
            doc.Generate();
            Assert.Equal(new[] { 9, 10, 11 }, ((RenderTableFragment)table.Fragments[1]).RowsOrdinals);

            Assert.Throws<InvalidOperationException>(() => table.RowGroups[1, 2].Header = TableHeaderEnum.All);
            table.RowGroups[1, 2].Header = TableHeaderEnum.None;
            Assert.Equal(TableHeaderEnum.Column, table.RowGroups[0, 1].Header);
        }

        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "s155_html_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void TheHtmlExportWritesTheTablesCellsAndTheirPictures()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            Table(doc, 3, TableHeaderEnum.None);
            doc.Generate();
            var exporter = (C1.FenleVel.Export.HtmlExporter)C1.FenleVel.Export.ExportProviders.RegisteredProviders["html"].NewExporter();
            exporter.Document = doc;
            exporter.ShowOptions = false;
            exporter.ImageFolder = "pics";
            string dir = TempDir();
            try
            {
                string file = Path.Combine(dir, "doc.html");
                Assert.True(exporter.Export(file));

                Assert.Equal(file, exporter.OutputFiles[0]);
                string html = File.ReadAllText(file);
                Assert.Contains("<table", html);
                Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(html, "<tr>").Count);
                // each cell's picture saved once under the image folder the exporter was given, 2 x 1 inches at 96 dpi
                var images = System.Text.RegularExpressions.Regex.Matches(html, "<td[^>]*><img src=\"pics/(\\d+)\\.png\"[^>]*width=\"192px\" height=\"96px\"");
                Assert.Equal(6, images.Count);
                using (var png = Image.FromFile(Path.Combine(dir, "pics", images[0].Groups[1].Value + ".png")))
                    Assert.Equal(new Size(200, 100), png.Size);
                Assert.Equal(7, exporter.OutputFiles.Count);

                // a second export with the same exporter writes the same again (its objects' ids count on)
                File.Delete(file);
                Assert.True(exporter.Export(file));
                Func<string, string> noIds = s => System.Text.RegularExpressions.Regex.Replace(s, "id=\"v\\d+\"", "");
                Assert.Equal(noIds(html), noIds(File.ReadAllText(file)));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TheHtmlExportsOutlineLinksFindTheirAnchors()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            var text = new RenderText("Chapter");
            doc.Body.Children.Add(text);
            doc.Outlines.Add(new OutlineNode("Chapter", text));
            doc.Generate();
            var exporter = (C1.FenleVel.Export.HtmlExporter)C1.FenleVel.Export.ExportProviders.RegisteredProviders["html"].NewExporter();
            exporter.Document = doc;
            exporter.ShowOptions = false;
            exporter.GenerateOutline = true;
            exporter.LinksLocation = C1.FenleVel.Export.HtmlExporter.LinksLocationsEnum.LeftFrame;
            string dir = TempDir();
            try
            {
                Assert.True(exporter.Export(Path.Combine(dir, "doc.html")));
                string html = string.Concat(exporter.OutputFiles.Cast<string>().Where(f => f.EndsWith(".html")).Select(File.ReadAllText));
                var link = System.Text.RegularExpressions.Regex.Match(html, "href=\"[^\"#]*#(oi[^\"]+)\"");
                Assert.True(link.Success, html);
                Assert.Contains("name=\"" + link.Groups[1].Value + "\"", html);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TheExcelCurrencyFormatOfACultureWithTwoGroupSizesGroupsBoth()
        {
            var info = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InvariantCulture.NumberFormat.Clone();
            info.CurrencyGroupSizes = new[] { 3, 2 };
            Assert.Contains("#,##,##0.00", C1.FenleVel.Export.XlsExporter.BuildCurrencyFormat(info));
        }
    }
}
