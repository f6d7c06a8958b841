using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;
using Windows.UI;
using Windows.Foundation;

#if WPF
namespace C1.WPF.Document
#else
namespace C1.Xaml.Document
#endif
{
    public class RectangleShape : ShapeBase
    {
        internal override ShapeBase CreateSame()
        {
            return new RectangleShape();
        }

        internal override void Draw(C1Graphics g, Rect bounds, Color lineColor, double lineWidthPx, DashStyle lineStyle, C1Brush background)
        {
            g.FillRectangle(background, bounds);
            if (lineStyle != DashStyle.None)
                g.DrawRectangle(bounds, lineColor, lineWidthPx, lineStyle);
        }


        public override ShapeType ShapeType
        {
            get { return ShapeType.Rectangle; }
        }
    }

}
