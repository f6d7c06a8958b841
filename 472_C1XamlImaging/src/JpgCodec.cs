using FluxJpeg.Core;
using FluxJpeg.Core.Decoder;
using FluxJpeg.Core.Encoder;
using System.IO;
using System.Linq;

namespace C1.Xaml.Imaging
{
    /// <summary>
    /// Encoder/decoder for the Jpeg file format
    /// </summary>
    public static class JpgCodec
    {
        /// <summary>
        /// Decodes the <see cref="Stream"/> into a new <see cref="C1Bitmap"/>
        /// </summary>
        /// <param name="stream">The stream to decode from</param>
        /// <returns>The decoded image</returns>
        public static C1Bitmap Decode(Stream stream)
        {
            C1Bitmap bmp = new C1Bitmap();
            Decode(bmp, stream);
            return bmp;
        }

        /// <summary>
        /// Decodes the <see cref="Stream"/> into the specified <see cref="C1Bitmap"/>
        /// </summary>
        /// <param name="bmp">The decoded image</param>
        /// <param name="stream">The stream to decode from</param>
        internal static void Decode(C1Bitmap bmp, Stream stream)
        {
            try
            {
                // BeginUpdate and EndUpdate bracket the whole decode, and the finally block ends
                // the update even when decoding throws.
                bmp.BeginUpdate();
                DecodeInternal(bmp, stream);
            }
            finally
            {
                bmp.EndUpdate();
            }
        }

        private static void DecodeInternal(C1Bitmap bmp, Stream stream)
        {
            JpegDecoder decoder = new JpegDecoder(stream);
            DecodedJpeg jpeg = decoder.Decode(null);
            // Convert to RGB before reading planes, so planes 0, 1 and 2 are always red, green and
            // blue whatever color space the file used.
            jpeg.Image.ChangeColorSpace(ColorSpace.RGB);
            bmp.SetSize(jpeg.Image.Width, jpeg.Image.Height);
            var raster = jpeg.Image.Raster;
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int x = 0; x < bmp.Width; x++)
                {
                    var r = raster[0][x, y];
                    var g = raster[1][x, y];
                    var b = raster[2][x, y];
                    // JPEG has no alpha channel, so every decoded pixel is fully opaque.
                    bmp.SetPixel(x, y, r, g, b, 0xFF);
                }

            }

        }

        /// <summary>
        /// Encodes the <see cref="C1Bitmap"/> into a <see cref="Stream"/>
        /// </summary>
        /// <param name="bmp">The input image to encode</param>
        /// <returns>The encoded bitmap as <see cref="Stream"/></returns>
        public static Stream Encode(C1Bitmap bmp)
        {
            // With no quality given, images are encoded at quality 80.
            return Encode(bmp, 80);
        }

        /// <summary>
        /// Encodes the <see cref="C1Bitmap"/> into a <see cref="Stream"/>
        /// </summary>
        /// <param name="bmp">The input image to encode</param>
        /// <param name="quality">The encoding quality</param>
        /// <returns>The encoded bitmap as <see cref="Stream"/></returns>
        public static Stream Encode(C1Bitmap bmp, int quality)
        {
            ColorModel cm = default(ColorModel);
            cm.Opaque = true;
            cm.colorspace = ColorSpace.RGB;
            // The raster holds three planes indexed [x, y]; a 640x480 image gives three 640-by-480
            // byte arrays.
            byte[][,] raster = Image.CreateRaster(bmp.Width, bmp.Height, 3);
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int x = 0; x < bmp.Width; x++)
                {
                    // Only R, G and B are copied; any alpha in the bitmap is dropped because the
                    // color model is marked opaque.
                    var c = bmp.GetPixel(x, y);
                    raster[0][x, y] = c.R;
                    raster[1][x, y] = c.G;
                    raster[2][x, y] = c.B;
                }
            }
            Image img = new Image(cm, raster);
            var ms = new MemoryStream();
            JpegEncoder enc = new JpegEncoder(img, quality, ms);
            enc.Encode();
            // The encoder has written to the end of the stream, so rewind it; otherwise a caller
            // reading the returned stream would get no bytes.
            ms.Seek(0, 0);
            return ms;
        }

        /// <summary>
        /// Leading bytes a JPEG stream starts with.
        /// </summary>
        internal static byte[] Signature = new byte[] { 255, 216, 255 };
    }
}
