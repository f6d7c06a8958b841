// Written for the UWP viewer from its callers (PdfPage, PdfPageElement, PdfFont): the PDF graphics state of a page's
// content stream while it is drawn into XAML elements: fill and stroke brushes and colour spaces, line width, joins,
// caps, miter limit, dash pattern, the current path (NaN points split its figures), the current transformation
// matrix and the canvas that takes the drawing (a clip opens a child canvas). The WPF report viewer's counterpart is
// 176_C1's; UWP clips an element to a rectangle only, so a clipping path clips to its bounds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using XamlPath = Windows.UI.Xaml.Shapes.Path;

namespace C1.Xaml.PdfViewer
{
    internal class GraphicsState
    {
        public SolidColorBrush Fill = PdfPageElement._brBlack;
        public SolidColorBrush Stroke = PdfPageElement._brBlack;
        public double StrokeThickness = 1.0;
        public PenLineJoin StrokeLineJoin = PenLineJoin.Bevel;
        public PenLineCap StrokeLineCap;
        public double StrokeMiterLimit = 10.0;
        public DoubleCollection StrokeDashArray = new DoubleCollection();
        public double StrokeDashOffset { get; set; }
        public ColorSpace FillColorSpace { get; set; }
        public ColorSpace StrokeColorSpace { get; set; }
        /// <summary>The current path in user space; a point with NaN coordinates ends a figure.</summary>
        public List<Point> Path = new List<Point>();
        public Canvas Canvas;
        public Matrix Matrix = Matrix.Identity;

        /// <summary>A copy for the q operator: the path is copied, brushes, dash array and canvas are shared.</summary>
        public GraphicsState Clone()
        {
            var res = (GraphicsState)MemberwiseClone();
            res.Path = new List<Point>(Path);
            return res;
        }

        /// <summary>W / W*: later drawing goes into a child canvas clipped to the path's bounds (UWP clips to rectangles only).</summary>
        public void SetClippingPath(FillRule rule)
        {
            if (Path.All(p => double.IsNaN(p.X)) || Canvas == null)
                return;
            var bounds = TransformBounds(GetPointsRect(Path));
            var clipCanvas = new Canvas();
            clipCanvas.Clip = new RectangleGeometry { Rect = bounds };
            Canvas.Children.Add(clipCanvas);
            Canvas = clipCanvas;
        }

        Rect TransformBounds(Rect r)
        {
            if (Matrix.IsIdentity)
                return r;
            var pts = new[] { new Point(r.Left, r.Top), new Point(r.Right, r.Top), new Point(r.Left, r.Bottom), new Point(r.Right, r.Bottom) }
                .Select(p => new Point(p.X * Matrix.M11 + p.Y * Matrix.M21 + Matrix.OffsetX, p.X * Matrix.M12 + p.Y * Matrix.M22 + Matrix.OffsetY)).ToList();
            return GetPointsRect(pts);
        }

        /// <summary>The path as path markup ("F1" for the nonzero rule), each figure a move and lines, loaded as a XAML Path.</summary>
        public XamlPath BuildXamlPath(FillRule rule, string strokeColor = null)
        {
            var builder = new StringBuilder("<Path xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' Data='");
            builder.Append(PathData(rule));
            builder.Append("' ");
            if (strokeColor != null)
                builder.Append("Stroke='" + strokeColor + "'");
            builder.Append(" />");
            return PlatformIndependent.C1LoadXaml<XamlPath>(builder.ToString());
        }

        /// <summary>The path markup of the current path: "F1 M1,2 L3,4 M…" (no "F1" for even-odd).</summary>
        internal string PathData(FillRule rule)
        {
            var builder = new StringBuilder();
            if (rule == FillRule.Nonzero)
                builder.Append("F1 ");
            bool newFigure = true;
            foreach (var point in Path)
            {
                if (double.IsNaN(point.X))
                {
                    newFigure = true;
                    continue;
                }
                builder.Append(newFigure ? 'M' : 'L');
                newFigure = false;
                builder.Append(((float)point.X).ToString(CultureInfo.InvariantCulture));
                builder.Append(',');
                builder.Append(((float)point.Y).ToString(CultureInfo.InvariantCulture));
                builder.Append(' ');
            }
            return builder.ToString().TrimEnd();
        }

        /// <summary>The bounds of the points, skipping NaN ones.</summary>
        internal Rect GetPointsRect(List<Point> points)
        {
            var real = points.Where(p => !double.IsNaN(p.X) && !double.IsNaN(p.Y)).ToList();
            if (real.Count == 0)
                return Rect.Empty;
            double minx = real.Min(p => p.X), miny = real.Min(p => p.Y);
            return new Rect(minx, miny, real.Max(p => p.X) - minx, real.Max(p => p.Y) - miny);
        }

        /// <summary>Sets the element's transform to its own followed by the state's matrix, with a horizontal scale
        /// (<paramref name="drawingwith"/>) when the text drawn differs in width from the PDF's by more than 3%.</summary>
        public void ApplyTransforms(UIElement e, double? drawingwith = null)
        {
            var mt = e.RenderTransform as MatrixTransform;
            Matrix matrix = mt == null ? Matrix.Identity : mt.Matrix;
            if (!Matrix.IsIdentity)
                matrix = Util.AppendMatrix(matrix, Matrix);
            if (drawingwith != null && Math.Abs(1 - drawingwith.Value) > 0.03)
                matrix.M11 *= drawingwith.Value;
            e.RenderTransform = new MatrixTransform { Matrix = matrix };
        }
    }
}
