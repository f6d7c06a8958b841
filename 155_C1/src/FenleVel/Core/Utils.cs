using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace C1.FenleVel
{
    /// <summary>
    /// The engine's value helpers: the invariant number format that report and RDL text is written
    /// and read with, the tests and conversions that aggregates, lengths and parameters apply to
    /// the values of a report's data, the text forms of the arrays, points and rectangles that
    /// serialized objects store in attributes, and the zlib compression of stored binary data.
    /// Written from the engine's callers (members they call only).
    /// </summary>
    internal static partial class Utils
    {
        private static readonly NumberFormatInfo s_floatFormatInfo = CreateFloatFormatInfo();

        private static NumberFormatInfo CreateFloatFormatInfo()
        {
            NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            nfi.NumberDecimalSeparator = ".";
            nfi.NumberGroupSeparator = string.Empty;
            return NumberFormatInfo.ReadOnly(nfi);
        }

        /// <summary>Whether the flag's bits are all set in flags.</summary>
        public static bool GetFlag(int flags, int flag)
        {
            return (flags & flag) == flag;
        }

        /// <summary>Sets or clears the flag's bits in flags.</summary>
        public static void SetFlag(ref int flags, int flag, bool value)
        {
            if (value)
                flags |= flag;
            else
                flags &= ~flag;
        }

        /// <summary>
        /// The culture-independent format ("." as the decimal separator, no grouping) in which
        /// numbers are stored in report definitions.
        /// </summary>
        public static NumberFormatInfo FloatFormatInfo
        {
            get { return s_floatFormatInfo; }
        }

        /// <summary>
        /// True for a value of one of the CLR numeric types. Text, even "12", is no number:
        /// aggregates skip it.
        /// </summary>
        public static bool IsNumber(object v)
        {
            if (v == null)
                return false;
            switch (Type.GetTypeCode(v.GetType()))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return !v.GetType().IsEnum;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The value as a double; throws <see cref="ArgumentException"/> when it is not a number.
        /// </summary>
        public static double AsNumber(object v)
        {
            if (!IsNumber(v))
                throw new ArgumentException(string.Format("The value '{0}' is not a number.", v));
            return Convert.ToDouble(v, s_floatFormatInfo);
        }

        /// <summary>
        /// Orders two values of a report's data: null (or DBNull) before anything else, numbers of
        /// any numeric types by value, values of one comparable type by their own order, any other
        /// pair by their invariant text.
        /// </summary>
        public static int CompareObjects(object v1, object v2)
        {
            bool null1 = v1 == null || v1 is DBNull;
            bool null2 = v2 == null || v2 is DBNull;
            if (null1 || null2)
                return null1 == null2 ? 0 : (null1 ? -1 : 1);
            if (IsNumber(v1) && IsNumber(v2))
            {
                if (v1 is decimal && v2 is decimal)
                    return ((decimal)v1).CompareTo((decimal)v2);
                return AsNumber(v1).CompareTo(AsNumber(v2));
            }
            if (v1.GetType() == v2.GetType())
            {
                IComparable c = v1 as IComparable;
                if (c != null)
                    return c.CompareTo(v2);
            }
            return string.Compare(Convert.ToString(v1, CultureInfo.InvariantCulture),
                Convert.ToString(v2, CultureInfo.InvariantCulture), StringComparison.Ordinal);
        }
            private const char ListSeparator = ',';

        /// <summary>Floats as invariant text, comma-separated; null stays null.</summary>
        public static string FloatArrayToString(float[] values)
        {
            if (values == null)
                return null;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0)
                    sb.Append(ListSeparator);
                sb.Append(values[i].ToString("R", s_floatFormatInfo));
            }
            return sb.ToString();
        }

        /// <summary>Reads what <see cref="FloatArrayToString"/> writes; null stays null, "" gives no values.</summary>
        public static float[] FloatArrayFromString(string s)
        {
            if (s == null)
                return null;
            if (s.Length == 0)
                return new float[0];
            string[] parts = s.Split(ListSeparator);
            float[] values = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                values[i] = float.Parse(parts[i], NumberStyles.Float, s_floatFormatInfo);
            return values;
        }

        /// <summary>Colours in their RDL text (a name or #AARRGGBB), comma-separated; null stays null.</summary>
        public static string ColorArrayToString(Color[] colors)
        {
            if (colors == null)
                return null;
            string[] parts = new string[colors.Length];
            for (int i = 0; i < colors.Length; i++)
                parts[i] = GraphicsUtils.ColorToRdlString(colors[i]);
            return string.Join(ListSeparator.ToString(), parts);
        }

        /// <summary>Reads what <see cref="ColorArrayToString"/> writes; an unknown colour throws.</summary>
        public static Color[] ColorArrayFromString(string s)
        {
            if (s == null)
                return null;
            if (s.Length == 0)
                return new Color[0];
            string[] parts = s.Split(ListSeparator);
            Color[] colors = new Color[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].Length == 0)
                    colors[i] = Color.Empty;
                else if (!GraphicsUtils.TryParseRdlColor(parts[i], out colors[i]))
                    throw new FormatException(string.Format("'{0}' is no colour.", parts[i]));
            }
            return colors;
        }

        public static string PointFToString(PointF pt)
        {
            return FloatArrayToString(new float[] { pt.X, pt.Y });
        }

        public static PointF PointFFromString(string s)
        {
            float[] v = FloatArrayFromString(s);
            if (v == null || v.Length != 2)
                throw new FormatException(string.Format("'{0}' is no point.", s));
            return new PointF(v[0], v[1]);
        }

        public static string RectangleFToString(RectangleF rc)
        {
            return FloatArrayToString(new float[] { rc.X, rc.Y, rc.Width, rc.Height });
        }

        public static RectangleF RectangleFFromString(string s)
        {
            float[] v = FloatArrayFromString(s);
            if (v == null || v.Length != 4)
                throw new FormatException(string.Format("'{0}' is no rectangle.", s));
            return new RectangleF(v[0], v[1], v[2], v[3]);
        }

        /// <summary>
        /// Compresses the whole content of the stream (wherever its position stands) into a zlib
        /// stream: the two-byte header, the deflated data and the Adler-32 checksum of the input.
        /// </summary>
        public static MemoryStream Compress(MemoryStream source, C1.C1Zip.CompressionLevelEnum level)
        {
            byte[] data = source.ToArray();
            MemoryStream result = new MemoryStream();
            result.WriteByte(0x78);
            result.WriteByte(level == C1.C1Zip.CompressionLevelEnum.BestCompression ? (byte)0xDA
                : level == C1.C1Zip.CompressionLevelEnum.BestSpeed || level == C1.C1Zip.CompressionLevelEnum.NoCompression ? (byte)0x01 : (byte)0x9C);
            using (DeflateStream deflate = new DeflateStream(result, level == C1.C1Zip.CompressionLevelEnum.BestSpeed || level == C1.C1Zip.CompressionLevelEnum.NoCompression
                ? CompressionLevel.Fastest : CompressionLevel.Optimal, true))
            {
                deflate.Write(data, 0, data.Length);
            }
            uint adler = Adler32(data, 0, data.Length);
            result.WriteByte((byte)(adler >> 24));
            result.WriteByte((byte)(adler >> 16));
            result.WriteByte((byte)(adler >> 8));
            result.WriteByte((byte)adler);
            result.Position = 0;
            return result;
        }

        /// <summary>
        /// Inflates a zlib stream written by <see cref="Compress"/>; data that is no zlib stream (a
        /// wrong header, broken deflate data or a checksum that does not match) throws
        /// <see cref="C1.C1Zip.ZLib.ZStreamException"/>, on which callers read the bytes as they are.
        /// </summary>
        public static MemoryStream Decompress(MemoryStream source)
        {
            byte[] data = source.ToArray();
            if (data.Length < 6 || (data[0] & 0x0F) != 8 || (data[0] >> 4) > 7 || ((data[0] << 8) | data[1]) % 31 != 0 || (data[1] & 0x20) != 0)
                throw new C1.C1Zip.ZLib.ZStreamException("incorrect header check");
            MemoryStream result = new MemoryStream();
            try
            {
                using (DeflateStream inflate = new DeflateStream(new MemoryStream(data, 2, data.Length - 6), CompressionMode.Decompress))
                    inflate.CopyTo(result);
            }
            catch (InvalidDataException x)
            {
                throw new C1.C1Zip.ZLib.ZStreamException("invalid deflate data", x);
            }
            byte[] inflated = result.ToArray();
            int n = data.Length;
            uint expected = ((uint)data[n - 4] << 24) | ((uint)data[n - 3] << 16) | ((uint)data[n - 2] << 8) | data[n - 1];
            if (Adler32(inflated, 0, inflated.Length) != expected)
                throw new C1.C1Zip.ZLib.ZStreamException("incorrect data check");
            result.Position = 0;
            return result;
        }

        private static uint Adler32(byte[] data, int offset, int count)
        {
            const uint Mod = 65521;
            uint a = 1, b = 0;
            for (int i = offset; i < offset + count; i++)
            {
                a = (a + data[i]) % Mod;
                b = (b + a) % Mod;
            }
            return (b << 16) | a;
        }
    }
}
