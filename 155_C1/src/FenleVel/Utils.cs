// C1.FenleVel.Utils' members that only the engine's files call (the rest is src/FenleVel/Core/Utils.cs): unit
// conversion and rounding of the layout's lengths, the colour tests, byte flags, value conversions of the
// expression evaluators, and the document a print document, report or exporter's document stands for. Written
// from their callers (the fragments, text layout, exporters, LengthExp, the RDL script engine).
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;

namespace C1.FenleVel
{
    internal static partial class Utils
    {
        public static readonly Color TransparentColor = Color.Transparent;
        public static readonly Color WhiteColor = Color.White;
        public static readonly Color BlackColor = Color.Black;

        #region units

        /// <summary>
        /// The length of one inch in <paramref name="unit"/>; a pixel's size is the resolution <paramref name="dpi"/>.
        /// Document units are the engine's 1/300 inch, Default stands for them; Display is 1/75 inch. The units
        /// that take a font (Em, Ex, LineSpacing) have no fixed size and throw.
        /// </summary>
        private static double PerInch(UnitTypeEnum unit, double dpi)
        {
            if (unit == UnitTypeEnum.Pixel)
            {
                if (dpi <= 0)
                    throw new ArgumentOutOfRangeException("dpi");
                return dpi;
            }
            double[] fixedSizes = { 300, 300, 1, 25.4, 6, double.NaN, 72, 1440, 100, 75, 2.54 };
            int i = (int)unit;
            if (i < 0 || i >= fixedSizes.Length)
                throw new ArgumentException(unit.ToString(), "unit");
            return fixedSizes[i];
        }

        /// <summary>A length in <paramref name="from"/> units at <paramref name="fromDpi"/> as a length in
        /// <paramref name="to"/> units at <paramref name="toDpi"/> (a resolution is read only for pixels).</summary>
        public static double ConvertUnits(double value, UnitTypeEnum from, UnitTypeEnum to, float fromDpi, float toDpi)
        {
            if (from == to && (from != UnitTypeEnum.Pixel || fromDpi == toDpi))
                return value;
            return value / PerInch(from, fromDpi) * PerInch(to, toDpi);
        }

        /// <summary>A length converted at one resolution on both sides.</summary>
        public static double ConvertUnits(double value, UnitTypeEnum from, UnitTypeEnum to, float dpi)
        {
            return ConvertUnits(value, from, to, dpi, dpi);
        }

        /// <summary>A length converted between units with no pixels.</summary>
        public static double ConvertUnits(double value, UnitTypeEnum from, UnitTypeEnum to)
        {
            return ConvertUnits(value, from, to, 0f, 0f);
        }

        public static PointD ConvertUnits(PointD value, UnitTypeEnum from, UnitTypeEnum to, float fromDpiX, float fromDpiY, float toDpiX, float toDpiY)
        {
            return new PointD(ConvertUnits(value.X, from, to, fromDpiX, toDpiX), ConvertUnits(value.Y, from, to, fromDpiY, toDpiY));
        }

        /// <summary>The name the text layout uses for converting a point.</summary>
        public static PointD ConvertPoint(PointD value, UnitTypeEnum from, UnitTypeEnum to, float fromDpiX, float fromDpiY, float toDpiX, float toDpiY)
        {
            return ConvertUnits(value, from, to, fromDpiX, fromDpiY, toDpiX, toDpiY);
        }

        public static SizeD ConvertUnits(SizeD value, UnitTypeEnum from, UnitTypeEnum to, float fromDpiX, float fromDpiY, float toDpiX, float toDpiY)
        {
            return new SizeD(ConvertUnits(value.Width, from, to, fromDpiX, toDpiX), ConvertUnits(value.Height, from, to, fromDpiY, toDpiY));
        }

        public static RectangleD ConvertUnits(RectangleD value, UnitTypeEnum from, UnitTypeEnum to, float fromDpiX, float fromDpiY, float toDpiX, float toDpiY)
        {
            return new RectangleD(
                ConvertUnits(new PointD(value.X, value.Y), from, to, fromDpiX, fromDpiY, toDpiX, toDpiY),
                ConvertUnits(new SizeD(value.Width, value.Height), from, to, fromDpiX, fromDpiY, toDpiX, toDpiY));
        }

