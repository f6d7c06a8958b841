// Written for this build from their caller, StreamDecoder (014's obfuscated reader: a stream's /LZWDecode, /DCTDecode
// and /CCITTFaxDecode filters). No part holds them; their members keep the names the caller gives them.
// LzwDecoder: PDF's LZW (9 to 12-bit codes, early change). JpegDecoder: a baseline or progressive JPEG decoded by
// System.Drawing into one plane of bytes a component, with the Adobe colour transform that the planes still need (none:
// the decoder gives the colours as shown), and ColorConverter the YCbCr conversion the caller applies when a transform is
// named. CcittDecoder: Group 3 (one- and two-dimensional) and Group 4 fax data, decoded by the TIFF library
// BitMiracle.LibTiff.NET from an in-memory one-strip bilevel TIFF.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BitMiracle.LibTiff.Classic;

/// <summary>
/// The colour spaces of the reader: a JPEG's Adobe transform (a none, b YCbCr, c YCCK; g not given: by the number of
/// components) and a content stream's colour space (d gray, e RGB, f CMYK, h separation, i pattern, j DeviceN, k unknown).
/// </summary>
internal enum AdobeColorSpace
{
    a = 0,
    b = 1,
    c = 2,
    d,
    e,
    f,
    g,
    h,
    i,
    j,
    k
}

/// <summary>
/// A decoded JPEG image: its frame (n).
/// </summary>
internal class DecodedImage2
{
    /// <summary>
    /// The frame: its component planes and size.
    /// </summary>
    public readonly Frame n;

    public DecodedImage2(Frame frame)
    {
        n = frame;
    }

    /// <summary>
    /// A frame's planes e[component][x, y], width j and height k.
    /// </summary>
    internal class Frame
    {
        public byte[][,] e;
        public int j;
        public int k;
    }
}

/// <summary>
/// Decodes the JPEG data of a /DCTDecode stream.
/// </summary>
internal class JpegDecoder
{
    readonly Stream _stream;

    public JpegDecoder(Stream stream)
    {
        _stream = stream;
    }

