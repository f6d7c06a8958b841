/*
 * Double-precision size, rectangle and two-dimensional affine transform types for chart geometry,
 * plus an event-args class with no data. DoubleSize and DoubleRect keep plain double fields behind
 * get and set methods and convert to and from the System.Drawing Size, SizeF, Rectangle and
 * RectangleF types. Rectangle conversions go through DataPoint and DoubleSize. AffineTransform
 * holds six coefficients and maps Point, PointF and DataPoint arrays either in place or into new
 * arrays, and maps a DoubleRect through two of its corners. Rectangle tests here treat all edges
 * as inclusive.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Drawing.Imaging;
using System.Security;
using System.Security.Permissions;

namespace C1.Win.DorviRo
{
	#region Rectangles & Points

	#region DoubleSize structure
	/// <summary>
	/// Replaces the Size structure.
	/// </summary>
	internal struct DoubleSize
	{
		/// <summary>
		/// Width and height are stored as given, with no check, so zero or negative values are kept
		/// and passed on unchanged by every conversion.
		/// </summary>
		double	width;
		double	height;

		#region Constructors:
		// No empty constructos!
		public DoubleSize(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// The int, float, Size and SizeF constructors all widen their inputs to double, so no
		/// precision is lost on the way in.
		/// </summary>
		public DoubleSize(float width, float height)
		{
			this.width = width;
			this.height = height;
		}

		public DoubleSize(double width, double height)
		{
			this.width = width;
			this.height = height;
		}
		
		public DoubleSize(Size s)
		{
			this.width = s.Width;
			this.height = s.Height;
		}

		public DoubleSize(SizeF s)
		{
			this.width = s.Width;
			this.height = s.Height;
		}

		public DoubleSize(DoubleSize s)
		{
			width = s.width;
			height = s.height;
		}
		#endregion

		#region Static members:

		[System.Runtime.CompilerServices.SpecialName]
		public static DoubleSize Zero()
		{
			return new DoubleSize(0, 0);
		}
		#endregion

		#region Public properties:
		[System.Runtime.CompilerServices.SpecialName]
		public double GetWidth()
		{
			return width;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetWidth(double width)
		{
			this.width = width;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetHeight()
		{
			return height;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetHeight(double height)
		{
			this.height = height;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsEmpty()
		{
			// Both sides must be exactly zero; a size of (0, 5) is not empty.
			return (width == 0) && (height == 0);
		}
		#endregion

		#region Convertion functions:
		public Size ToSize()
		{
			// Adds 0.5 and then truncates each side, so a width of 2.5 becomes 3 and 2.4 becomes
			// 2.
			return new Size((int)(width + 0.5), (int)(height + 0.5));
		}

		public SizeF ToSizeF()
		{
			return new SizeF((float)width, (float)height);
		}

		/// <summary>
		/// Reuses the width as the point's x and the height as its y, which lets a size be used as
		/// an offset.
		/// </summary>
		public DataPoint ToDoublePoint()
		{
			return new DataPoint(width, height);
		}

		#endregion

		#region Equality methods

		public bool Equals(DoubleSize s)
		{
			// Compares the doubles exactly, with no tolerance, so sizes that differ only by
			// rounding are unequal.
			return width == s.width && height == s.height ;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object o)
		{
			return ((o is DoubleSize) && Equals((DoubleSize)o));
		}

		#endregion
	}
	#endregion

	#region DoubleRect structure
	/// <summary>
	/// Replaces the Rectangle structure.
	/// </summary>
	internal struct DoubleRect
	{
		/// <summary>
		/// The rectangle is stored as its top-left corner plus width and height; right and bottom
		/// are always derived as x + width and y + height.
		/// </summary>
		double	x;
		double	y;
		double	width;
		double	height;

		#region Constructors:
		// No empty constructos!
		public DoubleRect(double x, double y, double width, double height)
		{
			this.x				= x;
			this.y				= y;
			this.width			= width;
			this.height			= height;
		}

		public DoubleRect(Rectangle rect)
		{
			x					= rect.X;
			y					= rect.Y;
			width				= rect.Width;
			height				= rect.Height;
		}

		public DoubleRect(RectangleF rf)
		{
			x					= rf.X;
			y					= rf.Y;
			width				= rf.Width;
			height				= rf.Height;
		}

		public DoubleRect(DoubleRect r)
		{
			x					= r.x;
			y					= r.y;
			width				= r.width;
			height				= r.height;
		}

		/// <summary>
		/// Takes the corner from the point and the extent from the size, the reverse of GetLocation
		/// and GetSize.
		/// </summary>
		public DoubleRect(DataPoint realPoint, DoubleSize realSize)
		{
			x					= realPoint.GetX();
			y					= realPoint.GetY();
			width				= realSize.GetWidth();
			height				= realSize.GetHeight();
		}
		#endregion

		#region Static members:

		[System.Runtime.CompilerServices.SpecialName]
		public static DoubleRect Empty()
		{
			return new DoubleRect(0, 0, 0, 0);
		}
		#endregion

		#region Accessor functions:
		[System.Runtime.CompilerServices.SpecialName]
		public double GetX()
		{
			return x;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetX(double value)
		{
			x = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetY()
		{
			return y;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetY(double value)
		{
			y = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetWidth()
		{
			return width;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetWidth(double value)
		{
			width = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetHeight()
		{
			return height;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void SetHeight(double value)
		{
			height = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetLeft()
		{
			return x;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetTop()
		{
			return y;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetRight()
		{
			return x + width;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetBottom()
		{
			return y + height;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsEmpty()
		{
			// True only when all four values are zero; a zero-size rectangle at (5, 5) is not
			// empty.
			return (x == 0) && (y == 0) && (width == 0) && (height == 0);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public DataPoint GetLocation()
		{
			return new DataPoint(x, y);
		}

		[System.Runtime.CompilerServices.SpecialName]
		public DoubleSize GetSize()
		{
			return new DoubleSize(width, height);
		}
		#endregion

		#region Manipulation functions:
		public void Inflate(double cx, double cy)
		{
			// Grows the rectangle by cx on both left and right and by cy on both top and bottom,
			// keeping its center fixed; (10, 10, 4, 4) inflated by (1, 2) becomes (9, 8, 6, 8).
			x -= cx;
			width += cx + cx;
			y -= cy;
			height += cy + cy;
		}

		public void Inflate(DoubleSize size)
		{
			this.Inflate(size.GetWidth(), size.GetHeight());
		}

		public void Offset(double dx, double dy)
		{
			x += dx;
			y += dy;
		}

		public void Offset(DataPoint delta)
		{
			this.Offset(delta.GetX(), delta.GetY());
		}
		#endregion

		#region Equality methods
		
		public bool Equals(DoubleRect r)
		{
			return x == r.x && y == r.y && width == r.width && height == r.height;
		}
	
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object o)
		{
			return (o is DoubleRect && Equals((DoubleRect)o));
		}

		#endregion

		#region Convertion functions:
		public Rectangle ToRectangle()
		{
			// Converts the corner and the size separately, so the corner follows DataPoint's own
			// conversion and the size is rounded by DoubleSize.ToSize.
			return new Rectangle(GetLocation().ToPoint(), GetSize().ToSize());
		}

		public RectangleF ToRectangleF()
		{
			return new RectangleF(GetLocation().ToPointF(), GetSize().ToSizeF());
		}

		#endregion

		public bool ContainsPoint(double X, double Y)
		{
			// All four bounds are inclusive, so a point lying on the right or bottom edge counts
			// as inside.
			return (X >= GetLeft() && X <= GetRight() 
				&& Y >= GetTop() && Y <= GetBottom());
		}

		public bool ContainsPoint(DataPoint pt)
		{
			return ContainsPoint(pt.GetX(), pt.GetY());
		}

		public bool ContainsRect(DoubleRect rect)
		{
			// Checks all four corners of rect against this rectangle; edge contact still counts as
			// contained.
			return (ContainsPoint(rect.x, rect.y)
				&& ContainsPoint(rect.GetRight(), rect.GetTop())
				&& ContainsPoint(rect.GetLeft(), rect.GetBottom())
				&& ContainsPoint(rect.GetRight(), rect.GetBottom()));
		}

		/// <summary>
		/// True when rect and this rectangle overlap, edges included.
		/// </summary>
		public bool IntersectsWith (DoubleRect rect)
		{
			return (rect.GetLeft() <= GetRight()
				&& rect.GetRight() >= GetLeft()
				&& rect.GetTop() <= GetBottom()
				&& rect.GetBottom() >= GetTop());
		}

		public DoubleRect Intersect(DoubleRect r)
		{
			// Starts from an all-zero rectangle, which is what comes back when the two rectangles
			// do not overlap.
			DoubleRect i = DoubleRect.Empty();
			// Branches on where r's left edge sits: inside this rectangle, the overlap starts at
			// r.x; to the left of it but reaching in, the overlap starts at this x. The same split
			// is then made on the top edge.
			if (r.x >= x)
			{
				if (r.x <= GetRight())
				{
					if (r.y >= y)
					{
						if (r.y <= GetBottom())
						{
							i.x = r.x;
							i.y = r.y;
							if (r.GetRight() <= GetRight())
								i.width = r.width;
							else
								i.width = GetRight() - i.x;
							if (r.GetBottom() <= GetBottom())
								i.height = r.height;
							else
								i.height = GetBottom() - i.y;
						}
					}
					else if (r.GetBottom() >= y)
					{
						i.x = r.x;
						i.y = y;
						if (r.GetRight() <= GetRight())
							i.width = r.width;
						else
							i.width = GetRight() - i.x;
						if (r.GetBottom() <= GetBottom())
							i.height = r.GetBottom() - i.y;
						else
							i.height = GetBottom() - i.y;
					}
				}
			}
			else if (r.GetRight() >= x)
			{
				if (r.y >= y)
				{
					if (r.y <= GetBottom())
					{
						i.x = x;
						i.y = r.y;
						if (r.GetRight() >= GetRight())
							i.width = width;
						else
							i.width = r.GetRight() - i.x;
						if (r.GetBottom() >= GetBottom())
							i.height = GetBottom() - i.y;
						else
							i.height = r.GetBottom() - i.y;
					}
				}
				else if (r.GetBottom() >= y)
				{
					i.x = x;
					i.y = y;
					if (r.GetRight() >= GetRight())
						i.width = width;
					else
						i.width = r.GetRight() - i.x;
					if (r.GetBottom() >= GetBottom())
						i.height = height;
					else
						i.height = r.GetBottom() - i.y;
				}
			}

			return i;
		}
	}
	#endregion

	#region AffineTransform structure
	/// <summary>
	/// Replaces the System.Drawing.Drawing2D.Matrix structure.
	/// </summary>
	internal class AffineTransform
	{
		/// <summary>
		/// The six coefficients in the order a, b, c, d, e, f; a point maps as x' = a*x + c*y + e
		/// and y' = b*x + d*y + f, so e and f are the translation.
		/// </summary>
		double[]		matr;

		public AffineTransform()
		{
			// by default, it's the unit matrix.
			matr = new double[6];
			// The other four elements are already zero from the array allocation, so this yields
			// the identity.
			matr[0] = matr[3] = 1.0;
		}

		public AffineTransform(double az, double bz, double cz, double dz, double ez, double fz)
		{
			matr = new double[] {az, bz, cz, dz, ez, fz};
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double[] ToArray()
		{
			// Returns a new array, so callers cannot change the transform through the result.
			return new double[] {matr[0], matr[1], matr[2], matr[3], matr[4], matr[5]};
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetTranslateX()
		{
			return matr[4];
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetTranslateY()
		{
			return matr[5];
		}

		public bool Equals(AffineTransform mat)
		{
			if (matr[0] == mat.matr[0] & matr[1] == mat.matr[1]
				&& matr[2] == mat.matr[2] && matr[3] == mat.matr[3]
				&& matr[4] == mat.matr[4] && matr[5] == mat.matr[5])
				return true;
			else
				return false;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsIdentity()
		{
			// Exact comparison: coefficients left with tiny rounding error after other operations
			// make this false.
			if (matr[0] == 1.0 && matr[1] == 0.0 && matr[2] == 0.0
				&& matr[3] == 1.0 && matr[4] == 0.0 && matr[5] == 0.0)
				return true;
			else
				return false;
		}

		public void Reset()
		{
			matr[0] = matr[3] = 1.0;
			matr[1] = matr[2] = matr[4] = matr[5] = 0.0;
		}

		public void Finish()
		{
		}

		private double MultX(double x, double y)
		{
			// With coefficients (2, 0, 0, 3, 5, 7), the point (1, 1) maps to x = 2*1 + 0*1 + 5 =
			// 7.
			return matr[0] * x + matr[2] * y + matr[4];
		}

		private double MultY(double x, double y)
		{
			return matr[1] * x + matr[3] * y + matr[5];
		}

		/// <summary>
		/// Overwrites the array elements in place; a null array throws instead of being ignored.
		/// </summary>
		public void TransformPoints(Point[] pts)
		{
			if (pts == null)
				throw new ArgumentNullException();

			for (int i = 0; i < pts.Length; ++i)
			{
				double x = MultX(pts[i].X, pts[i].Y);
				double y = MultY(pts[i].X, pts[i].Y);
				// Math.Round rounds midpoints to the nearest even integer by default, so 2.5
				// becomes 2 and 3.5 becomes 4.
				pts[i].X = (int)Math.Round(x);
				pts[i].Y = (int)Math.Round(y);
			}
		}

		public void TransformPoints(PointF[] pts)
		{
			if (pts == null)
				throw new ArgumentNullException();

			for (int i = 0; i < pts.Length; ++i)
			{
				double x = MultX(pts[i].X, pts[i].Y);
				double y = MultY(pts[i].X, pts[i].Y);
				pts[i].X = (float)x;
				pts[i].Y = (float)y;
			}
		}

		public void TransformPoints(DataPoint[] pts)
		{
			if (pts == null)
				throw new ArgumentNullException();

			for (int i = 0; i < pts.Length; ++i)
			{
				double x = MultX(pts[i].GetX(), pts[i].GetY());
				double y = MultY(pts[i].GetX(), pts[i].GetY());
				pts[i].SetX(x);
				pts[i].SetY(y);
			}
		}

		/// <summary>
		/// Unlike the TransformPoints overloads, a null array yields null here and the input points
		/// are left untouched.
		/// </summary>
		public PointF[] TransformToPointFs(DataPoint[] pts)
		{
			if (pts == null)
				return null;

			PointF[] retArr = new PointF[pts.Length];

			for (int i = 0; i < pts.Length; ++i)
			{
				retArr[i].X = (float)MultX(pts[i].GetX(), pts[i].GetY());
				retArr[i].Y = (float)MultY(pts[i].GetX(), pts[i].GetY());
			}

			return retArr;
		}

		/// <summary>
		/// Writes results into a new array of the same length and leaves the input array unchanged.
		/// </summary>
		public DataPoint[] TransformCopy(DataPoint[] pts)
		{
			if (pts == null)
				return null;

			DataPoint[] retArr = new DataPoint[pts.Length];

			for (int i = 0; i < pts.Length; ++i)
			{
				retArr[i].SetX(MultX(pts[i].GetX(), pts[i].GetY()));
				retArr[i].SetY(MultY(pts[i].GetX(), pts[i].GetY()));
			}

			return retArr;
		}

		public DoubleRect TransformRect(DoubleRect r)
		{
			// transform two opposite corners and rebuild the rectangle around them.
			DataPoint[] corners = new DataPoint[] { r.GetLocation(), new DataPoint(r.GetRight(), r.GetBottom()) };
			// Min and Abs rebuild a rectangle with positive width and height even when the
			// transform flips an axis; with scale (-1, 0, 0, 1, 0, 0), (1, 2, 3, 4) has corners
			// (1, 2) and (4, 6), which map to (-1, 2) and (-4, 6), giving (-4, 2, 3, 4).
			TransformPoints(corners);
			double left = Math.Min(corners[0].GetX(), corners[1].GetX());
			double top = Math.Min(corners[0].GetY(), corners[1].GetY());
			double width = Math.Abs(corners[0].GetX() - corners[1].GetX());
			double height = Math.Abs(corners[0].GetY() - corners[1].GetY());
			return new DoubleRect(left, top, width, height);
		}

		public PointF TransformPoint(DataPoint r)
		{
			// Computes in double and narrows to float only at the end.
			float x = (float)MultX(r.GetX(), r.GetY());
			float y = (float)MultY(r.GetX(), r.GetY());
			return new PointF(x, y);
		}
	}
	#endregion

	#endregion

	/// <summary>
	/// Event arguments with no data of their own; handlers learn nothing beyond the sender.
	/// </summary>
	public class ChartDataSeriesEventArgs : EventArgs
	{
		public ChartDataSeriesEventArgs()
		{
		}
	}
}
