/*
 * Defines a filled shape that reports ShapeType.Ribbon2 and keeps its geometry as a start and end
 * point. Every constructor ends in the container overload, which hands the container to
 * FilledShape and then stores both points.
 */
using C1.Xaml.Word.Objects;
using Windows.Foundation;

namespace C1.Xaml.Word.Canvas
{
    /// <summary>
    /// Specifies the Ribbon2 shape.
    /// </summary>
    public class Ribbon2Shape : FilledShape
    {
        public Ribbon2Shape() : this(null, 0, 0, -1, -1)
        {
        }

        public Ribbon2Shape(Point pt1, Point pt2) :this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X, (int)pt2.Y)
        {
           
        }

        public Ribbon2Shape(int x1, int y1, int x2, int y2) : this(null, x1, y1, x2, y2)
        {

        }

        /// <summary>
        /// The base constructor runs before StartPoint and EndPoint are set; the other overloads
        /// always pass a null container here.
        /// </summary>
        public Ribbon2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new Point(x1, y1);
            EndPoint = new Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get { return ShapeType.Ribbon2; }
        }

        internal override AnchorType AnchorType
        {
            get { return AnchorType.Default; }
        }
    }
}
