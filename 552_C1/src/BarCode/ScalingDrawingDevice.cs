/*
 * Wraps a device and converts between a scaled coordinate space and the device's own. Measured
 * text sizes are multiplied by the X and Y factors, while every drawn coordinate and size is
 * divided by them. A caller working in scaled units therefore lands on the right device position.
 */
using Windows.Foundation;
using Windows.UI;

namespace C1.BarCode
{
    sealed class ScalingDrawingDevice : IDrawingDevice
    {
        readonly IDrawingDevice _dc;
        readonly double _scaleX;
        readonly double _scaleY;

        public ScalingDrawingDevice(IDrawingDevice dc, double scaleX, double scaleY)
        {
            _dc = dc;
            _scaleX = scaleX;
            _scaleY = scaleY;
        }

        public Size MeasureString(string text)
        {
            var size = _dc.MeasureString(text);
            return new Size(size.Width * _scaleX, size.Height * _scaleY);
        }

        public void FillRectangle(Rect bounds)
        {
            // When _scaleX is zero, X and width pass through undivided; Y and height have no such
            // case.
            _dc.FillRectangle(new Rect(
                bounds.X / (_scaleX == 0 ? 1 : _scaleX),
                bounds.Y / _scaleY,
                bounds.Width / (_scaleX == 0 ? 1 : _scaleX),
                bounds.Height / _scaleY));
        }

        public void DrawString(string text, Point point)
        {
            _dc.DrawString(text, new Point(
                point.X / _scaleX,
                point.Y / _scaleY));
        }

        public void FillPolygon(Point[] bounds)
        {
            var bounds1 = new Point[bounds.Length];
            for (var i = 0; i < bounds.Length; i++)
            {
                var p = bounds[i];
                bounds1[i] = new Point(p.X / _scaleX, p.Y / _scaleY);
            }

            _dc.FillPolygon(bounds1);
        }

        public void DrawEllipse(Point center, double rx, double ry, double width)
        {
            // The stroke width is divided by the mean of both factors: scaleX 2 and scaleY 4 turn
            // a width of 6 into 2.
            _dc.DrawEllipse(new Point(
                center.X / _scaleX,
                center.Y / _scaleY),
                rx / _scaleX, ry / _scaleY, width / ((_scaleX + _scaleY) / 2));
        }

        public void DrawRectangle(Rect bounds, int strokeThickness, Color stroke)
        {
            _dc.DrawRectangle(new Rect(
                bounds.X / _scaleX,
                bounds.Y / _scaleY,
                bounds.Width / _scaleX,
                bounds.Height / _scaleY), strokeThickness, stroke);
        }

        /// <summary>
        /// Does nothing to the wrapped device.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