        /// <summary>A rectangle converted at one horizontal and one vertical resolution on both sides.</summary>
        public static RectangleD ConvertUnits(RectangleD value, UnitTypeEnum from, UnitTypeEnum to, float dpiX, float dpiY)
        {
            return ConvertUnits(value, from, to, dpiX, dpiY, dpiX, dpiY);
        }

        public static SizeD ConvertUnits(SizeD value, UnitTypeEnum from, UnitTypeEnum to, float dpiX, float dpiY)
        {
            return ConvertUnits(value, from, to, dpiX, dpiY, dpiX, dpiY);
        }

        /// <summary>The nearest whole number (halves to even, as Math.Round).</summary>
        public static int Round(double value)
        {
            return (int)Math.Round(value);
        }

        public static Point Round(PointD value)
        {
            return new Point(Round(value.X), Round(value.Y));
        }

        public static Size Round(SizeD value)
        {
            return new Size(Round(value.Width), Round(value.Height));
        }

        /// <summary>The rectangle whose edges are the rounded edges (so neighbours stay adjacent).</summary>
        public static Rectangle Round(RectangleD value)
        {
            int left = Round(value.Left);
            int top = Round(value.Top);
            return new Rectangle(left, top, Round(value.Right) - left, Round(value.Bottom) - top);
        }

        public static RectangleD RectangleDFromCorners(double left, double top, double right, double bottom)
        {
            return new RectangleD(left, top, right - left, bottom - top);
        }

        /// <summary>An angle in degrees brought into [0, 360).</summary>
        public static float NormalizeAngle(float angle)
        {
            float a = angle % 360f;
            return a < 0 ? a + 360f : a;
        }

        #endregion

        #region colours

