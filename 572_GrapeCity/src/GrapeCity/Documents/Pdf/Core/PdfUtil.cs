// The PDF library's helpers that its parser, writer, log and accessors call (byte strings, hex digits, names,
// big-endian numbers, the value conversions and their descriptions). Written from their callers.
using System;
using System.IO;
using System.Text;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Util
{
    internal static class PdfUtil
    {
        public static readonly byte[] HexDigitsUpper = GetByteString("0123456789ABCDEF");

        public static readonly byte[]
            cs_EOF = GetByteString("%%EOF"),
            cs_EOF2 = GetByteString("%EOF"),
            cs_startxref = GetByteString("startxref"),
            cs_startref = GetByteString("startref");

        /// <summary>
        /// The string's characters as single bytes (ASCII keywords and operators).
        /// </summary>
        public static byte[] GetByteString(string s)
        {
            var b = new byte[s.Length];
            for (int i = 0; i < s.Length; i++)
                b[i] = (byte)s[i];
            return b;
        }

        public static bool IsHex(this int c)
        {
            return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
        }

        private static int HexValue(int c)
        {
            if (c >= '0' && c <= '9')
                return c - '0';
            if (c >= 'a' && c <= 'f')
                return c - 'a' + 10;
            if (c >= 'A' && c <= 'F')
                return c - 'A' + 10;
            return 0;
        }

        /// <summary>
        /// The byte of two hex digits; a missing second digit (0) counts as 0, as PDF asks for an odd hex string.
        /// </summary>
        public static byte GetHex(int c1, int c2)
        {
            return (byte)((HexValue(c1) << 4) | HexValue(c2));
        }

        /// <summary>
        /// A big-endian unsigned number of byteCount bytes (cross-reference stream fields); 0 bytes read as 0.
        /// </summary>
        public static long ReadBE(Stream stream, int byteCount)
        {
            long v = 0;
            for (int i = 0; i < byteCount; i++)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    throw new EndOfStreamException();
                v = (v << 8) | (uint)b;
            }
            return v;
        }

        /// <summary>
        /// Text bytes as a PDF string decodes them (UTF-16BE with FE FF, UTF-8 with its marker, else one byte a
        /// character).
        /// </summary>
        public static string BytesToString(byte[] bytes)
        {
            return new PdfString(bytes).AsString();
        }

        public static bool IsStringContainsUnicodeChars(string s)
        {
            foreach (char c in s)
                if (c > 255)
                    return true;
            return false;
        }

        /// <summary>
        /// A name character as written after the slash: regular characters as they are, delimiters, white space,
        /// '#' and characters outside 33..126 as #XX (characters above 255 as their UTF-8 bytes).
        /// </summary>
        public static void EncodeNameChar(char c, byte[] buf, ref int i)
        {
            if (c > 32 && c < 127 && "()<>[]{}/%#".IndexOf(c) < 0)
            {
                buf[i++] = (byte)c;
                return;
            }
            if (c <= 255)
            {
                buf[i++] = (byte)'#';
                buf[i++] = HexDigitsUpper[c >> 4];
                buf[i++] = HexDigitsUpper[c & 0xf];
                return;
            }
            foreach (byte b in Encoding.UTF8.GetBytes(new[] { c }))
            {
                buf[i++] = (byte)'#';
                buf[i++] = HexDigitsUpper[b >> 4];
                buf[i++] = HexDigitsUpper[b & 0xf];
            }
        }

        public static bool TryAsInt(object v, out int value)
        {
            switch (v)
            {
                case int i:
                    value = i;
                    return true;
                case float f when f == Math.Floor(f) && f >= int.MinValue && f <= int.MaxValue:
                    value = (int)f;
                    return true;
                default:
                    value = 0;
                    return false;
            }
        }

        public static bool TryAsFloat(object v, out float value)
        {
            switch (v)
            {
                case float f:
                    value = f;
                    return true;
                case int i:
                    value = i;
                    return true;
                default:
                    value = 0;
                    return false;
            }
        }

        public static bool TryAsFloat(object v, out float? value)
        {
            bool ok = TryAsFloat(v, out float f);
            value = ok ? f : (float?)null;
            return ok;
        }

        public static bool TryAsBool(object v, out bool value)
        {
            if (v is bool b)
            {
                value = b;
                return true;
            }
            value = false;
            return false;
        }

        /// <summary>
        /// PDF null gives a null value and counts as read.
        /// </summary>
        public static bool TryAsBool(object v, out bool? value)
        {
            if (v is bool b)
            {
                value = b;
                return true;
            }
            value = null;
            return v == PdfNull.Instance;
        }

        /// <summary>
        /// Names are read as strings.
        /// </summary>
        public static bool TryAsName(object v, out string value)
        {
            value = v as string;
            return value != null;
        }

        public static bool TryAsString(object v, out PdfString value)
        {
            value = v as PdfString;
            return value != null;
        }

        public static bool TryAsDict(object v, out IPdfDictHolder value)
        {
            value = v as IPdfDictHolder;
            return value != null;
        }

        /// <summary>
        /// A value as it reads in a message: names with their slash, strings in parentheses, containers by their
        /// object id or kind.
        /// </summary>
        public static string FormatValue(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case string name:
                    return "/" + name;
                case PdfString s:
                    return "(" + s.AsString() + ")";
                case float f:
                    return f.ToString("0.#####", System.Globalization.CultureInfo.InvariantCulture);
                case bool b:
                    return b ? "true" : "false";
                case PdfObject po:
                    return string.Format("[{0}] {1}", po.ObjID, po is IPdfDictHolder ? "dictionary" : FormatValue(po.GetValue()));
                case IPdfDictHolder _:
                    return "dictionary";
                case IPdfArrayHolder a:
                    return string.Format("array[{0}]", a.Value.Count);
                default:
                    return value.ToString();
            }
        }
    }
}
