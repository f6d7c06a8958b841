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

        // the print manager prints a print document or a multi-document only, and refuses to print without one
        [Fact]
        public void ThePrintManagerTakesOnlyADocument()
        {
            var manager = new C1.FenleVel.C1PrintManager();
            Assert.Throws<ArgumentException>(() => manager.Document = "pages");
            Assert.Throws<InvalidOperationException>(() => manager.Print(null, null));
        }
    }
}
