using System;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Structure used to summarize the corner radii for the four corners
	/// of a 2D box.
	/// </summary>
	[TypeConverter(typeof(CornersConverter))]
	public struct Corners
	{
		#region ** fields
		private int _dtl; // left-top
		private int _dtr; // right-top
		private int _dbl; // left-bottom
		private int _dbr; // right-bottom
		/// <summary>
		/// Never assigned, so Empty is the default struct with all four radii 0.
		/// </summary>
		private static Corners _empty;
		#endregion
		// ---------------------------------------------------------------
		#region ** ctors

		/// <summary>
		/// Initializes a new instance of the Corners structure with the specified
		/// radius for each corner.
		/// </summary>
		/// <overload>Initializes a new instance of the Corners structure.</overload>
		public Corners(int leftTop, int rightTop, int leftBottom, int rightBottom)
		{
			_dtl = leftTop;
			_dtr = rightTop;
			_dbl = leftBottom;
			_dbr = rightBottom;
		}
		/// <summary>
		/// Initializes a new instance of the Corners structure with the specified 
		/// radius for all corners.
		/// </summary>
		public Corners(int radius)
		{
			_dtl = _dtr = _dbl = _dbr = radius;
		}
		#endregion
		// ---------------------------------------------------------------
		#region ** object model
		/// <summary>
		/// Gets an empty instance of a Corners structure (with 0 radii).
		/// </summary>
		public static Corners Empty
		{
			get { return _empty; }
		}
		/// <summary>
		/// Gets or sets the corner radius for the left-top corner.
		/// </summary>
    [DefaultValue(0)]
    public int LeftTop
		{
			get { return _dtl; }
			set { _dtl = value; }
		}
		/// <summary>
		/// Gets or sets the corner radius for the right-top corner.
		/// </summary>
    [DefaultValue(0)]
    public int RightTop
		{
			get { return _dtr; }
			set { _dtr = value; }
		}
		/// <summary>
		/// Gets or sets the corner radius for the left-bottom corner.
		/// </summary>
    [DefaultValue(0)]
    public int LeftBottom
		{
			get { return _dbl; }
			set { _dbl = value; }
		}
		/// <summary>
		/// Gets or sets the corner radius for the right-bottom corner.
		/// </summary>
    [DefaultValue(0)]
    public int RightBottom
		{
			get { return _dbr; }
			set { _dbr = value; }
		}
		/// <summary>
		/// Gets a value indicating whether all four values of the corners are
		/// zero (less than or equal to zero).
		/// </summary>
    [Browsable(false)]
    public bool IsEmpty
		{
			// Negative radii count as empty here, while BorderEdges.Render treats only exactly 0
			// as a square corner.
			get { return _dtl <= 0 && _dtr <= 0 && _dbl <= 0 && _dbr <= 0; }
		}
		/// <summary>
		/// Implicitly converts a single int value into a new Corners object (with
		/// four radii set to the int value).
		/// </summary>
		/// <param name="radii">The radii to set on the object.</param>
		/// <returns>A corners object.</returns>
		public static implicit operator Corners(int radii)
		{
			// Lets an int stand wherever Corners is expected: 5 becomes (5,5,5,5).
			return new Corners(radii);
		}
		/// <summary>
		/// Swaps the left and right edges of this object (for example, to accomodate
		/// right-to-left documents).
		/// </summary>
		/// <returns>A new Corners structure with the left-right edges swapped.</returns>
		public Corners SwapLeftRight()
		{
			// (1,2,3,4) becomes (2,1,4,3).
			return new Corners(
				/*dtl*/ _dtr, 
				/*dtr*/ _dtl, 
				/*dbl*/ _dbr, 
				/*dbr*/ _dbl);
		}
		/// <summary>
		/// Swaps the top and bottom edges of this object (for example, to get
		/// a reflection effect).
		/// </summary>
		/// <returns>A new Corners structure with the top-bottom edges swapped.</returns>
		public Corners SwapTopBottom()
		{
			// (1,2,3,4) becomes (3,4,1,2).
			return new Corners(
				/*dtl*/ _dbl, 
				/*dtr*/ _dbr, 
				/*dbl*/ _dtl, 
				/*dbr*/ _dtr);
		}
		/// <summary>
		/// Used for hashing.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// not great but hopefully it'll do....
			return  
				_dtl ^ 
				((_dtr << 13) | (_dtr >> 19)) ^
				((_dbl << 26) | (_dbl >> 6)) ^
				((_dbr << 7) | (_dbr >> 25));
		}
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>True if the compared object is equal to this object</returns>
		/// <overloads>Determines whether two corners are equal.</overloads>
		public override bool Equals(object obj)
		{
			// Only a boxed Corners can match. == and != route through here, so their right operand
			// is boxed on every comparison.
			if (obj is Corners)
			{
				Corners c = (Corners)(obj);
				return 
					c.LeftTop == _dtl &&
					c.RightTop == _dtr &&
					c.LeftBottom == _dbl &&
					c.RightBottom == _dbr;
			}
			return false;
		}
		/// <summary>
		/// Determines if two corners are equal.
		/// </summary>
		/// <param name="c1">First corners structure in comparison.</param>
		/// <param name="c2">Second corners structure in comparison.</param>
		/// <returns>True if both structures have equal values.</returns>
		public static bool operator ==(Corners c1, Corners c2)
		{
			return c1.Equals(c2);
		}
		/// <summary>
		/// Determines if two corners are equal.
		/// </summary>
		/// <param name="c1">First corners structure in comparison.</param>
		/// <param name="c2">Second corners structure in comparison.</param>
		/// <returns>True if both structures have unequal values.</returns>
		public static bool operator !=(Corners c1, Corners c2)
		{
			return !c1.Equals(c2);
		}
		/// <summary>
		/// Gets the string representing this object.
		/// </summary>
		/// <returns>Returns a string like "radius" or "lt, rt, lb, rb".</returns>
		public override string ToString()
		{
      var ci = System.Globalization.CultureInfo.InvariantCulture;
      // The invariant list separator is ',', so the output is "5" when all radii are equal,
      // otherwise "1, 2, 3, 4" in left-top, right-top, left-bottom, right-bottom order.
      var s = ci.TextInfo.ListSeparator + " ";
      string[] ss;
      if (_dtl == _dtr && _dtl == _dbl && _dtl == _dbr)
      {
        ss = new string[] { _dtl.ToString(ci) };
      }
      else
      {
        ss = new string[] {
          _dtl.ToString(ci),
          _dtr.ToString(ci),
          _dbl.ToString(ci),
          _dbr.ToString(ci)
        };
      }
      return string.Join(s, ss);
		}
		#endregion
	}
}
