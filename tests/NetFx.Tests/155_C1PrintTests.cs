using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Xunit;

namespace NetFx.Tests
{
    // the report engine's C1PrintDocument printed (C1.TalleRen.4) on the installed printer (CUPS: .ci/run), into a
    // file (Mono writes PostScript through cairo)
    public class PrintDocumentPrintTests
    {
        static int PrintedPages(string path)
        {
            return File.ReadAllLines(path).Count(l => l.StartsWith("%%Page: "));
        }

        // the print goes to the printer only with pages of its range: a range past the document's pages cancels the
        // print before any page (the pages themselves are drawn as page metafiles, which libgdiplus records with
        // 0 dpi, so a page is not printed on Mono)
        [Fact]
        public void ARangeWithoutPagesPrintsNothing()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            for (int i = 0; i < 6; i++)
                doc.Body.Children.Add(new C1.FenleVel.RenderImage(PrintDocumentGenerationTests.Picture()) { Height = "2in" });
            doc.Generate();
            Assert.Equal(2, doc.Pages.Count);
            string path = Path.GetTempFileName();
            try
            {
                doc.Print(new PrinterSettings { PrintToFile = true, PrintFileName = path }, null, new C1.FenleVel.OutputRange(3, 5), false);
                Assert.Equal(0, PrintedPages(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // with UsePrinterForDefaultPageSettings at its default the measurement device is chosen among the printers
        // (chosen anew here, as the process may have chosen it): the installed printer gives no Windows device
        // context, so the document measures through the screen and generates its page
        [Fact]
        public void ADocumentGeneratesWithThePrinterAtTheDefault()
        {
            var doc = PrintDocumentGenerationTests.NewDocument();
            C1.FenleVel.C1PrintDocument.UsePrinterForDefaultPageSettings = true;
            C1.FenleVel.C1PrintDocument.SelectBestMeasurementDevice();
            doc.Body.Children.Add(new C1.FenleVel.RenderText("Hello"));
            doc.Generate();
            Assert.Equal(1, doc.Pages.Count);
            Assert.Equal(C1.FenleVel.MeasurementDeviceEnum.Screen, C1.FenleVel.C1PrintDocument.MeasurementDevice);
        }

        // the print manager prints a print document, a multi-document or a list of page images, and refuses to
        // print without one
        [Fact]
        public void ThePrintManagerTakesOnlyADocument()
        {
            var manager = new C1.FenleVel.C1PrintManager();
            Assert.Throws<ArgumentException>(() => manager.Document = "pages");
            Assert.Throws<InvalidOperationException>(() => manager.Print(null, null));
        }

        static Bitmap Page(int width, int height)
        {
            var page = new Bitmap(width, height);
            page.SetResolution(100, 100);
            using (var g = Graphics.FromImage(page))
                g.Clear(Color.White);
            return page;
        }

        // the preview's print (a list of page images on the sheet of its page settings): with AutoRotate a page that
        // lies across the portrait sheet is printed turned, without it as it is; each page is announced by
        // AdjustPrintPage and goes to the printer (CUPS, into a file)
        [Fact]
        public void AutoRotateTurnsALandscapePageOnAPortraitSheet()
        {
            var pages = new System.Collections.ArrayList { Page(300, 400), Page(400, 300) };
            foreach (bool autoRotate in new[] { true, false })
            {
                var manager = new C1.FenleVel.C1PrintManager { Document = pages };
                manager.PrintOptions.AutoRotate = autoRotate;
                var rotated = new System.Collections.Generic.List<bool>();
                manager.AdjustPrintPage += (s, e) => rotated.Add(e.Rotated);
                string path = Path.GetTempFileName();
                try
                {
                    var printer = new PrinterSettings { PrintToFile = true, PrintFileName = path };
                    manager.Print(printer, new PageSettings(printer) { Landscape = false });
                    Assert.Equal(new[] { false, autoRotate }, rotated);
                    Assert.Equal(2, PrintedPages(path));
                }
                finally
                {
                    File.Delete(path);
                }
            }
        }

        // the options' scaling rule: FitToPaper enlarges a small page to the sheet and centres it, ReduceToPaper
        // leaves it as it is and shrinks only a larger one (here one turned along the sheet by AutoRotate); the
        // options report their changes
        [Fact]
        public void PageScalingFitsOrOnlyReduces()
        {
            var options = new C1.FenleVel.C1PrintOptions();
            var changed = new System.Collections.Generic.List<string>();
            options.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            var sheet = new SizeF(850, 1100);
            var area = new RectangleF(25, 25, 800, 1050);
            PointF at;
            double zoom;
            bool rotate;

            options.PageScaling = C1.FenleVel.PageScalingEnum.FitToPaper;
            C1.FenleVel.PrintingUtil.LayoutPrintPage(sheet, area, 90, new SizeF(425, 500), RectangleF.Empty, options, out at, out zoom, out rotate);
            Assert.Equal(2, zoom, 3);
            Assert.Equal(new PointF(0, 50), at);

            options.PageScaling = C1.FenleVel.PageScalingEnum.ReduceToPaper;
            C1.FenleVel.PrintingUtil.LayoutPrintPage(sheet, area, 90, new SizeF(425, 550), RectangleF.Empty, options, out at, out zoom, out rotate);
            Assert.Equal(1, zoom);
            C1.FenleVel.PrintingUtil.LayoutPrintPage(sheet, area, 90, new SizeF(1700, 1100), RectangleF.Empty, options, out at, out zoom, out rotate);
            Assert.True(rotate);
            Assert.Equal(1100.0 / 1700, zoom, 3);
            Assert.Equal(new[] { "PageScaling", "PageScaling" }, changed);
        }
    }
}
