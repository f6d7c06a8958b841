using System.ComponentModel;
#if WINDOWS_UWP
using Windows.Foundation;
#endif

namespace C1.UWP.Chart
{
    /// <summary>
    /// Describes the width, height, and point origin for a rectangle.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct _Rect
    {
        /// <summary>
        /// Specifies the left edge of rectangle.
        /// </summary>
        public double Left;

        /// <summary>
        /// Specify the top edge of rectangle.
        /// </summary>
        public double Top;

        /// <summary>
        /// Specifies the width of the rectangle.
        /// </summary>
        public double Width;

        /// <summary>
        /// Specifies the height of the rectangle.
        /// </summary>
        public double Height;

        /// <summary>
        /// Specifies the right edge of the rectangle.
        /// </summary>
        public double Right
        {
            get
            {
                return Left + Width;
            }
        }

        /// <summary>
        /// Specifies the bottom edge of the rectangle.
        /// </summary>
        public double Bottom
        {
            get
            {
                return Top + Height;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="l">Left.</param>
        /// <param name="t">Top.</param>
        /// <param name="w">Width.</param>
        /// <param name="h">Height.</param>
        public _Rect(double l, double t, double w, double h)
        {
            Left = l;
            Top = t;
            Width = w;
            Height = h;
        }

        /// <summary>
        /// A static _Rect with 0s in all properties.
        /// </summary>
        public static _Rect Empty;

        /// <summary>
        /// Checks for the containment of a point inside the rectangle.
        /// </summary>
        public bool Contains(double x, double y)
        {
            return x >= Left && x <= Right && y >= Top && y <= Bottom;
        }

        /// <summary>
        /// This overloads the equality operator.
        /// </summary>
        public static bool operator ==(_Rect rect1, _Rect rect2)
        {
            return rect1.Left == rect2.Left && rect1.Top == rect2.Top && rect1.Width == rect2.Width && rect1.Height == rect2.Height;
        }

        /// <summary>
        /// This overloads the inequality operator.
        /// </summary>
        public static bool operator !=(_Rect rect1, _Rect rect2)
        {
            return !(rect1 == rect2);
        }

        /// <summary>
        /// Checks for equality among Rect structures.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is _Rect))
            {
                return false;
            }
            _Rect rect = (_Rect)obj;
            return this == rect;
        }

        /// <summary>
        /// Gets hash code for this Rect object.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool Intersect(_Rect rect)
        {
            if (rect.Left > Right || rect.Right < Left || rect.Top > Bottom || rect.Bottom < Top)
            {
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            return "[" + Left + ", " + Top + ", " + Right + ", " + Bottom + "]";
        }
    }

    /// <summary>
    /// Describes the width and height of a Size object.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct _Size
    {
        /// <summary>
        /// Specifies the width of the rectangle.
        /// </summary>
        public double Width;

        /// <summary>
        /// Specifies the height of the rectangle.
        /// </summary>
        public double Height;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="w">Width.</param>
        /// <param name="h">Height.</param>
        public _Size(double w, double h)
        {
            Width = w;
            Height = h;
        }

        public override string ToString()
        {
            return "[" + Width + "," + Height + "]";
        }
    }
}
