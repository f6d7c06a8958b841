/*
 * Adapts coordinates between a scaled space and a wrapped device. Measurements coming back are
 * multiplied by the factors, and geometry going out is divided by them. With scaleX 2, a string
 * measured 30 wide reports 60, and a rectangle at X 10, width 4 is drawn at X 5, width 2.
 */
using System.Drawing;
using C1.BarCode;

internal sealed class ScaledDrawingDevice : IDrawingDevice
{
    private readonly IDrawingDevice _device;
    private readonly double _scaleX;
    private readonly double _scaleY;

    public ScaledDrawingDevice(IDrawingDevice device, double scaleX, double scaleY)
    {
        _device = device;
        _scaleX = scaleX;
        _scaleY = scaleY;
    }

    public C1.Win.Interop.Size MeasureString(string s)
    {
        C1.Win.Interop.Size result = _device.MeasureString(s);
        return new C1.Win.Interop.Size(result.Width * _scaleX, result.Height * _scaleY);
    }

    public void FillRectangle(C1.Win.Interop.Rect rc)
    {
        // A zero horizontal factor is replaced by 1 for X and width only; the vertical factor is
        // divided directly.
        _device.FillRectangle( new C1.Win.Interop.Rect( rc.X / (_scaleX == 0 ? 1 : _scaleX), rc.Y / _scaleY, rc.Width/( _scaleX == 0 ? 1 : _scaleX ), rc.Height / _scaleY ) );
    }

    public void DrawString(string s, C1.Win.Interop.Point point)
    {
        _device.DrawString(s, new C1.Win.Interop.Point(point.X / _scaleX, point.Y / _scaleY));
    }

    public void FillPolygon(C1.Win.Interop.Point[] points)
    {
        C1.Win.Interop.Point[] pointsScaled = new C1.Win.Interop.Point[points.Length];

        for( int index = 0; index < points.Length; index++ )
        {
            C1.Win.Interop.Point point = points[index];
            pointsScaled[index] = new C1.Win.Interop.Point( point.X / (_scaleX), point.Y / _scaleY );
        }

        _device.FillPolygon(pointsScaled);
    }

    public void DrawEllipse(C1.Win.Interop.Point center, double xRadius, double yRadius, double width)
    {
        // Pen width is divided by the mean of both factors, so with factors 2 and 4 a width of 6
        // becomes 2.
        _device.DrawEllipse(new C1.Win.Interop.Point(center.X / _scaleX, center.Y / _scaleY), xRadius / _scaleX, yRadius / _scaleY, width / ((_scaleX + _scaleY) / 2));
    }
    public void DrawRectangle(C1.Win.Interop.Rect bounds, int width, Color pen)
    {
        // The pen width here is an int and passes through unscaled.
        _device.DrawRectangle(new C1.Win.Interop.Rect(bounds.X / _scaleX, bounds.Y / _scaleY, bounds.Width / _scaleX, bounds.Height / _scaleY), width, pen);
    }

    public void Flush()
    {
    }
}
