/*
 * A start point plus an ordered segment list, created empty by the constructor; Transform maps the
 * start point and then every segment in place by the same matrix, so the figure's stored points
 * change.
 */
namespace C1.TorveRex.Reader.Font.Shape
{
    using C1.Win.Interop;

    internal class C1PathFigure
    {
        public C1PathFigure()
        {
            Segments = new PathSegmentCollection();
        }

        public PathSegmentCollection Segments { get; set; }

        public bool IsClosed { get; set; }

        public bool IsFilled { get; set; }

        public Point StartPoint { get; set; }

        internal void Transform(C1Matrix transformMatrix)
        {
            StartPoint = transformMatrix.Transform(StartPoint);
            foreach (var segment in Segments)
                segment.Transform(transformMatrix);
        }
    }
}
