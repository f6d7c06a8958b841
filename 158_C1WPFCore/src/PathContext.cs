/*
 * Collects path figures into a StreamGeometry and draws it once, with the given fill and pen, when
 * disposed, so it belongs in a using block. Each figure starts with MoveTo, and LineTo and ArcTo
 * extend it. _lastPoint tracks the current end so ArcTo can bridge to an arc's start. Arc angles
 * are in degrees, measured clockwise from the positive x axis because screen y grows downward.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Core
{
    internal class PathContext : IDisposable
    {
        private DrawingContext _drawingContext;
        private Pen _pen;
        private Brush _fill;
        private bool _isFilled;
        private Point _lastPoint;
        private StreamGeometry _streamGeometry;
        private StreamGeometryContext _streamGeometryContext;

        public PathContext(DrawingContext drawingContext, Pen pen, Brush fill)
        {
            _drawingContext = drawingContext;
            _pen = pen;
            _fill = fill;
            // Without a fill, figures are begun unfilled, and only the pen can show them.
            _isFilled = fill != null;
            _streamGeometry = new StreamGeometry();
            _streamGeometryContext = _streamGeometry.Open();
        }

        public void LineTo(Point point)
        {
            _lastPoint = point;
            _streamGeometryContext.LineTo(point, true, true);
        }

        public void MoveTo(Point point, bool isClosed = false)
        {
            _lastPoint = point;
            _streamGeometryContext.BeginFigure(point, _isFilled, isClosed);
        }

        public void ArcTo(Rect oval, double startAngle, double sweepAngle)
        {
            double endAngle = startAngle + sweepAngle;
            double radiusX = oval.Width / 2;
            double radiusY = oval.Height / 2;
            Point startPoint = GetPointInOval(oval, startAngle);
            Point endPoint = GetPointInOval(oval, endAngle);
            // The Point comparison is exact, so cos and sin rounding can leave a near-zero gap,
            // which then adds a tiny line segment.
            if (startPoint != _lastPoint)
            {
                _streamGeometryContext.LineTo(startPoint, true, true);
            }
            _lastPoint = endPoint;
            // isLargeArc is false, so only sweeps up to 180 degrees come out as asked.
            _streamGeometryContext.ArcTo(_lastPoint, new Size(radiusX, radiusY), 0, false,
                sweepAngle >= 0 ? SweepDirection.Clockwise : SweepDirection.Counterclockwise, true, true);
        }

        private Point GetPointInOval(Rect oval, double angle)
        {
            double radiusX = oval.Width / 2;
            double radiusY = oval.Height / 2;
            double radians = angle.ConvertDegreesToRadians();
            double x = oval.X + radiusX + Math.Cos(radians) * radiusX;
            // Example: an oval of (0,0,20,10) at 90 degrees gives (10,10), its bottom point.
            double y = oval.Y + radiusY + Math.Sin(radians) * radiusY;
            return new Point(x, y);
        }

        public void Dispose()
        {
            _streamGeometryContext.Close();
            _streamGeometry.Freeze();
            _drawingContext.DrawGeometry(_fill, _pen, _streamGeometry);
        }
    }
}
