// Written for 382_BarCode from its callers (the drawing devices and the bar code engines): the
// surface a bar code is drawn on. No part declares it.
using System.Drawing;

namespace C1.BarCode
{
    internal interface IDrawingDevice
    {
        Win.Interop.Size MeasureString(string s);
        void FillRectangle(Win.Interop.Rect rc);
        void DrawString(string s, Win.Interop.Point point);
        void FillPolygon(Win.Interop.Point[] points);
        void DrawEllipse(Win.Interop.Point center, double xRadius, double yRadius, double width);
        void DrawRectangle(Win.Interop.Rect bounds, int width, Color pen);
    }

    /// <summary>
    /// The way a bar code runs; DrawingDeviceBase turns the drawing by 0, 90, 180 or 270 degrees.
    /// </summary>
    public enum BarCodeDirection
    {
        LeftToRight,
        RightToLeft,
        TopToBottom,
        BottomToTop,
    }

    /// <summary>
    /// Receives the change of a value from ModuleSize, QuietZone and the options.
    /// </summary>
    public interface INotify
    {
        void ChangeValue(object sender);
    }
}
