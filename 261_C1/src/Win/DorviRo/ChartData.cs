/*
 * Holds the numeric data of one chart group and derives the statistics the chart draws from it.
 * ChartData owns the series list plus the trend line, function, point style and highlight
 * collections, and each of those collections points back to it. Every setter that changes data
 * calls NotifyChanges, which raises DataChanged and then marks the owning chart dirty and repaints
 * it. The bound and extreme methods read each series' cached bounds or rebuild stacked points,
 * skipping excluded series and hole values. ChartDataSerializer and DataSeriesCollectionSerializer
 * mirror that state for XML files, and ApplyTo writes a loaded snapshot back.
 */
namespace C1.Win.DorviRo
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Xml;
	using System.Xml.Serialization;
	using System.IO;
	
	using C1.Util.Localization;

	/// <summary>
	/// Reaches the chart only through its group, so m_group must be set before any member that uses
	/// _chart or _group is called.
	/// </summary>
	[TypeConverter(typeof(DorviRoBase.dorviRoTypeConverter))]
	public class ChartData
	{
		/// <summary>
		/// Any double equal to this value, like NaN and either infinity, counts as a hole. A float
		/// equal to float.MaxValue compares equal after widening, so it is a hole by default.
		/// </summary>
		internal double HoleValue = float.MaxValue;
		internal Chart2DLayoutEnum LayoutKind;
		/// <summary>
		/// Set once EnsureSampleData has filled in the sample series, so the sample data is
		/// generated at most once while the series list stays empty.
		/// </summary>
		internal bool IsDefaultSet = false;
		/// <summary>
		/// Percentage kept in the range 10 to 100 by the SeriesWidth setter, but ApplyTo writes it
		/// directly without that clamp.
		/// </summary>
		internal int WidthPercent = 100;
		/// <summary>
		/// These four objects are given a back-reference to this ChartData in each constructor and
		/// again whenever one of the Set methods replaces them.
		/// </summary>
		internal TrendLinesCollection TrendLines = new TrendLinesCollection();
		internal FunctionsCollection Functions = new FunctionsCollection();
		internal PointStylesCollection PointStyles = new PointStylesCollection();
		internal DataHighlight HighlightSettings = new DataHighlight();

		
		// Hide from serialization
		private ChartGroup m_group;
		private ChartDataSeriesCollection m_list;

		/// <summary>
		/// The hit tester transform that was seen last; UpdateCache compares against these to tell
		/// whether cached screen positions are stale.
		/// </summary>
		private double m_lastScaleX;
		private double m_lastOffsetX;
		private double m_lastScaleY;
		private double m_lastOffsetY;
		private bool m_lastTransposed;

		/// <summary>
		/// Builds the collections without a group, so m_group stays null until SetGroup assigns
		/// one.
		/// </summary>
		private ChartData()
		{
			m_list = new ChartDataSeriesCollection(this);
			TrendLines.ChartData = this;
			Functions.ChartData = this;
			PointStyles.ChartData = this;
			HighlightSettings.ChartData = this;
		}

		/// <summary>
		/// The series collection is created with this as its owner before the group is stored, and
		/// then each side collection is pointed back here.
		/// </summary>
		public ChartData(ChartGroup group)
		{
			m_list = new ChartDataSeriesCollection(this);
			m_group = group;
			TrendLines.ChartData = this;
			Functions.ChartData = this;
			PointStyles.ChartData = this;
			HighlightSettings.ChartData = this;
		}

		/// <summary>
		/// Reads through m_group, so it throws if no group has been attached yet.
		/// </summary>
		internal DorviRo _chart
		{ get { return m_group._chart; } }

		internal ChartGroup _group
		{ get { return m_group; } }

		internal bool _defaultSet
		{ 
			get { return IsDefaultSet; }
			set	{ IsDefaultSet = value; }
		}

		/// <summary>
		/// Returns true and stores the new values when any scale, offset or transposition differs
		/// from the last call; otherwise it returns false. Doubles are compared exactly. On the
		/// first call all stored values are 0 and false, so the result is true unless the tester is
		/// also all zero and not transposed.
		/// </summary>
		internal bool UpdateCache(SeriesHitTester tester)
		{
			if (m_lastScaleX != tester.ScaleX || m_lastOffsetX != tester.OffsetX ||
				m_lastScaleY != tester.ScaleY || m_lastOffsetY != tester.OffsetY ||
				m_lastTransposed != tester.Transposed)
			{
				m_lastScaleX = tester.ScaleX;
				m_lastOffsetX = tester.OffsetX;
				m_lastScaleY = tester.ScaleY;
				m_lastOffsetY = tester.OffsetY;
				m_lastTransposed = tester.Transposed;
				return true;
			}
			return false;
		}

		internal bool EnsureSampleData()
		{
			// The simple act of calling SeriesList[0].Y would create a data object and
			//  set _defaultSet
			// so we have to test things in a little more complicated way.
			if (m_list.Count == 0 && !IsDefaultSet)
			{
				// The flag is set before any series is added, so a later call sees IsDefaultSet
				// and returns false even if the list were emptied again.
				IsDefaultSet = true;
				// Gantt gets seven single-point series: series i has X = i + 1, Y = its start and
				// Y1 = its duration. The second series, for example, has X 2, Y 3 and Y1 6.
				if (m_group.ChartType == Chart2DTypeEnum.Gantt)
				{
					float[] starts = new float[] {1, 3, 7, 9, 9, 13, 15}; 
					float[] durations = new float[] {23, 6, 11, 13, 19, 19, 21}; 

					for (int i=0; i<starts.Length; i++)
					{
						ChartDataSeries series = m_list.AddNewSeries();
						series.X.CopyDataIn(new float[] {i+1});
						series.Y.CopyDataIn(new float[] {starts[i]});
						series.Y1.CopyDataIn(new float[] {durations[i]});
					}
				}
				else
				{
					// Five shared X positions with four sample Y rows. How many series they become
					// depends on the chart type below.
					float[] x = new float[] {1, 2, 3, 4, 5};
					float[] y = new float[] {20, 22, 19, 24, 25};
					float[] y1 = new float[] {8, 12, 10, 12, 15};
					float[] y2 = new float[] {10, 16, 17, 15, 23};
					float[] y3 = new float[] {16, 19, 15, 22, 18};

					ChartDataSeries tempSeries;

					tempSeries = m_list.AddNewSeries();
					tempSeries.X.CopyDataIn(x);
					tempSeries.Y.CopyDataIn(y);
					// Bubble and HiLo need two values per point, so this gives two series, built
					// from Y and Y1 and from Y2 and Y3.
					if (m_group.ChartType == Chart2DTypeEnum.Bubble || m_group.ChartType == Chart2DTypeEnum.HiLo)
					{
						tempSeries.Y1.CopyDataIn(y1);
						tempSeries = m_list.AddNewSeries();
						tempSeries.X.CopyDataIn(x);
						tempSeries.Y.CopyDataIn(y2);
						tempSeries.Y1.CopyDataIn(y3);
					}
					else if (m_group.ChartType == Chart2DTypeEnum.HiLoOpenClose || m_group.ChartType == Chart2DTypeEnum.Candle)
					{
						// Open-close style charts take all four rows as Y through Y3 of a single
						// series.
						tempSeries.Y1.CopyDataIn(y1);
						tempSeries.Y2.CopyDataIn(y2);
						tempSeries.Y3.CopyDataIn(y3);
					}
					else
					{
						// Every other chart type gets four plain series, one per sample row, each
						// with only X and Y.
						tempSeries = m_list.AddNewSeries();
						tempSeries.X.CopyDataIn(x);
						tempSeries.Y.CopyDataIn(y1);
						tempSeries = m_list.AddNewSeries();
						tempSeries.X.CopyDataIn(x);
						tempSeries.Y.CopyDataIn(y2);
						tempSeries = m_list.AddNewSeries();
						tempSeries.X.CopyDataIn(x);
						tempSeries.Y.CopyDataIn(y3);
					}
				}
				// Raised only when sample data was actually created, so listeners repaint with it.
				this.NotifyChanges();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Re-attaches this data to another group and returns the same instance, so the call can be
		/// used inline.
		/// </summary>
		internal ChartData SetGroup(ChartGroup cg)
		{
			this.m_group = cg;
			return this;
		}

		public event ChartDataEventHandler DataChanged;
		/// <summary>
		/// Subscribers run first. Afterwards the trend cache, the chart area's 3D transform and the
		/// label cache are dropped, the chart is marked dirty and it is invalidated so the next
		/// paint rebuilds them.
		/// </summary>
		protected virtual void OnDataChanged(ChartDataEventArgs e)
		{
			if (DataChanged != null)
				DataChanged(this, e);
			// clear the trend cache as some drawing options could have changed
			// (e.g. axis scaling or breaks) and, if trend lines are still visible,
			// we need to make sure they don't use values related to an old cache.
			TrendLines.clearCache();
			// When no chart is reachable, only the event and the trend cache reset take place.
			DorviRo chart = this._chart;
			if (chart != null)
			{
				chart.Dirty = true;
				if (chart._chartarea != null)
					chart._chartarea.m_3DTransform = null;	// invalidate the second transformation
				if (chart.ChartLabels != null)
					chart.ChartLabels._ClearCache();
				chart.Invalidate();
			}
		}

		/// <summary>
		/// Every data change goes through here with empty event arguments.
		/// </summary>
		internal virtual void NotifyChanges()
		{
			ChartDataEventArgs e = new ChartDataEventArgs();
			this.OnDataChanged(e);
		}

		/// <summary>
		/// Both wrappers pass the same fixed flag pair to the converter; ComputeAverageY calls the
		/// converter directly with different flags.
		/// </summary>
		private float _toFloat(double d)
		{
			return DorviRoDataConverter.Double2Single(d, true, false);
		}

		private double _toDouble(float f)
		{
			return DorviRoDataConverter.Single2Double(f, true, false);
		}

		/// <summary>
		/// Returns an array with one copied SeriesDataStore per series, in list order, so
		/// SetSeriesState can restore it later.
		/// </summary>
		internal object GetSeriesState()
		{
			SeriesDataStore[] states = new SeriesDataStore[m_list.Count];
			for (int i = 0; i < m_list.Count; i++)
				states[i] = m_list[i].DataCache.CreateCopy();
			return states;
		}

		/// <summary>
		/// Any state that is not a SeriesDataStore array is ignored. No notification is raised
		/// here.
		/// </summary>
		internal void SetSeriesState(object state)
		{
			SeriesDataStore[] states = state as SeriesDataStore[];
			if (states != null)
			{
				for (int i = 0; i < states.Length; i++)
				{
					// Existing series are reused by position and missing ones are appended. Series
					// beyond the length of the snapshot keep their current data; for example,
					// restoring two states into four series changes only the first two.
					ChartDataSeries series = i < m_list.Count ? m_list[i] : m_list.AddNewSeries();
					series.DataCache.CopyFrom(states[i]);
				}
			}
		}
		
		/// <summary>
		/// Unlike Hole and SeriesWidth, the setter notifies even when the value is unchanged.
		/// </summary>
		[
		C1Description("Gets or sets the type of data layout.  (Currently not implemented)"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint),
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)
		]
		public Chart2DLayoutEnum Layout
		{
			get { return LayoutKind; }
			set 
			{ 
				LayoutKind = value;
				this.NotifyChanges();
			}
		}
		
		/// <summary>
		/// Returns 0 when no chart is reachable.
		/// </summary>
		internal int GetChartSize()
		{
			if (this._chart != null)
				return this._chart._getChartWidth();
			return 0;
		}

		/// <summary>
		/// Returns the largest point count of any series, including excluded ones, or 0 when the
		/// list is empty.
		/// </summary>
		internal int GetMaxPointCount()
		{
			int i = 0;
			foreach(ChartDataSeries ds in m_list)
			{
				if (i < ds.DataCache.GetCount())
					i = ds.DataCache.GetCount();
			}
			return i;
		}
		
		/// <summary>
		/// Holes are NaN, either infinity, or the configured hole value.
		/// </summary>
		public bool IsHole(float x)
		{
			return Single.IsNaN(x) || Single.IsInfinity(x) || HoleValue == x;
		}
		
		public bool IsHole(double x)
		{
			return double.IsNaN(x) || double.IsInfinity(x) || HoleValue == x;
		}
		
		/// <summary>
		/// Converts any supported object to a double through DorviRoDataConverter and then applies
		/// the double test.
		/// </summary>
		public bool IsHole(object o)
		{
			DorviRoDataConverter cc = new DorviRoDataConverter(o);
			return IsHole(cc.DoubleVal);
		}

		/// <summary>
		/// Goes through the Hole setter, so the series caches are invalidated and a change is
		/// raised when the value differs.
		/// </summary>
		public void SetHole(object o)
		{
			DorviRoDataConverter cc = new DorviRoDataConverter(o);
			Hole = cc.DoubleVal;
		}
		
		/// <summary>
		/// Setting the value it already has does nothing.
		/// </summary>
		[
		C1Description("Gets or sets the data hole value"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(float.MaxValue),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public double Hole
		{
			get { return this.HoleValue; }
			set
			{
				if (this.HoleValue != value)
				{
					this.HoleValue = value;
					// Every series cache is invalidated before DataChanged is raised, so handlers
					// run after the invalidation.
					foreach(ChartDataSeries series in this.m_list)
						series.InvalidateCache();
					
					this.NotifyChanges();
				}
			}
		}

		[
		DorviRoBase.C1Serializer(typeof(ChartDataSeries)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1Description("Gets the ChartDataSeriesCollection object for the current ChartGroup")
		]
		public ChartDataSeriesCollection SeriesList
		{
			get { return this.m_list; }
		}

		/// <summary>
		/// Despite the names, maxExtX and minExtX receive the extent of the series X values and
		/// maxExtY and minExtY the extent of their Y values. The function list then widens all
		/// four.
		/// </summary>
		internal void GetStackedDataBounds(ref double maxExtX, ref double minExtX, 
			ref double maxExtY, ref double minExtY)
		{
			double maxY = double.MinValue;
			double minY = double.MaxValue;
			double plotMaxY = double.MinValue;
			double plotMinY = double.MaxValue;
			
			// In stacked mode all four start at their opposite extremes. If no series contributes,
			// they stay at double.MinValue and double.MaxValue until the functions adjust them.
			if (this._group._isStacked)
			{
				maxExtX = double.MinValue;
				maxExtY = maxExtX;
				minExtX = double.MaxValue;
				minExtY = minExtX;
				StackedPoints cspcalc = new StackedPoints();
				
				foreach (ChartDataSeries cds in m_list)
				{
					// The locals are passed in the max X, min X, max Y, min Y slots, so maxY and
					// minY hold X extents here and plotMaxY and plotMinY hold Y extents.
					if (!TryGetStackedBounds(ref cspcalc, cds, ref maxY, ref minY, ref plotMaxY, ref plotMinY))
						continue;
					if (maxY > maxExtX) maxExtX = maxY;
					if (minY < minExtX) minExtX = minY;
					if (plotMaxY > maxExtY) maxExtY = plotMaxY;
					if (plotMinY < minExtY) minExtY = plotMinY;
				}
			}
			else
			{
				// X extents start as NaN, which IsHole treats as a hole, so the first non-hole
				// series value replaces them directly.
				maxExtX = double.NaN;
				minExtX = double.NaN;
				maxExtY = double.MinValue;
				minExtY = double.MaxValue;

				foreach (ChartDataSeries cds in m_list)
				{
					if (!TryGetSeriesBounds(cds, ref maxY, ref minY, ref plotMaxY, ref plotMinY))
						continue;
				
					if (!IsHole(maxY))
					{
						if (IsHole(maxExtX) || maxY > maxExtX)
							maxExtX = maxY;
					}
					if (!IsHole(minY))
					{
						if (IsHole(minExtX) || minY < minExtX)
							minExtX = minY;
					}
					if (!IsHole(plotMaxY))
					{
						if (IsHole(maxExtY) || plotMaxY > maxExtY)
							maxExtY = plotMaxY;
					}
					if (!IsHole(plotMinY))
					{
						if (IsHole(minExtY) || plotMinY < minExtY)
							minExtY = plotMinY;
					}
				}
			}
			// factor in any functions
			this.FunctionsList._Include(ref minExtX, ref minExtY, ref maxExtX, ref maxExtY);
		}
		
		/// <summary>
		/// The four outputs are reset to opposite extremes and narrowed point by point. With
		/// ignNegX or ignNegY set, only strictly positive values count on that axis: Y values -2, 0
		/// and 3 give a minimum and maximum of 3.
		/// </summary>
		internal void GetDataBounds(ref double maxX, ref double minX, ref double maxY, ref double minY,
            bool ignNegX, bool ignNegY)
		{
			// This routine is used by automatic range axis scaling (limited)
			minX = double.MaxValue;
			maxX = double.MinValue;
			minY = double.MaxValue;
			maxY = double.MinValue;
			// Stacked series are rebuilt through SeriesPointSet with the hole value and then
			// through the shared StackedPoints instance. Excluded, empty and Bezier-fit series are
			// skipped, and the points are not tested for holes here.
			if (this._group._isStacked)
			{
				StackedPoints cspcalc = new StackedPoints();
				foreach (ChartDataSeries cds in m_list)
				{
					FitTypeEnum e1 = cds.FitType;
					if (cds.Display == SeriesDisplayEnum.Exclude || 
						(cds.Length <= 0) || 
						e1 == FitTypeEnum.Beziers)
						continue; 
					// Fit cache point dimension to maximum (predicted and proposed)
                    SeriesPointSet cpcalc = new SeriesPointSet(this.HoleValue, cds.PointData.GetPointArray());
					cpcalc._enableCaching(true);
					cpcalc._regenerate();
					DataPoint[] pa = cpcalc._getPoints(0);
					if (pa.Length == 0)
						continue;
					cspcalc._getSplinePointsCached(pa, e1 == FitTypeEnum.Spline);
					pa = cspcalc._getSplinePointsCached();
					for (int i1 = 0; i1 < pa.Length; i1++)
					{
						DataPoint item1 = pa[i1];
						if (!ignNegX || (ignNegX && item1.GetX() > 0.0))
						{
							if (item1.GetX() < minX)
								minX = item1.GetX();
							if (item1.GetX() > maxX)
								maxX = item1.GetX();
						}
						if (!ignNegY || (ignNegY && item1.GetY() > 0.0))
						{
							if (item1.GetY() < minY)
								minY = item1.GetY();
							if (item1.GetY() > maxY)
								maxY = item1.GetY();
						}
					}
				}
			}
			else
			{
				// Non-stacked series use the raw point array, skip hole values on each axis, and
				// also include extra value arrays for some chart types.
				foreach (ChartDataSeries cds in m_list)
				{
					if (cds.Display == SeriesDisplayEnum.Exclude || (cds.Length <= 0))
						continue;
					DataPoint[] pa = cds.PointData.GetPointArray();
					double[] y1 = null, y2 = null, y3 = null;
					// HiLo adds Y1, while Candle and HiLoOpenClose add Y2 and Y3. These arrays are
					// indexed alongside the point array, so each must be at least as long as it.
					if (this._group.ChartType == Chart2DTypeEnum.HiLo)
						y1 = (double[])cds.Y1.CopyDataOut(typeof(double[]));
					if (this._group.ChartType == Chart2DTypeEnum.Candle || this._group.ChartType == Chart2DTypeEnum.HiLoOpenClose)
					{
						y2 = (double[])cds.Y2.CopyDataOut(typeof(double[]));
						y3 = (double[])cds.Y3.CopyDataOut(typeof(double[]));
					}
					for (int i1=0; i1 < pa.Length; i1++)
					{
						if (!IsHole(pa[i1].GetX()))
						{
							if (!ignNegX || (ignNegX && pa[i1].GetX() > 0.0))
							{
								if (pa[i1].GetX() < minX)
									minX = pa[i1].GetX();
								if (pa[i1].GetX() > maxX)
									maxX = pa[i1].GetX();
							}
						}
						if (!IsHole(pa[i1].GetY()))
						{
							if (!ignNegY || (ignNegY && pa[i1].GetY() > 0.0))
							{
								if (pa[i1].GetY() < minY)
									minY = pa[i1].GetY();
								if (pa[i1].GetY() > maxY)
									maxY = pa[i1].GetY();
							}
						}
						if (y1 != null && !IsHole(y1[i1]))
						{
							if (!ignNegY || (ignNegY && y1[i1] > 0.0))
							{
								if (y1[i1] < minY)
									minY = y1[i1];
								if (y1[i1] > maxY)
									maxY = y1[i1];
							}
						}
						if (y2 != null && !IsHole(y2[i1]))
						{
							if (!ignNegY || (ignNegY && y2[i1] > 0.0))
							{
								if (y2[i1] < minY)
									minY = y2[i1];
								if (y2[i1] > maxY)
									maxY = y2[i1];
							}
						}
						if (y3 != null && !IsHole(y3[i1]))
						{
							if (!ignNegY || (ignNegY && y3[i1] > 0.0))
							{
								if (y3[i1] < minY)
									minY = y3[i1];
								if (y3[i1] > maxY)
									maxY = y3[i1];
							}
						}
					}
				}
			}
			
			// Functions can widen the range before the checks below. Any bound still at its
			// starting extreme becomes 0, so a chart with no usable data gets 0 for all four.
			this.FunctionsList._IncludeMin(ref minX, ref minY, ref maxX, ref maxY);
			if (minX == double.MaxValue)
				minX = 0;
			if (maxX == double.MinValue)
				maxX = 0;
			if (minY == double.MaxValue)
				minY = 0;
			if (maxY == double.MinValue)
				maxY = 0;
		}

		/// <summary>
		/// Resets the four outputs to opposite extremes, then returns false for an excluded or
		/// empty series, a Bezier fit, or when no points remain after regeneration. The caller's
		/// StackedPoints instance is reused for each series in one pass.
		/// </summary>
		internal bool TryGetStackedBounds(ref StackedPoints cspcalc,
			ChartDataSeries cds, 
			ref double maxX,
			ref double minX,
			ref double maxY, 
			ref double minY)
		{
			maxX = double.MinValue;
			minX = double.MaxValue;
			maxY = double.MinValue;
			minY = double.MaxValue;

			if (cds.Display == SeriesDisplayEnum.Exclude || cds.Length == 0)
				return false;			
			FitTypeEnum e1 = cds.FitType;
			if (e1 == FitTypeEnum.Beziers)
				return false;

			// Fit cache point dimension to maximum (predicted and proposed)
			SeriesPointSet cpcalc = new SeriesPointSet(this.HoleValue, cds.PointData.GetPointArray());
			cpcalc._enableCaching(true);
			cpcalc._regenerate();
			DataPoint[] pa = cpcalc._getPoints(0);
			if (pa.Length == 0)
				return false;

			// The spline flag decides whether the cached points are spline-fitted before they are
			// read back.
			cspcalc._getSplinePointsCached(pa, e1 == FitTypeEnum.Spline);
			pa = cspcalc._getSplinePointsCached();
			int length = pa.Length;
			if (length == 0)
				return false;
			for (int index1 = 0; index1 < length; index1++)
			{
				DataPoint pf = pa[index1];
				if (pf.GetX() > maxX)
					maxX = pf.GetX();
				if (pf.GetX() < minX)
					minX = pf.GetX();
				if (pf.GetY() > maxY)
					maxY = pf.GetY();
				if (pf.GetY() < minY)
					minY = pf.GetY();
			}
			return true;
		}

		/// <summary>
		/// Hidden series still count; only Exclude returns false with all four outputs left as NaN.
		/// The values come from the series' cached bounds, which may themselves be holes.
		/// </summary>
		internal bool TryGetSeriesBounds(ChartDataSeries cds,
			ref double maxX, 
			ref double minX,
			ref double maxY, 
			ref double minY)
		{
			maxX = double.NaN;
			minX = double.NaN;
			maxY = double.NaN;
			minY = double.NaN;
			if (cds.Display == SeriesDisplayEnum.Exclude)
				return false;			
			maxX = cds.cacheMaxX;
			minX = cds.cacheMinX;
			maxY = cds.cacheMaxY;
			minY = cds.cacheMinY;
			return true;
		}

		/// <summary>
		/// Starts at NaN and keeps the largest non-hole cached maximum. It returns NaN when every
		/// series is excluded, filtered out or a hole.
		/// </summary>
		internal double ComputeMaxX(bool ExcludeHiddenSeries)
		{
			double m = double.NaN;
			foreach(ChartDataSeries cds in m_list)
			{
				if (cds.Display == SeriesDisplayEnum.Exclude)
					continue;
				if (ExcludeHiddenSeries && cds.Display == SeriesDisplayEnum.Hide)
					continue;
				
				double v = cds.cacheMaxX;
				if (!this.IsHole(v))
				{
					if (this.IsHole(m))
						m = v;
					else if (v > m)
						m = v;
				}
			}
			return m;
		}
		
		/// <summary>
		/// Passes false, so hidden series are included.
		/// </summary>
		[
		C1Description("Gets the maximum X value of all series"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public double MaxX
		{
			get { return this.ComputeMaxX(false); }
		}
				
		internal double ComputeMinX(bool ExcludeHiddenSeries)
		{
			double m = double.NaN;
			foreach(ChartDataSeries cds in m_list)
			{
				if (cds.Display == SeriesDisplayEnum.Exclude)
					continue;
				if (ExcludeHiddenSeries && cds.Display == SeriesDisplayEnum.Hide)
					continue;
				
				double v = cds.cacheMinX;
				if (!this.IsHole(v))
				{
					if (this.IsHole(m))
						m = v;
					else if (v < m)
						m = v;
				}
			}
			return m;
		}

		[
		C1Description("Gets the minimum X value of all series"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public double MinX
		{
			get { return this.ComputeMinX(false); }
		}
		
		/// <summary>
		/// The stacked path ignores ExcludeHiddenSeries and starts at double.MinValue, so it
		/// returns double.MinValue rather than NaN when no series yields points.
		/// </summary>
		internal double ComputeMaxY(bool ExcludeHiddenSeries)
		{
			double m = double.NaN;
			if (this._group._isStacked)
			{
				m = double.MinValue;
				StackedPoints cspcalc = new StackedPoints();
				foreach(ChartDataSeries cds in m_list)
				{
					double maX, miX, maY, miY;
					maX = miX = maY = miY = 0.0;
					if (!TryGetStackedBounds(ref cspcalc, cds, ref maX, ref miX, ref maY, ref miY))
						continue;
					if (maY > m)
						m = maY;
				}
			}
			else
			{
				// The non-stacked path follows ComputeMaxX but reads the cached Y maximum.
				foreach(ChartDataSeries cds in m_list)
				{
					if (cds.Display == SeriesDisplayEnum.Exclude)
						continue;
					if (ExcludeHiddenSeries && cds.Display == SeriesDisplayEnum.Hide)
						continue;
					
					double v = cds.cacheMaxY;
					if (!this.IsHole(v))
					{
						if (this.IsHole(m))
							m = v;
						else if (v > m)
							m = v;
					}
				}
			}
			return m;
		}
		
		[
		C1Description("Gets the maximum Y value of all series"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public double MaxY
		{
			get { return this.ComputeMaxY(false); }
		}

		/// <summary>
		/// Mirrors ComputeMaxY; the stacked path starts at double.MaxValue and returns it when no
		/// series yields points.
		/// </summary>
		internal double ComputeMinY(bool ExcludeHiddenSeries)
		{
			double m = double.NaN;
			if (this._group._isStacked)
			{
				m = double.MaxValue;
				StackedPoints cspcalc = new StackedPoints();
				foreach(ChartDataSeries cds in m_list)
				{
					double maX, miX, maY, miY;
					maX = miX = maY = miY = 0.0;
					if (!this.TryGetStackedBounds(ref cspcalc, cds, ref maX, ref miX, ref maY, ref miY))
						continue;
					if (miY < m)
						m = miY;
				}
			}
			else
			{
				foreach(ChartDataSeries cds in m_list)
				{
					if (cds.Display == SeriesDisplayEnum.Exclude)
						continue;
					if (ExcludeHiddenSeries && cds.Display == SeriesDisplayEnum.Hide)
						continue;
					
					double v = cds.cacheMinY;
					if (!this.IsHole(v))
					{
						if (this.IsHole(m))
							m = v;
						else if (v < m)
							m = v;
					}
				}
			}
			return m;
		}

		[
		C1Description("Gets the minimum Y value of all series"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public double MinY
		{
			get { return this.ComputeMinY(false); }
		}


		/// <summary>
		/// Out-of-range values are clamped: 5 is stored as 10 and 150 as 100.
		/// </summary>
		[
		C1Description("Get or sets the percentage of the full width to be drawn of each series of 3D effect charts."),
		DefaultValue(100),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public int SeriesWidth
		{
			get { return this.WidthPercent; }
			set 
			{
				// The change test uses the value before clamping. With 100 stored, setting 150
				// still stores 100 and raises a change.
				if (this.WidthPercent != value)
				{
					if (value < 10)
						value = 10;
					else if (value > 100)
						value = 100;
					this.WidthPercent = value;
					this.NotifyChanges();
				}
			}
		}
		
		/// <summary>
		/// Read-only access by position to SeriesList.
		/// </summary>
		[
		C1Description("Gets the specified ChartDataSeries by numeric index"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public ChartDataSeries this[int index]
		{
			get { return this.m_list[index]; }
		}
		
		/// <summary>
		/// Wraps this data in a ChartDataSerializer and writes it as XML indented by two spaces.
		/// File.Create replaces any existing file.
		/// </summary>
		public void SaveDataToFile(String Filename)
		{
            ChartDataSerializer temp = new ChartDataSerializer(this);
            FileStream fstr = File.Create(Filename);
            DorviRoBase.ChartXmlSerializer mySerializer = new DorviRoBase.ChartXmlSerializer();
            mySerializer.setFormattingStyle(Formatting.Indented);
            mySerializer.setIndenting(2);
            XmlTextWriter xmltr;
            // The writer is handed back through the out parameter, and closing it finishes the
            // file.
            mySerializer._SerializeToXml(fstr, temp, null, out xmltr);

            xmltr.Close();
		}
		
		/// <summary>
		/// The file must already exist. It is fully read and closed before the current series are
		/// cleared, and then the loaded snapshot replaces the data and the side collections.
		/// </summary>
		public void LoadDataFromFile(String Filename)
		{
            FileStream fstr = File.Open(Filename, FileMode.Open);
            DorviRoBase.ChartXmlSerializer mySerializer = new DorviRoBase.ChartXmlSerializer();
            ChartDataSerializer cdsr = 
                (ChartDataSerializer)mySerializer._DeserializeFromXml(fstr, typeof(ChartDataSerializer));
            // If deserialization throws, the current series have not been cleared yet.
            fstr.Close();
            this.SeriesList.Clear();
            cdsr.ApplyTo(this);
		}

		/// <summary>
		/// Calculates the average of all Y values that are not holes
		/// </summary>
		internal double ComputeAverageY()
		{
			// Only Show and ExcludeHoles series count. A point is skipped when either its X or its
			// Y is a hole. With no counted points the result stays 0; Y values 2 and 4 give 3.
			double result = 0;
			int numPt = 0;
			foreach (ChartDataSeries series in this.m_list)
			{
				if (series.Display == SeriesDisplayEnum.Show || series.Display == SeriesDisplayEnum.ExcludeHoles)
				{
					ChartDataArray x = series.X;
					ChartDataArray y = series.Y;
					for (int i=0; i<x.Length; i++)
					{
						if (this.IsHole(x[i]) || this.IsHole(y[i]))
							continue;
						double d = DorviRoDataConverter.Single2Double(y[i], false, false);
						result += d;
						numPt++;
					}
				}
			}
			if (numPt != 0)
				result /= numPt;
			return result;
		}
		
		#region ---- TrendLines -------------------
		[
		C1Description("Gets the TrendLinesCollection object for the current ChartGroup")
		]
		public TrendLinesCollection TrendsList
		{
			get { return TrendLines; }
		}

		[
		C1Description("Gets the FunctionsCollection object for the current ChartGroup")
		]
		public FunctionsCollection FunctionsList
		{
			get { return Functions; }
		}

		[
		C1Description("Gets the PointStylesCollection object for the current ChartGroup")
		]
		public PointStylesCollection PointStylesList
		{
			get { return PointStyles; }
		}

		/// <summary>
		/// Replaces the collection and points its owner back here; nothing is notified.
		/// </summary>
		internal void SetTrendLines(TrendLinesCollection tlc)
		{
			TrendLines = tlc;
			TrendLines.ChartData = this;
		}

		internal void SetFunctions(FunctionsCollection fc)
		{
			Functions = fc;
			Functions.ChartData = this;
		}

		internal void SetPointStyles(PointStylesCollection psc)
		{
			this.PointStyles = psc;
			this.PointStyles.ChartData = this;
		}

		/// <summary>
		/// A null argument leaves the current settings in place. The old settings are disabled
		/// before they are replaced.
		/// </summary>
		internal void SetHighlight(DataHighlight dh)
		{
			if (dh == null)
				return;
			if (this.HighlightSettings != null)
				this.HighlightSettings.Activation = HighlightActivationEnum.Disabled;
			this.HighlightSettings = dh;
			this.HighlightSettings.ChartData = this;

			// force any highlight item with activation on to register
			if (this.HighlightSettings.Activation != HighlightActivationEnum.Disabled)
			{
				HighlightActivationEnum act = this.HighlightSettings.Activation;
				this.HighlightSettings.Activation = HighlightActivationEnum.Disabled;
				this.HighlightSettings.Activation = act;
			}
		}

		[
		C1Description("Gets the DataHighlight object which controls data highlighting.")
		]
		public DataHighlight HighLight
		{
			get { return HighlightSettings; }
		}

		#endregion ====== TrendLines ======================
	}


	/// <summary>
	/// A flat copy of the ChartData settings for XML. The default constructor gives empty members
	/// for deserialization, and ChartDataSerializer(ChartData) takes the values from live data.
	/// </summary>
	internal class ChartDataSerializer
	{
		// The serialization object
		//
		// Serializing the class ChartData directly causes
		//  absurd serialization.

		private double m_hole = 3.4028234663852886e+38;
		private Chart2DLayoutEnum m_layout;
		private bool m_defaultSet = false;
		private DataSeriesCollectionSerializer m_DataSeriesCollection;
		private int m_width = 100;
		internal TrendLinesCollection TrendLines;
		internal FunctionsCollection Functions;
		internal PointStylesCollection PointStyles;
		internal DataHighlight HighlightSettings;
		
		/// <summary>
		/// Every member is created so that a deserializer has objects to fill.
		/// </summary>
		public ChartDataSerializer()
		{
			m_DataSeriesCollection = new DataSeriesCollectionSerializer();
			TrendLines = new TrendLinesCollection();
			Functions = new FunctionsCollection();
			PointStyles = new PointStylesCollection();
			HighlightSettings = new DataHighlight();
		}

		/// <summary>
		/// A null argument leaves the defaults set by the field initializers; the four collections
		/// are then still null.
		/// </summary>
		private void _Initialize(ChartData cdtemp)
		{
			if (cdtemp == null)
				return;

			this.m_hole = cdtemp.HoleValue;
			this.m_layout = cdtemp.LayoutKind;
			this.m_defaultSet = cdtemp.IsDefaultSet;
			this.m_width = cdtemp.WidthPercent;
			this.m_DataSeriesCollection = new DataSeriesCollectionSerializer(cdtemp.SeriesList);
			this.TrendLines = cdtemp.TrendsList;
			this.Functions = cdtemp.FunctionsList;
			this.PointStyles = cdtemp.PointStylesList;
			this.HighlightSettings = cdtemp.HighLight;
		}
		
		public ChartDataSerializer(ChartData cdtemp)
		{
			this._Initialize(cdtemp);
		}
		
		
		/// <summary>
		/// Hole and width are written to the fields rather than through the Hole and SeriesWidth
		/// setters. That skips the 10 to 100 clamp, series cache invalidation and change
		/// notification; a file width of 5 is stored as 5.
		/// </summary>
		internal void ApplyTo(ChartData cdtemp)
		{
			if (cdtemp == null)
				return;
			
			cdtemp.HoleValue = this.m_hole;
			cdtemp.LayoutKind = this.m_layout;
			cdtemp.IsDefaultSet = this.m_defaultSet;
			cdtemp.WidthPercent = this.m_width;
			// The target series list is cleared and rebuilt with one new series per saved entry,
			// in order.
			this.m_DataSeriesCollection.ApplyToSeries(cdtemp.SeriesList);
			// The four side objects are replaced by the loaded ones through the Set methods, so
			// each gets its back-reference and the highlight is re-registered.
			cdtemp.SetTrendLines(this.TrendLines);
			cdtemp.SetFunctions(this.Functions);
			cdtemp.SetPointStyles(this.PointStyles);
			cdtemp.SetHighlight(this.HighlightSettings);
		}
		
		[
		XmlAttribute,
		DefaultValue(Chart2DLayoutEnum.ArrayLayout)
		]
		public Chart2DLayoutEnum Layout
		{
			get { return m_layout; }
			set { m_layout = value; }
		}
		
		[
		XmlAttribute,
		DefaultValue(3.4028234663852886e+38)
		]
		public double Hole
		{
			get { return m_hole; }
			set { m_hole = value; }
		}
		
		[
		XmlAttribute,
		DefaultValue(false)
		]
		public bool DefaultSet
		{
			get { return m_defaultSet; }
			set { m_defaultSet = value; }
		}
		
		[
		XmlAttribute,
		DefaultValue(100)
		]
		public int SeriesWidth
		{
			get { return m_width; }
			set { m_width = value; }
		}
		
		
		/// <summary>
		/// Get-only, so a deserializer must fill the existing collection rather than assign a new
		/// one.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		DorviRoBase.C1Serializer(typeof(DataSeriesSerializer))
		]
		public DataSeriesCollectionSerializer DataSeriesCollection
		{
			get
			{
				return m_DataSeriesCollection;
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		DorviRoBase.C1Serializer(typeof(TrendLine))
		]
		public TrendLinesCollection TrendsList
		{
			get { return TrendLines; }
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public FunctionsCollection FunctionsList
		{
			get { return this.Functions; }
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		DorviRoBase.C1Serializer(typeof(PointStyle))
		]
		public PointStylesCollection PointStylesList
		{
			get { return this.PointStyles; }
		}

		/// <summary>
		/// The only side object that has a setter.
		/// </summary>
		public DataHighlight Highlight
		{
			get { return this.HighlightSettings; }
			set { this.HighlightSettings = value; }
		}

		/// <summary>
		/// Reports what the highlight's own _shouldSerialize returns.
		/// </summary>
		public bool HasActiveHighlight()
		{
			return this.HighlightSettings._shouldSerialize();
		}
	}

	/// <summary>
	/// A typed list of DataSeriesSerializer entries in series order, used as the series part of
	/// ChartDataSerializer.
	/// </summary>
	internal class DataSeriesCollectionSerializer : System.Collections.CollectionBase 
	{
		public DataSeriesCollectionSerializer()
		{
		}

		/// <summary>
		/// Each series is wrapped in a DataSeriesSerializer at the same position. The cast throws
		/// if the collection yields anything else.
		/// </summary>
		public DataSeriesCollectionSerializer(ChartDataSeriesCollection cdsc)
		{
			foreach(object o in cdsc)
			{
				DataSeriesSerializer DSS = new DataSeriesSerializer((ChartDataSeries)o);
				InnerList.Add(DSS);
			}
		}

		/// <summary>
		/// Clears the target first, so its earlier series are lost even when this list is empty.
		/// </summary>
		public void ApplyToSeries(ChartDataSeriesCollection cdsctemp)
		{
			cdsctemp.Clear();
			foreach(DataSeriesSerializer dss in this)
			{
				ChartDataSeries cds = cdsctemp.AddNewSeries();
				dss.ApplyTo(cds);
			}
		}
		  
		/// <summary>
		/// Typed access to the inner list; the setter replaces an entry in place.
		/// </summary>
		public DataSeriesSerializer this[int index]  
		{
			get  
			{
				return( (DataSeriesSerializer) (InnerList[index]));
			}

			set  
			{
				InnerList[index] = value;
			}
		}
	}	
}
