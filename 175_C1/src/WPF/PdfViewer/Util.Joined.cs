// The WPF viewer's Util is a partial class (Util.cs holds its stream copies); the members its other files call
// (GetInt, Distance, IsNullOrWhiteSpace, AppendMatrix, GetBoundingRect) are joined here from the UWP viewer's copy,
// 041_C1XamlPdfViewer/src/Util.cs, whose code runs the same on WPF's Point, Rect and Matrix.
using System;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.PdfViewer
{
    internal static partial class Util
    {
        /// <summary>
        /// Reads 1 to 4 bytes as a big-endian integer and returns -1 for null, empty or longer
        /// input. Example: {0x01, 0x02} gives 258. Two bytes go through a short cast, so {0xFF,
        /// 0xFE} gives -2. Four bytes with the top bit set also come out negative, so -1 is not a
        /// unique error value.
        /// </summary>
        public static int GetInt(byte[] bytes)
        {
            if (bytes == null || bytes.Length > 4) return -1;

            int blength = bytes.Length;
            if (blength == 1)
            {
                return 0 | (short)bytes[0];
            }
            else if (blength == 2)
            {
                return (short)((bytes[0] << 8) | bytes[1]);
            }
            else if (blength == 3)
            {
                return 0 | (bytes[0] << 16) | (bytes[1] << 8) | bytes[2];
            }
            else if (blength == 4)
            {
                return (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
            }

            return -1;
        }



        /// <summary>
        /// Distance from the point to the nearest edge of the rectangle, not to its area. A point
        /// inside still gets a positive distance to the closest side.
        /// </summary>
        public static double Distance(Point point, Rect rect)
        {
            var p1 = new Point(rect.Left, rect.Top);
            var p2 = new Point(rect.Right, rect.Top);
            var p3 = new Point(rect.Left, rect.Bottom);
            var p4 = new Point(rect.Right, rect.Bottom);


            var d1 = PointToSegmentDist(p1, p2, point);
            var d2 = PointToSegmentDist(p3, p4, point);
            var d3 = PointToSegmentDist(p1, p3, point);
            var d4 = PointToSegmentDist(p2, p4, point);

            return Math.Min(Math.Min(Math.Min(d1, d2), d3), d4);
        }

        /// <summary>
        /// Dot product of AB and BC. A positive value means C lies beyond B along AB.
        /// </summary>
        private static double dot(Point a, Point b, Point c)
        {
            var ab = new Point();
            var bc = new Point();
            ab.X = b.X - a.X;
            ab.Y = b.Y - a.Y;
            bc.X = c.X - b.X;
            bc.Y = c.Y - b.Y;
            double dot = ab.X * bc.X + ab.Y * bc.Y;
            return dot;
        }

        /// <summary>
        /// Z component of AB x AC. Its absolute value divided by |AB| gives the perpendicular
        /// distance from C to line AB.
        /// </summary>
        private static double cross(Point a, Point b, Point c)
        {
            var ab = new Point();
            var ac = new Point();
            ab.X = b.X - a.X;
            ab.Y = b.Y - a.Y;
            ac.X = c.X - a.X;
            ac.Y = c.Y - a.Y;
            double cross = (ab.X * ac.Y - ab.Y * ac.X);
            return cross;
        }
        private static double distance(Point a, Point b)
        {
            double x = a.X - b.X;
            double y = a.Y - b.Y;
            return Math.Sqrt(x * x + y * y);
        }

        public static double PointToSegmentDist(Point a, Point b, Point c)
        {
            return LinePointDist(a, b, c, true);
        }
        /// <summary>
        /// For a segment, a point past either end gets the distance to that endpoint instead of the
        /// perpendicular distance. Example: A(0,0), B(2,0), C(3,1) gives the distance to B,
        /// sqrt(2). If A equals B, the division gives NaN or infinity.
        /// </summary>
        public static double LinePointDist(Point a, Point b, Point c, bool isSegment)
        {
            double dist = cross(a, b, c) / distance(a, b);
            if (isSegment)
            {
                if (dot(a, b, c) > 0)
                {
                    return distance(b, c);
                }

                if (dot(b, a, c) > 0)
                {
                    return distance(a, c);
                }
            }
            return Math.Abs(dist);
        }

        /// <summary>
        /// Applies the affine matrix with row-vector convention: x' = x*M11 + y*M21 + OffsetX.
        /// </summary>
        internal static Point TransformPoint(Point point, Matrix matrix)
        {
            var px = point.X;
            var py = point.Y;
            var resultPointX = px * matrix.M11 + py * matrix.M21 + matrix.OffsetX;
            var resultPointY = px * matrix.M12 + py * matrix.M22 + matrix.OffsetY;
            return new Point(resultPointX, resultPointY);
        }

        internal static void TransformPoints(Point[] points, Matrix matrix)
        {
            for (int i = 0; i < points.Length; i++)
            {
                var p = TransformPoint(points[i], matrix);
                // Point is a struct, so writing to the array element directly is what changes the
                // caller's array.
                points[i].X = p.X;
                points[i].Y = p.Y;
            }
        }

        /// <summary>
        /// Axis-aligned bounds of the transformed rectangle. All four corners are needed because
        /// rotation or skew can move any corner to an extreme. Example: a 2x1 rect rotated 90
        /// degrees gives a 1x2 box.
        /// </summary>
        internal static Rect GetBoundingRect(Rect rect, Matrix matrix)
        {
            if (matrix == Matrix.Identity)
            {
                return rect;
            }

            var points = new Point[4];
            points[0] = new Point(rect.Left, rect.Top);
            points[1] = new Point(rect.Right, rect.Top);
            points[2] = new Point(rect.Right, rect.Bottom);
            points[3] = new Point(rect.Left, rect.Bottom);
            TransformPoints(points, matrix);

            var horizontalBounds = new double[]
            {
                points[0].X, points[1].X, points[2].X, points[3].X
            };
            var verticalBounds = new double[]
            {
                points[0].Y, points[1].Y, points[2].Y, points[3].Y
            };
            var width2 = Math.Min(Math.Min(horizontalBounds[0], horizontalBounds[1]), Math.Min(horizontalBounds[2], horizontalBounds[3]));
            var width3 = Math.Max(Math.Max(horizontalBounds[0], horizontalBounds[1]), Math.Max(horizontalBounds[2], horizontalBounds[3]));
            var height2 = Math.Min(Math.Min(verticalBounds[0], verticalBounds[1]), Math.Min(verticalBounds[2], verticalBounds[3]));
            var height3 = Math.Max(Math.Max(verticalBounds[0], verticalBounds[1]), Math.Max(verticalBounds[2], verticalBounds[3]));
            var transformedRect = new Rect(new Point(width2, height2), new Point(width3, height3));
            return transformedRect;
        }

        public static bool IsNullOrWhiteSpace(string str)
        {
            if (string.IsNullOrEmpty(str))
                return true;

            for (int i = 0; i < str.Length; i++)
            {
                if (!char.IsWhiteSpace(str[i]))
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Returns matrix1 followed by matrix2: transforming by the result equals transforming by
        /// matrix1, then by matrix2.
        /// </summary>
        public static Matrix AppendMatrix(Matrix matrix1, Matrix matrix2)
        {
            return new Matrix(
                matrix1.M11 * matrix2.M11 + matrix1.M12 * matrix2.M21,
                matrix1.M11 * matrix2.M12 + matrix1.M12 * matrix2.M22,
                matrix1.M21 * matrix2.M11 + matrix1.M22 * matrix2.M21,
                matrix1.M21 * matrix2.M12 + matrix1.M22 * matrix2.M22,
                matrix1.OffsetX * matrix2.M11 + matrix1.OffsetY * matrix2.M21 + matrix2.OffsetX,
                matrix1.OffsetX * matrix2.M12 + matrix1.OffsetY * matrix2.M22 + matrix2.OffsetY);
        }

    }
}
