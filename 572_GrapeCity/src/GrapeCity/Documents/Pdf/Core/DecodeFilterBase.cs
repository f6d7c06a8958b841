// The stream filters of the PDF library: the base that the ASCII filters (Filters/*.cs) derive from, and the
// chain that the parser and inline images read a stream through (its Filter and DecodeParms entries). FlateDecode
// (with the PNG and TIFF predictors), LZWDecode and RunLengthDecode are written here beside the two ASCII filters;
// the image filters (DCT, JBIG2, JPX, CCITT) end the chain and leave their data to the image decoders. Written from
// the callers (PdfParser.GetObjectStream, PdfInlineImage, ContentStreamReader).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Filters
{
    internal abstract class DecodeFilterBase
    {
        /// <summary>
        /// Decodes length bytes of src into dst with the filter's parameters (may be null).
        /// </summary>
        protected abstract void DecodeStream(Stream src, Stream dst, int length, IPdfDictHolder pdh);

        /// <summary>
        /// True for the filters whose output is text (the ASCII ones).
        /// </summary>
        public static bool IsTextFilter(string filter)
        {
            switch (filter)
            {
                case "ASCIIHexDecode":
                case "AHx":
                case "ASCII85Decode":
                case "A85":
                    return true;
                default:
                    return false;
            }
        }

        private static DecodeFilterBase GetFilter(string name)
        {
            switch (name)
            {
                case "FlateDecode":
                case "Fl":
                    return FlateDecodeFilter.Instance;
                case "LZWDecode":
                case "LZW":
                    return LZWDecodeFilter.Instance;
                case "ASCIIHexDecode":
                case "AHx":
                    return ASCIIHexDecodeFilter.Instance;
                case "ASCII85Decode":
                case "A85":
                    return ASCII85DecodeFilter.Instance;
                case "RunLengthDecode":
                case "RL":
                    return RunLengthDecodeFilter.Instance;
                default:
                    return null;
            }
        }

        private static ImageFilterType? GetImageFilter(string name)
        {
            switch (name)
            {
                case "DCTDecode":
                case "DCT":
                    return ImageFilterType.DCTDecode;
                case "JBIG2Decode":
                    return ImageFilterType.JBIG2Decode;
                case "JPXDecode":
                    return ImageFilterType.JPXDecode;
                case "CCITTFaxDecode":
                case "CCF":
                    return ImageFilterType.CCITTFaxDecode;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads a stream's data through the filters its dictionary names (Filter/F, DecodeParms/DP).
        /// </summary>
        public static void ReadStream(Stream src, Stream dst, int length, PdfDict dict,
            out ImageFilterType filterType, out IPdfDictHolder decodeParams)
        {
            dict.TryGetValue("Filter", out object filters);
            if (filters == null)
                dict.TryGetValue("F", out filters);
            dict.TryGetValue("DecodeParms", out object parms);
            if (parms == null)
                dict.TryGetValue("DP", out parms);
            ReadStream(src, dst, length, filters, parms, out filterType, out decodeParams);
        }

        /// <summary>
        /// Reads length bytes of src through the filters (a name or an array of names, references resolved) with
        /// their parameters (a dictionary or an array of them) into dst. An image filter ends the chain: its data
        /// is copied as it is and the filter and its parameters are returned; else Raw.
        /// </summary>
        public static void ReadStream(Stream src, Stream dst, int length, object filters, object decodeParms,
            out ImageFilterType filterType, out IPdfDictHolder decodeParams)
        {
            filterType = ImageFilterType.Raw;
            decodeParams = null;
            var names = new List<string>();
            var parms = new List<IPdfDictHolder>();
            filters = Resolve(filters);
            decodeParms = Resolve(decodeParms);
            if (filters is string single)
            {
                names.Add(single);
                parms.Add(decodeParms as IPdfDictHolder);
            }
            else if (filters is IPdfArrayHolder fa)
            {
                var pa = decodeParms as IPdfArrayHolder;
                for (int i = 0; i < fa.Value.Count; i++)
                {
                    names.Add(Resolve(fa.Value[i]) as string);
                    parms.Add(pa != null && i < pa.Value.Count ? Resolve(pa.Value[i]) as IPdfDictHolder : null);
                }
            }

            Stream cur = src;
            int curLength = length;
            MemoryStream tmp = null;
            for (int i = 0; i < names.Count; i++)
            {
                var imageFilter = GetImageFilter(names[i]);
                if (imageFilter.HasValue)
                {
                    filterType = imageFilter.Value;
                    decodeParams = parms[i];
                    break;
                }
                var filter = GetFilter(names[i]);
                if (filter == null)
                    throw new PdfException(string.Format("Unsupported stream filter: {0}.", names[i]));
                var next = new MemoryStream();
                filter.DecodeStream(cur, next, curLength, parms[i]);
                tmp?.Dispose();
                tmp = next;
                tmp.Seek(0, SeekOrigin.Begin);
                cur = tmp;
                curLength = (int)tmp.Length;
            }
            GrapeCity.Documents.Common.Util.CopyStream(cur, dst, curLength);
            tmp?.Dispose();
        }

        private static object Resolve(object v)
        {
            if (v is PdfRef r)
                return r.TryGetValue(out object value) ? value : null;
            if (v is PdfObject po && !(v is IPdfDictHolder) && !(v is IPdfArrayHolder))
                return po.GetValue();
            return v;
        }

        /// <summary>
        /// Undoes the PNG (10..15, a filter byte per row) or TIFF (2) predictor of the Flate and LZW filters.
        /// </summary>
        protected static byte[] Unpredict(byte[] data, IPdfDictHolder pdh)
        {
            int predictor = pdh == null ? 1 : pdh.GetInt("Predictor", 1);
            if (predictor <= 1)
                return data;
            int colors = pdh.GetInt("Colors", 1);
            int bpc = pdh.GetInt("BitsPerComponent", 8);
            int columns = pdh.GetInt("Columns", 1);
            int bpp = Math.Max(1, (colors * bpc + 7) / 8);
            int rowLength = (colors * bpc * columns + 7) / 8;
            var result = new MemoryStream();
            if (predictor == 2)
            {
                if (bpc != 8)
                    return data;
                for (int row = 0; row * rowLength < data.Length; row++)
                {
                    int start = row * rowLength;
                    int end = Math.Min(start + rowLength, data.Length);
                    for (int i = start + bpp; i < end; i++)
                        data[i] = (byte)(data[i] + data[i - bpp]);
                }
                return data;
            }
            var prev = new byte[rowLength];
            var cur = new byte[rowLength];
            int pos = 0;
            while (pos < data.Length)
            {
                int type = data[pos++];
                int n = Math.Min(rowLength, data.Length - pos);
                Array.Clear(cur, 0, rowLength);
                Array.Copy(data, pos, cur, 0, n);
                pos += n;
                for (int i = 0; i < rowLength; i++)
                {
                    int left = i >= bpp ? cur[i - bpp] : 0;
                    int up = prev[i];
                    int upLeft = i >= bpp ? prev[i - bpp] : 0;
                    switch (type)
                    {
                        case 1:
                            cur[i] = (byte)(cur[i] + left);
                            break;
                        case 2:
                            cur[i] = (byte)(cur[i] + up);
                            break;
                        case 3:
                            cur[i] = (byte)(cur[i] + ((left + up) >> 1));
                            break;
                        case 4:
                            int p = left + up - upLeft;
                            int pa = Math.Abs(p - left), pb = Math.Abs(p - up), pc = Math.Abs(p - upLeft);
                            int pred = pa <= pb && pa <= pc ? left : pb <= pc ? up : upLeft;
                            cur[i] = (byte)(cur[i] + pred);
                            break;
                    }
                }
                result.Write(cur, 0, n);
                var t = prev;
                prev = cur;
                cur = t;
            }
            return result.ToArray();
        }

        protected static byte[] ReadBytes(Stream src, int length)
        {
            var data = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = src.Read(data, read, length - read);
                if (n <= 0)
                    break;
                read += n;
            }
            if (read < length)
                Array.Resize(ref data, read);
            return data;
        }
    }

    /// <summary>
    /// zlib (RFC 1950) data; a damaged end keeps what was inflated.
    /// </summary>
    internal class FlateDecodeFilter : DecodeFilterBase
    {
        public static readonly FlateDecodeFilter Instance = new FlateDecodeFilter();

        protected override void DecodeStream(Stream src, Stream dst, int length, IPdfDictHolder pdh)
        {
            var data = ReadBytes(src, length);
            var inflated = new MemoryStream();
            try
            {
                using (var z = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress))
                    z.CopyTo(inflated);
            }
            catch (InvalidDataException)
            {
                if (inflated.Length == 0)
                    throw;
            }
            var result = Unpredict(inflated.ToArray(), pdh);
            dst.Write(result, 0, result.Length);
        }
    }

    /// <summary>
    /// LZW with 9 to 12 bit codes, early change by default.
    /// </summary>
    internal class LZWDecodeFilter : DecodeFilterBase
    {
        public static readonly LZWDecodeFilter Instance = new LZWDecodeFilter();

        protected override void DecodeStream(Stream src, Stream dst, int length, IPdfDictHolder pdh)
        {
            var data = ReadBytes(src, length);
            int early = pdh == null ? 1 : pdh.GetInt("EarlyChange", 1);
            var output = new MemoryStream();
            var table = new List<byte[]>(4096);
            void Reset()
            {
                table.Clear();
                for (int i = 0; i < 256; i++)
                    table.Add(new[] { (byte)i });
                table.Add(null);
                table.Add(null);
            }
            Reset();
            int codeLength = 9;
            long bitBuf = 0;
            int bits = 0, pos = 0;
            byte[] prev = null;
            while (true)
            {
                while (bits < codeLength && pos < data.Length)
                {
                    bitBuf = (bitBuf << 8) | data[pos++];
                    bits += 8;
                }
                if (bits < codeLength)
                    break;
                int code = (int)((bitBuf >> (bits - codeLength)) & ((1 << codeLength) - 1));
                bits -= codeLength;
                if (code == 257)
                    break;
                if (code == 256)
                {
                    Reset();
                    codeLength = 9;
                    prev = null;
                    continue;
                }
                byte[] entry;
                if (code < table.Count)
                    entry = table[code];
                else if (prev != null)
                {
                    entry = new byte[prev.Length + 1];
                    Array.Copy(prev, entry, prev.Length);
                    entry[prev.Length] = prev[0];
                }
                else
                    break;
                output.Write(entry, 0, entry.Length);
                if (prev != null)
                {
                    var added = new byte[prev.Length + 1];
                    Array.Copy(prev, added, prev.Length);
                    added[prev.Length] = entry[0];
                    table.Add(added);
                }
                prev = entry;
                if (table.Count + early >= (1 << codeLength) && codeLength < 12)
                    codeLength++;
            }
            var result = Unpredict(output.ToArray(), pdh);
            dst.Write(result, 0, result.Length);
        }
    }

    /// <summary>
    /// Run-length data: a length byte n then n+1 bytes (n &lt; 128) or one byte repeated 257-n times; 128 ends.
    /// </summary>
    internal class RunLengthDecodeFilter : DecodeFilterBase
    {
        public static readonly RunLengthDecodeFilter Instance = new RunLengthDecodeFilter();

        protected override void DecodeStream(Stream src, Stream dst, int length, IPdfDictHolder pdh)
        {
            var data = ReadBytes(src, length);
            int i = 0;
            while (i < data.Length)
            {
                int n = data[i++];
                if (n == 128)
                    break;
                if (n < 128)
                {
                    int count = Math.Min(n + 1, data.Length - i);
                    dst.Write(data, i, count);
                    i += count;
                }
                else if (i < data.Length)
                {
                    byte b = data[i++];
                    for (int k = 0; k < 257 - n; k++)
                        dst.WriteByte(b);
                }
            }
        }
    }
}
