// The value readers of Util that the CID fonts, CIDSystemInfo, AdobeCMap and the font descriptor call (ParseInt,
// ParseDouble, ParseString of a parsed PDF value; ReadUInt, ReadUShort, ReadUTF16 of big-endian bytes): they stood in
// no part of this library; written from those callers. A parsed number is its text (PdfParser), a CMap token an int.
using System;
using System.Globalization;
using System.Text;

namespace C1.TorveRex.Reader.Font
{
    internal partial class Util
    {
        /// <summary>
        /// An integer of a parsed value (a number's text, an int, a double); 0 for null or another value.
        /// </summary>
        public static int ParseInt(object value)
        {
            value = PdfObject.Dereference(value);
            if (value is int i)
                return i;
            if (value is double d)
                return (int)d;
            double parsed;
            if (value is string s && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
                return (int)parsed;
            return 0;
        }

        /// <summary>
        /// A number of a parsed value; 0 for null or another value.
        /// </summary>
        public static double ParseDouble(object value)
        {
            value = PdfObject.Dereference(value);
            if (value is int i)
                return i;
            if (value is double d)
                return d;
            return value is string s ? ParseDouble(s) : 0;
        }

        /// <summary>
        /// The text of a PDF string (bytes, UTF-16 with its byte order mark or single bytes) or of a name.
        /// </summary>
        public static string ParseString(object value)
        {
            value = PdfObject.Dereference(value);
            if (value is byte[] bytes)
            {
                if (bytes.Length >= 2 && bytes[0] == 0xFE && bytes[1] == 0xFF)
                    return Encoding.BigEndianUnicode.GetString(bytes, 2, bytes.Length - 2);
                var chars = new char[bytes.Length];
                for (int i = 0; i < bytes.Length; i++)
                    chars[i] = (char)bytes[i];
                return new string(chars);
            }
            return value as string;
        }

        /// <summary>
        /// An unsigned integer of up to four big-endian bytes (a CMap code).
        /// </summary>
        public static uint ReadUInt(byte[] bytes)
        {
            return ReadUInt(bytes, 0, bytes.Length);
        }

        public static uint ReadUInt(byte[] bytes, int offset, int length)
        {
            uint value = 0;
            for (int i = offset; i < offset + length; i++)
                value = value << 8 | bytes[i];
            return value;
        }

        public static ushort ReadUShort(byte[] bytes, int offset)
        {
            return (ushort)(bytes[offset] << 8 | bytes[offset + 1]);
        }

        /// <summary>
        /// The characters of big-endian UTF-16 bytes.
        /// </summary>
        public static char[] ReadUTF16(byte[] bytes)
        {
            var chars = new char[bytes.Length / 2];
            for (int i = 0; i < chars.Length; i++)
                chars[i] = (char)ReadUShort(bytes, i * 2);
            return chars;
        }
    }
}
