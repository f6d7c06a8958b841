using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using C1.BarCode;
using C1.Win.BarCode;
using Rect = C1.Win.Interop.Rect;

namespace Examples
{
    /// <summary>
    /// Encodes a text in each symbology of 382_BarCode, draws it on an image with the GDI+ drawing
    /// device and saves it as PNG into the folder args[0] (default: the temp folder).
    /// </summary>
    public static class BarCode
    {
        public static void Run(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.GetTempPath();
            Directory.CreateDirectory(folder);
            var codes = new (string Name, BarCodeBase Code, string Text)[]
            {
                ("DataBar", new DataBarBase(), "0112345678901231"),
                ("DataBarOmnidirectional", new DataBarOmnidirectional(), "2001234567890"),
                ("DataBarStacked", new DataBarStacked(), "0100012345678905"),
                ("DataBarExpanded", new DataBarExpanded(), "1234567890123"),
                ("DataMatrix", new DataMatrixEncoder(), "Hello, Data Matrix 123456"),
            };
            foreach (var c in codes)
            {
                string file = Path.Combine(folder, c.Name + ".png");
                Size size = Draw(c.Code, c.Text, file);
                Console.WriteLine("{0}: \"{1}\" -> {2}x{3} {4} (text {5})", c.Name, c.Text, size.Width, size.Height, file, c.Code.DisplayText);
            }
        }

        /// <summary>Draws the code for text at 96 dpi, width pixels wide, and saves it as PNG when file is set.</summary>
        internal static Size Draw(BarCodeBase code, string text, string file, int width = 400)
        {
            code.q = code.r = 96;
            code.v = new C1.Win.Interop.Size(width, -1);
            code.Value = text;
            var measured = code.Measure();
            var size = new Size((int)Math.Ceiling(measured.Width) + 8, (int)Math.Ceiling(measured.Height) + 8);
            using (var bitmap = new Bitmap(size.Width, size.Height))
            {
                using (var g = Graphics.FromImage(bitmap))
                using (var font = new Font(FontFamily.GenericSansSerif, 8))
                using (var device = new BarCodeDrawingDevice(g, BarCodeDirection.LeftToRight, new Rect(0, 0, size.Width, size.Height), Color.White, Color.Black, font))
                    code.Render(device, Color.Black, new C1.Win.Interop.Point(4, 4));
                if (file != null)
                    bitmap.Save(file, ImageFormat.Png);
            }
            return size;
        }
    }
}
