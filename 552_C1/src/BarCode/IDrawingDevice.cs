// Written for 552_C1 from its callers (the drawing devices and the bar code engines): the surface a bar code is drawn
// on, in the WinRT value types. No UWP part declares it.
using Windows.Foundation;
using Windows.UI;

namespace C1.BarCode
{
    internal interface IDrawingDevice
    {
        Size MeasureString(string text);
        void FillRectangle(Rect bounds);
        void DrawString(string text, Point point);
        void FillPolygon(Point[] bounds);
        void DrawEllipse(Point center, double rx, double ry, double width);
        void DrawRectangle(Rect bounds, int strokeThickness, Color stroke);
    }
}
