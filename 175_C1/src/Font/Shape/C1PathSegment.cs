/*
 * Segment types for glyph paths are a line, a cubic Bézier and a quadratic Bézier. Each holds only
 * its control and end points, because the start comes from the previous segment or from the
 * figure's start point. Transform replaces every stored point with its image under the matrix.
 */
using System.Windows;

namespace C1.Font.Shape
{
    internal abstract class C1PathSegment
    {
        public abstract void Transform(C1Matrix transformMatrix);
    }

    internal class C1LineSegment : C1PathSegment
    {
        public Point Point { get; set; }

        public override void Transform(C1Matrix transformMatrix)
        {
            this.Point = transformMatrix.Transform(this.Point);
        }
    }

    internal class C1BezierSegment : C1PathSegment
    {
        /// <summary>
        /// Point1 and Point2 are the cubic's control points and Point3 is its end.
        /// </summary>
        public Point Point1 { get; set; }
        public Point Point2 { get; set; }
        public Point Point3 { get; set; }

        public override void Transform(C1Matrix transformMatrix)
        {
            this.Point1 = transformMatrix.Transform(this.Point1);
            this.Point2 = transformMatrix.Transform(this.Point2);
            this.Point3 = transformMatrix.Transform(this.Point3);
        }
    }

    internal class C1QuadraticBezierSegment : C1PathSegment 
    {

        /// <summary>
        /// Point1 is the control point and Point2 is the end, as PathHelper.CreateBezierSegment
        /// fills them.
        /// </summary>
        public Point Point1 { get; set; }
        public Point Point2 { get; set; }

        public override void Transform(C1Matrix transformMatrix)
        {
            this.Point1 = transformMatrix.Transform(this.Point1);
            this.Point2 = transformMatrix.Transform(this.Point2);
        }
    }
}
