// Written from its callers (PdfObject.GetStreamData, which runs a stream's filters in order, and the UWP viewer's
// inline images): the PDF stream filters (PDF 1.7, 7.4): FlateDecode and LZWDecode with their PNG and TIFF
// predictors, ASCIIHexDecode, ASCII85Decode and RunLengthDecode. The image filters (DCT, CCITT fax, JBIG2, JPX) and
// Crypt leave the data as it is, for the image decoder; an unknown filter is an error. Also
// PdfValueNotFoundException, which PdfObject's Get* members raise for a missing key.
using System;
using System.Collections.Generic;
using C1.Xaml.PdfViewer;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace C1.Xaml.Pdf
{
    internal static class PdfDecoder
    {
        /// <summary>Runs one filter over the data.</summary>
        /// <param name="obj">The stream's object (for the messages of an error), may be null.</param>
        /// <param name="dict">The stream's dictionary where it is not <paramref name="obj"/>'s (an inline image), may be null.</param>
        public static byte[] Decode(PdfObject obj, string filter, Dictionary<string, object> decodeParams, byte[] data, Dictionary<string, object> dict)
        {
            switch (filter)
            {
                case "/FlateDecode":
                case "/Fl":
                    return DecodePredictor(Inflate(data), decodeParams);
                case "/LZWDecode":
                case "/LZW":
                    {
                        int early = 1;
                        object value;
                        if (decodeParams != null && decodeParams.TryGetValue("/EarlyChange", out value))
                            early = C1.Xaml.PdfViewer.Util.ParseInt(PdfObject.Dereference(value));
                        return DecodePredictor(LzwDecode(data, early), decodeParams);
                    }
                case "/ASCIIHexDecode":
                case "/AHx":
                    return ASCIIHexDecode(data);
                case "/ASCII85Decode":
                case "/A85":
                    using (var ms = new MemoryStream(data))
                        return ASCII85Decode(ms);
                case "/RunLengthDecode":
                case "/RL":
                    return RunLengthDecode(data);
                case "/DCTDecode":
                case "/DCT":
                case "/CCITTFaxDecode":
                case "/CCF":
                case "/JBIG2Decode":
                case "/JPXDecode":
                case "/Crypt":
                    return data;
                default:
                    throw new PdfParserException(string.Format("unsupported filter {0}{1}", filter, obj != null ? " in object " + obj.ID : ""));
            }
        }

        /// <summary>The viewer's form: the filter of an inline image with its parameters and dictionary.</summary>
        public static byte[] Decode(string filter, Dictionary<string, object> decodeParams, byte[] data, Dictionary<string, object> dict)
        {
            return Decode(null, filter, decodeParams, data, dict);
        }

        /// <summary>zlib data (RFC 1950); what a broken stream gave before its error is kept.</summary>
        static byte[] Inflate(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                try
                {
                    using (var input = new InflaterInputStream(new MemoryStream(data)))
                    {
                        var buffer = new byte[8192];
                        int n;
                        while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                            output.Write(buffer, 0, n);
                    }
                }
                catch (ICSharpCode.SharpZipLib.SharpZipBaseException)
                {
                    if (output.Length == 0)
                        throw new PdfParserException("broken FlateDecode stream");
                }
                return output.ToArray();
            }
        }

        /// <summary>Hex digits, white space ignored, up to '&gt;'; an odd last digit is followed by 0.</summary>
        public static byte[] ASCIIHexDecode(byte[] data)
        {
            var result = new List<byte>(data.Length / 2);
            int high = -1;
            foreach (byte b in data)
            {
                if (b == '>')
                    break;
                int digit = b >= '0' && b <= '9' ? b - '0' : b >= 'a' && b <= 'f' ? b - 'a' + 10 : b >= 'A' && b <= 'F' ? b - 'A' + 10 : -1;
                if (digit < 0)
                    continue;
                if (high < 0)
                    high = digit;
                else
                {
                    result.Add((byte)(high * 16 + digit));
                    high = -1;
                }
            }
            if (high >= 0)
                result.Add((byte)(high * 16));
            return result.ToArray();
        }

        /// <summary>Base-85 groups of five characters '!'..'u' for four bytes, 'z' for four zeros, up to "~&gt;".</summary>
        public static byte[] ASCII85Decode(Stream stream)
        {
            var result = new List<byte>();
            var group = new int[5];
            int count = 0, c;
            while ((c = stream.ReadByte()) >= 0)
            {
                if (c == '~')
                    break;
                if (c <= ' ')
                    continue;
                if (c == 'z' && count == 0)
                {
                    result.AddRange(new byte[4]);
                    continue;
                }
                if (c < '!' || c > 'u')
                    throw new PdfParserException("invalid character in ASCII85Decode data");
                group[count++] = c - '!';
                if (count == 5)
                {
                    AddGroup(result, group, 4);
                    count = 0;
                }
            }
            if (count > 1)
            {
                for (int i = count; i < 5; i++)
                    group[i] = 84;
                AddGroup(result, group, count - 1);
            }
            return result.ToArray();
        }

        static void AddGroup(List<byte> result, int[] group, int bytes)
        {
            uint value = 0;
            for (int i = 0; i < 5; i++)
                value = unchecked(value * 85 + (uint)group[i]);
            for (int i = 0; i < bytes; i++)
                result.Add((byte)(value >> (24 - 8 * i)));
        }

        /// <summary>Runs: a length byte n below 128 copies n+1 bytes, above 128 repeats the next byte 257−n times, 128 ends.</summary>
        public static byte[] RunLengthDecode(byte[] data)
        {
            var result = new List<byte>(data.Length * 2);
            for (int i = 0; i < data.Length; )
            {
                int n = data[i++];
                if (n == 128)
                    break;
                if (n < 128)
                {
                    for (int k = 0; k <= n && i < data.Length; k++)
                        result.Add(data[i++]);
                }
                else if (i < data.Length)
                {
                    byte b = data[i++];
                    for (int k = 0; k < 257 - n; k++)
                        result.Add(b);
                }
            }
            return result.ToArray();
        }

        /// <summary>LZW with 9- to 12-bit codes (256 clears the table, 257 ends); <paramref name="earlyChange"/> 1 widens a code one entry early.</summary>
        public static byte[] LzwDecode(byte[] data, int earlyChange = 1)
        {
            var output = new MemoryStream();
            var table = new List<byte[]>(4096);
            Action reset = () =>
            {
                table.Clear();
                for (int i = 0; i < 256; i++)
                    table.Add(new[] { (byte)i });
                table.Add(null);
                table.Add(null);
            };
            reset();
            int codeLength = 9, bitBuffer = 0, bits = 0;
            byte[] previous = null;
            foreach (byte b in data)
            {
                bitBuffer = (bitBuffer << 8) | b;
                bits += 8;
                while (bits >= codeLength)
                {
                    int code = (bitBuffer >> (bits - codeLength)) & ((1 << codeLength) - 1);
                    bits -= codeLength;
                    if (code == 256)
                    {
                        reset();
                        codeLength = 9;
                        previous = null;
                        continue;
                    }
                    if (code == 257)
                        return output.ToArray();
                    byte[] entry;
                    if (code < table.Count && table[code] != null)
                        entry = table[code];
                    else if (code == table.Count && previous != null)
                    {
                        entry = new byte[previous.Length + 1];
                        previous.CopyTo(entry, 0);
                        entry[previous.Length] = previous[0];
                    }
                    else
                        throw new PdfParserException("invalid LZW code " + code);
                    output.Write(entry, 0, entry.Length);
                    if (previous != null && table.Count < 4096)
                    {
                        var added = new byte[previous.Length + 1];
                        previous.CopyTo(added, 0);
                        added[previous.Length] = entry[0];
                        table.Add(added);
                    }
                    previous = entry;
                    int next = table.Count + earlyChange;
                    codeLength = next >= 2048 ? 12 : next >= 1024 ? 11 : next >= 512 ? 10 : 9;
                }
            }
            return output.ToArray();
        }

        /// <summary>Undoes a predictor (/Predictor 2: TIFF; 10-15: PNG, a filter byte before each row) as /Colors, /BitsPerComponent and /Columns give the rows.</summary>
        public static byte[] DecodePredictor(byte[] data, Dictionary<string, object> decodeParams)
        {
            if (decodeParams == null)
                return data;
            int predictor = Param(decodeParams, "/Predictor", 1);
            if (predictor < 2)
                return data;
            int colors = Param(decodeParams, "/Colors", 1), bpc = Param(decodeParams, "/BitsPerComponent", 8), columns = Param(decodeParams, "/Columns", 1);
            int bpp = Math.Max(1, (colors * bpc + 7) / 8);
            int rowLength = (colors * bpc * columns + 7) / 8;
            var output = new MemoryStream();
            if (predictor == 2)
            {
                var row = new byte[rowLength];
                for (int pos = 0; pos < data.Length; pos += rowLength)
                {
                    int n = Math.Min(rowLength, data.Length - pos);
                    Array.Copy(data, pos, row, 0, n);
                    if (bpc == 8)
                        for (int i = bpp; i < n; i++)
                            row[i] = (byte)(row[i] + row[i - bpp]);
                    output.Write(row, 0, n);
                }
                return output.ToArray();
            }
            var prior = new byte[rowLength];
            var current = new byte[rowLength];
            for (int pos = 0; pos + 1 <= data.Length; pos += rowLength + 1)
            {
                int type = data[pos];
                int n = Math.Min(rowLength, data.Length - pos - 1);
                Array.Clear(current, 0, rowLength);
                Array.Copy(data, pos + 1, current, 0, n);
                for (int i = 0; i < n; i++)
                {
                    int left = i >= bpp ? current[i - bpp] : 0, up = prior[i], upLeft = i >= bpp ? prior[i - bpp] : 0;
                    switch (type)
                    {
                        case 1: current[i] = (byte)(current[i] + left); break;
                        case 2: current[i] = (byte)(current[i] + up); break;
                        case 3: current[i] = (byte)(current[i] + (left + up) / 2); break;
                        case 4: current[i] = (byte)(current[i] + Paeth(left, up, upLeft)); break;
                    }
                }
                output.Write(current, 0, n);
                var t = prior; prior = current; current = t;
            }
            return output.ToArray();
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static int Param(Dictionary<string, object> dict, string key, int defaultValue)
        {
            object value;
            return dict.TryGetValue(key, out value) && value != null ? C1.Xaml.PdfViewer.Util.ParseInt(PdfObject.Dereference(value)) : defaultValue;
        }
    }

    /// <summary>A key that a PDF object's Get* member asked for is not in its dictionary.</summary>
    internal class PdfValueNotFoundException : PdfParserException
    {
        public PdfValueNotFoundException(string key)
            : base(string.Format("[{0}] value does not exist.", key))
        {
            Key = key;
        }

        public string Key { get; private set; }
    }
}
