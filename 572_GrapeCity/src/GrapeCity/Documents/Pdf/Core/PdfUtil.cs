// The PDF library's helpers that its parser, writer, log and accessors call (byte strings, hex digits, names,
// big-endian numbers, the value conversions and their descriptions). Written from their callers.
using System;
using System.IO;
using System.Text;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Util
{
    internal static partial class PdfUtil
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

        public static bool TryAsInt(this object v, out int value)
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

        public static bool TryAsFloat(this object v, out float value)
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

        public static bool TryAsFloat(this object v, out float? value)
        {
            bool ok = TryAsFloat(v, out float f);
            value = ok ? f : (float?)null;
            return ok;
        }

        public static bool TryAsBool(this object v, out bool value)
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
        public static bool TryAsBool(this object v, out bool? value)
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
        public static bool TryAsName(this object v, out string value)
        {
            value = v as string;
            return value != null;
        }

        public static bool TryAsString(this object v, out PdfString value)
        {
            value = v as PdfString;
            return value != null;
        }

        public static bool TryAsDict(this object v, out IPdfDictHolder value)
        {
            value = v as IPdfDictHolder;
            return value != null;
        }

        public static bool TryAsArray(this object v, out IPdfArrayHolder value)
        {
            value = v as IPdfArrayHolder;
            return value != null;
        }

        /// <summary>
        /// A value as a log message names it: its PDF type and, for a simple value, the value.
        /// </summary>
        public static string GetObjectDescription(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case IPdfDictHolder d:
                    return d.ObjID.IsEmpty() ? "Dictionary" : $"Dictionary {d.ObjID}";
                case IPdfArrayHolder a:
                    return a.ObjID.IsEmpty() ? $"Array [{a.Value.Count}]" : $"Array [{a.Value.Count}] {a.ObjID}";
                case PdfString str:
                    return $"String ({str})";
                case string name:
                    return $"Name /{name}";
                default:
                    return $"{value.GetType().Name} {value}";
            }
        }

        /// <summary>
        /// A new bitmap for a decoded image, at the images' 96 dpi.
        /// </summary>
        public static Imaging.GcBitmap CreateBitmap(int width, int height, bool opaque)
        {
            return new Imaging.GcBitmap(width, height, opaque);
        }

        /// <summary>
        /// The drawing blend mode of a PDF blend mode (Compatible is Normal, ISO 32000-1, 11.3.5).
        /// </summary>
        public static Imaging.BlendMode PdfBlendModeToBlendMode(PdfBlendMode blendMode)
        {
            switch (blendMode)
            {
                case PdfBlendMode.Multiply: return Imaging.BlendMode.Multiply;
                case PdfBlendMode.Screen: return Imaging.BlendMode.Screen;
                case PdfBlendMode.Overlay: return Imaging.BlendMode.Overlay;
                case PdfBlendMode.Darken: return Imaging.BlendMode.Darken;
                case PdfBlendMode.Lighten: return Imaging.BlendMode.Lighten;
                case PdfBlendMode.ColorDodge: return Imaging.BlendMode.ColorDodge;
                case PdfBlendMode.ColorBurn: return Imaging.BlendMode.ColorBurn;
                case PdfBlendMode.HardLight: return Imaging.BlendMode.HardLight;
                case PdfBlendMode.SoftLight: return Imaging.BlendMode.SoftLight;
                case PdfBlendMode.Difference: return Imaging.BlendMode.Difference;
                case PdfBlendMode.Exclusion: return Imaging.BlendMode.Exclusion;
                case PdfBlendMode.Hue: return Imaging.BlendMode.Hue;
                case PdfBlendMode.Saturation: return Imaging.BlendMode.Saturation;
                case PdfBlendMode.Color: return Imaging.BlendMode.Color;
                case PdfBlendMode.Luminosity: return Imaging.BlendMode.Luminosity;
                default: return Imaging.BlendMode.Normal;
            }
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
