// C1Bitmap's image files, for the word library (362_C1XamlWord) that loads pictures from RTF and DOCX and saves
// them back: Load reads PNG and BMP into pixels (and GIF through GifCodec), and keeps a JPEG's bytes with its
// size and resolution (no JPEG decoder stands in any part); Save writes the loaded file again in its own format,
// or encodes the pixels as PNG or BMP; Import takes BGR pixels (a WriteableBitmap's buffer). Written from the word
// library's callers (RtfPicture, PictureShape, the DOCX writer): the members they call.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace C1.Xaml.Imaging
{
    /// <summary>The file formats of images.</summary>
    public enum ContainerFormat
    {
        Bmp,
        Png,
        Ico,
        Jpeg,
        Tiff,
        Gif,
        JpegXR
    }

    /// <summary>The layouts of pixel bytes that <see cref="C1Bitmap.Import"/> takes.</summary>
    public enum PixelFormat
    {
        /// <summary>Blue, green, red and an unused byte.</summary>
        Bgr32,
        /// <summary>Blue, green, red and alpha.</summary>
        Bgra32
    }

    public partial class C1Bitmap
    {
        byte[] _file;
        ContainerFormat _format = ContainerFormat.Png;
        double _dpiX = 96, _dpiY = 96;

        static readonly byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        /// <summary>Gets the width in pixels.</summary>
        public int PixelWidth
        {
            get { return Width; }
        }

        /// <summary>Gets the height in pixels.</summary>
        public int PixelHeight
        {
            get { return Height; }
        }

        /// <summary>Gets the horizontal resolution in dots per inch (96 when the file gives none).</summary>
        public double DpiX
        {
            get { return _dpiX; }
        }

        /// <summary>Gets the vertical resolution in dots per inch (96 when the file gives none).</summary>
        public double DpiY
        {
            get { return _dpiY; }
        }

        /// <summary>Gets the format of the file the bitmap was loaded from (PNG for one made in memory).</summary>
        public ContainerFormat ContainerFormat
        {
            get { return _format; }
        }

        /// <summary>Takes pixels in a layout of <see cref="PixelFormat"/>, row by row.</summary>
        public void Import(byte[] pixels, int width, int height, PixelFormat format)
        {
            if (pixels == null)
                throw new ArgumentNullException("pixels");
            if (pixels.Length < width * height * 4)
                throw new ArgumentException("Too few pixels for the size.", "pixels");
            SetSize(width, height);
            for (int i = 0; i < width * height * 4; i += 4)
            {
                _data[i] = pixels[i + 2];
                _data[i + 1] = pixels[i + 1];
                _data[i + 2] = pixels[i];
                _data[i + 3] = format == PixelFormat.Bgra32 ? pixels[i + 3] : (byte)255;
            }
            _file = null;
            _format = ContainerFormat.Png;
            Refresh();
        }

        /// <summary>Loads an image file: PNG, BMP, GIF, or JPEG (kept as it is, with its size).</summary>
        public void Load(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            byte[] file = ms.ToArray();
            _dpiX = _dpiY = 96;
            if (Match(file, PngSignature))
            {
                DecodePng(file);
                _format = ContainerFormat.Png;
            }
            else if (file.Length > 2 && file[0] == 'B' && file[1] == 'M')
            {
                DecodeBmp(file);
                _format = ContainerFormat.Bmp;
            }
            else if (Match(file, GifCodec.Signature))
            {
                ms.Position = 0;
                GifCodec.Decode(this, ms);
                _format = ContainerFormat.Gif;
            }
            else if (file.Length > 3 && file[0] == 0xFF && file[1] == 0xD8)
            {
                ReadJpegHeader(file);
                _format = ContainerFormat.Jpeg;
            }
            else
                throw new NotSupportedException("Unknown image format.");
            _file = file;
            Refresh();
        }

        /// <summary>
        /// Saves the image: the loaded file again when it has the format asked for, else the pixels as PNG or BMP.
        /// </summary>
        public void Save(Stream stream, ContainerFormat format)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            if (_file != null && format == _format)
            {
                stream.Write(_file, 0, _file.Length);
                return;
            }
            if (_data.Length == 0 && Width * Height > 0)
                throw new NotSupportedException("The image's pixels were not decoded.");
            switch (format)
            {
                case ContainerFormat.Png:
                    EncodePng(stream);
                    break;
                case ContainerFormat.Bmp:
                    EncodeBmp(stream);
                    break;
                default:
                    throw new NotSupportedException("Images are encoded as PNG or BMP.");
            }
        }

        #region PNG

        void DecodePng(byte[] file)
        {
            int pos = 8, width = 0, height = 0, depth = 0, colorType = 0, interlace = 0;
            byte[] palette = null, alphas = null;
            var idat = new MemoryStream();
            while (pos + 8 <= file.Length)
            {
                int length = ReadInt32BE(file, pos);
                string type = Encoding.ASCII.GetString(file, pos + 4, 4);
                int data = pos + 8;
                switch (type)
                {
                    case "IHDR":
                        width = ReadInt32BE(file, data);
                        height = ReadInt32BE(file, data + 4);
                        depth = file[data + 8];
                        colorType = file[data + 9];
                        interlace = file[data + 12];
                        break;
                    case "PLTE":
                        palette = new byte[length];
                        Buffer.BlockCopy(file, data, palette, 0, length);
                        break;
                    case "tRNS":
                        alphas = new byte[length];
                        Buffer.BlockCopy(file, data, alphas, 0, length);
                        break;
                    case "pHYs":
                        if (file[data + 8] == 1) // per metre
                        {
                            _dpiX = Math.Round(ReadInt32BE(file, data) * 0.0254);
                            _dpiY = Math.Round(ReadInt32BE(file, data + 4) * 0.0254);
                        }
                        break;
                    case "IDAT":
                        idat.Write(file, data, length);
                        break;
                }
                pos = data + length + 4;
                if (type == "IEND")
                    break;
            }
            if (depth != 8 || interlace != 0)
                throw new NotSupportedException("Only 8-bit, non-interlaced PNG images are decoded.");
            int channels;
            switch (colorType)
            {
                case 0: channels = 1; break;
                case 2: channels = 3; break;
                case 3: channels = 1; break;
                case 4: channels = 2; break;
                case 6: channels = 4; break;
                default: throw new NotSupportedException("Unknown PNG colour type.");
            }
            int stride = width * channels;
            var raw = new byte[height * (stride + 1)];
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                int read = 0, n;
                while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0)
                    read += n;
            }
            SetSize(width, height);
            var prev = new byte[stride];
            var line = new byte[stride];
            for (int y = 0; y < height; y++)
            {
                int filter = raw[y * (stride + 1)];
                Buffer.BlockCopy(raw, y * (stride + 1) + 1, line, 0, stride);
                Unfilter(filter, line, prev, channels);
                for (int x = 0; x < width; x++)
                {
                    int o = (y * width + x) * 4, i = x * channels;
                    switch (colorType)
                    {
                        case 0:
                            _data[o] = _data[o + 1] = _data[o + 2] = line[i];
                            _data[o + 3] = 255;
                            break;
                        case 2:
                            _data[o] = line[i];
                            _data[o + 1] = line[i + 1];
                            _data[o + 2] = line[i + 2];
                            _data[o + 3] = 255;
                            break;
                        case 3:
                            int p = line[i];
                            _data[o] = palette != null && p * 3 + 2 < palette.Length ? palette[p * 3] : (byte)0;
                            _data[o + 1] = palette != null && p * 3 + 2 < palette.Length ? palette[p * 3 + 1] : (byte)0;
                            _data[o + 2] = palette != null && p * 3 + 2 < palette.Length ? palette[p * 3 + 2] : (byte)0;
                            _data[o + 3] = alphas != null && p < alphas.Length ? alphas[p] : (byte)255;
                            break;
                        case 4:
                            _data[o] = _data[o + 1] = _data[o + 2] = line[i];
                            _data[o + 3] = line[i + 1];
                            break;
                        default:
                            Buffer.BlockCopy(line, i, _data, o, 4);
                            break;
                    }
                }
                var t = prev;
                prev = line;
                line = t;
            }
        }

        static void Unfilter(int filter, byte[] line, byte[] prev, int bpp)
        {
            for (int i = 0; i < line.Length; i++)
            {
                int a = i >= bpp ? line[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                switch (filter)
                {
                    case 1: line[i] = (byte)(line[i] + a); break;
                    case 2: line[i] = (byte)(line[i] + b); break;
                    case 3: line[i] = (byte)(line[i] + ((a + b) >> 1)); break;
                    case 4:
                        int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
                        line[i] = (byte)(line[i] + (pa <= pb && pa <= pc ? a : pb <= pc ? b : c));
                        break;
                }
            }
        }

        void EncodePng(Stream stream)
        {
            stream.Write(PngSignature, 0, PngSignature.Length);
            var header = new byte[13];
            WriteInt32BE(header, 0, Width);
            WriteInt32BE(header, 4, Height);
            header[8] = 8;  // bits per channel
            header[9] = 6;  // RGBA
            WriteChunk(stream, "IHDR", header);
            var phys = new byte[9];
            WriteInt32BE(phys, 0, (int)Math.Round(_dpiX / 0.0254));
            WriteInt32BE(phys, 4, (int)Math.Round(_dpiY / 0.0254));
            phys[8] = 1;
            WriteChunk(stream, "pHYs", phys);
            var compressed = new MemoryStream();
            using (var z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                int stride = Width * 4;
                for (int y = 0; y < Height; y++)
                {
                    z.WriteByte(0); // no filter
                    z.Write(_data, y * stride, stride);
                }
            }
            WriteChunk(stream, "IDAT", compressed.ToArray());
            WriteChunk(stream, "IEND", new byte[0]);
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var head = new byte[8];
            WriteInt32BE(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            stream.Write(head, 0, 8);
            stream.Write(data, 0, data.Length);
            uint crc = Crc32(head, 4, 4, 0xFFFFFFFF);
            crc = Crc32(data, 0, data.Length, crc) ^ 0xFFFFFFFF;
            var tail = new byte[4];
            WriteInt32BE(tail, 0, (int)crc);
            stream.Write(tail, 0, 4);
        }

        static uint[] s_crcTable;

        static uint Crc32(byte[] data, int offset, int count, uint crc)
        {
            if (s_crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                s_crcTable = table;
            }
            for (int i = offset; i < offset + count; i++)
                crc = s_crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        static int ReadInt32BE(byte[] data, int pos)
        {
            return (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
        }

        static void WriteInt32BE(byte[] data, int pos, int value)
        {
            data[pos] = (byte)(value >> 24);
            data[pos + 1] = (byte)(value >> 16);
            data[pos + 2] = (byte)(value >> 8);
            data[pos + 3] = (byte)value;
        }

        #endregion

        #region BMP

        void DecodeBmp(byte[] file)
        {
            int offset = BitConverter.ToInt32(file, 10);
            int width = BitConverter.ToInt32(file, 18);
            int height = BitConverter.ToInt32(file, 22);
            int bits = BitConverter.ToInt16(file, 28);
            int compression = BitConverter.ToInt32(file, 30);
            int ppmX = BitConverter.ToInt32(file, 38), ppmY = BitConverter.ToInt32(file, 42);
            if ((bits != 24 && bits != 32) || (compression != 0 && compression != 3))
                throw new NotSupportedException("Only 24- and 32-bit BMP images are decoded.");
            if (ppmX > 0)
                _dpiX = Math.Round(ppmX * 0.0254);
            if (ppmY > 0)
                _dpiY = Math.Round(ppmY * 0.0254);
            bool bottomUp = height > 0;
            height = Math.Abs(height);
            int bpp = bits / 8, stride = (width * bpp + 3) & ~3;
            SetSize(width, height);
            for (int y = 0; y < height; y++)
            {
                int row = offset + (bottomUp ? height - 1 - y : y) * stride;
                for (int x = 0; x < width; x++)
                {
                    int i = row + x * bpp, o = (y * width + x) * 4;
                    _data[o] = file[i + 2];
                    _data[o + 1] = file[i + 1];
                    _data[o + 2] = file[i];
                    _data[o + 3] = bpp == 4 && compression == 3 ? file[i + 3] : (byte)255;
                }
            }
        }

        void EncodeBmp(Stream stream)
        {
            int stride = (Width * 3 + 3) & ~3, size = 54 + stride * Height;
            var bmp = new byte[size];
            bmp[0] = (byte)'B';
            bmp[1] = (byte)'M';
            BitConverter.GetBytes(size).CopyTo(bmp, 2);
            BitConverter.GetBytes(54).CopyTo(bmp, 10);
            BitConverter.GetBytes(40).CopyTo(bmp, 14);
            BitConverter.GetBytes(Width).CopyTo(bmp, 18);
            BitConverter.GetBytes(Height).CopyTo(bmp, 22);
            BitConverter.GetBytes((short)1).CopyTo(bmp, 26);
            BitConverter.GetBytes((short)24).CopyTo(bmp, 28);
            BitConverter.GetBytes(stride * Height).CopyTo(bmp, 34);
            BitConverter.GetBytes((int)Math.Round(_dpiX / 0.0254)).CopyTo(bmp, 38);
            BitConverter.GetBytes((int)Math.Round(_dpiY / 0.0254)).CopyTo(bmp, 42);
            for (int y = 0; y < Height; y++)
            {
                int row = 54 + (Height - 1 - y) * stride;
                for (int x = 0; x < Width; x++)
                {
                    int i = (y * Width + x) * 4, o = row + x * 3;
                    bmp[o] = _data[i + 2];
                    bmp[o + 1] = _data[i + 1];
                    bmp[o + 2] = _data[i];
                }
            }
            stream.Write(bmp, 0, bmp.Length);
        }

        #endregion

        #region JPEG

        // A JPEG's size from its frame header and its resolution from its JFIF header; its pixels stay undecoded.
        void ReadJpegHeader(byte[] file)
        {
            int pos = 2;
            while (pos + 4 <= file.Length && file[pos] == 0xFF)
            {
                int marker = file[pos + 1];
                int length = (file[pos + 2] << 8) | file[pos + 3];
                if (marker == 0xE0 && pos + 16 <= file.Length && Encoding.ASCII.GetString(file, pos + 4, 4) == "JFIF")
                {
                    int units = file[pos + 11];
                    int x = (file[pos + 12] << 8) | file[pos + 13], y = (file[pos + 14] << 8) | file[pos + 15];
                    if (units == 1 && x > 0 && y > 0)
                    {
                        _dpiX = x;
                        _dpiY = y;
                    }
                    else if (units == 2 && x > 0 && y > 0)
                    {
                        _dpiX = Math.Round(x * 2.54);
                        _dpiY = Math.Round(y * 2.54);
                    }
                }
                else if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    int height = (file[pos + 5] << 8) | file[pos + 6];
                    int width = (file[pos + 7] << 8) | file[pos + 8];
                    Width = width;
                    Height = height;
                    _data = new byte[0];
                    return;
                }
                pos += 2 + length;
            }
            throw new NotSupportedException("The JPEG image has no frame header.");
        }

        #endregion
    }
}
