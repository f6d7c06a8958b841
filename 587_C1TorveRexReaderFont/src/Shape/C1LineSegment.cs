/*
 * A segment to one end point; Transform overwrites that point with its matrix image.
 */
namespace C1.TorveRex.Reader.Font.Shape
{
    using C1.Win.Interop;

    internal class C1LineSegment : C1PathSegment
    {
        public Point Point { get; set; }

        public override void Transform(C1Matrix transformMatrix)
        {
            Point = transformMatrix.Transform(Point);
        }
    }
}
