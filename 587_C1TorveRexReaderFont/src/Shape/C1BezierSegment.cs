/*
 * Holds three points of a path segment; Transform replaces each with its image under the matrix,
 * so repeated calls compound.
 */
namespace C1.TorveRex.Reader.Font.Shape
{
    using C1.Win.Interop;

    internal class C1BezierSegment : C1PathSegment
    {
        public Point Point1 { get; set; }

        public Point Point2 { get; set; }

        public Point Point3 { get; set; }

        public override void Transform(C1Matrix transformMatrix)
        {
            Point1 = transformMatrix.Transform(Point1);
            Point2 = transformMatrix.Transform(Point2);
            Point3 = transformMatrix.Transform(Point3);
        }
    }
}
