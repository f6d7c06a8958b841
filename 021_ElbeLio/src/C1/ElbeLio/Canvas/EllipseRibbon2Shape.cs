/*
 * A filled shape built from two points: every constructor ends in the container overload, which
 * hands the container to FilledShape and then stores the pair as StartPoint and EndPoint, while
 * Geometry and FillMode return fixed values.
 */
namespace C1.ElbeLio.Canvas
{
    public class EllipseRibbon2Shape : FilledShape
    {
        public EllipseRibbon2Shape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public EllipseRibbon2Shape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public EllipseRibbon2Shape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public EllipseRibbon2Shape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeKind Geometry
        {
            get
            {
                return ShapeKind.de;
            }
        }

        internal override ShapeStyle FillMode
        {
            get
            {
                return ShapeStyle.a;
            }
        }
    }
}
