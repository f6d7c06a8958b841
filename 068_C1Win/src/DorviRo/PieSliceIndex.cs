/*
 * Builds an ascending list of SliceGroups keyed by X value, merging points that share an X across
 * all non-excluded series. The constructor counts those series to size each group, then feeds each
 * series to Add with its position in SeriesList. Add skips X holes and, for ExcludeHoles series, Y
 * holes. Callers read groups through GetGroupAt, FindGroupByValue and MinimumGap, and
 * ComputeGroupOffsets turns each group's Y values into running totals in place.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Groups the points of the chart's series by value for fast loops.
	/// </summary>
	internal class PieSliceIndex
	{
		private ArrayList list = new ArrayList();
		private ChartData hardData = null;
		/// <summary>
		/// Count of non-excluded series, used as each group's entry capacity and returned by
		/// SliceCount.
		/// </summary>
		private int hardSeriesAmt = 0;

		internal PieSliceIndex(ChartData data)
		{
			hardData = data;
			hardSeriesAmt = 0;
			foreach (ChartDataSeries k in data.SeriesList)
			{
				if (k.Display != SeriesDisplayEnum.Exclude)
				{
					hardSeriesAmt++;
				}
			}
			// seriesAmt counts every series, so Add receives the position in SeriesList, not the
			// position among shown series.
			int seriesAmt = 0;
			foreach (ChartDataSeries ser in data.SeriesList)
			{
				if (ser.Display != SeriesDisplayEnum.Exclude)
				{
					Add(seriesAmt, ser);
				}
				seriesAmt++;
			}
		}

		private SliceGroup GetList(int index)
		{
			return (SliceGroup)list[index];
		}

		/// <summary>
		/// Public read access to list
		/// </summary>
		internal SliceGroup GetGroupAt(int index)
		{
			return this.GetList(index);
		}

		/// <summary>
		/// Number of values in the list
		/// </summary>
		internal int GroupCount
		{
			get
			{
				return list.Count;
			}
		}

		internal int SliceCount()
		{
			return hardSeriesAmt;
		}

		/// <summary>
		/// Smallest positive difference between neighbouring values
		/// </summary>
		internal double MinimumGap()
		{
			// For values 1, 3, 4 the gaps are 2 and 1, giving 1; with fewer than two groups the
			// fallback of 2 is returned.
			double x = double.MaxValue;
			int count = list.Count;
			for (int i = 1; i < count; i++)
			{
				// Calc value differences
				double t = (this.GetList(i).Value - this.GetList(i - 1).Value);
				if (t < x && t > 0)
				{
					x = t;
				}
			}

			// If nothing is found, return 2 as a fallback value
			if (x == double.MaxValue)
				return 2;

			return x;
		}

		/// <summary>
		/// Linear scan that stops at the first value not below find and returns it only on an exact
		/// match, otherwise null; this depends on the list being ascending.
		/// </summary>
		internal SliceGroup FindGroupByValue(double find)
		{
			double t;
			int count = list.Count;
			for (int i = 0; i < count; i++)
			{
				SliceGroup s = this.GetList(i);
				t = s.Value;
				if (t >= find)
				{
					if (t != find)
						break;
					return s;
				}
			}
			return null;
		}

		private void Add(int seriesIndex, ChartDataSeries ser)
		{
			// Float X values are rounded to six decimals so values differing only by float error
			// land in the same group.
			DataPoint[] points = ser.GetPointArray();
			if (points != null && ser.X.DataType == typeof(float))
			{
				for (int i = 0; i < points.Length; i++)
				{
					points[i].SetX(Math.Round(points[i].GetX(), 6));
				}
			}

			SliceGroup y = null;
			int count = 0;
			if (points != null)
			{
				count = points.Length;
			}
			int top = 0;
			int xamt = 0;
			if (list != null)
			{
				xamt = list.Count;
			}

			bool first = true;
			double prev = 0;
			bool isRepeat = false;
			// isRepeat is true when a point's X equals the previous point's X, including a
			// previous point that was skipped.
			for (int j = 0; j < count; j++)
			{
				if (first)
				{
					first = false;
					prev = points[j].GetX();
				}
				else
				{
					isRepeat = (prev == points[j].GetX());
					prev = points[j].GetX();
				}

				if (ser.IsHole(points[j].GetX()))
					continue;
				if (ser.Display == SeriesDisplayEnum.ExcludeHoles && ser.IsHole(points[j].GetY()))
					continue;

				// top only moves forward within one series, so insertion points come out in one
				// pass when the series' X values are ascending.
				while (top < xamt && this.GetList(top).Value < points[j].GetX())
					top++;

				// Prepare new value
				if (top < xamt)
				{
					if (this.GetList(top).Value != points[j].GetX())
					{
						y = new SliceGroup(points[j].GetX(), hardSeriesAmt);
						list.Insert(top, y);
						xamt = list.Count;
					}
					else
					{
						y = this.GetList(top);
					}
				}
				else
				{
					y = new SliceGroup(points[j].GetX(), hardSeriesAmt);
					list.Add(y);
					xamt = list.Count;
				}

				// The constructor takes value, index, seriesIndex in that order, so Index receives
				// the series index and SeriesIndex the point position.
				y.entries.Add(new SliceEntry(points[j].GetY(), seriesIndex, j, isRepeat));
			}
		}

		internal void ComputeGroupOffsets()
		{
			foreach (SliceGroup x in list)
				x.AccumulateSlices();
		}

		internal void VisitSlices()
		{
			foreach (SliceGroup sl in list)
			{
				foreach (SliceEntry entry in sl.entries)
				{
				}
			}
		}

		/// <summary>
		/// Holds information about a point/series combination
		/// </summary>
		internal class SliceEntry
		{
			internal double Value;
			internal int Index;
			internal int SeriesIndex;
			internal bool IsRepeat;
			internal RectangleF Bounds = RectangleF.Empty;

			internal SliceEntry(double value, int index, int seriesIndex, bool isRepeat)
			{
				this.Value = value;
				this.Index = index;
				this.SeriesIndex = seriesIndex;
				this.IsRepeat = isRepeat;
			}
		}

		/// <summary>
		/// Holds the entries that share one value
		/// </summary>
		internal class SliceGroup
		{
			internal double Value;
			internal ArrayList entries = null;

			/// <summary>
			/// Entries are presized to the number of non-excluded series.
			/// </summary>
			internal SliceGroup(double x, int seriesAmt)
			{
				Value = x;
				entries = new ArrayList(seriesAmt);
			}

			internal SliceEntry[] ToArray()
			{
				SliceEntry[] items = (SliceEntry[])Array.CreateInstance(typeof(SliceEntry), entries.Count);
				entries.CopyTo(items);
				return items;
			}

			/// <summary>
			/// Matches on Index, which Add fills with the series index, and returns the first match
			/// or null.
			/// </summary>
			internal SliceEntry FindEntry(int index)
			{
				foreach (SliceEntry meta in entries)
				{
					if (meta.Index == index)
					{
						return meta;
					}
				}
				return null;
			}

			/// <summary>
			/// Turns entry values into running totals in entry order, so 2, 3, 5 becomes 2, 5, 10;
			/// a second call would add them up again.
			/// </summary>
			internal void AccumulateSlices()
			{
				int count = entries.Count;
				if (count > 1)
				{
					SliceEntry prev = (SliceEntry)entries[0];
					for (int i = 1; i < count; i++)
					{
						SliceEntry sitem = (SliceEntry)entries[i];
						sitem.Value += prev.Value;
						prev = sitem;
					}
				}
			}
		}
	}
}
