// In no part: a metafile written into a stream as an EMF, written from its caller (155's report persister,
// TblPersister.SaveImage, embeds a field's metafile picture in the report's XML). The metafile is played into a
// new one recorded on the stream (over the screen's device context), so the picture itself stays usable.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace C1.FenleVel
{
    internal static partial class GraphicsUtils
    {
        internal static void WriteMetafileToStream(Metafile metafile, Stream stream)
        {
            MetafileHeader header = metafile.GetMetafileHeader();
            Rectangle bounds = header.Bounds;
            using (Graphics reference = Graphics.FromHwnd(IntPtr.Zero))
            {
                IntPtr hdc = reference.GetHdc();
                try
                {
                    using (Metafile copy = new Metafile(stream, hdc, bounds, MetafileFrameUnit.Pixel, header.Type == MetafileType.Emf ? EmfType.EmfOnly : EmfType.EmfPlusDual))
                    using (Graphics g = Graphics.FromImage(copy))
                        g.DrawImage(metafile, bounds);
                }
                finally
                {
                    reference.ReleaseHdc(hdc);
                }
            }
        }
    }
}
