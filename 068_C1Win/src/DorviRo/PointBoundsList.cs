/*
 * Holds one pixel rectangle per drawn series point. GetBounds scans the list in insertion order
 * and returns the first match on series and point index, or Rectangle.Empty if none matches.
 */
namespace C1.Win.DorviRo
{
	using System.Collections;
	using System.Drawing;

	internal class SeriesPointBounds
	{
		public int SeriesIndex = -1;
		public int PointIndex = -1;
		public Rectangle Bounds = Rectangle.Empty;
		public SeriesPointBounds(int seri, int point, Rectangle rect)
		{ 
			SeriesIndex = seri;
			PointIndex = point;
			Bounds = rect;
		}
	}

	internal class PointBoundsList : System.Collections.ArrayList
	{
		public Rectangle GetBounds(int series, int point)
		{
			Rectangle rect = Rectangle.Empty;
			foreach (SeriesPointBounds s in this)
			{
				if (s.SeriesIndex == series && s.PointIndex == point)
				{
					return s.Bounds;
				}
			}
			return rect;
		}
	}
}
