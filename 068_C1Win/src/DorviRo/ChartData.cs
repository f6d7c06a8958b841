/*
 * Holds the data of one chart group: its series list, hole value, trend lines, functions, point
 * styles and highlight, and answers range queries over that data. The constructors link each
 * sub-collection back to this object, so any of them can report changes through NotifyChanges.
 * NotifyChanges goes to OnDataChanged, which raises DataChanged and then marks the owning chart
 * for redraw. The range methods have two paths. Stacked groups get their ranges from filtered
 * point lists built from each series' raw points. Other groups read each series' cached minimum
 * and maximum values, and both paths then let the functions list widen the result.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.DorviRoBase;


namespace C1.Win.DorviRo
{
	/// <summary>
	/// Event data for DataChanged; it carries no values, so handlers must read the new state from
	/// the sender.
	/// </summary>
	public class ChartDataEventArgs:EventArgs
	{
		public ChartDataEventArgs()
		{
		}
	}
    /// <summary>
    /// Summary description for ChartData.
    /// </summary>
    [TypeConverter(typeof(dorviRoTypeConverter))]
    public class ChartData
    {	
		#region private member variables

		/// <summary>
		/// Owning group; _chart and the stacked checks go through it, so it must be set before data
		/// changes or range queries on a stacked group.
		/// </summary>
		ChartGroup m_parent = null;
		internal Chart2DLayoutEnum layout = Chart2DLayoutEnum.ArrayLayout;
		/// <summary>
		/// Default hole value is Single.MaxValue widened to double, so a float value of
		/// Single.MaxValue read as double still compares equal to it in IsHole.
		/// </summary>
		internal double holeValue = (double)Single.MaxValue;
		internal bool defaultSet = false;
		ChartDataSeriesCollection m_SeriesList = null;
		/// <summary>
		/// Created here and rebound by SetTrendLines; OnDataChanged resets it on every data change.
		/// </summary>
		internal TrendLinesCollection trendLines = new TrendLinesCollection();

		internal FunctionsCollection functions = new FunctionsCollection();
		internal PointStylesCollection pointStyles = new PointStylesCollection();
		internal DataHighlight highlight = new DataHighlight();

		/// <summary>
		/// Last view bounds and inversion seen by UpdateViewState; all start at zero and false.
		/// </summary>
		double m_viewMinX = 0;
		double m_viewMinY = 0;
		double m_viewMaxX = 0;
		double m_viewMaxY = 0;
		bool m_viewInverted = false;

		/// <summary>
		/// Contains a DataChange event handler for this class.
		/// </summary>
		private ChartDataEventHandler DataChangedEvent = null;

		#endregion

		#region private constructors & accesssory methods

		/// <summary>
		/// Builds the sub-collections without a group, leaving m_parent null until SetGroup is
		/// called.
		/// </summary>
		private ChartData ()
		{
			// The series collection is given this object so its add, remove and clear hooks can
			// call NotifyChanges.
			m_SeriesList = new ChartDataSeriesCollection (this);

			trendLines.ChartData = this;

			functions.ChartData = this;

			pointStyles.ChartData = this;

			highlight.ChartData = this;
		}

		/// <summary>
		/// Constructor which associates a new ChartData object with a specific group.
		/// </summary>
		public ChartData (ChartGroup group)
		{
			// Same wiring as the private constructor, plus the group link that _chart and the
			// stacked checks need.
			m_SeriesList = new ChartDataSeriesCollection (this);
			m_parent = group;

			trendLines.ChartData = this;

			functions.ChartData = this;

			pointStyles.ChartData = this;

			highlight.ChartData = this;
		}

		/// <summary>
		/// The Parent ChartGroup containing this ChartData.
		/// </summary>
		internal DorviRo _chart
		{
			get{ return m_parent._chart;}
		}

		internal ChartGroup _group
		{
			get{ return m_parent;}
		}

		internal bool _defaultSet
		{
			get{return defaultSet;}
			set{ defaultSet = value;}
		}

		/// <summary>
		/// Returns this so a caller can relink the group and use the object in one expression.
		/// </summary>
		internal ChartData SetGroup (ChartGroup parent)
		{
			m_parent = parent;
			return this;
		}

		/// <summary>
		/// Copies the view's bounds and inversion flag and returns true only when at least one of
		/// the five differs from the stored copy. For example, a first call with xMin 0, xMax 10
		/// returns true, and a second call with the same view returns false.
		/// </summary>
		internal bool UpdateViewState (PointHitTester view)
		{
			if (m_viewMinX != view.xMin || m_viewMinY != view.yMin || m_viewMaxX != view.xMax || m_viewMaxY != view.yMax || m_viewInverted != view.inverted)
			{
				m_viewMinX = view.xMin;
				m_viewMinY = view.yMin;
				m_viewMaxX = view.xMax;
				m_viewMaxY = view.yMax;
				m_viewInverted = view.inverted;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Raised when the data contained in this object changes.
		/// </summary>
		public event ChartDataEventHandler DataChanged
		{
			// Synchronized accessors lock on this instance while the delegate is combined or
			// removed.
			[MethodImpl (MethodImplOptions.Synchronized)]
			add
			{
				DataChangedEvent += value;
			}
			[MethodImpl (MethodImplOptions.Synchronized)]
			remove
			{
				DataChangedEvent -= value;
			}
		}

		/// <summary>
		/// Raises the ChartDataEvent.  Automatically called when the ChartData is changed and calls NotifyChanges to update the control.
		/// </summary>
		/// <param name="e">A ChartDataEventArgs that contains the event data.</param>
		protected virtual void OnDataChanged (ChartDataEventArgs e)
		{
			// Handlers run first, before trend lines are reset and the chart is invalidated, so
			// they see the chart still marked with its old state.
			if (DataChangedEvent != null)
			{
				DataChangedEvent(this, e);
			}

			// Trend lines are reset on every change so they are computed again from the new data.
			trendLines.Reset();

			DorviRo objChart = _chart;
			if(objChart != null)
			{
				// Marks the chart dirty, clears the area's cached scale so axes are recalculated,
				// refreshes tooltips, then requests a repaint.
				objChart.Dirty = true;
				if(objChart._chartarea != null)
				{
					objChart._chartarea.DirtyScale = null;
				}
				if (objChart.ChartLabels != null)
				{
					objChart.ChartLabels.UpdateTooltips();
				}
				objChart.Invalidate();
			}
		}

		/// <summary>
		/// Used by our SeriesCollection and FunctionList classes to notify us for OnDataChanges.
		/// </summary>
		internal virtual void NotifyChanges()
		{
			// Each notification creates new, empty event args.
			ChartDataEventArgs args = new ChartDataEventArgs();
			OnDataChanged (args);
		}
	
		/// <summary>
		/// Converts a double into the float form used by the data store; GetTransferValue reads it
		/// back, with the same converter flags.
		/// </summary>
		private float GetStoreValue (double value)
		{
			return DorviRoDataConverter.GetDataValueForStore(value, true, false);
		}

		private double GetTransferValue (float value)
		{
			return DorviRoDataConverter.GetDataValueFromStore(value, true, false);
		}
		#endregion

		#region public properties

		/// <summary>
		/// Gets or sets the type of data layout.  (Currently not implemented)
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Localized("Gets or sets the type of data layout.  (Currently not implemented)")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart2DLayoutEnum Layout 
		{
			get
			{
				return layout;
			}
			set
			{
				// Any assignment notifies, even when the value is unchanged.
				layout = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Returns the chart's group count, or 0 when there is no chart; AddSeries uses it to pick
		/// default shapes and colors.
		/// </summary>
		internal int GetChartLevelCount ()
		{
			if (_chart != null)
				return _chart.NumberOfGroups;

			return 0;
		}

		/// <summary>
		/// Largest PointCount over all series, including excluded ones; 0 for an empty list.
		/// </summary>
		internal int GetMaxPointCount ()
		{
			int res = 0;
			foreach( ChartDataSeries sr in m_SeriesList)
			{
				if (res < sr.seriesCalculator.PointCount())
					res = sr.seriesCalculator.PointCount();
			}
			return res;
		}

		/// <summary>
		/// Returns false if the value is a Double.Nan or matches the DataHole value.  Always returns true if the DataHole is set to Double.Nan or Single.Nan.
		/// </summary>
		public bool IsHole(float x)
		{
			// A value counts as a hole when it is NaN, either infinity, or equal to holeValue once
			// widened to double.
			return (float.IsNaN(x) || float.IsInfinity(x) || (holeValue == x));
		}

		/// <summary>
		/// Returns false if the value is a Double.Nan or matches the DataHole value.  Always returns true if the DataHole is set to Double.Nan or Single.Nan.
		/// </summary>
		public bool IsHole(double x)
		{
			return (Double.IsNaN (x) || Double.IsInfinity (x) || (x == holeValue));
		}

		/// <summary>
		/// Returns false if the value is a DBNull or matches the DataHole value.  Always returns true if the DataHole is set to Double.Nan or Single.Nan.
		/// </summary>
		public bool IsHole (object o)
		{
			// The object is converted to double first, so boxed numbers of any type are checked
			// against the same hole value.
			DorviRoDataConverter cvt = new DorviRoDataConverter (o);
			return IsHole (cvt.DoubleVal);
		}

		/// <summary>
		/// Sets the data point value to the data hole value.
		/// </summary>
		public void SetHole (object o)
		{
			DorviRoDataConverter cvt = new DorviRoDataConverter (o);
			// Goes through the Hole setter, so caches are cleared and listeners notified when the
			// value changes.
			Hole = cvt.DoubleVal;
		}

		/// <summary>
		/// The hole value for this data.  This allows "skip" points to be inserted on the graph when the data contains .NET Double.Nans.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(Single.MaxValue)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localized("Gets or sets the data hole value")]
		public double Hole
		{
			get
			{
				return holeValue;
			}
			set
			{
				// Setting the current value again does nothing; otherwise every series cache is
				// reset before the single notification.
				if (holeValue != value)
				{
					holeValue = value;
					foreach( ChartDataSeries ser in m_SeriesList)
					{
						ser.ResetCache (); 
					}
					NotifyChanges();
				}
			}
		}	

		/// <summary>
		/// Gets the ChartDataSeriesCollection object for the current ChartGroup
		/// </summary>
		[CollectionElementType(typeof(ChartDataSeries))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localized("Gets the ChartDataSeriesCollection object for the current ChartGroup")]
		public ChartDataSeriesCollection SeriesList
		{
			get{ return m_SeriesList; }
		}

		/// <summary>
		/// Fills the four ref values with the combined range of the group's series. In the stacked
		/// path the outputs start at the double extremes and take the widest result of
		/// GetStackedSeriesRange. In the other path the X outputs start as NaN and Y at the
		/// extremes, and cached values that are holes are skipped.
		/// </summary>
		internal void GetDataExtents (ref double MaxX, ref double MinX, ref double MaxY, ref double MinY)
		{
			double maxX = Double.MinValue;
			double minX = double.MaxValue;

			double maxY = Double.MinValue;
			double minY = double.MaxValue;

			// Stacked groups measure the filtered points instead of the series caches, because
			// those caches do not describe the stacked curve.
			if (m_parent._isStacked)
			{
				MaxY = double.MinValue;
				MaxX = MaxY;
				MinY = double.MaxValue;
				MinX = MinY;

				// One filter object is reused for every series in the loop.
				PointFilterState lf = new PointFilterState ();
				
				foreach( ChartDataSeries sr in m_SeriesList)
				{
					if (GetStackedSeriesRange (ref lf, sr, ref maxX, ref minX, ref maxY, ref minY))
					{
						if (maxX > MaxX)
							MaxX = maxX;
						if (minX < MinX)
							MinX = minX;
						if (maxY > MaxY)
							MaxY = maxY;
						if (minY < MinY)
							MinY = minY;
					}
				}
			}
			else
			{
				// NaN counts as a hole, so the first non-hole cached X replaces it. For example,
				// caches maxX 5 and then 8 give MaxX 5 and then 8.
				MaxX = double.NaN;
				MinX = double.NaN;
				MaxY = Double.MinValue;
				MinY = Double.MaxValue;
				
				foreach( ChartDataSeries sr in m_SeriesList)
				{
					if (GetSeriesCachedRange (sr, ref maxX, ref minX, ref maxY, ref minY))
					{
						if (!(IsHole (maxX)))
						{
							if (IsHole (MaxX) || maxX > MaxX)
								MaxX = maxX;
						}
					
						if (!(IsHole (minX)))
						{
							if (IsHole (MinX) || minX < MinX)
								MinX = minX;
						}

						if (!(IsHole (maxY)))
						{
							if (IsHole (MaxY) || maxY > MaxY)
								MaxY = maxY;
						}
					
						if (!(IsHole (minY)))
						{
							if (IsHole (MinY) || minY < MinY)
								MinY = minY;
						}
					}
				}
			}
			// The functions list gets the final say, so plotted functions can extend the data
			// range.
			FunctionsList.GetDataRangeWithDefaults (ref MinX, ref MinY, ref MaxX, ref MaxY);
		}
		
		/// <summary>
		/// Computes the extents used for fitting the axes. With logX or logY, only values above
		/// zero count on that axis, so for X values -1, 2 and 5 on a log axis the range is 2 to 5.
		/// </summary>
		internal void GetFitExtents (ref double MaxX, ref double MinX, ref double MaxY, ref double MinY, bool logX, bool logY)
		{
			MinX = Double.MaxValue;
			MaxX = Double.MinValue;
			MinY = Double.MaxValue;
			MaxY = Double.MinValue;

			// The stacked path skips excluded, empty and Bezier series and measures the filtered
			// points. Unlike the other path it does no IsHole check, because holes were already
			// handled when the point list was built.
			if (m_parent._isStacked)
			{
				PointFilterState lf = new PointFilterState ();
				FitTypeEnum LFType;

				foreach( ChartDataSeries sr in m_SeriesList)
				{
					LFType = sr.FitType;
					if (sr.Display != SeriesDisplayEnum.Exclude && sr.Length > 0 && LFType != FitTypeEnum.Beziers)
					{
						// The point list is built with the current hole value and told to keep
						// invalid points; CompactSegments runs before the first block is read.
						DataPointList lfcache = new DataPointList (holeValue, sr.PointData.GetPoints ());
						lfcache.SetKeepInvalid (true);
						lfcache.CompactSegments ();
						PointD[] points = lfcache.GetBlock(0);
						if (points.Length > 0)
						{
							// The spline flag tells the filter to produce spline points when the
							// series fit type is Spline.
							lf.Initialize (points, (LFType == FitTypeEnum.Spline));
							points = lf.GetPoints();
						
							for (int j = 0; j < points.Length; j++)
							{
								if (!logX || logX && points[j].GetX() > 0)
								{
									if (points[j].GetX() < MinX)
										MinX = points[j].GetX();
									if (points[j].GetX() > MaxX)
										MaxX = points[j].GetX();
								}

								if (!logY || logY && points[j].GetY() > 0)
								{
									if (points[j].GetY() < MinY)
										MinY = points[j].GetY();
									if (points[j].GetY() > MaxY)
										MaxY = points[j].GetY();
								}

							}
						}
					}
				}
			}
			else
			{
				foreach( ChartDataSeries sr in m_SeriesList)
				{
					if (sr.Display != SeriesDisplayEnum.Exclude && sr.Length > 0)
					{
						PointD[] points;
						points = sr.PointData.GetPoints();

						double[] y1 = null;
						double[] y2 = null;
						double[] y3 = null;
						// HiLo charts also measure Y1, while Candle and HiLoOpenClose charts also
						// measure Y2 and Y3, because those arrays extend the drawn bars beyond Y.
						if (_group.ChartType == Chart2DTypeEnum.HiLo)
						{
							y1 = (double[])sr.Y1.CopyDataOut(typeof(double[]));
						}
						if (_group.ChartType == Chart2DTypeEnum.Candle || _group.ChartType == Chart2DTypeEnum.HiLoOpenClose)
						{
							y2 = (double[])sr.Y2.CopyDataOut(typeof(double[]));
							y3 = (double[])sr.Y3.CopyDataOut(typeof(double[]));
						}

						//PROCESS ARRAY OF POINTS//
						for (int j = 0; j < points.Length; j++)
						{
							if (!(IsHole (points[j].GetX())) )
							{
								if (!logX || logX && points[j].GetX() > 0)
								{
									if (points[j].GetX() < MinX)
										MinX = points[j].GetX();
									if (points[j].GetX() > MaxX)
										MaxX = points[j].GetX();
								}
							}							
							if (!(IsHole (points[j].GetY())) )
							{
								if (!logY || logY && points[j].GetY() > 0)
								{
									if (points[j].GetY() < MinY)
										MinY = points[j].GetY();
									if (points[j].GetY() > MaxY)
										MaxY = points[j].GetY();
								}
							}
							if (y1 != null && !(IsHole (y1[j])))
							{
								if (!logY || logY && y1[j] > 0)
								{
									if (y1[j] < MinY)
										MinY = y1[j];
									if (y1[j] > MaxY)
										MaxY = y1[j];
								}
							}
							if (y2 != null && !(IsHole (y2[j])))
							{
								if (!logY || logY && y2[j] > 0)
								{
									if (y2[j] < MinY)
										MinY = y2[j];
									if (y2[j] > MaxY)
										MaxY = y2[j];
								}
							}
							if (y3 != null && !(IsHole (y3[j])))
							{
								if (!logY || logY && y3[j] > 0)
								{
									if (y3[j] < MinY)
										MinY = y3[j];
									if (y3[j] > MaxY)
										MaxY = y3[j];
								}
							}
						}
					}
				}
			}
			// Functions widen the range here as well; any bound still at its starting extreme
			// means nothing contributed, and it becomes 0.
			FunctionsList.GetDataRange (ref MinX, ref MinY, ref MaxX, ref MaxY);
			if (MinX == Double.MaxValue)
				MinX = 0d;
			if (MaxX == Double.MinValue)
				MaxX = 0d;
			if (MinY == Double.MaxValue)
				MinY = 0d;
			if (MaxY == Double.MinValue)
				MaxY = 0d;
		}

		/// <summary>
		/// Excluded series yield NaN for all four outputs and false. Otherwise the series' cached
		/// extremes are copied, and those may themselves be holes.
		/// </summary>
		internal bool GetSeriesCachedRange (ChartDataSeries sr, ref double maxX, ref double minX, ref double maxY, ref double minY)
		{
			maxX = double.NaN;
			minX = double.NaN;
			maxY = double.NaN;
			minY = double.NaN;

			if (sr.Display == SeriesDisplayEnum.Exclude)
				return false;

			maxX = sr.cacheMaxX;
			minX = sr.cacheMinX;
			maxY = sr.cacheMaxY;
			minY = sr.cacheMinY;

			return true;
		}

		/// <summary>
		/// Measures one series after it has gone through the same point list and filter as drawing.
		/// The filter state is passed by reference so the caller can reuse it. The method returns
		/// false, with outputs at the double extremes, for excluded, empty or Bezier series, or
		/// when no points remain.
		/// </summary>
		internal bool GetStackedSeriesRange (ref PointFilterState lf, ChartDataSeries sr,
			ref double maxX, ref double minX, ref double maxY, ref double minY)
		{
			maxX = double.MinValue;
			minX = double.MaxValue;
			maxY = double.MinValue;
			minY = double.MaxValue;

			if (sr.Display == SeriesDisplayEnum.Exclude || sr.Length == 0)
				return false;

			FitTypeEnum LFType = sr.FitType;
			if (LFType == FitTypeEnum.Beziers) 
				// Can't predict resulting points, because control points not on the chart
				return false;

			DataPointList lfcache = new DataPointList (holeValue, sr.PointData.GetPoints ());
			lfcache.SetKeepInvalid (true);
			lfcache.CompactSegments ();
			// Only block 0 of the compacted list is measured.
			PointD[] points = lfcache.GetBlock(0);
			if (points.Length == 0)
				return false;

			lf.Initialize (points, (LFType == FitTypeEnum.Spline));
			points = lf.GetPoints();

			int length = points.Length;
			if (length == 0) 
				return false;

			for (int j = 0; j < length; j++)
			{
				PointD pt = points[j];
				if (pt.GetX() > maxX)
					maxX = pt.GetX();
				if (pt.GetX() < minX)
					minX = pt.GetX();
				if (pt.GetY() > maxY)
					maxY = pt.GetY();
				if (pt.GetY() < minY)
					minY = pt.GetY();
			}

			return true;
		}

		/// <summary>
		/// Largest cached max X among included series, also skipping hidden ones when ExcludeHidden
		/// is set. The result starts as NaN, which counts as a hole, so NaN comes back when no
		/// series has a usable value.
		/// </summary>
		internal double GetMaxX (bool ExcludeHidden)
		{
			double maxXVal = double.NaN;
			foreach ( ChartDataSeries sr in m_SeriesList)
			{
				if (sr.Display != SeriesDisplayEnum.Exclude && (!((ExcludeHidden && sr.Display == SeriesDisplayEnum.Hide))))
				{
					double Val = sr.cacheMaxX;

					if (!(IsHole(Val)))
					{
						if (IsHole(maxXVal))
							maxXVal = Val;
						else
							if (Val > maxXVal)
								maxXVal = Val;
					}
				}
			}
			return maxXVal;
		}

		/// <summary>
		/// Gets the maximum X value of all series
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localized("Gets the maximum X value of all series")]
		public double MaxX
		{
			get{
				return GetMaxX (false);
			}
		}
		
		/// <summary>
		/// Same scan as GetMaxX but keeps the smallest cached min X; returns NaN when nothing
		/// qualifies.
		/// </summary>
		internal double GetMinX (bool ExcludeHidden)
		{
			double minXVal = double.NaN;
			foreach ( ChartDataSeries sr in m_SeriesList)
			{
				if (sr.Display != SeriesDisplayEnum.Exclude && (!((ExcludeHidden && sr.Display == SeriesDisplayEnum.Hide))))
				{
					double Val = sr.cacheMinX;

					if (!(IsHole(Val)))
					{
						if (IsHole(minXVal))
							minXVal = Val;
						else
							if (Val < minXVal)
							minXVal = Val;
					}
				}
			}
			return minXVal;
		}

		/// <summary>
		/// Gets the minimum X value of all series
		/// </summary>
		[Localized("Gets the minimum X value of all series")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinX
		{
			get{
				return GetMinX (false);
			}
		}

		internal double GetMaxY (bool ExcludeHidden)
		{
			double maxYVal = double.NaN;
			// In the stacked path the result starts at double.MinValue and is only raised by
			// series that GetStackedSeriesRange accepts, so it stays there when none do.
			// ExcludeHidden has no effect on this path.
			if (m_parent._isStacked)
			{
				maxYVal = double.MinValue;
				PointFilterState lf = new PointFilterState ();
				double maxX, minX, maxY, minY;
				foreach( ChartDataSeries sr in m_SeriesList)
				{
					maxX = 0;
					minX = 0; 
					maxY = 0;
					minY = 0;
					if (GetStackedSeriesRange (ref lf, sr, ref maxX, ref minX, ref maxY, ref minY))
					{
						if (maxY > maxYVal)
							maxYVal = maxY;
					}
				}				
			}
			else
			{
				// Other groups use the same NaN-seeded cached scan as GetMaxX, over cacheMaxY.
				foreach ( ChartDataSeries sr in m_SeriesList)
				{
					if (sr.Display != SeriesDisplayEnum.Exclude && (!((ExcludeHidden && sr.Display == SeriesDisplayEnum.Hide))))
					{
						double Val = sr.cacheMaxY;

						if (!(IsHole(Val)))
						{
							if (IsHole(maxYVal))
								maxYVal = Val;
							else
								if (Val > maxYVal)
								maxYVal = Val;
						}
					}
				}
			}
			return maxYVal;
		}

		/// <summary>
		/// Gets the maximum Y value of all series
		/// </summary>
		[Localized("Gets the maximum Y value of all series")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxY
		{
			get{
				return GetMaxY (false);
			}
		}
		
		internal double GetMinY (bool ExcludeHidden)
		{
			double minYVal = double.NaN;
			// Mirror of GetMaxY: stacked groups start at double.MaxValue and keep the smallest
			// filtered Y. Other groups scan cacheMinY and return NaN when nothing qualifies.
			if (m_parent._isStacked)
			{
				minYVal = double.MaxValue;
				PointFilterState lf = new PointFilterState ();
				double maxX, minX, maxY, minY;
				foreach( ChartDataSeries sr in m_SeriesList)
				{
					maxX = 0;
					minX = 0; 
					maxY = 0;
					minY = 0;
					if (GetStackedSeriesRange (ref lf, sr, ref maxX, ref minX, ref maxY, ref minY))
					{
						if (minY < minYVal)
							minYVal = minY;
					}
				}
			}
			else
			{
				foreach ( ChartDataSeries sr in m_SeriesList)
				{
					if (sr.Display != SeriesDisplayEnum.Exclude && (!((ExcludeHidden && sr.Display == SeriesDisplayEnum.Hide))))
					{
						double Val = sr.cacheMinY;

						if (!(IsHole(Val)))
						{
							if (IsHole(minYVal))
								minYVal = Val;
							else
								if (Val < minYVal)
								minYVal = Val;
						}
					}
				}
			}
			return minYVal;
		}

		/// <summary>
		/// Gets the minimum Y value of all series
		/// </summary>
		[Localized("Gets the minimum Y value of all series")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinY
		{
			get{
				return GetMinY (false);
			}
		}
		
		/// <summary>
		/// Gets the specified ChartDataSeries by numeric index
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localized("Gets the specified ChartDataSeries by numeric index")]
		public ChartDataSeries this[int index] 
		{
			get{ return m_SeriesList[index]; }
		}
		
		/// <summary>
		/// Gets the TrendLinesCollection object for the current ChartGroup
		/// </summary>
		[Localized("Gets the TrendLinesCollection object for the current ChartGroup")]
		public TrendLinesCollection TrendsList
		{
			get{ return trendLines;}
		}

		/// <summary>
		/// Gets the FunctionsCollection object for the current ChartGroup
		/// </summary>
		[Localized("Gets the FunctionsCollection object for the current ChartGroup")]
		public FunctionsCollection FunctionsList
		{
			get{ return functions;}
		}

		/// <summary>
		/// Gets the PointStylesCollection object for the current ChartGroup
		/// </summary>
		[Localized("Gets the PointStylesCollection object for the current ChartGroup")]
		public PointStylesCollection PointStylesList
		{
			get{ return pointStyles;}
		}
		
		[Localized("Gets the DataHighlight object which controls data highliting.")]
		public DataHighlight HighLight
		{
			get{ return highlight;}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Local accessor method to set the TrendList.
		/// </summary>
		internal void SetTrendLines (TrendLinesCollection tlines)
		{
			trendLines = tlines;
			trendLines.ChartData = this;
		}

		/// <summary>
		/// Local accessor method to set the FunctionList.
		/// </summary>
		internal void SetFunctions (FunctionsCollection funcs)
		{
			functions = funcs;
			functions.ChartData = this;
		}

		/// <summary>
		/// Local accessor method to set the PointStyleList.
		/// </summary>
		internal void SetPointStyles (PointStylesCollection pStyles)
		{
			pointStyles = pStyles;
			pointStyles.ChartData = this;
		}

		/// <summary>
		/// Local accessor method to set the DataHighlight.
		/// </summary>
		internal void SetHighlight (DataHighlight objHighLight)
		{
			// A null argument leaves the current highlight in place.
			if (objHighLight == null)
				return;
			
			// The outgoing highlight is disabled so it stops acting on the chart before it is
			// replaced.
			if (highlight != null)
				highlight.Activation = HighlightActivationEnum.Disabled;

			highlight = objHighLight;
			highlight.ChartData = this;
			if (highlight.Activation != HighlightActivationEnum.Disabled)
			{
				// Cycling Activation through Disabled and back makes the Activation setter run
				// again for the new owner with its previous value.
				HighlightActivationEnum Activation = highlight.Activation;
				highlight.Activation = HighlightActivationEnum.Disabled;
				highlight.Activation = Activation;
			}
		}

		/// <summary>
		/// Saves the ChartData object to an xml file.
		/// </summary>
		public void SaveDataToFile (string Filename)
		{
			// File.Create overwrites an existing file. The serializer hands back the writer it
			// used through the out parameter, and closing that writer finishes the file.
			ChartDataSerializer cds = new ChartDataSerializer(this);
			
			FileStream f = File.Create(Filename);

			Serializer s = new Serializer();
			s.Formatting = Formatting.Indented;
			s.Indentation = 2;

			XmlTextWriter reader;
			s.Serialize(f, cds, null, out reader);
			reader.Close();
		}

		/// <summary>
		/// Loads the object from an xml file containing saved data.
		/// </summary>
		public void LoadDataFromFile(string Filename)
		{
			// Opens an existing file only; the stream is closed after deserialization and before
			// the series are replaced.
			FileStream f = File.Open(Filename, FileMode.Open);

			Serializer s = new Serializer();
			ChartDataSerializer cds = (ChartDataSerializer)s.Deserialize(f, typeof(ChartDataSerializer));
			f.Close();

			// The list is cleared, which releases label styles and notifies, before the loaded
			// data is copied in by SaveTo.
			SeriesList.Clear();
			cds.SaveTo(this);
		}

		/// <summary>
		/// Averages Y over series shown as Show or ExcludeHoles, using only indexes where neither X
		/// nor Y is a hole. For example, Y values 2, a hole and 4 average to 3. It returns 0 when
		/// no value qualifies.
		/// </summary>
		internal double GetAverageY()
		{
			double YAverageVal = 0;
			int iYValidCount = 0;

			foreach (ChartDataSeries sr in m_SeriesList)
			{
				if ((sr.Display == SeriesDisplayEnum.Show) || (sr.Display == SeriesDisplayEnum.ExcludeHoles))
				{
					ChartDataArray x = sr.X;
					ChartDataArray y = sr.Y;
					for (int Index = 0; Index < x.Length; Index++)
					{
						if ((!(IsHole (x [Index])) && !(IsHole (y [Index]))))
						{
							// Stored Y values are converted back to doubles before they are
							// summed.
							double YVal =  DorviRoDataConverter.GetDataValueFromStore(y [Index], false, false);						
							YAverageVal += YVal;
							iYValidCount++;
						}
					}
				}
			}
			if(iYValidCount != 0)
				YAverageVal /= iYValidCount;

			return YAverageVal;

		}
		#endregion
	}
}
