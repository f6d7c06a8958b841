/*
 * Defines the segment kinds a figure can hold: a straight line, a cubic Bezier and a quadratic
 * Bezier. Each kind can push its points through a matrix, so a whole figure can be transformed in
 * place.
 */
using Windows.Foundation;

namespace C1.Font.Shape
{
	///C1PathSegment：路径段
	internal abstract class C1PathSegment
    {
        protected C1PathSegment()
        {
        }

        /// <summary>
        /// Implementations replace their stored points with transformed copies; a figure calls this
        /// once per segment.
        /// </summary>
        public abstract void Transform(C1Matrix transformMatrix);
    }

    internal class C1LineSegment : C1PathSegment
    {
        public Point Point
        {
            get;
            set;
        }

        public override void Transform(C1Matrix transformMatrix)
        {
            Point = transformMatrix.Transform(Point);
        }
    }

    /// <summary>
    /// Cubic curve: Point1 and Point2 are the controls, and Point3 is where the segment ends.
    /// </summary>
    internal class C1BezierSegment : C1PathSegment
    {
        public Point Point1
        {
            get;
            set;
        }

        public Point Point2
        {
            get;
            set;
        }

        public Point Point3
        {
            get;
            set;
        }

        public override void Transform(C1Matrix transformMatrix)
        {
            Point1 = transformMatrix.Transform(Point1);
            Point2 = transformMatrix.Transform(Point2);
            Point3 = transformMatrix.Transform(Point3);
        }
    }

    /// <summary>
    /// Quadratic curve: Point1 is the control and Point2 the end, matching how PathHelper fills it.
    /// </summary>
    internal class C1QuadraticBezierSegment : C1PathSegment
    {
        public Point Point1
        {
            get;
            set;
        }

        public Point Point2
        {
            get;
            set;
        }

        public override void Transform(C1Matrix transformMatrix)
        {
            Point1 = transformMatrix.Transform(Point1);
            Point2 = transformMatrix.Transform(Point2);
        }
    }
}
