using System;
using System.ComponentModel;

namespace C1.Framework
{
	/// <summary>
	/// Defines the corners of a rectangle.
	/// </summary>
	[TypeConverter(typeof(CornersConverter))]
	internal struct Corners
	{
		#region Fields

		int _leftTop;
		int _rightTop;
		int _leftBottom;
		int _rightBottom;

		/// <summary>
		/// Never assigned, so Empty is always all zeros.
		/// </summary>
		static Corners _empty;

		#endregion

		#region Interface

		/// <summary>
		/// Initializes a new instance of the <see cref="Corners"/> class.
		/// </summary>
		/// <param name="leftTop">Left top corner radius.</param>
		/// <param name="rightTop">Right top corner radius.</param>
		/// <param name="leftBottom">Left bottom corner radius.</param>
		/// <param name="rightBottom">Right bottom corner radius.</param>
		public Corners(int leftTop, int rightTop, int leftBottom, int rightBottom)
		{
			_leftTop = leftTop;
			_rightTop = rightTop;
			_leftBottom = leftBottom;
			_rightBottom = rightBottom;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Corners"/> class.
		/// </summary>
		/// <param name="radius">The radius of the corners.</param>
		public Corners(int radius)
			: this(radius, radius, radius, radius)
		{ }

		/// <summary>
		/// Gets an empty <see cref="Corners"/>.
		/// </summary>
		public static Corners Empty
		{
			get
			{
				return _empty;
			}
		}

		/// <summary>
		/// Gets or sets the left top corner radius.
		/// </summary>
		[DefaultValue(0)]
		public int LeftTop
		{
			get
			{
				return _leftTop;
			}
			set
			{
				_leftTop = value;
			}
		}

		/// <summary>
		/// Gets or sets the right top corner radius.
		/// </summary>
		[DefaultValue(0)]
		public int RightTop
		{
			get
			{
				return _rightTop;
			}
			set
			{
				_rightTop = value;
			}
		}

		/// <summary>
		/// Gets or sets the left bottom corner radius.
		/// </summary>
		[DefaultValue(0)]
		public int LeftBottom
		{
			get
			{
				return _leftBottom;
			}
			set
			{
				_leftBottom = value;
			}
		}

		/// <summary>
		/// Gets or sets the right bottom corner radius.
		/// </summary>
		[DefaultValue(0)]
		public int RightBottom
		{
			get
			{
				return _rightBottom;
			}
			set
			{
				_rightBottom = value;
			}
		}

		/// <summary>
		/// Gets a boolean value indicating whether all corners are zero.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				// Negative radii count as zero, so a Corners with only negative values is empty
				// even though it differs from Empty under Equals.
				return
					_leftTop <= 0
					&& _rightTop <= 0
					&& _leftBottom <= 0
					&& _rightBottom <= 0;
			}
		}

		/// <summary>
		/// Converts an <see cref="int"/> to a <see cref="Corners"/>.
		/// </summary>
		/// <param name="radii"></param>
		public static implicit operator Corners(int radii)
		{
			// Lets a single int stand for a uniform radius, so 5 becomes Corners(5, 5, 5, 5).
			return new Corners(radii);
		}

		/// <summary>
		/// Serves as a hash function for the type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="Corners"/>.</returns>
		public override int GetHashCode()
		{
			// Each radius is rotated by a different amount before combining, so the same value on
			// different corners gives different hashes. The shifts are arithmetic, so negative
			// radii spread their sign bits.
			return _leftTop
				^ (_rightTop << 13 | _rightTop >> 19)
				^ (_leftBottom << 26 | _leftBottom >> 6)
				^ (_rightBottom << 7 | _rightBottom >> 25);
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The reference object to compare.</param>
		/// <returns>true if the specified object is an instance of <see cref="Corners"/> and has the same values as the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (obj is Corners)
			{
				Corners r = (Corners)obj;
				// Compares all four radii exactly; negative values are not normalised here, unlike
				// IsEmpty.
				return
					r.LeftTop == _leftTop &&
					r.RightTop == _rightTop &&
					r.LeftBottom == _leftBottom &&
					r.RightBottom == _rightBottom;
			}
			return false;
		}

		/// <summary>
		/// Compares two <see cref="Corners"/> objects for equality.
		/// </summary>
		/// <param name="c1">A object to compare.</param>
		/// <param name="c2">Another object to compare.</param>
		/// <returns>true if both <see cref="Corners"/> have the same values; otherwise, false.</returns>
		public static bool operator ==(Corners c1, Corners c2)
		{
			return c1.Equals(c2);
		}

		/// <summary>
		/// Compares two <see cref="Corners"/> objects for inequality.
		/// </summary>
		/// <param name="c1">A object to compare.</param>
		/// <param name="c2">Another object to compare.</param>
		/// <returns>true if both <see cref="Corners"/> have the different values; otherwise, false.</returns>
		public static bool operator !=(Corners c1, Corners c2)
		{
			return !c1.Equals(c2);
		}

		#endregion
	}
}
