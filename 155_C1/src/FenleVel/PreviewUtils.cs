// In no part: the engine's helpers that only the preview (C1.Win.TalleRen.4) calls, written from its callers:
// the page images a preview of images keeps as its history's stored document, each one an int flag, an int length
// and the image's bytes (106's DocumentHandlers, DocumentHandlerBase, DocumentHandlerBindingList and
// VisitedDocumentStorageImages: Utils.WriteInt/ReadInt, GraphicsUtils.ReadMetafileFromMemory); the root element's
// name of a saved document as its type's name (FenleVelPane.3's document loading: Utils.DecodeTypeName); a page
// metafile as an EMF-only one whose GDI text records the text map reads (EmfPageMap: GraphicsUtils.ConvertToEmf);
// and images compared by content (C1PrintPreviewControl's designer snapshots of tool strip images).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace C1.FenleVel
{
    internal static partial class Utils
    {
        /// <summary>Writes <paramref name="value"/> as 4 bytes, least significant first.</summary>
        public static void WriteInt(Stream stream, int value)
        {
            stream.Write(BitConverter.GetBytes(value), 0, 4);
        }

        /// <summary>Reads 4 bytes written by WriteInt; the stream ending before them is an error.</summary>
        public static int ReadInt(Stream stream)
        {
            byte[] buffer = new byte[4];
            int read = 0;
            while (read < 4)
            {
                int n = stream.Read(buffer, read, 4 - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return BitConverter.ToInt32(buffer, 0);
        }

        /// <summary>A type's name from the XML name it was written as (XmlConvert's escapes decoded).</summary>
        public static string DecodeTypeName(string xmlName)
        {
            return string.IsNullOrEmpty(xmlName) ? xmlName : XmlConvert.DecodeName(xmlName);
        }
    }

    internal static partial class GraphicsUtils
    {
        /// <summary>The metafile of a metafile's bytes, or null when they hold none.</summary>
        public static Metafile ReadMetafileFromMemory(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            try
            {
                // the stream stays with the metafile, which reads it as it draws
                return new Metafile(new MemoryStream(data));
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (ExternalException)
            {
                return null;
            }
        }

        /// <summary>The metafile as an EMF-only one, recorded against <paramref name="reference"/>'s device (a
        /// screen-like bitmap's when null); an EMF-only metafile is returned itself, else the new one belongs to the
        /// caller and the given one is left as it is.</summary>
        public static Metafile ConvertToEmf(Metafile metafile, Graphics reference)
        {
            if (metafile == null)
                throw new ArgumentNullException("metafile");
            MetafileHeader header = metafile.GetMetafileHeader();
            if (header.Type == MetafileType.Emf)
                return metafile;
            Rectangle bounds = header.Bounds;
            Bitmap referenceBitmap = null;
            Graphics referenceGraphics = reference;
            if (referenceGraphics == null)
            {
                referenceBitmap = new Bitmap(1, 1);
                referenceGraphics = Graphics.FromImage(referenceBitmap);
            }
            try
            {
                Metafile emf;
                IntPtr hdc = referenceGraphics.GetHdc();
                try
                {
                    emf = new Metafile(hdc, bounds, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
                }
                finally
                {
                    referenceGraphics.ReleaseHdc(hdc);
                }
                using (Graphics g = Graphics.FromImage(emf))
                {
                    g.PageUnit = GraphicsUnit.Pixel;
                    g.DrawImage(metafile, bounds);
                }
                return emf;
            }
            finally
            {
                if (referenceBitmap != null)
                {
                    referenceGraphics.Dispose();
                    referenceBitmap.Dispose();
                }
            }
        }

        /// <summary>Whether two images show the same: the same size and the same pixels (drawn in 32-bit colour);
        /// with <paramref name="sameFormat"/> also stored in the same format.</summary>
        public static bool IsImagesContentEqual(Image a, Image b, bool sameFormat)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a == null || b == null || a.Size != b.Size)
                return false;
            if (sameFormat && !a.RawFormat.Equals(b.RawFormat))
                return false;
            using (Bitmap ba = ToArgb(a))
            using (Bitmap bb = ToArgb(b))
            {
                for (int y = 0; y < ba.Height; y++)
                    for (int x = 0; x < ba.Width; x++)
                        if (ba.GetPixel(x, y) != bb.GetPixel(x, y))
                            return false;
            }
            return true;
        }

        /// <summary>Whether <paramref name="image"/> shows what the tool strip item's image shows (its own image or
        /// its image list's).</summary>
        public static bool IsImageEqualToolStripItemImage(Image image, ToolStripItem item)
        {
            if (item == null)
                return image == null;
            Image itemImage = item.Image;
            return ReferenceEquals(itemImage, image) || IsImagesContentEqual(itemImage, image, false);
        }

        private static Bitmap ToArgb(Image image)
        {
            Bitmap result = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(result))
                g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
            return result;
        }
    }
}
