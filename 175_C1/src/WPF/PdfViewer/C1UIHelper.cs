/*
 * Turns a char object's glyph outline into a WPF Path. Figures are copied segment by segment into
 * a PathGeometry, and fill and stroke follow the char object's flags. A scaling transform maps the
 * 1000-unit glyph space before the char's own TransformMatrix is appended.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using C1.Font;
using C1.Font.Shape;

namespace C1.WPF.PdfViewer
{
    internal static class C1UIHelper
    {
        internal static Path CreateGlyphFromCharObject(CharObject charObject)
        {
            if (charObject.Outlines.Figures.Count == 0)
            {
                // An outline with no figures yields null instead of an empty Path.
                return null;
            }

            return CreateGlyph(charObject);
        }

        internal static Path CreateGlyph(CharObject charObject)
        {
            Path path = new Path();
            // Fill is cleared when IsFilled is false, and the stroke properties keep their
            // defaults unless IsStroked is set.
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
            var datas = new PathGeometry();
            foreach (var figure in charObject.Outlines.Figures)
            {
                datas.Figures.Add(CreateFigureFromDocumentFigure(figure, figure.IsFilled, true));
            }
            // Nonzero is used here whatever FillRule the outline geometry carries.
            datas.FillRule = FillRule.Nonzero;
            // The 0.001 scale matches the 1000-unit space the outlines are built in, so an outline
            // coordinate of 1000 becomes 1; OffsetY then moves the result by one of those units.
            System.Windows.Media.Matrix transformMatrix = new Matrix(0.001, 0, 0, 0.001, 0, 1);
            Matrix matrix = Util.AppendMatrix(transformMatrix, charObject.TransformMatrix);
            datas.Transform = new MatrixTransform { Matrix = matrix };
            return datas;
        }

        internal static System.Windows.Media.PathFigure CreateFigureFromDocumentFigure(C1PathFigure figure, bool isFilled, bool isClosed)
        {
            System.Windows.Media.PathFigure pf = new System.Windows.Media.PathFigure();
            foreach (C1.Font.Shape.C1PathSegment seg in figure.Segments)
            {
                var ls = seg as C1LineSegment;
                if(ls != null)
                {
                    pf.Segments.Add(new LineSegment() { Point = ls.Point });
                    continue;
                }

                var bz = seg as C1BezierSegment;
                if (bz != null)
                {
                    pf.Segments.Add(new BezierSegment() { Point1 = bz.Point1, Point2 = bz.Point2, Point3 = bz.Point3 });
                    continue;
                }

                var quad = seg as C1QuadraticBezierSegment;
                if (quad != null)
                {
                    pf.Segments.Add(new QuadraticBezierSegment() { Point1 = quad.Point1, Point2 = quad.Point2 });
                    continue;
                }
            }
            // Segment types other than the three handled ones are dropped; closing comes from the
            // caller and filling from the figure's own flag.
            pf.IsClosed = isClosed;
            pf.IsFilled = isFilled;
            pf.StartPoint = figure.StartPoint;
            return pf;
        }

    }
}