    /// <summary>
    /// Decodes the image into planes (gray: one; colour: red, green, blue) and tells the colour transform left to apply
    /// through adobe (none, as the planes hold the colours shown).
    /// </summary>
    public DecodedImage2 b(Action<byte> adobe)
    {
        using (Bitmap bitmap = new Bitmap(_stream))
        {
            int width = bitmap.Width, height = bitmap.Height;
            bool gray = (bitmap.Flags & (int)ImageFlags.ColorSpaceGray) != 0;
            byte[][,] planes = new byte[gray ? 1 : 3][,];
            for (int c = 0; c < planes.Length; c++)
                planes[c] = new byte[width, height];
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                byte[] row = new byte[width * 3];
                for (int y = 0; y < height; y++)
                {
                    System.Runtime.InteropServices.Marshal.Copy(IntPtr.Add(data.Scan0, y * data.Stride), row, 0, row.Length);
                    for (int x = 0; x < width; x++)
                    {
                        // the bitmap's bytes are blue, green, red
                        if (gray)
                            planes[0][x, y] = row[x * 3 + 1];
                        else
                        {
                            planes[0][x, y] = row[x * 3 + 2];
                            planes[1][x, y] = row[x * 3 + 1];
                            planes[2][x, y] = row[x * 3];
                        }
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
            adobe((byte)AdobeColorSpace.a);
            return new DecodedImage2(new DecodedImage2.Frame { e = planes, j = width, k = height });
        }
    }
}

/// <summary>
/// The JPEG colour conversion (JFIF): a YCbCr triple to RGB, in place.
/// </summary>
internal static class ColorConverter
{
    public static void a(ref byte first, ref byte second, ref byte third)
    {
        double y = first, cb = second - 128.0, cr = third - 128.0;
        first = Clamp(y + 1.402 * cr);
        second = Clamp(y - 0.344136 * cb - 0.714136 * cr);
        third = Clamp(y + 1.772 * cb);
    }

    static byte Clamp(double value)
    {
        return value <= 0 ? (byte)0 : value >= 255 ? (byte)255 : (byte)(value + 0.5);
    }
}

/// <summary>
/// PDF's LZW filter: codes of 9 to 12 bits, 256 clears the table, 257 ends the data; the code width grows one code
/// early (/EarlyChange 1, the default).
/// </summary>
internal class LzwDecoder
{
    /// <summary>
    /// Decodes data into output.
    /// </summary>
    public void a(byte[] data, Stream output)
    {
        byte[][] table = new byte[4096][];
        for (int i = 0; i < 256; i++)
            table[i] = new[] { (byte)i };
        int next = 258, width = 9, bits = 0, buffer = 0;
        byte[] previous = null;
        foreach (byte b in data)
        {
            buffer = ((buffer << 8) | b) & 0xFFFFFF;
            bits += 8;
            while (bits >= width)
            {
                int code = (buffer >> (bits - width)) & ((1 << width) - 1);
                bits -= width;
                if (code == 256)
                {
                    next = 258;
                    width = 9;
                    previous = null;
                    continue;
                }
                if (code == 257)
                    return;
                byte[] entry;
                if (code < next && table[code] != null)
                    entry = table[code];
                else if (code == next && previous != null)
                    entry = Append(previous, previous[0]);
                else
                    throw new AppException("Invalid LZW code.");
                output.Write(entry, 0, entry.Length);
                if (previous != null && next < 4096)
                    table[next++] = Append(previous, entry[0]);
                previous = entry;
                if (next + 1 >= (1 << width) && width < 12)
                    width++;
            }
        }
    }

    static byte[] Append(byte[] bytes, byte last)
    {
        byte[] result = new byte[bytes.Length + 1];
        Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
        result[bytes.Length] = last;
        return result;
    }
}

/// <summary>
/// Decodes CCITT fax data into rows of one bit a pixel (white 0, each row padded to a byte).
/// </summary>
internal class CcittDecoder
{
    readonly int _fillOrder, _columns, _rows;
    bool _byteAligned;

    public CcittDecoder(int fillOrder, int columns, int rows)
    {
        _fillOrder = fillOrder;
        _columns = columns;
        _rows = rows;
    }

    /// <summary>
    /// Sets whether each coded row starts on a byte (/EncodedByteAlign).
    /// </summary>
    public void p(bool byteAligned)
    {
        _byteAligned = byteAligned;
    }

    /// <summary>
    /// Group 3, one-dimensional (/K 0).
    /// </summary>
    public void e(byte[] result, byte[] data, int startRow, int rows)
    {
        Decode(result, data, startRow, rows, Compression.CCITTFAX3, 0);
    }

    /// <summary>
    /// Group 3, two-dimensional (/K > 0).
    /// </summary>
    public void f(byte[] result, byte[] data, int startRow, int rows)
    {
        Decode(result, data, startRow, rows, Compression.CCITTFAX3, Group3Opt.ENCODING2D);
    }

    /// <summary>
    /// Group 4 (/K &lt; 0).
    /// </summary>
    public void g(byte[] result, byte[] data, int startRow, int rows)
    {
        Decode(result, data, startRow, rows, Compression.CCITTFAX4, 0);
    }

    void Decode(byte[] result, byte[] data, int startRow, int rows, Compression compression, Group3Opt options)
    {
        if (_byteAligned && compression == Compression.CCITTFAX3)
            options |= Group3Opt.FILLBITS;
        int stride = (_columns + 7) >> 3;
        MemoryStream tiff = new MemoryStream();
        using (Tiff writer = Tiff.ClientOpen("ccitt", "w", tiff, new TiffStream()))
        {
            writer.SetField(TiffTag.IMAGEWIDTH, _columns);
            writer.SetField(TiffTag.IMAGELENGTH, rows);
            writer.SetField(TiffTag.BITSPERSAMPLE, 1);
            writer.SetField(TiffTag.SAMPLESPERPIXEL, 1);
            writer.SetField(TiffTag.ROWSPERSTRIP, rows);
            writer.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISWHITE);
            writer.SetField(TiffTag.FILLORDER, _fillOrder == 2 ? FillOrder.LSB2MSB : FillOrder.MSB2LSB);
            writer.SetField(TiffTag.COMPRESSION, compression);
            if (compression == Compression.CCITTFAX3)
                writer.SetField(TiffTag.GROUP3OPTIONS, options);
            writer.WriteRawStrip(0, data, data.Length);
        }
        using (Tiff reader = Tiff.ClientOpen("ccitt", "r", new MemoryStream(tiff.ToArray()), new TiffStream()))
        {
            byte[] row = new byte[Math.Max(reader.ScanlineSize(), stride)];
            for (int y = 0; y < rows && (startRow + y + 1) * stride <= result.Length; y++)
            {
                if (!reader.ReadScanline(row, y))
                    throw new AppException("Invalid CCITT fax data.");
                Buffer.BlockCopy(row, 0, result, (startRow + y) * stride, stride);
            }
        }
    }
}
