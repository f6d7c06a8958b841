using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Four corner radii; rounding applies only where a radius is above zero.
	/// </summary>
	[TypeConverter(typeof(CornersConverter))]
	public struct Corners
	{
		#region fields
		private int lt;
		private int rt;
		private int lb;
		private int rb;

	  	/// <summary>
	  	/// Never assigned, so it keeps the default of all four radii at 0.
	  	/// </summary>
	  	static
		 private readonly Corners _empty;
		#endregion

		#region ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="Corners"/> struct.
		/// </summary>
		/// <param name="leftTop">Left Top corner radius.</param>
		/// <param name="rightTop">Right Top corner radius.</param>
		/// <param name="leftBottom">Left Bottom corner radius.</param>
		/// <param name="rightBottom">Right Bottom corner radius.</param>
		public Corners(int leftTop, int rightTop, int leftBottom, int rightBottom)
		{
			this.lt = leftTop;
			this.rt = rightTop;
			this.lb = leftBottom;
			this.rb = rightBottom;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Corners"/> struct.
		/// </summary>
		/// <param name="radius">The same radius is applied to all 4 corners.</param>
		public Corners(int radius) : this(radius, radius, radius, radius) { }
		#endregion

		#region properties

		/// <summary>
		/// Gets an empty instance (all corners are 0).
		/// </summary>
		public static Corners Empty
		{
			get
			{
				return _empty;
			}
		}

		/// <summary>
		/// Gets or sets the Left Top corner radius.
		/// </summary>
		/// <value>The left top.</value>
		[DefaultValue(0)]
		public int LeftTop
		{
			get
			{
				return lt;
			}
			set
			{
				lt = value;
			}
		}

		/// <summary>
		/// Gets or sets the Right Top corner radius.
		/// </summary>
		/// <value>The right top.</value>
		[DefaultValue(0)]
		public int RightTop
		{
			get
			{
				return rt;
			}
			set
			{
				rt = value;
			}
		}

		/// <summary>
		/// Gets or sets the Left Bottom corner radius.
		/// </summary>
		/// <value>The left bottom.</value>
		[DefaultValue(0)]
		public int LeftBottom
		{
			get
			{
				return lb;
			}
			set
			{
				lb = value;
			}
		}

		/// <summary>
		/// Gets or sets the Right Bottom corner radius.
		/// </summary>
		/// <value>The right bottom.</value>
		[DefaultValue(0)]
		public int RightBottom
		{
			get
			{
				return rb;
			}
			set
			{
				rb = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether all corners set to 0 (no rounding).
		/// </summary>
		/// <value><c>true</c> if all corners set to 0; otherwise, <c>false</c>.</value>
		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				// Negative radii count as no rounding, so a value can be empty without being equal
				// to Empty.
				return !(lt > 0 || rt > 0 || lb > 0 || rb > 0);
			}
		}

		#endregion

		#region methods

		/// <summary>
		/// Performs an implicit conversion from <see cref="System.Int32"/> to <see cref="Corners"/>.
		/// Sets all 4 corners to the numeric value int parameter
		/// </summary>
		/// <param name="radii">Numeric value to set all corners' radii to.</param>
		/// <returns>The result of the conversion.</returns>
		public static implicit operator Corners(int radii)
		{
			return new Corners(radii);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>		
		public override int GetHashCode()
		{
			// Each radius is rotated by a different amount before XOR, so swapped corners usually
			// hash differently.
			return lt ^ (((rt << 13) | (rt >> 0x13)) ^ ((lb << 0x1a) | (lb >> 6)) ^ ((rb << 7) | (rb >> 0x19)));
		}

		/// <summary>
		/// override this to compare one instance with an other.
		/// </summary>		
		public override bool Equals(object obj)
		{
			if (obj is Corners)
			{
				Corners c = (Corners)obj;
				// Field by field, so equal values hash the same as GetHashCode requires.
				return ((((c.LeftTop == this.lt) && (c.RightTop == this.rt)) && (c.LeftBottom == this.lb)) && (c.RightBottom == this.rb));
			}

			return false;
		}

		/// <summary>
		/// Compares two <see cref="Corners"/> objects for equality.
		/// </summary>
		public static bool operator ==(Corners c1, Corners c2)
		{
			return c1.Equals(c2);
		}

		/// <summary>
		/// Compares two <see cref="Corners"/> objects for inequality.
		/// </summary>
		public static bool operator !=(Corners c1, Corners c2)
		{
			return !c1.Equals(c2);
		}
		#endregion
	}
}
