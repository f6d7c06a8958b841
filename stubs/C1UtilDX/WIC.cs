// Stand-in for C1.Util.DX.WIC, the suite's interop with the Windows Imaging Component, which no part holds and which
// runs on Windows alone: the members the document's image helper (C1ImageHelper) calls to learn an image's format,
// size and resolution. It reads them from the image's own header (BMP, PNG, GIF, JPEG, TIFF, ICO); the pixels are
// not decoded. On net48 the frame keeps the image's bytes and GDI+ decodes them when a Direct2D bitmap is made of
// it (DeviceContext.CreateBitmapFromWicBitmap).
using System;
using System.IO;

namespace C1.Util.DX.WIC
{
    public enum DecodeOptions
    {
        CacheOnDemand, CacheOnLoad,
#if NETFRAMEWORK
        /// <summary>No caching asked for (the suite's name of CacheOnDemand, which 443's C1DXGraphics passes).</summary>
        None = CacheOnDemand,
#endif
    }

    public enum BitmapDitherType { None }

    public enum BitmapPaletteType { Custom }

    public static class ContainerFormatGuids
    {
        public static readonly Guid Bmp = new Guid("0af1d87e-fcfe-4188-bdeb-a7906471cbe3");
        public static readonly Guid Png = new Guid("1b7cfaf4-713f-473c-bbcd-6137425faeaf");
        public static readonly Guid Ico = new Guid("a3a860c4-338f-4c17-919a-fba4b5628f21");
        public static readonly Guid Jpeg = new Guid("19e4a5aa-5662-4fc5-a0c0-1758028e1057");
        public static readonly Guid Tiff = new Guid("163bcc30-e2e9-4f0b-961d-a3e9fdb788a3");
        public static readonly Guid Gif = new Guid("1f8a5601-7d4d-4cbd-9c82-1bc8d4eeb9a5");
        public static readonly Guid Wmp = new Guid("57a37caa-367a-4540-916b-f183c5093a4b");
    }

    public static class PixelFormat
    {
        public static readonly Guid Format32bppPBGRA = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc910");
    }

    public class ImagingFactory2 : IDisposable
    {
        public static ImagingFactory2 Create() => new ImagingFactory2();

        public void Dispose() { }
    }

    /// <summary>A decoded frame: its size in pixels and its resolution in dots per inch.</summary>
    public class BitmapFrameDecode : IDisposable
    {
        internal int Width, Height;
        internal double DpiX = 96, DpiY = 96;
#if NETFRAMEWORK
        // net48: the image's bytes, decoded by GDI+ when a bitmap is made of the frame
        internal byte[] Data;

        /// <summary>The frame decoded by GDI+ as a 32-bit premultiplied bitmap.</summary>
        internal System.Drawing.Bitmap ToGdiBitmap()
        {
            if (Data == null) throw new InvalidOperationException("The frame holds no image data.");
            using (var ms = new MemoryStream(Data))
            using (var img = System.Drawing.Image.FromStream(ms))
            {
                var bmp = new System.Drawing.Bitmap(img.Width, img.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                using (var g = System.Drawing.Graphics.FromImage(bmp))
                    g.DrawImage(img, new System.Drawing.Rectangle(0, 0, img.Width, img.Height));
                return bmp;
            }
        }
#endif

        public void Dispose() { }
    }

    public class BitmapDecoder : IDisposable
    {
        private Guid _format;
        private readonly BitmapFrameDecode _frame = new BitmapFrameDecode();

        public static BitmapDecoder Create(ImagingFactory2 factory, Stream stream, DecodeOptions options)
        {
            var start = stream.Position;
            var header = new byte[32];
            int n = stream.Read(header, 0, header.Length);
            stream.Position = start;
            var d = new BitmapDecoder();
            var f = d._frame;
            if (n >= 26 && header[0] == 'B' && header[1] == 'M')
            {
                d._format = ContainerFormatGuids.Bmp;
                f.Width = BitConverter.ToInt32(header, 18);
                f.Height = Math.Abs(BitConverter.ToInt32(header, 22));
                var more = ReadAt(stream, start + 38, 8);
                if (more != null && BitConverter.ToInt32(more, 0) > 0)
                {
                    f.DpiX = BitConverter.ToInt32(more, 0) * 0.0254;
                    f.DpiY = BitConverter.ToInt32(more, 4) * 0.0254;
                }
            }
            else if (n >= 24 && header[0] == 0x89 && header[1] == 'P' && header[2] == 'N' && header[3] == 'G')
            {
                d._format = ContainerFormatGuids.Png;
                f.Width = BigEndian(header, 16);
                f.Height = BigEndian(header, 20);
                ReadPngResolution(stream, start, f);
            }
            else if (n >= 10 && header[0] == 'G' && header[1] == 'I' && header[2] == 'F')
            {
                d._format = ContainerFormatGuids.Gif;
                f.Width = BitConverter.ToUInt16(header, 6);
                f.Height = BitConverter.ToUInt16(header, 8);
            }
            else if (n >= 2 && header[0] == 0xFF && header[1] == 0xD8)
            {
                d._format = ContainerFormatGuids.Jpeg;
                ReadJpeg(stream, start, f);
            }
            else if (n >= 4 && ((header[0] == 'I' && header[1] == 'I' && header[2] == 42) || (header[0] == 'M' && header[1] == 'M' && header[3] == 42)))
            {
                d._format = ContainerFormatGuids.Tiff;
            }
            else if (n >= 8 && header[0] == 0 && header[1] == 0 && header[2] == 1 && header[3] == 0)
            {
                d._format = ContainerFormatGuids.Ico;
                f.Width = header[6] == 0 ? 256 : header[6];
                f.Height = header[7] == 0 ? 256 : header[7];
            }
            else
            {
                throw new NotSupportedException("No imaging component can decode this image.");
            }
            stream.Position = start;
#if NETFRAMEWORK
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            stream.Position = start;
            f.Data = ms.ToArray();
            if (d._format == ContainerFormatGuids.Tiff)
                using (var bmp = f.ToGdiBitmap()) { f.Width = bmp.Width; f.Height = bmp.Height; }
#endif
            return d;
        }

