/*
 * Holds a control point (Point1) and an end point (Point2), as PathHelper fills them; Transform
 * replaces both with their matrix images.
 */
namespace C1.TorveRex.Reader.Font.Shape
{
    using C1.Win.Interop;

    internal class C1QuadraticBezierSegment : C1PathSegment
    {
        public Point Point1 { get; set; }

        public Point Point2 { get; set; }

        public override void Transform(C1Matrix transformMatrix)
        {
            Point1 = transformMatrix.Transform(Point1);
            Point2 = transformMatrix.Transform(Point2);
        }
    }
}
