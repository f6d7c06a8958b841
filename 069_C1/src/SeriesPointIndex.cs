using System;
using System.Xml.Serialization;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using C1.Win.DorviRo;

/// <summary>
/// Groups the points of all shown series by X value, keeping the groups sorted ascending by X.
/// </summary>
internal class SeriesPointIndex
{
	#region Fields

	private ChartData _data;
	private int _seriesCount;
	private ArrayList _dataArray = new ArrayList();

	#endregion

	#region Constructor
	internal SeriesPointIndex(ChartData data)
	{
		_data = data;
		_seriesCount = 0;

		// Counted first so each new group can be sized for all shown series.
		foreach (ChartDataSeries src in data.SeriesList)
		{
			if (src.Display != SeriesDisplayEnum.Exclude)
				_seriesCount++;
		}

		// s counts every series, excluded ones too, so SeriesIndex is the series' position in
		// SeriesList.
		int s = 0;
		foreach (ChartDataSeries series in data.SeriesList)
		{
			// Skip this series unless it is to be displayed.
			if (series.Display != SeriesDisplayEnum.Exclude)
				BuildSingleSeries(s, series);

			s++;
		}
	}

	#endregion

	#region Protected/Private
	private PointGroup _item(int idx)
	{
		return (PointGroup)_dataArray[idx];
	}

	#region BuildSingleSeries
	private void BuildSingleSeries(int series, ChartDataSeries cds)
	{
		PointD[] sd = cds.GetDataPoints(); // Get the new ChartData object

		// Float X values are rounded to 6 decimals so that values converted from float can equal X
		// values from other series and share a group.
		if (cds.X.DataType == typeof(float) )
			for (int i=0; i<sd.Length; i++)
				sd[i].X = Math.Round(sd[i].X, 6);

		PointGroup itm = null;

		// Loop through all points in this series.
		int arraySize = 0;
		if (sd != null)
			arraySize = sd.Length;

		int dataIndex = 0;
		int itemCount = 0;
		if (_dataArray != null)
			itemCount = _dataArray.Count;

		// need to be able to check for duplicate values
		bool first = true;
		double prevX = 0;
		bool coincedX = false;

		for (int point=0; point<arraySize; point++)
		{
			// check for duplicate x value
			if (first)
			{
				first = false;
				prevX = sd[point].X;
			}
			else
			{
				// Flags a point whose X equals the X of the point just before it in the same
				// series.
				if (prevX == sd[point].X)
					coincedX = true;
				else
					coincedX = false;
				
				prevX = sd[point].X;
			}
			
			// Check to see if the point should be used (not hidden or surrounded by holes in series).
			if ( ! cds.IsHole( sd[point].X ) )
			{
				// With ExcludeHoles, points whose Y is a hole value are left out of the index.
				if (cds.Display == SeriesDisplayEnum.ExcludeHoles && cds.IsHole(sd[point].Y))
					continue;

				// If we have an existing item, does the value equal the existing X value?
				while (dataIndex<itemCount && _item(dataIndex).XValue < sd[point].X)
					dataIndex++;

				if (dataIndex<itemCount)
				{
					if (_item(dataIndex).XValue != sd[point].X)
					{
						// new item
						itm = new PointGroup(sd[point].X, _seriesCount);
						_dataArray.Insert(dataIndex, itm);
						// After an insert the count grows, so it is refreshed to keep the bound
						// right for later points.
						itemCount = _dataArray.Count;
					}
					else
						itm = _item(dataIndex);
				}
				else
				{
					// We have no match, must append
					itm = new PointGroup(sd[point].X, _seriesCount);
					_dataArray.Add(itm);
					itemCount = _dataArray.Count;
				}

				// Save the y parameter
				itm.Points.Add(new SeriesPoint(sd[point].Y, series, point, coincedX));
			}
		}
	}
	#endregion

	#endregion

	#region Public
 
	internal PointGroup GetGroupByIndex(int idx)
	{
		return _item(idx);
	}

	#region GroupCount - number of locations in the chart
	internal int GroupCount()
	{
		return _dataArray.Count; // number of locations in the chart
	}
	#endregion

	#region GetVisibleSeriesCount - number of series that will be displayed.
	internal int GetVisibleSeriesCount() // number of series that will be displayed.
	{
		return _seriesCount;
	}
	#endregion

	#region Find smallest step on X Axis
	// Find smallest positive step between X values on X Axis
	internal double GetMinimumXStep()
	{
		double meanX=Double.MaxValue;
		int count = _dataArray.Count;
		for (int i=1; i<count; i++)
		{
			double diff = _item(i).XValue-_item(i-1).XValue;
			if (diff<meanX && diff>0)
				meanX = diff;
		}
		
		// Returns 2 when there are fewer than two groups or no positive gap.
		if (meanX == Double.MaxValue)
			return 2;
		else
			return meanX;
	}
	#endregion

	#region FindGroup

	internal PointGroup FindGroup(double d)
	{
		int cnt = _dataArray.Count;
		for (int i=0; i<cnt; i++)
		{
			PointGroup fgi = _item(i);
			// Groups are sorted, so the search stops at the first XValue at or past d.
			if (fgi.XValue >= d)
			{
				if (fgi.XValue == d)
					return fgi;

				break;
			}

		}

		return null;
	}
	#endregion

	#region AccumulateOffsets
	internal void AccumulateOffsets()
	{
		foreach (PointGroup itm in _dataArray)
		{
			itm.AccumulatePointOffsets();
		}
	}
	#endregion

	#region VisitPoints
	internal void VisitPoints()
	{
		PointGroup itm;

		foreach (object obj in _dataArray)
		{
			itm = (PointGroup)obj;
			foreach (SeriesPoint itm2 in itm.Points)
			{
			}
		}
	}
	#endregion

	#endregion
	#region inner class SeriesPoint
	internal class SeriesPoint		// Y-Axis data class.
	{
		internal double XValue;
		internal int SeriesIndex;
		internal int PointIndex;
		internal Rectangle Bounds = Rectangle.Empty;
		internal SeriesPoint (double a, int s, int p, bool SameX)
		{
			XValue = a;
			SeriesIndex = s;
			PointIndex = p;
			SameAsPrevious = SameX;
		}
		internal bool SameAsPrevious;
	}
	#endregion

	#region inner class PointGroup
	internal class PointGroup		// X-Axis data class
	{
		internal double XValue;
		internal ArrayList Points; //SeriesPoint[]

		internal PointGroup(double x, int count)
		{
			XValue = x;
			Points = new ArrayList(count);
		}
		
		internal SeriesPoint[] GetPointArray()
		{
			SeriesPoint[] arr = new SeriesPoint[Points.Count];
			Points.CopyTo(arr);
			return arr;
		}
		internal SeriesPoint FindPointBySeries(int s)
		{
			foreach (SeriesPoint f in Points)
			{
				if (f.SeriesIndex == s)
					return f;
			}
			return null;
		}
		internal void AccumulatePointOffsets()
		{
			int iCount = Points.Count;
			if (iCount <= 1)
				return;
			
			// Running sum in the order the series were added. For example, values 3, 4, 5 become
			// 3, 7, 12, which are the stacked tops.
			SeriesPoint lastItem = (SeriesPoint)Points[0];
			for (int i=1; i<iCount; i++)
			{
				SeriesPoint fgi = (SeriesPoint)Points[i];
				fgi.XValue += lastItem.XValue;
				lastItem = fgi;
			}
		}
	}
	#endregion

}
