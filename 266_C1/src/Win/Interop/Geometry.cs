// Written for the map (148_C1) and the bar codes (382_BarCode): the double-valued Point, Size and Rect of
// C1.Win.Interop that the map's public members (GeoGeometry.Bounds, C1FlexMap.Center, IMapDevice, ...) and the
// bar code engines and drawing devices take and give. No part declares them; they belong with the shared
// framework's C1.Win.Interop types. Only the members the callers use.
using System;

namespace C1.Win.Interop
{
    /// <summary>A point with double coordinates.</summary>
    public struct Point
    {
        /// <summary>The x coordinate.</summary>
        public double X;
        /// <summary>The y coordinate.</summary>
        public double Y;

        /// <summary>Creates a point.</summary>
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>The origin, which stands for a point not set.</summary>
        public static readonly Point Empty = new Point();

        /// <summary>Whether this is the origin.</summary>
        public bool IsEmpty { get { return X == 0 && Y == 0; } }

        /// <summary>The point in single precision.</summary>
        public System.Drawing.PointF ToPointF() { return new System.Drawing.PointF((float)X, (float)Y); }

        /// <summary>A drawing point.</summary>
        public static explicit operator Point(System.Drawing.Point p) { return new Point(p.X, p.Y); }
        /// <summary>A drawing point in single precision.</summary>
        public static explicit operator Point(System.Drawing.PointF p) { return new Point(p.X, p.Y); }

        /// <summary>Moves the point by dx and dy.</summary>
        public void Offset(double dx, double dy)
        {
            X += dx;
            Y += dy;
        }

