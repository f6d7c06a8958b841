using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using C1.TorveRex;

namespace Examples
{
    /// <summary>
    /// 014_TorveRex: writes a PDF document with an image (deflated, with its alpha mask), a graphics state and bookmarks on a page
    /// through the document's writer classes into the folder given on the command line (else a temp folder).
    /// </summary>
    public static class Pdf
    {
        public static void Run(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "pdf-example");
            Directory.CreateDirectory(dir);
            var doc = new TorveRexDocument();
            var page = new PdfPage(doc);
            doc._pages.Add(page);

            var bmp = new Bitmap(64, 48, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(128, Color.SteelBlue));
                g.FillEllipse(Brushes.Orange, 8, 8, 48, 32);
            }
            doc._images.Add(new PdfImage(bmp));
            doc._graphicsStates.Add(new PdfGraphicsState { BlendMode = BlendMode.Multiply, ForeOpacity = 50 });
            doc._bookmarks.Add(new PdfBookmark("Contents", 0, page, 700));
            doc._bookmarks.Add(new PdfBookmark("Picture", 1, page, 400));

            string path = Path.Combine(dir, "sample.pdf");
            using (var fs = File.Create(path))
                doc.Save(fs);
            Console.WriteLine("wrote " + path + ", " + new FileInfo(path).Length + " bytes, "
                + doc._images.Count + " image(s), " + doc._graphicsStates.Count + " graphics state(s) and " + doc._bookmarks._valid.Count + " bookmark(s)");
        }
    }
}
