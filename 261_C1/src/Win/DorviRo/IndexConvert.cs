/*
 * Stores the pixel bounds of individual chart points by series and point index, and looks them up
 * again.
 */
using System.Drawing;

namespace C1.Win.DorviRo
{
	class HitEntry
	{
		public int SeriesIndex = -1;
		public int PointIndex = -1;
		public Rectangle Bounds = Rectangle.Empty;

		public HitEntry( int seriesIndex, int pointIndex, Rectangle bounds)
		{
			this.SeriesIndex = seriesIndex;
			this.PointIndex = pointIndex;
			this.Bounds = bounds;
		}
	}
	class HitEntryList : System.Collections.ArrayList
	{
		/// <summary>
		/// Linear search returning the first entry matching both indices, or Rectangle.Empty when
		/// none does.
		/// </summary>
		public Rectangle FindBounds( int seriesIndex, int pointIndex )
		{
			Rectangle cr = Rectangle.Empty;
			foreach(HitEntry entry in this)
			{
				if(entry.SeriesIndex == seriesIndex && entry.PointIndex == pointIndex)
				{
					return entry.Bounds;
				}
			}
			return cr;
		}

	}
}
