using System;
using System.Linq;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Framework
{
    /// <summary>
    /// Defines the thickness of a frame.
    /// </summary>
    [TypeConverter(typeof(C1.Framework.ThicknessConverter))]
    public struct Thickness
    {
        /// <summary>
        /// This is a mutable struct. Setting Left or another edge on a copy returned by some other
        /// property changes only that copy.
        /// </summary>
        private int _left;
        private int _top;
        private int _right;
        private int _bottom;

        private static Thickness _empty = new Thickness(0);

        /// <summary>
        /// Initializes a new instance of the <see cref="Thickness"/> class.
        /// </summary>
        /// <param name="left">The loft thickness of a frame.</param>
        /// <param name="top">The top thickness of a frame.</param>
        /// <param name="right">The right thickness of a frame.</param>
        /// <param name="bottom">The bottom thickness of a frame.</param>
        public Thickness(int left, int top, int right, int bottom) {
            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Thickness"/> class.
        /// </summary>
        /// <param name="leftRight">The left and right thickness of a frame.</param>
        /// <param name="topBottom">The top and bottom thickness of a frame.</param>
        public Thickness(int leftRight, int topBottom)
            : this(leftRight, topBottom, leftRight, topBottom) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Thickness"/> class.
        /// </summary>
        /// <param name="width">The width of a frame.</param>
        public Thickness(int width)
            : this(width, width, width, width) {
        }

        /// <summary>
        /// Gets a <see cref="Thickness"/> instance with all values set to zero.
        /// </summary>
        public static Thickness Empty {
            get { return _empty; }
        }

        /// <summary>
        /// Gets or sets the left thickness of a frame.
        /// </summary>
        [DefaultValue(0)]
        public int Left {
            get { return _left; }
            set { _left = value; }
        }

        /// <summary>
        /// Gets or sets the top thickness of a frame.
        /// </summary>
        [DefaultValue(0)]
        public int Top {
            get { return _top;  }
            set { _top = value;}
        }

        /// <summary>
        /// Gets or sets the right thickness of a frame.
        /// </summary>
        [DefaultValue(0)]
        public int Right {
            get { return _right; }
            set { _right = value; }
        }

        /// <summary>
        /// Gets or sets the bottom thickness of a frame.
        /// </summary>
        [DefaultValue(0)]
        public int Bottom {
            get { return _bottom; }
            set { _bottom = value; }
        }

        /// <summary>
        /// Gets whether thickness is empty.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty {
            // Negative edges also count as empty, so Thickness(-1, 0, 0, 0) is empty although it
            // is not equal to Empty.
            get { return _left <= 0 && _right <= 0 && _top <= 0 && _bottom <= 0; }
        }

        /// <summary>
        /// Gets height that is bottom plus top.
        /// </summary>
        [Browsable(false)]
        public int Height {
            get { return _top + _bottom;  }
        }

        /// <summary>
        /// Gets width that is left plus right.
        /// </summary>
        [Browsable(false)]
        public int Width {
            get { return _left + _right; }
        }

        /// <summary>
        /// Adds passed width and height to thickness.
        /// </summary>
        /// <param name="width">The width value.</param>
        /// <param name="height">The height value.</param>
        /// <returns>New thickness = this + width and height.</returns>
        public Thickness Inflate(int width, int height) {
            // Both horizontal edges grow by width, so Width grows by twice that amount. Example:
            // Thickness(1).Inflate(2, 3) gives (3, 4, 3, 4).
            return new Thickness(_left + width, _top + height, _right + width, _bottom + height);
        }

        /// <summary>
        /// Adds passed size to thickness.
        /// </summary>
        /// <param name="size">The size to add.</param>
        /// <returns>New thickness = this + size.</returns>
        public Thickness Inflate(int size) {
            return Inflate(size, size);
        }

        /// <summary>
        /// Inflates passed rectangle by the thickness ammount.
        /// </summary>
        /// <param name="r">The rectangle to inflate.</param>
        /// <returns>Inflated rectangle.</returns>
        /// <example>
        /// Usually this is what you need.
        /// <code>
        /// rect = theme.Padding.Inflate(rect);
        /// </code>
        /// </example>
        public Rectangle Inflate(Rectangle r) {
            // Example: Rectangle(10, 10, 100, 50) with Thickness(1, 2, 3, 4) gives (9, 8, 104,
            // 56).
            r.X -= _left;
            r.Y -= _top;
            r.Width += _left + _right;
            r.Height += _top + _bottom;
            return r;
        }

        /// <summary>
        /// Inflates passed rectangle by the thickness ammount in Right-to-left layout.
        /// </summary>
        /// <param name="r">The rectangle to inflate.</param>
        /// <returns>Inflated rectangle.</returns>
        /// <example>
        /// Usually this is what you need.
        /// <code>
        /// rect = theme.Padding.Inflate(rect);
        /// </code>
        /// </example>
        public Rectangle InflateRtl(Rectangle r)
        {
            // In right-to-left layout the right edge lies at the origin side. The same example
            // gives (7, 8, 104, 56).
            r.X -= _right;
            r.Y -= _top;
            r.Width += _left + _right;
            r.Height += _top + _bottom;
            return r;
        }

        /// <summary>
        /// Deflates passed rectangle by the thickness ammount.
        /// </summary>
        /// <param name="r">The rectangle to inflate.</param>
        /// <returns>Acrually just in other direction.</returns>        
        public Rectangle Deflate(Rectangle r) {
            // Example: Rectangle(10, 10, 100, 50) with Thickness(1, 2, 3, 4) gives (11, 12, 96,
            // 44). Nothing is clamped, so the width or height can become negative.
            r.X += _left;
            r.Y += _top;
            r.Width -= _left + _right;
            r.Height -= _top + _bottom;
            return r;
        }

        /// <summary>
        /// Deflates passed rectangle by the thickness ammount in Right-to-left layout.
        /// </summary>
        /// <param name="r">The rectangle to inflate.</param>
        /// <returns>Acrually just in other direction.</returns>        
        public Rectangle DeflateRtl(Rectangle r)
        {
            // The X offset comes from the right edge. The same example gives (13, 12, 96, 44).
            r.X += _right;
            r.Y += _top;
            r.Width -= _left + _right;
            r.Height -= _top + _bottom;
            return r;
        }

        /// <summary>
        /// Swap Left and Right values and return new thickness.
        /// </summary>
        /// <returns>New Thickness Right and Left value swaped.</returns>
        public Thickness SwapLeftRight()
        {
            // This returns a new value and leaves the current one unchanged.
            return new Thickness(_right, _top, _left, _bottom);
        }

        /// <summary>
        /// Converts to <see cref="Thickness"/>.
        /// </summary>
        /// <param name="width">The width value.</param>
        public static implicit operator Thickness(int width) {
            // An int becomes a uniform frame, so 5 means all four edges are 5.
            return new Thickness(width);
        }

        /// <summary>
        /// Converts from <see cref="Thickness"/> to <see cref="Padding"/>.
        /// </summary>
        /// <param name="thickness">Thickness value, new <see cref="Padding"/> will be constructed for this thickness.</param>
        public static implicit operator Padding(Thickness thickness) {
            return new Padding(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
        }

        /// <summary>
        /// Converts to <see cref="Thickness"/> from <see cref="Padding"/>.
        /// </summary>
        /// <param name="padding">Thickness value, new <see cref="Padding"/> will be constructed for this thickness.</param>
        public static implicit operator Thickness(Padding padding) {
            return new Thickness(padding.Left, padding.Top, padding.Right, padding.Bottom);
        }

        #region object overrides

        /// <summary>
        /// Serves as a hash function for a particular type, suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode() {
            // Each edge is shifted by a different bit count (0, 13, 26, 7), so equal values on
            // different edges usually give different hashes.
            return _left ^ ((_top << 0xd) | (_top >> 0x13)) ^ ((_right << 0x1a) | (_right >> 6)) ^ ((_bottom << 7) | (_bottom >> 0x19));
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. </param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj) {
            // Only a boxed Thickness can be equal. A Padding with the same edges is not equal,
            // even though an implicit conversion exists.
            if (obj is Thickness) {
                Thickness t = (Thickness)obj;
                return t.Left == _left && t.Top == _top && t.Right == _right && t.Bottom == _bottom;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the two <see cref="Thickness"/> are equal.
        /// </summary>
        /// <param name="t1">First <see cref="Thickness"/> object to compare.</param>
        /// <param name="t2">First <see cref="Thickness"/> object to compare.</param>
        /// <returns>true if the supply objects are equal, otherwise false.</returns>
        public static bool operator ==(Thickness t1, Thickness t2)
        {
            return t1.Equals(t2);
        }

        /// <summary>
        /// Determines whether the two <see cref="Thickness"/> are equal.
        /// </summary>
        /// <param name="t1">First <see cref="Thickness"/> object to compare.</param>
        /// <param name="t2">First <see cref="Thickness"/> object to compare.</param>
        /// <returns>false if the supply objects are equal, otherwise true.</returns>
        public static bool operator !=(Thickness t1, Thickness t2)
        {
            return !t1.Equals(t2);
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override string ToString()
        {
            // The invariant list separator is a comma, so the text does not depend on the current
            // culture.
            string separator = CultureInfo.InvariantCulture.TextInfo.ListSeparator + " ";
            string[] formatted;

            // The shortest form is chosen. Thickness(2) gives "2", Thickness(2, 3) gives "2, 3",
            // and Thickness(1, 2, 3, 4) gives "1, 2, 3, 4".
            if (_left == _right && _left == _top && _left == _bottom)
            {
                formatted = new string[1];
                formatted[0] = _left.ToString(CultureInfo.InvariantCulture);
            }
            else if (_left == _right && _top == _bottom)
            {
                formatted = new string[2];
                formatted[0] = _left.ToString(CultureInfo.InvariantCulture);
                formatted[1] = _top.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                formatted = new string[4];
                formatted[0] = _left.ToString(CultureInfo.InvariantCulture);
                formatted[1] = _top.ToString(CultureInfo.InvariantCulture);
                formatted[2] = _right.ToString(CultureInfo.InvariantCulture);
                formatted[3] = _bottom.ToString(CultureInfo.InvariantCulture);
            }

            return string.Join(separator, formatted);
        }

        #endregion

    }
}
