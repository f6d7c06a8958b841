/*
 * Holds four per-corner integers for a rectangle as a value type, with value equality, a designer
 * type converter and an implicit conversion from one int. The int constructor and the implicit
 * operator both route through the four-argument constructor, so `Corners c = 5` sets every corner
 * to 5.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Framework
{
    /// <summary>
    /// Represents corners in a rectangle.
    /// </summary>
    [TypeConverter(typeof(CornersConverter))]
    internal struct Corners
    {
        #region Fields
        /// <summary>
        /// Backing values for the four corners; as struct fields they default to zero, which is
        /// also what every property's DefaultValue(0) advertises.
        /// </summary>
        int _leftTop, _rightTop, _leftBottom, _rightBottom;
        #endregion

        #region Constructors: Corners
        public Corners(int leftTop, int rightTop, int leftBottom, int rightBottom)
        {
            _leftTop = leftTop;
            _rightTop = rightTop;
            _leftBottom = leftBottom;
            _rightBottom = rightBottom;
        }
        /// <summary>
        /// Uniform shortcut: Corners(3) is the same as Corners(3, 3, 3, 3).
        /// </summary>
        public Corners(int radius) :
            this(radius, radius, radius, radius) { }
        #endregion

        #region Static operations
        /// <summary>
        /// Returns the shared static instance, whose four corners are all zero.
        /// </summary>
        public static Corners Empty
        {
            get { return _empty; }
        }
        #endregion

        #region Public interface
        [DefaultValue(0)]
        public int LeftTop { get { return _leftTop; } set { _leftTop = value; } }
        [DefaultValue(0)]
        public int RightTop { get { return _rightTop; } set { _rightTop = value; } }
        [DefaultValue(0)]
        public int LeftBottom { get { return _leftBottom; } set { _leftBottom = value; } }
        [DefaultValue(0)]
        public int RightBottom { get { return _rightBottom; } set { _rightBottom = value; } }

        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // A corner counts as empty when it is zero or negative, so (0, -2, 0, 0) is empty
                // even though it does not equal Empty.
                return _leftTop <= 0 && _rightTop <= 0 && _leftBottom <= 0 && _rightBottom <= 0;
            }
        }
        #endregion

        // For implicit conversion from int to Corners
        public static implicit operator Corners(int radii)
        {
            return new Corners(radii);
        }
        
        #region object overrides
        public override int GetHashCode()
        {
            // Each shift pair adds up to 32 bits (13+19, 26+6, 7+25), placing each corner at a
            // different bit offset before the XOR. This keeps corner sets such as (1, 0, 0, 0) and
            // (0, 1, 0, 0) from hashing alike.
            return
                _leftTop ^
                ((_rightTop << 13) | (_rightTop >> 0x13)) ^
                ((_leftBottom << 0x1a) | (_leftBottom >> 6)) ^
                ((_rightBottom << 7) | (_rightBottom >> 0x19));
        }

        public override bool Equals(object obj)
        {
            if (obj is Corners)
            {
                Corners sr = (Corners)obj;
                // Compares all four corners; an object of any other type, including a boxed int,
                // is never equal.
                return (
                    sr.LeftTop == _leftTop &&
                    sr.RightTop == _rightTop &&
                    sr.LeftBottom == _leftBottom &&
                    sr.RightBottom == _rightBottom);
            }
            return false;
        }

        public static bool operator ==(Corners c1, Corners c2)
        {
            // Both operators box c2 and defer to Equals, so they agree with it in every case.
            return c1.Equals(c2);
        }

        public static bool operator !=(Corners c1, Corners c2)
        {
            return !c1.Equals(c2);
        }
        #endregion

        #region Fields
        /// <summary>
        /// A default-constructed struct, with all four corners zero.
        /// </summary>
        static Corners _empty = new Corners();
        #endregion
    }
}
