using System;
using System.IO;
using C1.Xaml.Pdf;
using Windows.Foundation;
using Color = Windows.UI.Color;

namespace Examples
{
    /// <summary>
    /// The UWP PDF writer (260_C1 with 291_C1XamlPdf, C1.UWP.Pdf): draws two pages in code - text in an embedded
    /// TrueType font (DejaVu Sans, Debian's fonts-dejavu-core) broken into lines, a standard font left unembedded,
    /// rectangles, a rounded rectangle, a line, an ellipse and a polygon - with a bookmark for each page and one under
    /// it, and saves the document to args[0] (default: UwpPdf.pdf in the temp folder).
    /// </summary>
    public static class UwpPdf
    {
        const string Font = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        public static void Run(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "UwpPdf.pdf");
            var doc = new TorveRexDocument();
            var sans = new Font(PdfFontStyle.Regular, 12, File.ReadAllBytes(Font));
            var title = new Font(PdfFontStyle.Bold, 18, File.ReadAllBytes(Font));
            var navy = Color.FromArgb(255, 0, 0, 128);
            var red = Color.FromArgb(255, 200, 0, 0);
            var page = doc.PageRectangle;

            doc.DrawString("Quarterly report", title, navy, new Rect(72, 72, page.Width - 144, 30));
            doc.AddBookmark("Quarterly report", 0, 72);
            doc.DrawString("Sales rose in every region. This sentence is long enough to be broken into several lines " +
                           "by the writer's line breaking, which measures each word in the embedded font.",
                           sans, navy, new Rect(72, 110, 250, 120));
            doc.DrawString("(Helvetica, not embedded)", new Font("Arial", 10, PdfFontStyle.Italic), red, new Rect(72, 240, 300, 20));
            doc.FillRectangle(red, new Rect(72, 280, 60, 100));
            doc.FillRectangle(navy, new Rect(140, 320, 60, 60));
            doc.DrawRectangle(new Pen(navy, 1), new Rect(64, 272, 144, 116), new Size(8, 8));
            doc.DrawLine(new Pen(red, 2), 72, 400, page.Width - 72, 400);
            doc.AddBookmark("Chart", 1, 272);

            doc.NewPage();
            doc.DrawString("Appendix", title, navy, new Rect(72, 72, 300, 30));
            doc.AddBookmark("Appendix", 0, 72);
            doc.DrawEllipse(new Pen(red, 1.5), new Rect(72, 120, 120, 60));
            doc.FillPolygon(navy, new[] { new Point(250, 180), new Point(300, 120), new Point(350, 180) }, FillMode.Alternate);

            using (var stream = File.Create(file))
                doc.Save(stream);
            Console.WriteLine("UwpPdf: {0} pages of {1}x{2} pt, {3} bytes -> {4}", doc.PageCount, page.Width, page.Height,
                new FileInfo(file).Length, file);
        }
    }
}