        public Guid GetContainerFormat() => _format;

        public BitmapFrameDecode GetFrame(int index) => _frame;

        public void Dispose() { }

        private static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];

        private static byte[] ReadAt(Stream stream, long position, int count)
        {
            if (position + count > stream.Length)
                return null;
            stream.Position = position;
            var b = new byte[count];
            return stream.Read(b, 0, count) == count ? b : null;
        }

        // The pHYs chunk gives pixels per metre when its unit byte is 1.
        private static void ReadPngResolution(Stream stream, long start, BitmapFrameDecode f)
        {
            long pos = start + 8;
            byte[] chunk;
            while ((chunk = ReadAt(stream, pos, 8)) != null)
            {
                int length = BigEndian(chunk, 0);
                string type = System.Text.Encoding.ASCII.GetString(chunk, 4, 4);
                if (type == "pHYs")
                {
                    var data = ReadAt(stream, pos + 8, 9);
                    if (data != null && data[8] == 1)
                    {
                        f.DpiX = BigEndian(data, 0) * 0.0254;
                        f.DpiY = BigEndian(data, 4) * 0.0254;
                    }
                    return;
                }
                if (type == "IDAT" || type == "IEND")
                    return;
                pos += 12 + length;
            }
        }

        // The size is in the start-of-frame segment; a JFIF header gives the density.
        private static void ReadJpeg(Stream stream, long start, BitmapFrameDecode f)
        {
            long pos = start + 2;
            byte[] marker;
            while ((marker = ReadAt(stream, pos, 4)) != null && marker[0] == 0xFF)
            {
                int code = marker[1];
                int length = (marker[2] << 8) | marker[3];
                if (code == 0xE0)
                {
                    var jfif = ReadAt(stream, pos + 4, 12);
                    if (jfif != null && jfif[0] == 'J' && jfif[7] != 0)
                    {
                        double x = (jfif[8] << 8) | jfif[9], y = (jfif[10] << 8) | jfif[11];
                        f.DpiX = jfif[7] == 2 ? x * 2.54 : x;
                        f.DpiY = jfif[7] == 2 ? y * 2.54 : y;
                    }
                }
                else if (code >= 0xC0 && code <= 0xCF && code != 0xC4 && code != 0xC8 && code != 0xCC)
                {
                    var sof = ReadAt(stream, pos + 5, 4);
                    if (sof != null)
                    {
                        f.Height = (sof[0] << 8) | sof[1];
                        f.Width = (sof[2] << 8) | sof[3];
                    }
                    return;
                }
                pos += 2 + length;
            }
        }
    }

    /// <summary>Converts a frame to another pixel format; the size and resolution stay the frame's.</summary>
    public class FormatConverter : IDisposable
    {
        private BitmapFrameDecode _source;

        public static FormatConverter Create(ImagingFactory2 factory) => new FormatConverter();

        public void Initialize(BitmapFrameDecode source, Guid dstFormat, BitmapDitherType dither, object palette,
            double alphaThresholdPercent, BitmapPaletteType paletteTranslate)
        {
            _source = source;
        }

#if NETFRAMEWORK
        public void Initialize(BitmapFrameDecode source, Guid dstFormat)
        {
            _source = source;
        }

        /// <summary>net48: the converted frame as a GDI+ bitmap (32-bit premultiplied ARGB).</summary>
        internal System.Drawing.Bitmap ToGdiBitmap() => _source.ToGdiBitmap();

#endif
        public void GetSize(out int width, out int height)
        {
            width = _source.Width;
            height = _source.Height;
        }

        public void GetResolution(out double dpiX, out double dpiY)
        {
            dpiX = _source.DpiX;
            dpiY = _source.DpiY;
        }

        public void Dispose() { }
    }
}
