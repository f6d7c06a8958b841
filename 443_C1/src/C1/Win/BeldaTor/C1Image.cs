// Written from the callers (078's DictionaryImage and DictionaryImageLink, Graphics.cs; 443's graphics' InternalCreateImage,
// TorveRexGraphics' PdfBitmap, RtfFilter): an image of a document as the bytes of its file, with the format read from
// the file's header, so that it can be drawn, embedded or saved again as it came.
using System;
using System.IO;

namespace C1.Win.BeldaTor
{
    /// <summary>The file formats of a document's images.</summary>
    public enum C1ImageFormat
    {
        Unknown = 0,
        Bmp = 1,
        Gif = 2,
        Icon = 3,
        Jpeg = 4,
        Png = 5,
        Tiff = 6,
        Emf = 7,
        Wmf = 8,
    }

    public class C1Image : IDisposable
    {
        readonly MemoryStream _data;
        readonly C1ImageFormat _format;

        /// <summary>An image read from <paramref name="stream"/> to its end; its format is read from the header.</summary>
        public C1Image(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            _data = new MemoryStream();
            stream.CopyTo(_data);
            _format = DetectFormat(_data.GetBuffer(), (int)_data.Length);
        }

        /// <summary>A GDI+ image kept as PNG bytes (a report's picture).</summary>
        public C1Image(System.Drawing.Image image)
            : this(ToPng(image))
        {
        }

        static byte[] ToPng(System.Drawing.Image image)
        {
            if (image == null)
                throw new ArgumentNullException("image");
            using (var ms = new MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>The image decoded by GDI+ (the caller disposes it).</summary>
        public System.Drawing.Image ToGdiImage()
        {
            return System.Drawing.Image.FromStream(GetData());
        }

        public C1Image(byte[] data)
            : this(new MemoryStream(data ?? throw new ArgumentNullException("data"), false))
        {
        }

        /// <summary>The image file's bytes.</summary>
        public MemoryStream Data { get { return _data; } }

        public C1ImageFormat Format { get { return _format; } }

        public bool Empty { get { return _data.Length == 0; } }

        /// <summary>A new stream over a copy of the image file's bytes, positioned at its start.</summary>
        public MemoryStream GetData()
        {
            return new MemoryStream(_data.ToArray(), false);
        }

        /// <summary>Writes the image file as it came.</summary>
        public void Save(Stream stream)
        {
            _data.WriteTo(stream);
        }

        public void Dispose()
        {
            _data.Dispose();
        }

        /// <summary>The format whose signature the bytes begin with.</summary>
        internal static C1ImageFormat DetectFormat(byte[] b, int length)
        {
            if (length >= 8 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return C1ImageFormat.Png;
            if (length >= 3 && b[0] == 0xFF && b[1] == 0xD8 && b[2] == 0xFF)
                return C1ImageFormat.Jpeg;
            if (length >= 6 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F' && b[3] == '8')
                return C1ImageFormat.Gif;
            if (length >= 2 && b[0] == 'B' && b[1] == 'M')
                return C1ImageFormat.Bmp;
            if (length >= 4 && ((b[0] == 'I' && b[1] == 'I' && b[2] == 42 && b[3] == 0) || (b[0] == 'M' && b[1] == 'M' && b[2] == 0 && b[3] == 42)))
                return C1ImageFormat.Tiff;
            if (length >= 4 && b[0] == 0 && b[1] == 0 && b[2] == 1 && b[3] == 0)
                return C1ImageFormat.Icon;
            // an enhanced metafile: the header record (type 1) with the signature " EMF" at offset 40
            if (length >= 44 && b[0] == 1 && b[1] == 0 && b[2] == 0 && b[3] == 0 && b[40] == ' ' && b[41] == 'E' && b[42] == 'M' && b[43] == 'F')
                return C1ImageFormat.Emf;
            // a placeable Windows metafile (key 9AC6CDD7), or a plain one (type 1 or 2, header of 9 words)
            if (length >= 4 && b[0] == 0xD7 && b[1] == 0xCD && b[2] == 0xC6 && b[3] == 0x9A)
                return C1ImageFormat.Wmf;
            if (length >= 4 && (b[0] == 1 || b[0] == 2) && b[1] == 0 && b[2] == 9 && b[3] == 0)
                return C1ImageFormat.Wmf;
            return C1ImageFormat.Unknown;
        }
    }
}
