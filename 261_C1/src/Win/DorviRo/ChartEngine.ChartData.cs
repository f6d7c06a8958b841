/*
 * Groups the data points of the chart's non-excluded series by X value into a list of XValueGroup
 * objects, each holding a SeriesPoint per accepted point. The constructor first counts the visible
 * series, then merges each one in turn into the shared list through add_series_data, inserting a
 * new group wherever a value has no match. Callers then read groups by index or exact X, ask for
 * the smallest positive X gap, or call Accumulate to turn each group's Y values into running
 * totals. Accumulation changes Values in place, so calling it again adds the totals a second time.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.Win.DorviRo
{
	#region {S} SeriesGrouper
	internal class SeriesGrouper
	{
		/// <summary>
		/// One XValueGroup per distinct X; the merge scans forward from its last match, so groups
		/// stay in ascending X order as long as each series lists its points in that order.
		/// </summary>
		private ArrayList m_data = new ArrayList();
		private ChartData m_chartData;
		/// <summary>
		/// Number of non-excluded series, used as the starting capacity of every new group's
		/// Points.
		/// </summary>
		private int m_seriesCount;
		
		internal SeriesGrouper(ChartData data)
		{
			m_chartData = data;
			m_seriesCount = 0;
			foreach(ChartDataSeries cs in data.SeriesList)
				if(cs.Display != SeriesDisplayEnum.Exclude)
					m_seriesCount++;

			// i counts every series, excluded ones too, so SeriesIndex matches the position in
			// SeriesList.
			int i = 0;
			foreach(ChartDataSeries cs in data.SeriesList)
			{
				if(cs.Display != SeriesDisplayEnum.Exclude)
					add_series_data(i, cs); 
				i++;
			}
		}

		#region {S} container

		#region {S} data index
		private XValueGroup data_ind(int index)
		{
			return ((XValueGroup)m_data[index]);
		}
		internal XValueGroup GetGroup(int index)
		{
			return data_ind(index);
		}
		#endregion	

		#region {S} Count
		internal int GroupCount()
		{
			return this.m_data.Count;
		}
		internal int VisibleSeriesCount()
		{
			return m_seriesCount;
		}
		#endregion	
		
		#region {S} MinimumXStep
		// return min. distance between 2 sequential elements
		internal double MinimumXStep()
		{
			// Gaps of zero or less are ignored; for X values 1, 3, 4 the gaps 2 and 1 give 1, and
			// with fewer than two groups the result is 2.
			double dist = double.MaxValue;

			int count = m_data.Count;
			for(int i=1; i<count; i++) 
			{
				double interval = data_ind(i).XValue - data_ind(i - 1).XValue;
				// calculate min gap between each 2 sequential values

				if(interval < dist && interval > 0) 
					dist = interval;
			}

			// no val. in data
			if ( dist == double.MaxValue )
				return 2;
			else	 
				return dist; 
		}
		#endregion end of {S} MinimumXStep

		#region {S} FindGroup
		/// <summary>
		/// Relies on ascending order: stops at the first group whose X is not below x and returns
		/// it only on an exact match, otherwise null.
		/// </summary>
		internal XValueGroup FindGroup(double x)
		{
			int cnt = m_data.Count;
			for(int i = 0; i < cnt; ++i)
			{
				XValueGroup d = data_ind(i); 
				if(d.XValue >= x)
				{
					if(d.XValue == x)
						return d;
					break;
				}
			}
			return null;
		}
		#endregion	

		#region {S} add_series_data
		private void add_series_data(int seriesIndex, ChartDataSeries series)
		{
			DataPoint[] dp = series.GetDataPoints();

			// round the X values of float series to float precision
			if(dp != null && series.X.DataType == typeof(float))
			{
				for(int i = 0; i < dp.Length; ++i)
					if(series.IsHole(dp[i].k())== false)
						dp[i].b((float)dp[i].k());
			}
			XValueGroup pdata = null;

			// index persists across points so each search resumes where the last ended; dc is
			// refreshed after every insert so the bound stays correct.
			int pc = 0, index = 0, dc = 0;
            if (dp != null) pc = dp.Length;
            if (m_data != null) dc = m_data.Count;

			// b marks the first point; lastx is updated before the hole checks, so a point right
			// after a skipped hole with the same k() still gets sameX true.
			bool b = true;
			double lastx = 0;
			bool sameX = false;
			for(int i = 0; i < pc; ++i)
			{
				if(b)
				{
					b = false;
					lastx = dp[i].k();
				}
				else
				{
					if (lastx == dp[i].k())
						sameX = true;
				    else
						sameX = false;

					lastx = dp[i].k();
				}
				if (series.IsHole(dp[i].k()))
				{
					continue;
				}
				else
				{
					if (series.Display == SeriesDisplayEnum.ExcludeHoles &&
						series.IsHole(dp[i].j()))
						continue;
				}

				// find the group whose X is greater or equal to dp[i].k()
				while(index < dc && data_ind(index).XValue < dp[i].k()) 
					++index;
				if(index < dc)
				{
					if(data_ind(index).XValue != dp[i].k())
					{
						// A group created here stays in the list even when the Y check below skips
						// this point.
						pdata = new XValueGroup(dp[i].k(), m_seriesCount);
						m_data.Insert(index, pdata);
						dc = m_data.Count;
					}
					else
						pdata = data_ind(index);
				}
				else
				{
					pdata = new XValueGroup(dp[i].k(), m_seriesCount);
					m_data.Add(pdata);
					dc = m_data.Count;
				}
				// y is the converted value; a hole there drops the point but keeps the group found
				// or made above.
				double y = DorviRoDataConverter.ConvertDataObject2Double(dp[i].j(),series.Y.DataType); 
				if(series.IsHole(y))
					continue;
				// i is the position in the full point array, holes included, so PointIndex maps
				// back to the series.
				pdata.Points.Add(new SeriesPoint(y, seriesIndex, i, sameX));
			}
		}
		#endregion end of {S} add_series_data
		
		#region {S} Accumulate
		internal void Accumulate()
		{
			this.AccumulateGroups( false, false ); 
		}
		internal void Accumulate(bool stacked)
		{
			this.AccumulateGroups(stacked, false);
		} 
		/// <summary>
		/// is100percent selects the absolute-value branch of XValueGroup.Accumulate.
		/// </summary>
		internal void AccumulateGroups(bool stacked, bool is100percent)
		{
			foreach(XValueGroup d in m_data)
				d.Accumulate(stacked, is100percent);
		}	
		#endregion

		#region {S} Test code
		internal void VisitPoints()
		{
			foreach(XValueGroup g in m_data)
			{
				foreach(SeriesPoint dc in g.Points)
				{
				}
			}
		}
		#endregion
		#endregion		

		#region {S} SeriesPoint
		internal class SeriesPoint
		{
			internal double Value;	// y val.
			internal int SeriesIndex;			// index of DataSeries
			internal int PointIndex;			// index in DataSeries
			/// <summary>
			/// True when this point's k() equals the previous point's in the same series.
			/// </summary>
			internal bool IsRepeated;	
			internal RectangleF Bounds = RectangleF.Empty;
			internal SeriesPoint(double yvalue, int seriesindex, int pointindex, bool sameX)
			{
				Value = yvalue;
				SeriesIndex = seriesindex;
				PointIndex = pointindex;
				IsRepeated = sameX;
			}
		}
		#endregion		
		#region {S} XValueGroup
		internal class XValueGroup
		{
			internal double XValue;			// x val
			internal ArrayList Points;	// tuple (series, y)
			internal XValueGroup(double x, int yCnt)
			{
				XValue = x;
				Points = new ArrayList(yCnt);
			}	
			
			#region {S} return Points as array
			internal SeriesPoint[] ToArray()
			{
				SeriesPoint[] vals = new SeriesPoint[Points.Count];
				Points.CopyTo(vals);
				return vals;
			}
			#endregion

			#region {S} Value Lookup
			internal SeriesPoint FindPoint(int seriesindex)
			{
				foreach(SeriesPoint g in Points)
					if(g.SeriesIndex == seriesindex)
						return g;
				return null;
			} 
			#endregion

			#region {S} cumulative values
			/// <summary>
			/// Running sum in list order: values 2, 3, -1 become 2, 5, 4.
			/// </summary>
			internal void MakeCumulative()
			{
				int count = Points.Count;
				if(count > 1)
				{
					SeriesPoint g0, g1;
					g0 = (SeriesPoint)Points[0];
					
					for(int i = 1; i < count; ++i)
					{
						g1 = (SeriesPoint)Points[i];
						g1.Value += g0.Value;
						g0 = g1;
					}
				}
			}	
			#endregion end of {S} cumulative values

			#region {S} pos_pivot_array 
			// accumulates the values of one list in order
			private void AccumulateRun(System.Collections.Generic.List<SeriesPoint> order)
			{
				if(order.Count > 0)
				{
					SeriesPoint g0, g1;
					g0 = order[0];
					
					for(int i = 1; i < order.Count; ++i)
					{
						g1 = order[i];
						g1.Value += g0.Value;
						g0 = g1;
					}
				}
			}
			// stacks the neg y vals with other neg, and pos with pos,
			// or accumulates absolute values.
			internal void Accumulate(bool stacked, bool return_absolute)
			{
				int count = Points.Count;
				if(return_absolute)
				{
					if(count > 0)
					{
						SeriesPoint g0 = (SeriesPoint)Points[0];
						if(g0.Value < 0)
							g0.Value = -g0.Value;
						if(count > 1)
						{
							for(int i = 1; i < count; ++i)
							{
								SeriesPoint g1 = (SeriesPoint)Points[i];
								if(g1.Value < 0)
									g1.Value = -g1.Value;
								g1.Value += g0.Value;
								g0 = g1;
							}
						}
					}
				}
				else
				{
					// split positive values from negative values
					System.Collections.Generic.List<SeriesPoint> negorder = new System.Collections.Generic.List<SeriesPoint>();
					System.Collections.Generic.List<SeriesPoint> poorder = new System.Collections.Generic.List<SeriesPoint>();

					for(int i = 0; i < count ; ++i)
					{
						SeriesPoint g = (SeriesPoint)Points[i];
						if(g.Value >= 0 || !stacked)
							poorder.Add(g);
						else
							negorder.Add(g);
					}
					this.AccumulateRun(negorder);
					this.AccumulateRun(poorder);
					// Points is replaced only when some value was moved to the negative run;
					// otherwise the original order is kept.
					if(negorder.Count > 0)
					{
						ArrayList _yval = new ArrayList();
						_yval.AddRange(negorder);
						_yval.AddRange(poorder);
						Points = _yval;
					}
				}
			} // End of {M} Accumulate
			#endregion
			}	
		#endregion	
	}
	#endregion
}
