// The imaging library's JPEG 2000 entry point that the PDF library's JPXImageDecoder calls (jj2000's Decoder, in no
// part), with the greyscale conversion it uses on the result: the codestream or JP2 file is decoded by the JPEG 2000
// stand-in (stubs/CSJ2K, over Sdcb.SimdCodecs.Jpeg2000) and its rows become a GcBitmap.
using System;
using System.IO;
using GrapeCity.Documents.Imaging;

namespace GrapeCity.Documents.Imaging.jpeg.jj2000.j2k.decoder
{
    internal static class Decoder
    {
        /// <summary>An opaque bitmap of the stream's JPEG 2000 image (one component as grey, four as CMYK).</summary>
        public static GcBitmap bitmapFromStreamWithDefaultParameterList(Stream stream)
        {
            byte[] data;
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                data = ms.ToArray();
            }
            int nComp;
            byte[][] rows = CSJ2K.J2kImage.FromBytes(data, out nComp);
            if (rows == null || rows.Length == 0)
                throw new InvalidDataException("The stream is no JPEG 2000 codestream or JP2 file.");
            int stride = nComp == 1 || nComp == 3 ? 3 : 4;
            int height = rows.Length, width = rows[0].Length / stride;
            var bmp = new GcBitmap(width, height, true);
            for (int y = 0; y < height; y++)
            {
                byte[] row = rows[y];
                for (int x = 0; x < width; x++)
                {
                    int i = x * stride, r, g, b;
                    if (stride == 3)
                    {
                        r = row[i]; g = row[i + 1]; b = row[i + 2];
                    }
                    else
                    {
                        int k = row[i + 3];
                        r = 255 - Math.Min(255, row[i] + k);
                        g = 255 - Math.Min(255, row[i + 1] + k);
                        b = 255 - Math.Min(255, row[i + 2] + k);
                    }
                    bmp[x, y] = 0xFF000000u | (uint)(r << 16 | g << 8 | b);
                }
            }
            return bmp;
        }
    }
}

namespace GrapeCity.Documents.Imaging
{
    /// <summary>A colour channel of a 32-bit ARGB pixel.</summary>
    internal enum ColorChannel
    {
        Blue = 0,
        Green = 1,
        Red = 2,
        Alpha = 3,
    }

    internal partial class GcBitmap
    {
        /// <summary>A greyscale bitmap holding one channel of each pixel (inverted when asked).</summary>
        public GrayscaleBitmap ToGrayscaleBitmap(ColorChannel channel, bool inverse)
        {
            var gb = new GrayscaleBitmap(PixelWidth, PixelHeight);
            int shift = (int)channel * 8;
            for (int y = 0; y < PixelHeight; y++)
                for (int x = 0; x < PixelWidth; x++)
                {
                    int v = (int)(this[x, y] >> shift) & 0xFF;
                    gb[x, y] = inverse ? 255 - v : v;
                }
            return gb;
        }
    }
}
