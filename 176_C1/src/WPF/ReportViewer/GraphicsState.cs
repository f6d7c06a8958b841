/*
 * Holds the drawing state used while rendering a PDF page into WPF elements: brushes, pen
 * settings, the current transformation matrix, the target canvas and a pending path of points in
 * which a point with NaN X separates figures. Path points become WPF geometry either through a
 * XAML string or by building PathGeometry objects directly. Clipping nests a new clipped Canvas
 * inside the current one and makes it the drawing target. Clone gives the copy its own path and
 * clip-text lists, while the brushes, canvas and dash array stay shared with the original.
 */
using C1.WPF.RichTextBox;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;

namespace C1.WPF.ReportViewer
{
    /// <summary>
    /// Equal to GraphicsState
    /// </summary>
    internal class GraphicsState
    {
        #region public properties

        /// <summary>
        /// Both brushes start as the shared black brush from PdfPageElement, and a clone keeps
        /// pointing at the same brush objects.
        /// </summary>
        public SolidColorBrush Fill = PdfPageElement._brBlack;

        public SolidColorBrush Stroke = PdfPageElement._brBlack;

        public double StrokeThickness = 1.0;

        public PenLineJoin StrokeLineJoin = PenLineJoin.Bevel;

        public PenLineCap StrokeLineCap;

        public double StrokeMiterLimit = 10.0;

        public DoubleCollection StrokeDashArray = new DoubleCollection();

        /// <summary>
        /// Points of the current path in drawing order; a point whose X is NaN ends a figure, so
        /// the next real point starts a new one.
        /// </summary>
        public List<Point> Path = new List<Point>();

        public ColorSpace FillColorSpace { get; set; }

        public ColorSpace StrokeColorSpace { get; set; }

        public double StrokeDashOffset { get; set; }

        public Canvas Canvas;

        /// <summary>
        /// A default Matrix is identity, in which case ApplyMatrix and ApplyTransforms leave their
        /// inputs unchanged.
        /// </summary>
        public Matrix Matrix;

        /// <summary>
        /// Glyphs gathered to form a text clip; they take effect only when
        /// FinishTextToPathForClipping runs.
        /// </summary>
        internal List<CharObjectF> TextToPathForClipping = new List<CharObjectF>();
        #endregion

        #region methods

        public GraphicsState Clone()
        {
            // MemberwiseClone copies references, so the two lists are replaced with copies to keep
            // later edits of one state out of the other.
            GraphicsState res = (GraphicsState)MemberwiseClone();
            res.Path = new List<Point>(Path);
            res.TextToPathForClipping = new List<CharObjectF>(TextToPathForClipping);
            return res;
        }

        internal bool HasTextToPathForClipping
        {
            get
            {
                return TextToPathForClipping.Count > 0;
            }
        }

        internal void FinishTextToPathForClipping()
        {
            // Each collected glyph becomes one child geometry, and the group serves as the clip of
            // a new canvas.
            GeometryGroup group = new GeometryGroup();
            foreach (var charObject in TextToPathForClipping)
            {
                var geometry = C1UIHelper.CreateGlyphPathDataFromGlyph(charObject);
                group.Children.Add(geometry);
            }
            Canvas clipCanvas = new Canvas();
            clipCanvas.Clip = group;
            // The clipped canvas is nested in the current one and becomes the target, so later
            // drawing is limited by this clip and every earlier one; the list is then cleared so
            // the same text does not clip again.
            Canvas.Children.Add(clipCanvas);
            Canvas = clipCanvas;

            TextToPathForClipping.Clear();
        }

        public void SetClippingPath(FillRule rule)
        {
            // With no points there is nothing to clip to, so the canvas stays unchanged.
            if (Path.Count == 0)
                return;
            var geometry = BuildGeometryProgrammatically(rule);
            // The geometry is built from untransformed path points, so the current Matrix is
            // attached as its transform.
            geometry.Transform = new MatrixTransform() { Matrix = Matrix };

            Canvas clipCanvas = new Canvas();
            clipCanvas.Clip = geometry;
            Canvas.Children.Add(clipCanvas);
            Canvas = clipCanvas;
        }

