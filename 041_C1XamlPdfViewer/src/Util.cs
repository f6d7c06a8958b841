/*
 * Static helpers for the viewer. They cover culture-tolerant number parsing and reflection-based
 * clearing of data bindings across a visual tree. They decode big-endian byte integers and measure
 * the distance from a point to a rectangle's edges. They also transform, compose and invert affine
 * matrices in row-vector form, copy TextBlock formatting, and build bitmaps from streams. The
 * dependency-property cache, the Run pool and the single TextBlock are static and shared by every
 * call. CopyFrom therefore hands back the same object each time, and each call overwrites what the
 * previous one returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.PdfViewer
{
    static partial class Util
    {
        /// <summary>
        /// Tries the current culture first, then the invariant culture with NumberStyles.Any.
        /// TryParse leaves 0 on failure, so null or unparsable input returns 0 rather than
        /// throwing.
        /// </summary>
        public static double ParseDouble(string inputstring)
        {
            double result = 0;
            if (!Double.TryParse(inputstring, out result))
            {
                Double.TryParse(inputstring, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result);
            }
            return result;
        }

        /// <summary>
        /// Maps a runtime type to the dependency properties found on it and all its base types, so
        /// reflection runs once per type.
        /// </summary>
        private static Dictionary<Type, IList<DependencyProperty>> _typePropertiesCache = new Dictionary<Type, IList<DependencyProperty>>();
        /// <summary>
        /// Walks from the given type up through each BaseType. At each level it reads every
        /// property whose type is DependencyProperty through GetValue(null), which works for the
        /// static identifier properties. The empty list is cached before it is filled, and the loop
        /// then fills that same cached list.
        /// </summary>
        private static IList<DependencyProperty> GetDependencyProperties(Type type)
        {
            if (_typePropertiesCache.ContainsKey(type))
                return _typePropertiesCache[type];
            var result = new List<DependencyProperty>();
            _typePropertiesCache.Add(type, result);
            do
            {
                foreach (var propertyInfo in type.GetRuntimeProperties())
                {
                    if (propertyInfo.PropertyType == typeof(DependencyProperty))
                    {
                        var property = propertyInfo.GetValue(null) as DependencyProperty;
                        if (property != null)
                        {
                            result.Add(property);
                        }
                    }
                }
                type = type.GetTypeInfo().BaseType;
            } while (type != null);
            return result;
        }

        /// <summary>
        /// Yields matches depth-first, each child before its own descendants. It recurses into
        /// every child, matching or not, so nested matches under non-matching parents are found.
        /// The root is never yielded, and a null root yields nothing.
        /// </summary>
        public static IEnumerable<T> GetChildrenOfType<T>(DependencyObject e) where T : DependencyObject
        {
            if (e == null)
                yield break;
            var count = VisualTreeHelper.GetChildrenCount(e);
            for (var i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(e, i);
                if (child != null && child is T)
                {
                    yield return (T)child;
                }
                foreach (var item in GetChildrenOfType<T>(child))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Covers descendants only, not e itself. ClearValue removes the local value, which is
        /// where the binding lives, so each such property falls back to its style or default value.
        /// </summary>
        public static void CancelBindings(FrameworkElement e)
        {
            foreach (var element in GetChildrenOfType<FrameworkElement>(e))
            {
                var props = GetDependencyProperties(element.GetType());
                for (int i = 0; i < props.Count; i++)
                {
                    if (element.GetBindingExpression(props[i]) != null)
                    {
                        element.ClearValue(props[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Reads 1 to 4 bytes as a big-endian integer, for example {0x01, 0x02} gives 258. Null,
        /// empty or longer-than-4 input returns -1. The two-byte case passes through short and
        /// sign-extends, so {0xFF, 0xFF} also gives -1. Four bytes with the top bit set give a
        /// negative int, while one or three bytes never do.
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
        /// Takes the smallest distance to the four edges, so a point inside the rectangle gets its
        /// distance to the nearest edge, not 0.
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
        /// Dot product of AB and BC. A positive result means C lies past B in the direction from A
        /// to B.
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
        /// Z component of AB × AC. Its absolute value is |AB| times C's perpendicular distance from
        /// line AB, and its sign tells which side C is on.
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
        /// Uses the perpendicular distance |cross| / |AB|. For a segment, a point past either end
        /// measures to that endpoint instead. For a = (0,0) and b = (4,0), c = (6,3) gives dot 8
        /// &gt; 0, so the result is √13. For c = (2,3), both dots are -8, so the result is 12 / 4 =
        /// 3.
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
        /// Row-vector convention: x' = x·M11 + y·M21 + OffsetX. With M11 = M22 = 2 and OffsetX =
        /// 10, (3,4) becomes (16,8).
        /// </summary>
        internal static Point TransformPoint(Point point, Matrix matrix)
        {
            var px = point.X;
            var py = point.Y;
            var resultPointX = px * matrix.M11 + py * matrix.M21 + matrix.OffsetX;
            var resultPointY = px * matrix.M12 + py * matrix.M22 + matrix.OffsetY;
            return new Point(resultPointX, resultPointY);
        }

        /// <summary>
        /// Rewrites the array in place. Point is a struct, so assigning through points[i] updates
        /// the stored element.
        /// </summary>
        internal static void TransformPoints(Point[] points, Matrix matrix)
        {
            for (int i = 0; i < points.Length; i++)
            {
                var p = TransformPoint(points[i], matrix);
                points[i].X = p.X;
                points[i].Y = p.Y;
            }
        }

        /// <summary>
        /// Returns the axis-aligned box around the four transformed corners. Rect (0,0,2,1) under a
        /// 90° rotation (M12 = 1, M21 = -1) maps to corners (0,0), (0,2), (-1,2) and (-1,0), which
        /// gives Rect(-1,0,1,2). The identity matrix returns the input unchanged.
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
        /// Copies in 4096-byte chunks from the source's current position until Read returns 0.
        /// Neither stream is rewound or flushed.
        /// </summary>
        public static void CopyTo(Stream source, Stream destination)
        {
            int num;
            byte[] buffer = new byte[4096];
            while ((num = source.Read(buffer, 0, (int)buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, num);
            }
        }

        /// <summary>
        /// Computes matrix1 × matrix2 in row-vector form, so the result applies matrix1 first and
        /// matrix2 second: TransformPoint(p, result) equals TransformPoint(TransformPoint(p,
        /// matrix1), matrix2).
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

        /// <summary>
        /// Inverts the 2×2 part through its adjugate over the determinant, and the offset becomes
        /// the negated offset run through that inverse. For scale 2 with OffsetX 10: det = 4, M11 =
        /// 0.5, OffsetX = -5. A zero determinant makes invDet infinite, so the entries come out
        /// infinite or NaN with no exception.
        /// </summary>
        public static Matrix GetInverse(this Matrix m)
        {
            double det = m.M11 * m.M22 - m.M12 * m.M21;
            double invDet = 1.0 / det;
            return new Matrix(
                m.M22 * invDet, -m.M12 * invDet,
                -m.M21 * invDet, m.M11 * invDet,
                (m.M21 * m.OffsetY - m.OffsetX * m.M22) * invDet,
                (m.OffsetX * m.M12 - m.M11 * m.OffsetY) * invDet
                );
        }

        /// <summary>
        /// Unlike the string overload, failure here throws instead of returning 0.
        /// </summary>
        public static double ParseDouble(object obj)
        {
            double d;
            if (TryParseDouble(obj, out d))
            {
                return d;
            }
            else
            {
                throw new Exception("Cannot parse double.");
            }
        }

        /// <summary>
        /// float and int are converted and double is unboxed. Any other type, including long and
        /// decimal, goes through ToString and an invariant-culture parse. A null obj throws at
        /// ToString.
        /// </summary>
        public static bool TryParseDouble(object obj, out double d)
        {
            if (obj is float || obj is int)
            {
                d = Convert.ToDouble(obj);
                return true;
            }
            else if (obj is double)
            {
                d = (double)obj;
                return true;
            }
            else
            {
                return Double.TryParse(obj.ToString(),
                    System.Globalization.NumberStyles.Any,
                    System.Globalization.CultureInfo.InvariantCulture, out d);
            }
        }

        /// <summary>
        /// Holds Runs trimmed from the shared TextBlock so later calls can reuse them instead of
        /// allocating.
        /// </summary>
        static Stack<Run> _runPool = new Stack<Run>();
        static readonly TextBlock _textblock = new TextBlock();
        /// <summary>
        /// Copies layout and font settings onto the shared block. A single inline is copied through
        /// Text. Otherwise the Inlines list is first resized to the source count, then text and
        /// font size are copied Run by Run. Every source inline must be a Run: otherwise the
        /// as-cast gives null and the Text assignment throws.
        /// </summary>
        internal static TextBlock CopyFrom(TextBlock srcTextBlock)
        {
            _textblock.VerticalAlignment = srcTextBlock.VerticalAlignment;
            _textblock.HorizontalAlignment = srcTextBlock.HorizontalAlignment;
            _textblock.RenderTransform = srcTextBlock.RenderTransform;
            _textblock.FontSize = srcTextBlock.FontSize;
            _textblock.FontWeight = srcTextBlock.FontWeight;
            _textblock.FontStyle = srcTextBlock.FontStyle;
            _textblock.FontFamily = srcTextBlock.FontFamily;
            _textblock.FontStretch = srcTextBlock.FontStretch;
            _textblock.LineHeight = srcTextBlock.LineHeight;
            _textblock.LineStackingStrategy = srcTextBlock.LineStackingStrategy;
            if (srcTextBlock.Inlines.Count == 1)
            {
                _textblock.Text = srcTextBlock.Text;
            }
            else
            {
                SetReturnRuns(srcTextBlock.Inlines.Count);
                var srcRuns = srcTextBlock.Inlines.ToArray();
                var runs = _textblock.Inlines.ToArray();

                for (int i = 0; i < srcTextBlock.Inlines.Count; i++)
                {
                    var srcRun = srcRuns[i] as Run;
                    var run = runs[i] as Run;
                    run.Text = srcRun.Text;
                    run.FontSize = srcRun.FontSize;
                }
            }

            return _textblock;
        }

        /// <summary>
        /// Shrinks from the end, pushing removed Runs onto the pool, or grows by popping pooled
        /// Runs before creating new ones. Going from 5 Runs to 2 removes indices 4, 3 and 2, in
        /// that order.
        /// </summary>
        private static void SetReturnRuns(int count)
        {
            if (_textblock.Inlines.Count > count)
            {
                var runs = _textblock.Inlines.Cast<Run>().ToArray();
                for (var i = _textblock.Inlines.Count - 1; i >= count; i-- )
                {
                    var run = runs[i];
                    _textblock.Inlines.Remove(run);
                    _runPool.Push(run);
                }
            }
            else if (_textblock.Inlines.Count < count)
            {
                for (int i = _textblock.Inlines.Count; i < count; i++)
                {
                    Run run = null;
                    if (_runPool.Count > 0)
                    {
                        run = _runPool.Pop();
                    }
                    if (run == null)
                    {
                        run = new Run();
                    }
                    _textblock.Inlines.Add(run);
                }
            }
        }

        /// <summary>
        /// Returns before any pixels are set, because SetSource is async void and finishes the copy
        /// later. Errors during that copy are not raised to this caller.
        /// </summary>
        public static ImageSource CreateImageSource(Stream stream) 
        {
            BitmapImage bmp = new BitmapImage();
            SetSource(bmp, stream);
            return bmp;
        }

        /// <summary>
        /// BitmapImage.SetSource takes a random-access stream, so the data is copied into one
        /// first. Writing goes through a separate output stream at offset 0, which leaves
        /// memStream's own position at the start for SetSource to read from. The caller's stream is
        /// not disposed here.
        /// </summary>
        async private static void SetSource(BitmapImage bmp, Stream stream)
        {
            //https://stackoverflow.com/questions/30474477/windows-universal-application-with-mvvm-view-and-viewmodel-class-library-imagesr
            var memStream = new Windows.Storage.Streams.InMemoryRandomAccessStream();
            var outputStream = memStream.GetOutputStreamAt(0);
            await Windows.Storage.Streams.RandomAccessStream.CopyAsync(stream.AsInputStream(), outputStream);
            bmp.SetSource(memStream);
            if (outputStream != null) 
            { 
                outputStream.Dispose();outputStream = null; 
            }
            if (memStream != null) { memStream.Dispose(); memStream = null; }
        }
        /// <summary>
        /// Builds a new collection holding the same points. Point is a struct, so later edits to
        /// either collection don't show in the other.
        /// </summary>
        public static PointCollection Clone(this PointCollection pc)
        {
            var result = new PointCollection();
            foreach (var p in pc)
            {
                result.Add(p);
            }
            return result;
        }
    }
}
