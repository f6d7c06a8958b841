// Written from its callers (CharIndex, PdfTextPage, PdfTextline, TextState, GraphicsState, AnnotationHelper): the reader's helpers for character codes, blank
// text and the distance from a point to a text box. No part declares them for this library.
using System;
using C1.Win.Interop;

namespace C1.TorveRex.Reader
{
    internal static class Util
    {
        /// <summary>
        /// Reads 1 to 4 bytes as a big-endian integer; null or longer input gives -1. Two bytes are read as a short,
        /// so {0xFF, 0xFE} gives -2.
        /// </summary>
        public static int GetInt(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0 || bytes.Length > 4)
            {
                return -1;
            }
            int value = 0;
            foreach (byte b in bytes)
            {
                value = (value << 8) | b;
            }
            return bytes.Length == 2 ? (short)value : value;
        }

        /// <summary>
        /// A number as the parser reads it (its text, or a reference to it); 0 when it is none.
        /// </summary>
        public static double ParseDouble(object value)
        {
            double result;
            double.TryParse(PdfObject.Dereference(value) as string, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result);
            return result;
        }

        /// <summary>
        /// The product m1 × m2 of two affine matrices (row vectors: a point goes through m1, then m2).
        /// </summary>
        public static Matrix AppendMatrix(Matrix m1, Matrix m2)
        {
            return new Matrix(
                m1.M11 * m2.M11 + m1.M12 * m2.M21,
                m1.M11 * m2.M12 + m1.M12 * m2.M22,
                m1.M21 * m2.M11 + m1.M22 * m2.M21,
                m1.M21 * m2.M12 + m1.M22 * m2.M22,
                m1.OffsetX * m2.M11 + m1.OffsetY * m2.M21 + m2.OffsetX,
                m1.OffsetX * m2.M12 + m1.OffsetY * m2.M22 + m2.OffsetY);
        }

        public static bool IsNullOrWhiteSpace(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return true;
            }
            foreach (char c in str)
            {
                if (!char.IsWhiteSpace(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The distance from the point to the nearest edge of the rectangle; a point inside is measured to its
        /// closest side.
        /// </summary>
        public static double Distance(Point point, Rect rect)
        {
            var tl = new Point(rect.Left, rect.Top);
            var tr = new Point(rect.Right, rect.Top);
            var bl = new Point(rect.Left, rect.Bottom);
            var br = new Point(rect.Right, rect.Bottom);
            return Math.Min(Math.Min(SegmentDistance(tl, tr, point), SegmentDistance(bl, br, point)),
                Math.Min(SegmentDistance(tl, bl, point), SegmentDistance(tr, br, point)));
        }

        private static double SegmentDistance(Point a, Point b, Point p)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y;
            double len2 = dx * dx + dy * dy;
            double t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2));
            double x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return Math.Sqrt(x * x + y * y);
        }
    }
}