        public System.Windows.Shapes.Path BuildXamlPath(FillRule rule, string strokeColor = null)
        {
            var builder = new System.Text.StringBuilder(@"<Path xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' Data='");
            // F1 selects the Nonzero fill rule in path markup; without it the markup default,
            // EvenOdd, applies.
            if (rule == FillRule.Nonzero)
                builder.Append("F1 ");

            bool newfigure = true;
            foreach (var point in Path)
            {
                if (double.IsNaN(point.X))
                {
                    newfigure = true;
                    continue;
                }
                if (newfigure)
                {
                    newfigure = false;
                    builder.Append('M');
                }
                else
                {
                    builder.Append('L');
                }
                // Coordinates are written as float with invariant culture so the separator is
                // always a dot; points (0,0), (10,5), NaN, (3,4) give "M0,0 L10,5 M3,4 ".
                builder.Append(((float)point.X).ToString(CultureInfo.InvariantCulture));
                builder.Append(',');
                builder.Append(((float)point.Y).ToString(CultureInfo.InvariantCulture));
                builder.Append(' ');
            }

            builder.Append("' ");
            // Without a stroke colour the markup has no Stroke attribute.
            if (strokeColor != null)
            {
                builder.Append("Stroke='" + strokeColor + "'");
            }
            builder.Append(" />");

            var path = PlatformIndependent.C1LoadXaml<System.Windows.Shapes.Path>(builder.ToString());
            return path;
        }

        public Geometry BuildGeometryProgrammatically(FillRule rule)
        {
            PathGeometry geometry = new PathGeometry() { FillRule = rule };
            bool newfigure = true;
            PathFigureCollection figs = geometry.Figures;
            PathFigure fig = null;
            PolyLineSegment polySegmt = null;
            // Splits figures as BuildXamlPath does: the first point after a NaN separator becomes
            // a new figure's StartPoint, and following points go into that figure's single
            // PolyLineSegment.
            for (int i = 0; i < Path.Count; i++)
            {
                Point point = Path[i];
                if (double.IsNaN(point.X))
                {
                    newfigure = true;
                    continue;
                }

                if (newfigure)
                {
                    newfigure = false;
                    fig = new PathFigure();
                    fig.StartPoint = point;
                    figs.Add(fig);

                    polySegmt = new PolyLineSegment();
                    fig.Segments.Add(polySegmt);
                }
                else
                {

                    polySegmt.Points.Add(point);
                }
            }
            return geometry;
        }

        internal Geometry BuildRectangleGeometryProgrammatically()
        {
            // With an empty path the geometry keeps its default Rect.
            RectangleGeometry geometry = new RectangleGeometry();
            if (Path.Count > 0)
            {
                geometry.Rect = GetPointsRect(Path);
            }
            return geometry;
        }

        /// <summary>
        /// Gets the rectangle to render of geomery/Points
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        internal Rect GetPointsRect(List<Point> points)
        {
            // Bounds are taken separately over X and Y, skipping NaN values; points (2,8) and
            // (6,3) give a rect at (2,3) with width 4 and height 5.
            var minx = (from p in points
                        where !double.IsNaN(p.X)
                        select p.X).Min();
            var miny = (from p in points
                        where !double.IsNaN(p.Y)
                        select p.Y).Min();
            var maxx = (from p in points
                        where !double.IsNaN(p.X)
                        select p.X).Max();
            var maxy = (from p in points
                        where !double.IsNaN(p.Y)
                        select p.Y).Max();

            return new Rect(minx, miny, maxx - minx, maxy - miny);
        }

        public Matrix ApplyMatrix(Matrix mt)
        {
            // When Matrix is identity the passed matrix is returned as is; otherwise
            // Util.AppendMatrix combines it with the state's Matrix.
            if (!Matrix.IsIdentity)
                mt = Util.AppendMatrix(mt, Matrix);

            return mt;
        }

        public void ApplyTransforms(UIElement e, double? drawingwith = null)
        {
            MatrixTransform mt = e.RenderTransform as MatrixTransform;

            // An element without a MatrixTransform starts from the identity matrix, and the
            // transform set at the end replaces whatever RenderTransform it had.
            Matrix matrix = mt == null ? new Matrix() : mt.Matrix;
            // after calc the matrix of PDF by hand, we don't need to use the .net implementation
            if (!Matrix.IsIdentity)
                matrix = Util.AppendMatrix(matrix, Matrix);
            // apply the PDF scaling on top, for the cases when it needed differs from .net rendering 
            if (drawingwith != null)
            {
                // drawingwith scales only the horizontal factor M11. A factor more than 3% from 1,
                // say 0.9, always applies; one within 3%, say 0.98, applies only to a TextBlock
                // whose unconstrained measured width is at least 8000.
                if (Math.Abs(1 - drawingwith.Value) > 0.03)
                {
                    matrix.M11 *= drawingwith.GetValueOrDefault();
                }
                else if (Math.Abs(1 - drawingwith.Value) <= 0.03 && e is TextBlock)
                {
                    TextBlock text = e as TextBlock;
                    text.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    double width = text.DesiredSize.Width;
                    if (width >= 8000)
                        matrix.M11 *= drawingwith.GetValueOrDefault();
                }

            }
            e.RenderTransform = new MatrixTransform() { Matrix = matrix };
        }
        #endregion
    }
}
