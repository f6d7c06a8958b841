/*
 * Wraps a device so that text can be measured with it while every drawing call is ignored, letting
 * layout run without painting anything.
 */
using System;
using Windows.Foundation;
using Windows.UI;

namespace C1.BarCode
{
    class IsolateMeasurer : IDrawingDevice
    {
        readonly IDrawingDevice _device;

        public IsolateMeasurer(IDrawingDevice device)
        {
            // A wrapped device is required, because every measurement goes through it.
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }
            _device = device;
        }

        /// <summary>
        /// Returns the wrapped device's size unchanged.
        /// </summary>
        public Size MeasureString(string text)
        {
            return _device.MeasureString(text);
        }
        public void FillRectangle(Rect bounds)
        {
        }
        public void DrawString(string text, Point point)
        {
        }
        public void FillPolygon(Point[] bounds)
        {
        }
        public void DrawEllipse(Point center, double rx, double ry, double width)
        {
        }
        public void DrawRectangle(Rect bounds, int strokeThickness, Color stroke)
        {
        }
    }
}
