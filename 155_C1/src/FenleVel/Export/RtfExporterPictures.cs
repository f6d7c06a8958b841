// In no part: the RTF exporter's (519's RtfExporter, partial) pictures over 362's word model, whose RtfPicture
// holds a C1Bitmap: a GDI+ image (a render image's picture, a page's metafile drawn as a picture) is taken into one
// through PNG, as 362's picture shape does with its GDI+ image.
using System.Drawing;
using System.IO;
using C1.Win.Bitmap;

namespace C1.FenleVel.Export
{
    public partial class RtfExporter
    {
        /// <summary>The image as the word model's bitmap; null for none.</summary>
        private static C1Bitmap ToBitmap(Image image)
        {
            if (image == null)
                return null;
            C1Bitmap bitmap = new C1Bitmap();
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                bitmap.Load(ms);
            }
            return bitmap;
        }
    }
}
