using System;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.Xaml.Document
{
	/// <summary>An alternative to the <see cref="Math"/> class.</summary>
	/// <remarks>This class is adapted to work with layout units (such as, test numbers with a dimesion that is not infinitely small), and handles special cases.</remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class FC
	{
		/// <summary>Defines the precision of comparison be point coordinates.</summary>
		const double ComparePrecision = 0.00000666;

		/// <summary>Indicates if the given <see cref="Thickness"/> is empty (contains all values of zero).</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsEmpty(Thickness v)
		{
			// Each side is compared with tolerance, so a margin of 0.000001 still counts as empty.
			return FC.EQ(v.Left, 0.0) && FC.EQ(v.Top, 0.0) && FC.EQ(v.Right, 0.0) && FC.EQ(v.Bottom, 0.0);
		}

		// Joined from 572's copy of FC (the PDF text blocks' geometry): the overlap of two ranges and the point in a
		// quadrilateral (even-odd ray casting).
		private static void CheckPolyPoint(Point p, Point p1, Point p2, ref bool result)
		{
			if (((p1.Y >= p.Y) != (p2.Y >= p.Y)) &&
				(p.X <= (p2.X - p1.X) * (p.Y - p1.Y) / (p2.Y - p1.Y) + p1.X))
				result = !result;
		}

		/// <summary>The overlap of two ranges as a part of the longer one (0 when they do not overlap).</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static double GetIntersection(double min1, double max1, double min2, double max2)
		{
			if (min1 > max1) Utils.Swap(ref min1, ref max1);
			if (min2 > max2) Utils.Swap(ref min2, ref max2);

			if (LEQ(min1, min2))
			{
				if (GEQ(max1, max2)) return Math.Abs((max2 - min2) / (max1 - min1));
				if (L(min2, max1)) return Math.Abs((min2 - max1) / Math.Max(max1 - min1, max2 - min2));
				return 0;
			}
			else
			{
				if (GEQ(max2, max1)) return Math.Abs((max1 - min1) / (max2 - min2));
				if (L(min1, max2)) return Math.Abs((min1 - max2) / Math.Max(max1 - min1, max2 - min2));
				return 0;
			}
		}

		/// <summary>Returns true if the quadrilateral contains the point.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool Contains(C1TextBlockCoords c, Point p)
		{
			return Contains(c.TL, c.TR, c.BR, c.BL, p);
		}

		/// <summary>Returns true if the quadrilateral TL, TR, BR, BL contains the point.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool Contains(Point TL, Point TR, Point BR, Point BL, Point p)
		{
			bool r = false;
			CheckPolyPoint(p, TL, BL, ref r);
			CheckPolyPoint(p, TR, TL, ref r);
			CheckPolyPoint(p, BR, TR, ref r);
			CheckPolyPoint(p, BL, BR, ref r);
			return r;
		}

		/// <summary>Returns true if the first rectangle contains the position of another.</summary>
		/// <param name="r1">Rect containing the supposed position.</param>
		/// <param name="r2">Rect that supposedly belongs to the area of another.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool Contains(Rect r1, Rect r2)
		{
			// Contains on both axes; it needs each rect's Left at most Right and Top at most
			// Bottom, which Rect keeps.
			return FC.Contains(r1.Left, r1.Right, r2.Left, r2.Right) && FC.Contains(r1.Top, r1.Bottom, r2.Top, r2.Bottom);
		}

		/// <summary>Returns true if the first range contains the position of another.</summary>		
		/// <param name="p11">The first point of the first range.</param>
		/// <param name="p12">The second point of the first range.</param>
		/// <param name="p21">The first point of the second range.</param>
		/// <param name="p22">The second point of the second range.</param>
		/// <remarks>
		/// <para>Ensure, before you call this method, that the points are sorted by size; 
		/// that is, the first points are smaller than the second ones.</para></remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool Contains(double p11, double p12, double p21, double p22)
		{
			// Borders that match within the tolerance still count as contained, so equal ranges
			// contain each other.
			return FC.LEQ(p11, p21) && FC.GEQ(p12, p22);
		}


		///<summary>Verifies if two <see cref="Rect"/> instances are intersecting.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool AreIntersecting(Rect r1, Rect r2)
		{
			// Intersects only if both the horizontal and vertical ranges overlap.
			return FC.AreIntersecting(r1.Left, r1.Right, r2.Left, r2.Right) && FC.AreIntersecting(r1.Top, r1.Bottom, r2.Top, r2.Bottom);
		}

		///<summary>Checks whether two points' ranges (<c>p11..p12</c> and <c>p21..p22</c>) are intersecting.</summary>
		///<remarks>
		/// <para>Ensure, before you call this method, that the points are sorted by size; 
		/// that is, the first points are smaller than the second ones.</para>
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool AreIntersecting(double p11, double p12, double p21, double p22)
		{
			// Strict, tolerant comparison: ranges that only touch, e.g. 0..10 and 10..20, do not
			// intersect.
			return FC.L(p11, p22) && FC.L(p21, p12);
		}

		/// <summary>Verifies if two <see cref="Rect"/> values are equal.</summary>
		/// <param name="r1">First rectangle.</param>
		/// <param name="r2">Second rectangle.</param>
		/// <returns>True if the two rectangles are equal.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool EQ(Rect r1, Rect r2)
		{
			// Compared field by field with the same tolerance, so rects that differ by rounding
			// count as equal.
			return FC.EQ(r1.X, r2.X) && FC.EQ(r1.Y, r2.Y) && FC.EQ(r1.Width, r2.Width) && FC.EQ(r1.Height, r2.Height);
		}

		/// <summary>Verifies if two values of type <see cref="System.Single"/> (that is, floating point number) are considered equal in terms of layout and to the precision necessary for layout.</summary>
		/// <param name="v1">First value to test.</param>
		/// <param name="v2">Second value to test.</param>
		/// <returns>True if the floating point numbers are equal.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool EQ(float v1, float v2)
		{
			// The float difference is widened to double before it is compared with the shared
			// tolerance.
			return System.Math.Abs(v1 - v2) <= ComparePrecision;
		}

		/// <summary>Verifies if two values of type <see cref="System.Double"/> (that is, floating point numbers) are considered equal in terms of layout and to the precision necessary for layout.</summary>
		/// <param name="v1">First value to test.</param>
		/// <param name="v2">Second value to test.</param>
		/// <returns>True if floating point numbers are equal.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool EQ(double v1, double v2)
		{
			// Differences up to 0.00000666 count as equal, e.g. 1.0 and 1.000005 are equal while
			// 1.0 and 1.00001 are not.
			return System.Math.Abs(v1 - v2) <= ComparePrecision;
		}

		/// <summary>Determines if the first floating number is less than or equal to the second.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool LEQ(float v1, float v2)
		{
			// Values that are a little greater but within the tolerance also pass.
			return v1 < v2 || FC.EQ(v1, v2);
		}

		/// <summary>Determines if the first floating number is less than or equal to the second.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool LEQ(double v1, double v2)
		{
			// Values that are a little greater but within the tolerance also pass.
			return v1 < v2 || FC.EQ(v1, v2);
		}

		/// <summary>Determines if the first floating number is greater or equal than second.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool GEQ(float v1, float v2)
		{
			// Values that are a little smaller but within the tolerance also pass.
			return v1 > v2 || FC.EQ(v1, v2);
		}

		/// <summary>Determines if the first floating number is greater or equal than second.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool GEQ(double v1, double v2)
		{
			// Values that are a little smaller but within the tolerance also pass.
			return v1 > v2 || FC.EQ(v1, v2);
		}

		/// <summary>Determines if first number is (significantly) less than the second.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool L(float v1, float v2)
		{
			// Needs a gap larger than the tolerance, so L and GEQ never both hold for the same
			// pair.
			return (v1 < v2) && !FC.EQ(v1, v2);
		}

		/// <summary>Determines if first number is (significantly) less than the second.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool L(double v1, double v2)
		{
			// Needs a gap larger than the tolerance, so L and GEQ never both hold for the same
			// pair.
			return (v1 < v2) && !FC.EQ(v1, v2);
		}

		/// <summary>Determines if first number is (significantly) greater than the second.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool G(float v1, float v2)
		{
			// The exact opposite of LEQ for the same pair.
			return (v1 > v2) && !FC.EQ(v1, v2);
		}

		/// <summary>Determines if first number is (significantly) greater than the second.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool G(double v1, double v2)
		{
			// The exact opposite of LEQ for the same pair.
			return (v1 > v2) && !FC.EQ(v1, v2);
		}
	}
}
