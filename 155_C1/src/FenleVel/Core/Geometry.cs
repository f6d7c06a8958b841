using System;
using System.Drawing;

namespace C1.FenleVel
{
    /// <summary>
    /// A point in document units (doubles). Written from the engine's callers.
    /// </summary>
    public partial struct PointD
    {
        public static readonly PointD Empty = new PointD(0, 0);

        private double _x;
        private double _y;

        public PointD(double x, double y)
        {
            _x = x;
            _y = y;
        }

        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public bool IsEmpty
        {
            get { return _x == 0 && _y == 0; }
        }

        public void Offset(double dx, double dy)
        {
            _x += dx;
            _y += dy;
        }

        public PointF ToPointF()
        {
            return new PointF((float)_x, (float)_y);
        }

        public static bool operator ==(PointD a, PointD b)
        {
            return a._x == b._x && a._y == b._y;
        }

        public static bool operator !=(PointD a, PointD b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is PointD && this == (PointD)obj;
        }

        public override int GetHashCode()
        {
            return _x.GetHashCode() ^ (_y.GetHashCode() << 1);
        }

        public override string ToString()
        {
            return string.Format("{{X={0}, Y={1}}}", _x, _y);
        }
    }

    /// <summary>
    /// A size in document units (doubles). Written from the engine's callers.
    /// </summary>
    public struct SizeD
    {
        public static readonly SizeD Empty = new SizeD(0, 0);

        private double _width;
        private double _height;

        public SizeD(double width, double height)
        {
            _width = width;
            _height = height;
        }

        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public double Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public bool IsEmpty
        {
            get { return _width == 0 && _height == 0; }
        }

        public static bool operator ==(SizeD a, SizeD b)
        {
            return a._width == b._width && a._height == b._height;
        }

        public static bool operator !=(SizeD a, SizeD b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is SizeD && this == (SizeD)obj;
        }

        public override int GetHashCode()
        {
            return _width.GetHashCode() ^ (_height.GetHashCode() << 1);
        }

        public override string ToString()
        {
            return string.Format("{{Width={0}, Height={1}}}", _width, _height);
        }
    }

    /// <summary>
    /// A rectangle in document units (doubles): location and size. Written from the engine's callers.
    /// </summary>
    public partial struct RectangleD
    {
        public static readonly RectangleD Empty = new RectangleD(0, 0, 0, 0);

        private double _x;
        private double _y;
        private double _width;
        private double _height;

        public RectangleD(double x, double y, double width, double height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        public RectangleD(PointD location, SizeD size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public RectangleD(RectangleF rc)
            : this(rc.X, rc.Y, rc.Width, rc.Height)
        {
        }

        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public double Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public double Left
        {
            get { return _x; }
        }

        public double Top
        {
            get { return _y; }
        }

        public double Right
        {
            get { return _x + _width; }
        }

        public double Bottom
        {
            get { return _y + _height; }
        }

        public PointD Location
        {
            get { return new PointD(_x, _y); }
            set { _x = value.X; _y = value.Y; }
        }

        public SizeD Size
        {
            get { return new SizeD(_width, _height); }
            set { _width = value.Width; _height = value.Height; }
        }

        public bool IsEmpty
        {
            get { return _width <= 0 || _height <= 0; }
        }

        public PointD TopLeft
        {
            get { return new PointD(_x, _y); }
        }

        public PointD TopRight
        {
            get { return new PointD(_x + _width, _y); }
        }

        public PointD BottomLeft
        {
            get { return new PointD(_x, _y + _height); }
        }

        public PointD BottomRight
        {
            get { return new PointD(_x + _width, _y + _height); }
        }

        public bool Contains(double x, double y)
        {
            return _x <= x && x < _x + _width && _y <= y && y < _y + _height;
        }

        public bool Contains(PointD pt)
        {
            return Contains(pt.X, pt.Y);
        }

        public bool Contains(RectangleD rc)
        {
            return _x <= rc._x && rc.Right <= Right && _y <= rc._y && rc.Bottom <= Bottom;
        }

        public bool IntersectsWith(RectangleD rc)
        {
            return rc._x < Right && _x < rc.Right && rc._y < Bottom && _y < rc.Bottom;
        }

        public void Inflate(double dx, double dy)
        {
            _x -= dx;
            _y -= dy;
            _width += 2 * dx;
            _height += 2 * dy;
        }

        public void Offset(double dx, double dy)
        {
            _x += dx;
            _y += dy;
        }

        public void Offset(PointD pt)
        {
            Offset(pt.X, pt.Y);
        }

        public RectangleF ToRectangleF()
        {
            return new RectangleF((float)_x, (float)_y, (float)_width, (float)_height);
        }

        public Rectangle ToRectangle()
        {
            return Rectangle.Round(ToRectangleF());
        }

        public static bool operator ==(RectangleD a, RectangleD b)
        {
            return a._x == b._x && a._y == b._y && a._width == b._width && a._height == b._height;
        }

        public static bool operator !=(RectangleD a, RectangleD b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is RectangleD && this == (RectangleD)obj;
        }

        public override int GetHashCode()
        {
            return _x.GetHashCode() ^ (_y.GetHashCode() << 1) ^ (_width.GetHashCode() << 2) ^ (_height.GetHashCode() << 3);
        }

        public override string ToString()
        {
            return string.Format("{{X={0}, Y={1}, Width={2}, Height={3}}}", _x, _y, _width, _height);
        }
    }

    /// <summary>
    /// Offsets from the four sides of a rectangle (padding, borders, margins) in document units.
    /// Written from the engine's callers.
    /// </summary>
    public struct OffsetsD
    {
        private double _left;
        private double _top;
        private double _right;
        private double _bottom;

        public OffsetsD(double left, double top, double right, double bottom)
        {
            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
        }

        public OffsetsD(double all)
            : this(all, all, all, all)
        {
        }

        public double Left
        {
            get { return _left; }
            set { _left = value; }
        }

        public double Top
        {
            get { return _top; }
            set { _top = value; }
        }

        public double Right
        {
            get { return _right; }
            set { _right = value; }
        }

        public double Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }

        public double Horizontal
        {
            get { return _left + _right; }
        }

        public double Vertical
        {
            get { return _top + _bottom; }
        }

        public bool IsEmpty
        {
            get { return _left == 0 && _top == 0 && _right == 0 && _bottom == 0; }
        }
    }
}
