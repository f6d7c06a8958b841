using C1.Xaml.Document.Serialization;
using Windows.Foundation;

#if WPF
namespace C1.WPF.Document
#else
namespace C1.Xaml.Document
#endif
{
    public class IsoscelesTriangleShape : TriangleShapeBase
    {
        internal override ShapeBase CreateSame()
        {
            return new IsoscelesTriangleShape();
        }

        internal override Point[] GetPoints(Windows.Foundation.Rect bounds)
        {
            Point[] points = new Point[3];
            points[0] = new Point(bounds.Left, bounds.Bottom);
            points[1] = new Point(bounds.Left + bounds.Width / 2d, bounds.Top);
            points[2] = new Point(bounds.Right, bounds.Bottom);
            return points;
        }

        public override ShapeType ShapeType
        {
            get { return ShapeType.IsoscelesTriangle; }
        }
    }
}
