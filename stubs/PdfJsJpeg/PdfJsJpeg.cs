// Stand-in for the imaging library's JPEG decoder (GrapeCity.Documents.Imaging.SixLabors.PdfJsPort, its port of
// PdfJs's decoder, in no part): the members that the PDF library's DCTImageDecoder calls - the decoder core with its
// Adobe marker, the decoded component rows, the YCbCr/YCCK tables and the image metadata. The decoding is the package
// Sdcb.SimdCodecs.Jpeg's; the components are given as coded (no colour transform), as the caller converts them.
using System;
using System.IO;
using GrapeCity.Documents.Imaging.SixLabors.Metadata;
using Sdcb.SimdCodecs.Jpeg;

namespace GrapeCity.Documents.Imaging.SixLabors.Metadata
{
    /// <summary>The decoded image's metadata (the DCT decoder reads none of it).</summary>
    public sealed class ImageMetadata
    {
    }
}

namespace GrapeCity.Documents.Imaging.SixLabors.PdfJsPort
{
    /// <summary>The Adobe APP14 marker: its colour transform (0 none/CMYK, 1 YCbCr, 2 YCCK).</summary>
    public struct PdfJsAdobe
    {
        public byte ColorTransform;
    }

    /// <summary>A decoded image's components, one byte per component, interleaved, row by row.</summary>
    public sealed class PdfJsPixelArea
    {
        private readonly byte[] _data;
        private readonly int _stride;

        internal PdfJsPixelArea(byte[] data, int width, int components)
        {
            _data = data;
            NumberOfComponents = components;
            _stride = width * components;
        }

        public int NumberOfComponents { get; }

        public void GetRow(int y, out byte[] buf, out int start)
        {
            buf = _data;
            start = y * _stride;
        }
    }

    public sealed class PdfJsJpegDecoderCore : IDisposable
    {
        public PdfJsJpegDecoderCore(bool ignoreMetadata)
        {
        }

        public bool IsAdobe { get; private set; }

        public PdfJsAdobe Adobe { get; private set; }

        /// <summary>Decodes the stream's JPEG into its components at width x height (cropped or padded with 0).</summary>
        public PdfJsPixelArea Decode(Stream stream, int width, int height, out ImageMetadata metadata)
        {
            metadata = new ImageMetadata();
            byte[] jpeg;
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                jpeg = ms.ToArray();
            }
            ReadAdobeMarker(jpeg);
            JpegInfo info = JpegDecoder.ReadInfo(jpeg);
            int n = info.Components;
            JpegImage image = JpegDecoder.Decode(jpeg, new JpegDecodeOptions { ColorTransform = JpegColorTransform.None }, JpegScale.Full);
            // The decoder gives RGBA: one component as grey in R, G, B; three in R, G, B; four in R, G, B, A.
            byte[] rgba = image.Pixels;
            var data = new byte[width * height * n];
            int w = Math.Min(width, image.Width), h = Math.Min(height, image.Height);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int src = (y * image.Width + x) * 4, dst = (y * width + x) * n;
                    for (int c = 0; c < n; c++)
                        data[dst + c] = rgba[src + c];
                }
            return new PdfJsPixelArea(data, width, n);
        }

        // APP14 "Adobe": version (2), flags0 (2), flags1 (2), transform (1).
        private void ReadAdobeMarker(byte[] d)
        {
            int p = 2;
            while (p + 4 <= d.Length && d[p] == 0xFF)
            {
                int marker = d[p + 1];
                if (marker == 0xDA || marker == 0xD9)
                    break;
                int len = d[p + 2] << 8 | d[p + 3];
                if (marker == 0xEE && len >= 12 && p + 15 <= d.Length && d[p + 4] == (byte)'A' && d[p + 5] == (byte)'d' &&
                    d[p + 6] == (byte)'o' && d[p + 7] == (byte)'b' && d[p + 8] == (byte)'e')
                {
                    IsAdobe = true;
                    Adobe = new PdfJsAdobe { ColorTransform = d[p + 15] };
                }
                p += 2 + len;
            }
        }

        public void Dispose()
        {
        }
    }
}

namespace GrapeCity.Documents.Imaging.SixLabors.PdfJsPort.Components
{
    /// <summary>The JPEG colour conversions (JFIF / T.871 full-range YCbCr; YCCK to CMY with K kept).</summary>
    public static class PdfJsYCbCrToRgbTables
    {
        public static void YCbCr_to_RGB(int y, int cb, int cr, out int r, out int g, out int b)
        {
            r = Clamp(y + 1.402 * (cr - 128));
            g = Clamp(y - 0.344136 * (cb - 128) - 0.714136 * (cr - 128));
            b = Clamp(y + 1.772 * (cb - 128));
        }

        /// <summary>YCCK (Adobe transform 2): the YCbCr part gives R, G, B, whose complements are C, M, Y.</summary>
        public static void YccK_to_CMYK(int y, int cb, int cr, int k, out int c, out int m, out int ye)
        {
            int r, g, b;
            YCbCr_to_RGB(y, cb, cr, out r, out g, out b);
            c = 255 - r;
            m = 255 - g;
            ye = 255 - b;
        }

        private static int Clamp(double v) => v < 0 ? 0 : v > 255 ? 255 : (int)Math.Round(v);
    }
}
