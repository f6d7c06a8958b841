/*
 * A path figure is a start point plus ordered segments, with closed and filled flags. Transform
 * maps the start point and then every segment's points in place through the given matrix.
 */
using System.Windows;

namespace C1.Font.Shape
{
    internal class C1PathFigure
    {
        public C1PathFigure()
        {
            this.Segments = new PathSegmentCollection();
        }

        public PathSegmentCollection Segments { get; set; }
        public bool IsClosed { get; set; }
        public bool IsFilled { get; set; }

        public Point StartPoint { get; set; }

        internal void Transform(C1Matrix transformMatrix)
        {
            this.StartPoint = transformMatrix.Transform(this.StartPoint);
            foreach (var segment in this.Segments)
            {
                segment.Transform(transformMatrix);
            }
        }
    }
    internal sealed class PathSegmentCollection : System.Collections.Generic.List<C1PathSegment>
    {
    }
}
