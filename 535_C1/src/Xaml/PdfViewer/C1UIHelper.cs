/*
 * Turns a CharObject's C1 outline figures into a XAML Path. Segment types are mapped one to one,
 * and fill and stroke come from the char's flags. The geometry is scaled by 0.001, shifted by one
 * unit in y, and combined with the char's matrix.
 */
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using C1.Font;
using C1.Font.Shape;

namespace C1.Xaml.PdfViewer
{
    internal static class C1UIHelper
    {
        internal static Path CreateGlyphFromCharObject(CharObject charObject)
        {
            Path ret = null;

            // A char whose outline has no figures yields null instead of an empty Path.
            if (charObject.Outlines.Figures.Count == 0)
                return null;

            ret = CreateGlyph( charObject);


            return ret;
        }

        internal static Path CreateGlyph(CharObject charObject)
        {
            Path path = new Path();
            // Fill is dropped unless IsFilled, and stroke settings are copied only when IsStroked.
            path.Fill = charObject.IsFilled ? charObject.Fill : null;

            if (charObject.IsStroked)
            {
                path.Stroke = charObject.Stroke;
                path.StrokeThickness = charObject.StrokeThickness;
            }

            path.Data = CreateGlyphPathDataFromGlyph(charObject);
            
            return path;
        }

        internal static PathGeometry CreateGlyphPathDataFromGlyph(CharObject charObject)
        {
            PathGeometry geometry = new PathGeometry();


            foreach (C1PathFigure f in charObject.Outlines.Figures)
            {
                // Every figure is forced closed, with filling taken from the figure itself.
                geometry.Figures.Add(CreateFigureFromDocumentFigure(f, f.IsFilled, true));
            }

            // Nonzero is fixed here; nothing from the outline chooses it.
            geometry.FillRule = FillRule.Nonzero;

            // The fixed matrix alone maps (500, -700) to (0.5, 0.3); Util.AppendMatrix combines it
            // with the char's TransformMatrix.
            Windows.UI.Xaml.Media.Matrix matrix = Util.AppendMatrix(new Windows.UI.Xaml.Media.Matrix(0.001, 0, 0, 0.001, 0, 1), charObject.TransformMatrix);




            geometry.Transform = new MatrixTransform() { Matrix = matrix };

            return geometry;
        }

        /// <summary>
        /// Figure points are copied unchanged. A segment of any other type is skipped, and the
        /// figure's own IsClosed is ignored in favour of the isClosed argument.
        /// </summary>
        internal static PathFigure CreateFigureFromDocumentFigure(C1PathFigure figure, bool isFilled, bool isClosed)
        {
            PathFigure ret = new PathFigure();

            foreach (C1PathSegment seg in figure.Segments)
            {
                C1LineSegment ls = seg as C1LineSegment;
                if (ls != null)
                {
                    LineSegment lineSegment = new LineSegment();
                    lineSegment.Point = ls.Point;
                    ret.Segments.Add(lineSegment);
                    continue;
                }
                C1BezierSegment bs = seg as C1BezierSegment;
                if (bs != null)
                {
                    BezierSegment bezierSegment = new BezierSegment();
                    bezierSegment.Point1 = bs.Point1;
                    bezierSegment.Point2 = bs.Point2;
                    bezierSegment.Point3 = bs.Point3;
                    ret.Segments.Add(bezierSegment);
                    continue;
                }
                C1QuadraticBezierSegment qbs = seg as C1QuadraticBezierSegment;
                if (qbs != null)
                {
                    QuadraticBezierSegment quadraticBezierSegment = new QuadraticBezierSegment();
                    quadraticBezierSegment.Point1 = qbs.Point1;
                    quadraticBezierSegment.Point2 = qbs.Point2;
                    ret.Segments.Add(quadraticBezierSegment);
                    continue;
                }
            }

            ret.IsClosed = isClosed;
            ret.IsFilled = isFilled;
            ret.StartPoint = figure.StartPoint;
            return ret;
        }
    }
}