        /// <summary>A WPF colour as a GDI+ one (the engine's WPF flavour keeps its colours as WPF's).</summary>
        public static Color FromWpfColor(this System.Windows.Media.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>A colour the GDI+ flavour's classes (018's fields, 015's styles) already keep as GDI+'s:
        /// the engine's WPF-flavoured code converts it all the same, and it stays as it is.</summary>
        public static Color FromWpfColor(this Color color)
        {
            return color;
        }

        /// <summary>A GDI+ colour as a WPF one.</summary>
        public static System.Windows.Media.Color ToWpfColor(this Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>A colour the WPF flavour's classes already keep as WPF's stays as it is.</summary>
        public static System.Windows.Media.Color ToWpfColor(this System.Windows.Media.Color color)
        {
            return color;
        }

        /// <summary>Whether the colour is unset.</summary>
        public static bool IsColorEmpty(Color color)
        {
            return color.IsEmpty;
        }

        /// <summary>Whether the colour paints nothing (unset colours included).</summary>
        public static bool IsColorTransparent(this Color color)
        {
            return color.A == 0;
        }

        public static bool IsColorWhite(this Color color)
        {
            return color.ToArgb() == WhiteColor.ToArgb();
        }

        public static bool IsColorBlack(Color color)
        {
            return color.ToArgb() == BlackColor.ToArgb();
        }

        /// <summary>Equal by their ARGB value (a named and an unnamed colour alike), an unset colour only to an
        /// unset one.</summary>
        public static bool IsColorEquals(Color a, Color b)
        {
            return a.IsEmpty == b.IsEmpty && a.ToArgb() == b.ToArgb();
        }

        #endregion

        #region flags

        public static bool HasFlag(int flags, int flag)
        {
            return (flags & flag) == flag;
        }

        public static bool HasByteFlag(byte flags, int flag)
        {
            return (flags & flag) == flag;
        }

        public static void SetByteFlag(ref byte flags, int flag, bool value)
        {
            flags = value ? (byte)(flags | flag) : (byte)(flags & ~flag);
        }

        #endregion

        #region values

        /// <summary>Whether the evaluators take the value as a number (the CLR numeric types; text is no
        /// number).</summary>
        public static bool IsNumericValue(object value)
        {
            return IsNumber(value);
        }

        /// <summary>The value as a double: numbers and booleans converted, text parsed as invariant text, null
        /// and DBNull as 0.</summary>
        public static double ToDoubleValue(object value)
        {
            if (value == null || value is DBNull)
                return 0;
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The value as invariant text for messages; null as an empty string.</summary>
        public static string ObjToString(object value)
        {
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static string EmptyIfNull(string s)
        {
            return s ?? string.Empty;
        }

        public static bool TryParseInt(string s, out int value)
        {
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        public static string[] StringCollectionToArray(StringCollection strings)
        {
            if (strings == null)
                return null;
            string[] result = new string[strings.Count];
            strings.CopyTo(result, 0);
            return result;
        }

        /// <summary>Whether a collection and an array hold the same strings in the same order (null counts as
        /// empty).</summary>
        public static bool CompareStringCollectionAndArray(StringCollection strings, string[] array)
        {
            int count = strings == null ? 0 : strings.Count;
            int length = array == null ? 0 : array.Length;
            if (count != length)
                return false;
            for (int i = 0; i < count; i++)
            {
                if (!string.Equals(strings[i], array[i], StringComparison.Ordinal))
                    return false;
            }
            return true;
        }

        #endregion

        #region documents

        /// <summary>The print document that <paramref name="document"/> is or that a report renders into;
        /// null for anything else.</summary>
        public static C1PrintDocument AsC1PrintDocument(object document)
        {
            C1PrintDocument doc = document as C1PrintDocument;
            if (doc != null)
                return doc;
            C1.TalleRen.TalleRen report = document as C1.TalleRen.TalleRen;
            return report == null ? null : report.BeldaTor;
        }

        public static bool IsC1PrintDocument(object document)
        {
            return AsC1PrintDocument(document) != null;
        }

        public static bool IsC1PrintDocumentType(Type type)
        {
            return type != null && (typeof(C1PrintDocument).IsAssignableFrom(type) || typeof(C1.TalleRen.TalleRen).IsAssignableFrom(type));
        }

        #endregion

        /// <summary>The tolerance lengths in each unit are compared with (indexed by UnitTypeEnum): a hundredth of a
        /// millimetre (1/2540 inch) in that unit; the units with no fixed size (Pixel, Em, Ex, LineSpacing) have none
        /// (NaN: a pixel's is the inch's times the resolution).</summary>
        internal static readonly double[] s_comparePrecisions = CreateComparePrecisions();

        private static double[] CreateComparePrecisions()
        {
            UnitTypeEnum[] units = (UnitTypeEnum[])Enum.GetValues(typeof(UnitTypeEnum));
            double[] precisions = new double[units.Length];
            foreach (UnitTypeEnum unit in units)
            {
                int i = (int)unit;
                bool fixedSize = i <= (int)UnitTypeEnum.Cm && unit != UnitTypeEnum.Pixel;
                precisions[i] = fixedSize ? PerInch(unit, 0) / 2540.0 : double.NaN;
            }
            return precisions;
        }

        /// <summary>Compares lengths and angles within a tolerance: values closer than it are equal (015's
        /// text and page areas, 019's document, 519's text layout and fragments, 155's RDL layout).</summary>
        public class FC
        {
            private double _epsilon;

            /// <summary>A comparer with the engine's default tolerance (0.001); a document sets its own by its
            /// unit (<see cref="ComparePrecision"/>).</summary>
            public FC()
                : this(0.001)
            {
            }

            public FC(double epsilon)
            {
                ComparePrecision = epsilon;
            }

            /// <summary>The tolerance: values closer than it are equal.</summary>
            public double ComparePrecision
            {
                get { return _epsilon; }
                set
                {
                    if (value < 0 || double.IsNaN(value))
                        throw new System.ArgumentOutOfRangeException(nameof(value));
                    _epsilon = value;
                }
            }

            /// <summary>a equals b within the tolerance.</summary>
            public bool EQ(double a, double b) => System.Math.Abs(a - b) <= _epsilon;

            /// <summary>a is less than b by more than the tolerance.</summary>
            public bool L(double a, double b) => a < b - _epsilon;

            /// <summary>a is greater than b by more than the tolerance.</summary>
            public bool G(double a, double b) => a > b + _epsilon;

            /// <summary>a is less than b or equal to it within the tolerance.</summary>
            public bool LEQ(double a, double b) => a <= b + _epsilon;

            /// <summary>a is greater than b or equal to it within the tolerance.</summary>
            public bool GEQ(double a, double b) => a >= b - _epsilon;

            /// <summary>Whether the pieces [min1, max1] and [min2, max2] share more than the tolerance (pieces
            /// that only touch do not intersect).</summary>
            public bool IsPiecesIntersect(double min1, double max1, double min2, double max2)
            {
                return L(min1, max2) && L(min2, max1);
            }
        }
    }
}
