using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;
using Windows.UI;

#if WPF
namespace C1.WPF.Document
#else
namespace C1.Xaml.Document
#endif
{
    public abstract class TriangleShapeBase : ShapeBase
    {
        internal abstract Windows.Foundation.Point[] GetPoints(Windows.Foundation.Rect bounds);

        internal override void Draw(C1Graphics g, Windows.Foundation.Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
        {
            PolygonDraw(g, bounds, lineColor, lineWidthPx, lineStyle, background, GetPoints(bounds), true);
        }
    }
}
