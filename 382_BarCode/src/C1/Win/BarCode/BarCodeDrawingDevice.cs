// Written for 382_BarCode: the IDrawingDevice that draws with System.Drawing (GDI+). 044_C1's
// C1BarCode creates it by this name on the Graphics of a control or an image; nothing declares it.
using System.Drawing;
using C1.BarCode;
using Rect = C1.Win.Interop.Rect;
using Size = C1.Win.Interop.Size;
using Point = C1.Win.Interop.Point;

namespace C1.Win.BarCode
{
    internal class BarCodeDrawingDevice : DrawingDeviceBase, IDrawingDevice
    {
        private readonly Graphics _graphics;
        private readonly Font _font;
        private readonly Color _foreColor;
        private readonly SolidBrush _brush;

        /// <summary>
        /// Draws on graphics, turned by direction about the centre of bounds; the bounds are
        /// filled with backColor first, and the bars and text are drawn in foreColor.
        /// </summary>
        public BarCodeDrawingDevice(Graphics graphics, BarCodeDirection direction, Rect bounds, Color backColor, Color foreColor, Font font)
            : base(direction, bounds)
        {
            _graphics = graphics;
            _font = font;
            _foreColor = foreColor;
            _brush = new SolidBrush(foreColor);
            if (backColor.A != 0)
            {
                using (var back = new SolidBrush(backColor))
                    _graphics.FillRectangle(back, RotateRectangle(bounds).ToRectangleF());
            }
            _graphics.MultiplyTransform(Transform);
        }

        /// <summary>As above; the caption's alignment is the engine's (BarEngine.TextAlign), which places it.</summary>
        public BarCodeDrawingDevice(Graphics graphics, BarCodeDirection direction, Rect bounds, Color backColor, Color foreColor, Font font, TextAlignment alignment)
            : this(graphics, direction, bounds, backColor, foreColor, font)
        {
        }

        /// <summary>A device that measures text in font on graphics (the control sizes its image with it).</summary>
        public BarCodeDrawingDevice(Graphics graphics, Font font, TextAlignment alignment)
            : this(graphics, BarCodeDirection.LeftToRight, new Rect(0, 0, 0, 0), Color.Transparent, Color.Black, font)
        {
        }

        public Size MeasureString(string s)
        {
            SizeF size = _graphics.MeasureString(s, _font);
            return new Size(size.Width, size.Height);
        }

        public void FillRectangle(Rect rc)
        {
            _graphics.FillRectangle(_brush, rc.ToRectangleF());
        }

        public void DrawString(string s, Point point)
        {
            _graphics.DrawString(s, _font, _brush, point.ToPointF());
        }

        public void FillPolygon(Point[] points)
        {
            var pts = new PointF[points.Length];
            for (int i = 0; i < points.Length; i++)
                pts[i] = points[i].ToPointF();
            _graphics.FillPolygon(_brush, pts);
        }

        public void DrawEllipse(Point center, double xRadius, double yRadius, double width)
        {
            using (var pen = new Pen(_foreColor, (float)width))
                _graphics.DrawEllipse(pen, (float)(center.X - xRadius), (float)(center.Y - yRadius), (float)(xRadius * 2), (float)(yRadius * 2));
        }

        public void DrawRectangle(Rect bounds, int width, Color pen)
        {
            using (var p = new Pen(pen, width))
                _graphics.DrawRectangle(p, (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
        }

        public override void Dispose()
        {
            _brush.Dispose();
            base.Dispose();
        }
    }
}
