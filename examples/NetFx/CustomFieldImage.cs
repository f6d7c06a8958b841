using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.TalleRen.CustomFields;

namespace Examples
{
    /// <summary>
    /// The custom fields' drawing surface (020_C1TalleRenCustomFields, C1.TalleRen.CustomFields): a field of 2 x 1 inches
    /// (in twips) becomes a bitmap at 96 dpi, is drawn into and saved as a PNG (the path given, else field.png).
    /// </summary>
    public static class CustomFieldImage
    {
        public static void Run(string[] args)
        {
            string path = args.Length > 0 ? args[0] : "field.png";
            using (var ig = new BitmapGraphics(new SizeF(2880, 1440), 96))
            {
                ig.Graphics.Clear(Color.White);
                ig.Graphics.FillEllipse(Brushes.SteelBlue, ig.Bounds);
                ig.Image.Save(path, ImageFormat.Png);
                Console.WriteLine("{0}: {1}x{2} px at {3} dpi", path, ig.Image.Width, ig.Image.Height, ig.Image.HorizontalResolution);
            }
        }
    }
}