        /// <summary>Compares two points.</summary>
        public static bool operator ==(Point a, Point b) { return a.X == b.X && a.Y == b.Y; }
        /// <summary>Compares two points.</summary>
        public static bool operator !=(Point a, Point b) { return !(a == b); }
        /// <summary>Compares with another point.</summary>
        public override bool Equals(object obj) { return obj is Point && (Point)obj == this; }
        /// <summary>The hash of the coordinates.</summary>
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }
        /// <summary>"x,y".</summary>
        public override string ToString() { return X + "," + Y; }
    }

    /// <summary>A size with double width and height.</summary>
    public struct Size
    {
        /// <summary>The width.</summary>
        public double Width;
        /// <summary>The height.</summary>
        public double Height;

        /// <summary>Creates a size.</summary>
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>The size of nothing: 0 by 0.</summary>
        public static readonly Size Empty = new Size();

        /// <summary>A drawing size.</summary>
        public static explicit operator Size(System.Drawing.Size s) { return new Size(s.Width, s.Height); }
        /// <summary>A drawing size in single precision.</summary>
        public static explicit operator Size(System.Drawing.SizeF s) { return new Size(s.Width, s.Height); }

        /// <summary>Whether both width and height are 0.</summary>
        public bool IsEmpty { get { return Width == 0 && Height == 0; } }

        /// <summary>Compares two sizes.</summary>
        public static bool operator ==(Size a, Size b) { return a.Width == b.Width && a.Height == b.Height; }
        /// <summary>Compares two sizes.</summary>
        public static bool operator !=(Size a, Size b) { return !(a == b); }
        /// <summary>Compares with another size.</summary>
        public override bool Equals(object obj) { return obj is Size && (Size)obj == this; }
        /// <summary>The hash of the width and height.</summary>
        public override int GetHashCode() { return Width.GetHashCode() ^ Height.GetHashCode(); }
    }

    /// <summary>A rectangle with double coordinates.</summary>
    public struct Rect
    {
        /// <summary>The left edge.</summary>
        public double X;
        /// <summary>The top edge.</summary>
        public double Y;
        /// <summary>The width.</summary>
        public double Width;
        /// <summary>The height.</summary>
        public double Height;

        /// <summary>Creates a rectangle.</summary>
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>Creates a rectangle at a location with a size.</summary>
        public Rect(Point location, Size size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        /// <summary>Creates the rectangle that two corners span.</summary>
        public Rect(Point p1, Point p2)
            : this(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y))
        {
        }

        /// <summary>The empty rectangle: no place and no size (infinite position, negative infinite size),
        /// which is not a rectangle of zero size at some point.</summary>
        public static readonly Rect Empty = new Rect(double.PositiveInfinity, double.PositiveInfinity, double.NegativeInfinity, double.NegativeInfinity);

        /// <summary>A drawing rectangle in single precision.</summary>
        public static explicit operator Rect(System.Drawing.RectangleF r) { return new Rect(r.X, r.Y, r.Width, r.Height); }

        /// <summary>The rectangle in single precision.</summary>
        public System.Drawing.RectangleF ToRectangleF() { return new System.Drawing.RectangleF((float)X, (float)Y, (float)Width, (float)Height); }

        /// <summary>The smallest rectangle that holds both; the empty rectangle adds nothing.</summary>
        public static Rect Union(Rect a, Rect b)
        {
            if (a.IsEmpty)
                return b;
            if (b.IsEmpty)
                return a;
            return FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));
        }

        /// <summary>Creates a rectangle from its edges.</summary>
        public static Rect FromLTRB(double left, double top, double right, double bottom)
        {
            return new Rect(left, top, right - left, bottom - top);
        }

        /// <summary>Whether this is the empty rectangle.</summary>
        public bool IsEmpty { get { return Width < 0; } }

        /// <summary>The left edge.</summary>
        public double Left { get { return X; } }
        /// <summary>The top edge.</summary>
        public double Top { get { return Y; } }
        /// <summary>The right edge.</summary>
        public double Right { get { return X + Width; } }
        /// <summary>The bottom edge.</summary>
        public double Bottom { get { return Y + Height; } }

        /// <summary>The top left corner.</summary>
        public Point Location { get { return new Point(X, Y); } }
        /// <summary>The width and height.</summary>
        public Size Size { get { return new Size(Width, Height); } }

        /// <summary>The top left corner.</summary>
        public Point TopLeft { get { return new Point(X, Y); } }
        /// <summary>The bottom right corner.</summary>
        public Point BottomRight { get { return new Point(Right, Bottom); } }

        /// <summary>Moves the rectangle by dx and dy.</summary>
        public void Offset(double dx, double dy)
        {
            X += dx;
            Y += dy;
        }

        /// <summary>Grows the rectangle by dx on the left and right and dy on the top and bottom
        /// (shrinks it for negative values).</summary>
        public void Inflate(double dx, double dy)
        {
            X -= dx;
            Y -= dy;
            Width = Math.Max(0, Width + 2 * dx);
            Height = Math.Max(0, Height + 2 * dy);
        }

        /// <summary>Makes this rectangle the part it shares with r, or the empty rectangle when they do
        /// not meet.</summary>
        public void Intersect(Rect r)
        {
            if (IsEmpty || r.IsEmpty || !IntersectsWith(r))
            {
                this = Empty;
                return;
            }
            double left = Math.Max(X, r.X), top = Math.Max(Y, r.Y);
            double right = Math.Min(Right, r.Right), bottom = Math.Min(Bottom, r.Bottom);
            this = new Rect(left, top, right - left, bottom - top);
        }

        /// <summary>Whether r lies wholly inside this rectangle.</summary>
        public bool Contains(Rect r)
        {
            return !IsEmpty && !r.IsEmpty && r.X >= X && r.Y >= Y && r.Right <= Right && r.Bottom <= Bottom;
        }

        /// <summary>Whether the point lies inside or on the edges.</summary>
        public bool Contains(Point p)
        {
            return p.X >= X && p.X <= Right && p.Y >= Y && p.Y <= Bottom;
        }

        /// <summary>Whether the two rectangles overlap or touch.</summary>
        public bool IntersectsWith(Rect r)
        {
            return !IsEmpty && !r.IsEmpty && r.X <= Right && r.Right >= X && r.Y <= Bottom && r.Bottom >= Y;
        }

        /// <summary>Compares two rectangles.</summary>
        public static bool operator ==(Rect a, Rect b) { return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height; }
        /// <summary>Compares two rectangles.</summary>
        public static bool operator !=(Rect a, Rect b) { return !(a == b); }
        /// <summary>Compares with another rectangle.</summary>
        public override bool Equals(object obj) { return obj is Rect && (Rect)obj == this; }
        /// <summary>The hash of the coordinates.</summary>
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode(); }
    }
}
