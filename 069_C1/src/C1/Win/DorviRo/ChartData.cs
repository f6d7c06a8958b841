/*
 * Holds the data series, hole value, trend lines, functions, point styles and highlight of one
 * chart group, answers range and average queries over that data, and saves or loads it as XML
 * through a pair of serializer classes. Every change that goes through NotifyChanges raises
 * DataChanged, resets the trend lines, marks the chart dirty and sets a flag that _cleanCache
 * reports once and clears. Range queries skip excluded series and hole values. Stacked groups take
 * their ranges from the points a SeriesAligner produces after merging each series onto the ones
 * before it. ChartDataSerializer copies the core fields and wraps each series in a
 * DataSeriesSerializer that stores its numeric arrays as ';'-separated text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Xml;
using System.Xml.Serialization;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// The ChartData class manages the data series, trend lines, functions
	/// and point styles of a ChartGroup.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class ChartData
	{
		// CORE LAYOUT
		private ChartGroup chartGroup = null;
		internal Chart2DLayoutEnum layoutType;
		/// <summary>
		/// Set once LoadSampleData has run, so sample data is added at most once; it is also saved
		/// and restored by ChartDataSerializer.
		/// </summary>
		internal bool isDefaultSet = false;
		/// <summary>
		/// Sentinel value that marks a missing point; IsHole compares against it exactly. The
		/// default is the largest float widened to double, so float data equal to float.MaxValue
		/// matches it after widening.
		/// </summary>
		internal double holeValue = System.Single.MaxValue;
		// CORE DATA
		private ChartDataSeriesCollection seriesList;
		/// <summary>
		/// These collections can be replaced through SetTrendLines, SetFunctions and
		/// SetPointStyles, and each keeps a ChartData back-reference that must point at this
		/// instance.
		/// </summary>
		internal TrendLinesCollection trendLines = new TrendLinesCollection();
		internal FunctionsCollection functions = new FunctionsCollection();
		internal PointStylesCollection pointStyles = new PointStylesCollection();
		// joined from 068's copy: the data highlight the point styles read
		internal DataHighlight highlight = new DataHighlight();

		// EVENTS
		private ChartDataEventHandler		onDataChanged;

		/// <summary>
		/// Gets the TrendLinesCollection object for the current ChartGroup
		/// </summary>
		[ChartDescription("Gets the TrendLinesCollection object for the current ChartGroup")]
		public TrendLinesCollection TrendsList
		{
			get
			{
				return trendLines;
			}
		}

		/// <summary>
		/// Gets the FunctionsCollection object for the current ChartGroup
		/// </summary>
		[ChartDescription("Gets the FunctionsCollection object for the current ChartGroup")]
		public FunctionsCollection FunctionsList
		{
			get
			{
				return functions;
			}
		}

		/// <summary>
		/// Gets the PointStylesCollection object for the current ChartGroup
		/// </summary>
		[ChartDescription("Gets the PointStylesCollection object for the current ChartGroup")]
		public PointStylesCollection PointStylesList
		{
			get
			{
				return pointStyles;
			}
		}

		/// <summary>
		/// Gets the DataHighlight object which controls data highlighting.
		/// </summary>
		[ChartDescription("Gets the DataHighlight object which controls data highlighting.")]
		public DataHighlight HighLight
		{
			get { return highlight; }
		}

		/// <summary>
		/// Besides storing the collection, re-points its ChartData back-reference, which a
		/// deserialized collection would not have set to this instance.
		/// </summary>
		internal void SetTrendLines(TrendLinesCollection collTrend)
		{
			trendLines = collTrend;
			trendLines.ChartData = this;
		}		
		internal void SetFunctions(FunctionsCollection collFunction)
		{
			functions = collFunction;
			functions.ChartData = this;
		}		
		/// <summary>
		/// Also re-points the highlight's back-reference, so the highlight stays attached to this
		/// instance after the point styles are replaced.
		/// </summary>
		internal void SetPointStyles(PointStylesCollection collPointStyle)
		{
			pointStyles = collPointStyle;
			pointStyles.ChartData = this;
			highlight.ChartData = this;
		}
		/// <summary>
		/// Builds an instance with no owning group; one can be attached later with SetChartGroup.
		/// </summary>
		private ChartData()
		{
			seriesList = new ChartDataSeriesCollection(this);
			trendLines.ChartData = this;
			functions.ChartData = this;
			pointStyles.ChartData = this;
			highlight.ChartData = this;
		}

		/// <summary>
		/// Creates a new ChartData object linked with the passed in ChartGroup
		/// </summary>
		/// <param name="group">the owner ChartGroup instance</param>
		public ChartData(ChartGroup group)
		{
			// The series collection gets this instance as its owner, and every sub-collection is
			// linked back here before any change notification can run.
			seriesList = new ChartDataSeriesCollection(this);
			chartGroup = group;
			trendLines.ChartData = this;
			functions.ChartData = this;
			pointStyles.ChartData = this;
			highlight.ChartData = this;
		}

		/// <summary>
		/// Reached through the owning group, so it needs chartGroup to be set.
		/// </summary>
		internal DorviRo _chart { get { return chartGroup._chart; } }
		internal ChartGroup _group { get { return chartGroup; } }

		internal bool _defaultSet { get {return isDefaultSet;} set { isDefaultSet = value;}}

		/// <summary>
		/// Fills an empty, never-defaulted group with four demo series that share the X values 1 to
		/// 5, then raises one change notification for all of them.
		/// </summary>
		internal void LoadSampleData()
		{
			if (seriesList.Count == 0 && !isDefaultSet)
			{
				// The flag is set even if the user later clears the series, so the sample set is
				// never added again.
				isDefaultSet = true;
				float [] arrayX = { 1,2,3,4,5 };
				float [] arrayY = { 20,22,19,24,25 };
				float [] arrayZ = { 8,12,10,12,15 };
				float [] arrayW = { 10,16,17,15,23 };
				float [] arrayV = { 16,19,15,22,18 };
				ChartDataSeries cs = seriesList.AddNewSeries();
				cs.X.CopyDataIn( arrayX);
				cs.Y.CopyDataIn( arrayY);
				cs = seriesList.AddNewSeries();
				cs.X.CopyDataIn( arrayX );
				cs.Y.CopyDataIn( arrayZ );
				cs = seriesList.AddNewSeries();
				cs.X.CopyDataIn( arrayX );
				cs.Y.CopyDataIn( arrayW);
				cs = seriesList.AddNewSeries();
				cs.X.CopyDataIn( arrayX );
				cs.Y.CopyDataIn( arrayV );
				//
				NotifyChanges();
			}
		}
		/// <summary>
		/// Returns this instance so the call can be chained onto a constructor.
		/// </summary>
		internal ChartData SetChartGroup(ChartGroup parentGroup)
		{
			chartGroup = parentGroup;
			return this;
		}
		/// <summary>
		/// The accessors are synchronized on this instance, so adding and removing handlers from
		/// different threads do not interleave.
		/// </summary>
		public event ChartDataEventHandler DataChanged
		{ 
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onDataChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onDataChanged -= value; }
		}

		/// <summary>
		/// Runs the handlers first, then resets the trend lines, sets the flag read by _cleanCache,
		/// and marks the chart dirty and invalidates it so it repaints.
		/// </summary>
		protected virtual void OnDataChanged(ChartDataEventArgs e)
		{
			if (onDataChanged != null)
				onDataChanged(this, e);
			// The trend lines are computed from the series, so they are reset on every data
			// change.
			trendLines.Reset();
			dataChanged = true;
			if (_chart != null)
			{
				_chart.Dirty = true;
				_chart.Invalidate();
			}
		}
		// set when the data changes, reported and cleared by _cleanCache
		private bool dataChanged;

		/// <summary>
		/// Whether the data changed since the last call (the group then drops the chart's plot caches).
		/// </summary>
		internal bool _cleanCache()
		{
			// Reports the flag and clears it, so only the first call after a change returns true.
			// For example, after one NotifyChanges the first call returns true and the second
			// returns false.
			bool changed = dataChanged;
			dataChanged = false;
			return changed;
		}

		/// <summary>
		/// Single entry point for change notification; Layout, Hole and LoadSampleData all go
		/// through it.
		/// </summary>
		internal virtual void NotifyChanges()
		{
			ChartDataEventArgs e = new ChartDataEventArgs();
			OnDataChanged(e);
			// notify data changed
		}
		private float ToFloat(double d)
		{
			return DorviRoDataConverter.ToFloat(d, true, false);
		}
		private double ToDouble(float f)
		{
			return DorviRoDataConverter.ToDouble(f, true, false);
		}
		[ChartDescription("Gets or sets the type of data layout.  (Currently not implemented)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart2DLayoutEnum Layout
		{
			get { return layoutType; }
			// Setting the layout triggers a full change notification and a repaint.
			set { layoutType = value; 
				NotifyChanges();
				}
		}

		/// <summary>
		/// Returns TotalSeriesCount over all groups of the chart, or 0 when no chart can be
		/// reached.
		/// </summary>
		internal int GetChartPointCount()
		{
			if (_chart != null)
				return _chart.ChartGroups.TotalSeriesCount();
			return 0;
		}
		/// <summary>
		/// Returns the length of the longest series, or 0 when there are no series.
		/// </summary>
		internal int GetMaxPointCount()
		{
			int iCount = 0;
			foreach(ChartDataSeries s in seriesList)
			{
				if (iCount < s.SeriesPoints.GetLength())
					iCount = s.SeriesPoints.GetLength();
			}
			return iCount;
		}

		public bool IsHole(float x)
		{
			// NaN and both infinities always count as holes, whatever the hole value is; otherwise
			// only an exact match with holeValue does.
			return float.IsNaN(x) || float.IsInfinity(x) || holeValue == x;
		}
		public bool IsHole(double x)
		{
			return double.IsNaN(x) || double.IsInfinity(x) || x == holeValue;
		}
		
		public bool IsHole(object o)
		{
			// Converts the value through DorviRoDataConverter and applies the double test, so
			// boxed numbers of any supported type are checked the same way.
			DorviRoDataConverter cv = new DorviRoDataConverter(o);
			return IsHole(cv.DoubleVal);
		}
		public void SetHole(object o)
		{
			DorviRoDataConverter cv = new DorviRoDataConverter(o);
			this.Hole = cv.DoubleVal;
		}

		/// <summary>
		/// Gets or sets the data hole value
		/// </summary>
		[ChartDescription("Gets or sets the data hole value")]
		[DefaultValue(float.MaxValue)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double Hole
		{
			get {return holeValue;}
			// Changing the hole value changes which points are skipped, so it triggers a change
			// notification.
			set 
			{
				holeValue = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the ChartDataSeriesCollection object for the current ChartGroup
		/// </summary>
		[ChartDescription("Gets the ChartDataSeriesCollection object for the current ChartGroup")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(ChartDataSeries))]
		public ChartDataSeriesCollection SeriesList
		{
			get 
			{
				return seriesList;
			}
		}

		/// <summary>
		/// Computes the overall X and Y extent of the group's series and then passes it to
		/// FunctionsList.GetDataRangeWithDefaults. Note that this callee takes the values in min,
		/// min, max, max order.
		/// </summary>
		internal void GetDataRange(ref double maxX, ref double minX, ref double maxY, ref double minY)
		{
			double sMaxX = double.MinValue;
			double sMinX = double.MaxValue;
			double sMaxY = double.MinValue;
			double sMinY = double.MaxValue;
			// Stacked groups use the fitted, merged points, so each extent covers the merged
			// values rather than each raw series.
			if (chartGroup._isStacked)
			{
				maxX = double.MinValue;
				maxY = double.MinValue;
				minX = double.MaxValue;
				minY = double.MaxValue;
				// One aligner is reused across the loop, so each series is merged onto the ones
				// before it.
				SeriesAligner poiLst = new SeriesAligner();
				foreach(ChartDataSeries serie in seriesList)
				{
					if (GetFittedSeriesBounds(ref poiLst, serie, ref sMaxX, ref sMinX, ref sMaxY, ref sMinY))
					{
						if (sMaxX > maxX)
							maxX = sMaxX;
						if (sMinX < minX)
							minX = sMinX;
						if (sMaxY > maxY)
							maxY = sMaxY;
						if (sMinY < minY)
							minY = sMinY;
					}				
				}
			}
			else
			{
				// X starts as NaN, which IsHole treats as a hole, so the first non-hole series
				// bound replaces it. If no series qualifies, X stays NaN while Y keeps its
				// MinValue and MaxValue starting points.
				maxX = double.NaN;
				minX = double.NaN;
				maxY = double.MinValue;
				minY = double.MaxValue;
				foreach(ChartDataSeries serie in seriesList)
				{
					if (GetSeriesBounds(serie, ref sMaxX, ref sMinX, ref sMaxY, ref sMinY))
					{
						if (!this.IsHole( sMaxX))
						{
							// A series bound that is a hole is ignored; a hole in the running
							// value is replaced by the first real bound.
							if (this.IsHole(maxX) || sMaxX > maxX)
								maxX = sMaxX;
						}
						if (!IsHole(sMinX))
						{
							if (this.IsHole( minX) || sMinX < minX)
								minX = sMinX;
						}
						if (!IsHole(sMaxY))
						{
							if (this.IsHole( maxY) ||sMaxY > maxY)
								maxY = sMaxY;
						}
						if (!IsHole(sMinY))
						{
							if (this.IsHole( minY) || sMinY < minY)
								minY = sMinY;
						}
					}				
				}	
			}
			FunctionsList.GetDataRangeWithDefaults(ref minX, ref minY, ref maxX, ref maxY);
		}

		/// <summary>
		/// Like GetDataRange, but when IsPositiveX or IsPositiveY is true, only values greater than
		/// zero count on that axis. Open-high-low-close style charts also include the extra Y
		/// arrays. Any axis left without a value ends as 0.
		/// </summary>
		internal void GetDataRangeFiltered(ref double maxX, ref double minX, ref double maxY, ref double minY, 
			bool IsPositiveX, bool IsPositiveY)
		{
			minY = double.MaxValue;
			maxY = double.MinValue;
			minX = double.MaxValue;
			maxX = double.MinValue;
			if (this.chartGroup._isStacked)
			{
				SeriesAligner poiLst = new SeriesAligner();
				foreach(ChartDataSeries serie in seriesList)
				{
					if (serie.Display == SeriesDisplayEnum.Exclude)
						continue;
					FitTypeEnum fitType = serie.FitType;
					if (serie.Length <= 0 || fitType == FitTypeEnum.Beziers)
						continue;
					// fit the data
					PointRunList fitter = new PointRunList(holeValue, serie.PointData.GetPointArray());
					// Only the first run produced by PointRunList, after compacting and trimming
					// trailing holes, is merged and measured.
					fitter.SetTrimTrailing(true);
					fitter.CompactRuns();
					PointD[] theSegments = fitter.GetRun(0);
					if (theSegments.Length <= 0)
						continue;
					// Spline fits are merged differently from other fits; Bezier fits and empty
					// series were skipped just above.
					poiLst.Merge( theSegments, fitType == FitTypeEnum.Spline);
					theSegments = poiLst.GetMergedPoints();
					for(int i = 0; i < theSegments.Length; i++)
					{
						PointD ofPoint = theSegments[i];
						//xpoints
						if (!IsPositiveX || (IsPositiveX && ofPoint.X > 0))
						{
							// Values that fail the positive filter are dropped from the range but
							// are not treated as zero.
							if (ofPoint.X < minX)
								minX = ofPoint.X;
							if (ofPoint.X > maxX)
								maxX = ofPoint.X;
						}

						//yPoints
						if (!IsPositiveY || (IsPositiveY && ofPoint.Y > 0))
						{
							if (ofPoint.Y < minY)
								minY = ofPoint.Y;
							if (ofPoint.Y > maxY)
								maxY = ofPoint.Y;
						}
					}
				}
			}
			else
			{
				foreach (ChartDataSeries wi in this.seriesList)
				{
					if (wi.Display == SeriesDisplayEnum.Exclude || wi.Length <= 0)
						continue;
					PointD[] theData = wi.PointData.GetPointArray();
					//
					double[] theHighs = null;
					double[] theOpens = null;
					double[] theCloses = null;
					// HiLo charts also scan Y1, and Candle and HiLoOpenClose charts also scan Y2
					// and Y3. These arrays are read at the same index as the point data.
					if (chartGroup.ChartType == Chart2DTypeEnum.HiLo)
					{
						theHighs = (double[])wi.Y1.CopyDataOut(typeof(double[]));
					}
					if (chartGroup.ChartType == Chart2DTypeEnum.Candle ||
						chartGroup.ChartType == Chart2DTypeEnum.HiLoOpenClose)
					{
						theOpens = (double[])wi.Y2.CopyDataOut(typeof(double[]));
						theCloses = (double[])wi.Y3.CopyDataOut(typeof(double[]));
					}
					//
					for (int theIndex = 0; theIndex < theData.Length; theIndex++)
					{
						// Holes are skipped on each coordinate separately, so a point with a hole
						// in X can still widen the Y range.
						if(!this.IsHole(theData[theIndex].X))
						{
							if (!IsPositiveX || (IsPositiveX && theData[theIndex].X > 0))
							{
								if (theData[theIndex].X < minX)
									minX = theData[theIndex].X;
								if (theData[theIndex].X > maxX)
									maxX = theData[theIndex].X;
							}
						}
						if(!this.IsHole(theData[theIndex].Y))
						{
							if (!IsPositiveY || (IsPositiveY && theData[theIndex].Y > 0))
							{
								if (theData[theIndex].Y < minY)
									minY = theData[theIndex].Y;
								if (theData[theIndex].Y > maxY)
									maxY = theData[theIndex].Y;
							}
						}
						// The extra arrays only affect the Y range and follow the same hole test
						// and positive filter as Y.
						if (theHighs != null)
						{
							if(!this.IsHole(theHighs[theIndex]))
							{
								if (!IsPositiveY || (IsPositiveY && theHighs[theIndex] > 0))
								{
									if (theHighs[theIndex] < minY)
										minY = theHighs[theIndex];
									if (theHighs[theIndex] > maxY)
										maxY = theHighs[theIndex];
								}
							}
						}
						if (theOpens != null)
						{
							if(!this.IsHole(theOpens[theIndex]))
							{
								if (!IsPositiveY || (IsPositiveY && theOpens[theIndex] > 0))
								{
									if (theOpens[theIndex] < minY)
										minY = theOpens[theIndex];
									if (theOpens[theIndex] > maxY)
										maxY = theOpens[theIndex];
								}
							}
						}
						if (theCloses != null)
						{
							if(!this.IsHole(theCloses[theIndex]))
							{
								if (!IsPositiveY || (IsPositiveY && theCloses[theIndex] > 0))
								{
									if (theCloses[theIndex] < minY)
										minY = theCloses[theIndex];
									if (theCloses[theIndex] > maxY)
										maxY = theCloses[theIndex];
								}
							}
						}
					}
				}
			}
			// Functions can widen the range before the sentinels are replaced. For example, with
			// every series excluded and no function range added, all four values end as 0.
			FunctionsList.GetDataRange(ref minX, ref minY, ref maxX, ref maxY);
			if (minY == double.MaxValue)
				minY = 0;
			if (maxY == double.MinValue)
				maxY = 0;

			if (minX == double.MaxValue)
				minX = 0;
			if (maxX == double.MinValue)
				maxX = 0;

		}
		/// <summary>
		/// Takes the series' own MaxX, MinX, MaxY and MinY without looking at individual points. An
		/// excluded series returns false and leaves all four values as NaN.
		/// </summary>
		internal bool GetSeriesBounds(ChartDataSeries wi, 
			ref double maxX, ref double minX, ref double maxY2 ,ref double minY2)
		{
			maxX = double.NaN;
			minX = double.NaN;
			maxY2 = double.NaN;
			minY2 = double.NaN;
			if (wi.Display == SeriesDisplayEnum.Exclude)
			{
				return false;
			}
			maxX = wi.MaxX;
			minX = wi.MinX;
			maxY2 = wi.MaxY;
			minY2 = wi.MinY;
			return true;
		}

		/// <summary>
		/// Measures a series after fitting it and merging it into poiLst, which the caller shares
		/// across series. It returns false, leaving all four values at their starting extremes, for
		/// excluded, empty or Bezier series, or when no points remain.
		/// </summary>
		internal bool GetFittedSeriesBounds(ref SeriesAligner poiLst, ChartDataSeries wi, 
			ref double maxX, ref double minX, ref double maxY ,ref double minY)
		{
			maxX = double.MinValue;
			minX = double.MaxValue;
			maxY = double.MinValue;
			minY = double.MaxValue;
			if (wi.Display == SeriesDisplayEnum.Exclude)
			{
				return false;
			}
			if (wi.Length <= 0)
			{
				return false;
			}
			FitTypeEnum fitType = wi.FitType;
			if (fitType == FitTypeEnum.Beziers)
				return false;

			// PointRunList receives the hole value so it can split the points into runs at holes.
			PointRunList fitter = new PointRunList(holeValue, wi.PointData.GetPointArray());
			fitter.SetTrimTrailing(true);
			fitter.CompactRuns();
			PointD[] theSegments = fitter.GetRun(0);
			if (theSegments.Length <= 0)
				return false;
 			// After the merge, the extent is taken from the aligner's merged points rather than
 			// from the raw run.
 			poiLst.Merge( theSegments, fitType == FitTypeEnum.Spline);
			theSegments = poiLst.GetMergedPoints();
			int len = theSegments.Length;
			if (len == 0)
				return false;
			for(int i = 0; i < len; i++)
			{
				PointD ofPoint = theSegments[i];
				if (ofPoint.X > maxX)
					maxX = ofPoint.X;
				if (ofPoint.X < minX)
					minX = ofPoint.X;
				if (ofPoint.Y > maxY)
					maxY = ofPoint.Y;
				if (ofPoint.Y < minY)
					minY = ofPoint.Y;
			}
			return true;
		}

		/// <summary>
		/// Returns the largest MaxX over the non-excluded series, also skipping hidden ones when
		/// bIgnoreHidden is set. NaN means no series qualified. For example, series MaxX values 5,
		/// a hole and 8 give 8.
		/// </summary>
		internal double GetMaxXValue(bool bIgnoreHidden)
		{
			double retVal = double.NaN;
			foreach(ChartDataSeries wi in this.seriesList)
			{
				if (wi.Display == SeriesDisplayEnum.Exclude)
					continue;
				if (bIgnoreHidden && wi.Display == SeriesDisplayEnum.Hide)
					continue;
				double tempVal = wi.MaxX;
				if (IsHole(tempVal))
					continue;
				// NaN counts as a hole, so the first usable value replaces the NaN starting point.
				if (IsHole(retVal))
				{
					retVal = tempVal;
					continue;
				}
				if (tempVal > retVal)
					retVal = tempVal;
			}
			return retVal;
		}

		[ChartDescription("Gets the maximum X value of all series")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxX
		{
			get { return GetMaxXValue(false);}
		}

		/// <summary>
		/// Mirror of GetMaxXValue for the smallest MinX, with the same skipping rules and a NaN
		/// result when no series qualifies.
		/// </summary>
		internal double DelimitedValues(bool bIgnoreHidden)
		{
			double retVal = double.NaN;
			foreach(ChartDataSeries wi in this.seriesList)
			{
				if (wi.Display == SeriesDisplayEnum.Exclude)
					continue;
				if (bIgnoreHidden && wi.Display == SeriesDisplayEnum.Hide)
					continue;
				double tempVal = wi.MinX;
				if (IsHole(tempVal))
					continue;
				if (IsHole(retVal))
				{
					retVal = tempVal;
					continue;
				}
				if (tempVal < retVal)
					retVal = tempVal;
			}
			return retVal;
		}
		[ChartDescription("Gets the minimum X value of all series")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinX
		{
			get	{ return this.DelimitedValues(false);}
		}

		/// <summary>
		/// Returns the largest Y. The non-stacked path mirrors GetMaxXValue on MaxY. The stacked
		/// path uses fitted, merged bounds and starts from double.MinValue, which stays the result
		/// when no series qualifies.
		/// </summary>
		internal double GetMaxYValue(bool bIgnoreHidden)
		{
			double retVal = double.NaN;
			// In stacked mode only GetFittedSeriesBounds decides which series count; it skips
			// excluded, empty and Bezier series.
			if (this.chartGroup._isStacked)
			{
				retVal = double.MinValue;
				SeriesAligner poiLst = new SeriesAligner();

				foreach(ChartDataSeries wi in this.seriesList)
				{
					double maxXTemp = 0;
					double minXTemp = 0;
					double maxYTemp = 0;
					double minYTemp = 0;
					if (GetFittedSeriesBounds(ref poiLst, wi, ref maxXTemp, ref minXTemp, ref maxYTemp, ref minYTemp))
					if (maxYTemp > retVal)
						retVal = maxYTemp;
				}
				return retVal;
			}
			foreach(ChartDataSeries wi in this.seriesList)
			{
				if (wi.Display == SeriesDisplayEnum.Exclude)
					continue;
				if (bIgnoreHidden && wi.Display == SeriesDisplayEnum.Hide)
					continue;
				double tempVal = wi.MaxY;
				if (IsHole(tempVal))
					continue;
				if (IsHole(retVal))
				{
					retVal = tempVal;
					continue;
				}
				if (tempVal > retVal)
					retVal = tempVal;
			}

			return retVal;
		}

		[ChartDescription("Gets the maximum Y value of all series")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxY
		{
			get 
			{ 
				return this.GetMaxYValue(false);				
			}
		}

		/// <summary>
		/// Mirror of GetMaxYValue for the smallest Y. The stacked path starts from double.MaxValue,
		/// which stays the result when no series qualifies.
		/// </summary>
		internal double GetMinYValue(bool bIgnoreHidden)
		{
			double retVal = double.NaN;
			if (this.chartGroup._isStacked)
			{
				retVal = double.MaxValue;
				SeriesAligner poiLst = new SeriesAligner();

				foreach(ChartDataSeries wi in this.seriesList)
				{
					double maxXTemp = 0;
					double minXTemp = 0;
					double maxYTemp = 0;
					double minYTemp = 0;
					if (GetFittedSeriesBounds(ref poiLst, wi, ref maxXTemp, ref minXTemp, ref maxYTemp, ref minYTemp))
						if (minYTemp < retVal)
							retVal = minYTemp;
				}
				return retVal;
			}
			foreach(ChartDataSeries wi in this.seriesList)
			{
				if (wi.Display == SeriesDisplayEnum.Exclude)
					continue;
				if (bIgnoreHidden && wi.Display == SeriesDisplayEnum.Hide)
					continue;
				double tempVal = wi.MinY;
				if (IsHole(tempVal))
					continue;
				if (IsHole(retVal))
				{
					retVal = tempVal;
					continue;
				}
				if (tempVal < retVal)
					retVal = tempVal;
			}
			return retVal;
		}
		[ChartDescription("Gets the minimum Y value of all series")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinY
		{
			get
			{
				return this.GetMinYValue(false);
			}
		}
		/// <summary>
		/// Gets the specified ChartDataSeries by numeric index
		/// </summary>
		[ChartDescription("Gets the specified ChartDataSeries by numeric index")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartDataSeries this[int index]
		{
			get{return seriesList[index];}
		}
		/// <summary>
		/// Wraps this instance in a ChartDataSerializer and writes it as indented XML, with
		/// two-space indentation, to a newly created file.
		/// </summary>
		public void SaveDataToFile(string Filename)
		{
			ChartDataSerializer cds = new ChartDataSerializer(this);
			Stream fs = File.Create(Filename);
			Serializer SzWriter = new Serializer();
			SzWriter.Formatting = Formatting.Indented;
			SzWriter.Indentation = 2;
			XmlTextWriter XmlDoc;
			SzWriter.Serialize( fs, cds, null, out XmlDoc);
			XmlDoc.Close();
		}
		/// <summary>
		/// Reads the whole file into a serializer before touching the current data, so a failed
		/// read leaves the existing series unchanged.
		/// </summary>
		public void LoadDataFromFile(string Filename)
		{
			Stream fs = File.Open(Filename, FileMode.Open);
			Serializer SzWriter = new Serializer();
			ChartDataSerializer cds = (ChartDataSerializer) SzWriter.Deserialize( fs, typeof(ChartDataSerializer) );
			fs.Close();
			// Clearing here empties the list before WriteTo rebuilds it.
			SeriesList.Clear();
			cds.WriteTo( this);
		}

		/// <summary>
		/// Averages the Y values of points where neither X nor Y is a hole, over series shown as
		/// Show or ExcludeHoles. It returns 0 when no point qualifies. For example, Y values 20, 22
		/// and a hole give 21.
		/// </summary>
		internal double GetAverageY()
		{
			double avr = 0;
			int i = 0;
			foreach (ChartDataSeries s in this.seriesList)
			{
				// Hidden and excluded series, and any other display mode, are left out of the
				// average.
				if (s.Display != SeriesDisplayEnum.Show &&
					s.Display != SeriesDisplayEnum.ExcludeHoles)
				{
					continue;
				}
				ChartDataArray xs = s.X;
				ChartDataArray ys = s.Y;
				for (int n = 0; n < xs.Length; n++)
				{
					// The loop runs over the X length and reads Y at the same index.
					if (!IsHole(xs[n]) && !IsHole(ys[n]))
					{
						double ySVal = DorviRoDataConverter.ToDouble(ys[n], false, false);
						avr += ySVal;
						i++;
					}
				}
			}
			// Without this guard, an empty set would divide 0 by 0.
			if (i != 0)
				avr /= i; 
			return avr;
		}
	}

	/// <summary>
	/// Flat XML shape of a ChartData. Its properties carry the XML attributes and defaults, and
	/// WriteTo moves the loaded values back into a live instance.
	/// </summary>
	internal class ChartDataSerializer
	{
		private Chart2DLayoutEnum layoutType;
		/// <summary>
		/// Starts with the same default as ChartData.holeValue, which matches the DefaultValue on
		/// Hole.
		/// </summary>
		private double holeValue = System.Single.MaxValue;
		private bool isDefaultSet = false;
		private DataSeriesCollectionSerializer seriesListS;
		internal TrendLinesCollection		trendLines;
		internal FunctionsCollection		functions;
		internal PointStylesCollection		pointStyles;
		/// <summary>
		/// Parameterless constructor used when deserializing; it gives the collections empty
		/// instances to be filled.
		/// </summary>
		public ChartDataSerializer()
		{
			seriesListS = new DataSeriesCollectionSerializer();
			trendLines = new TrendLinesCollection();
			functions = new FunctionsCollection();
			pointStyles = new PointStylesCollection();
		}
		/// <summary>
		/// The series are copied into serializer form, but the trend, function and point style
		/// collections are kept as the same objects the ChartData holds.
		/// </summary>
		private void SetCoreProperties(ChartData cd)
		{
			if (cd == null)
				return;
			holeValue = cd.holeValue;
			layoutType = cd.layoutType;
			isDefaultSet = cd.isDefaultSet;
			seriesListS = new DataSeriesCollectionSerializer( cd.SeriesList);
			// Nothing is copied here; saving writes out the live collections.
			trendLines = cd.TrendsList;
			functions = cd.FunctionsList;
			pointStyles = cd.PointStylesList;
		}
		public ChartDataSerializer(ChartData cd)
		{
			SetCoreProperties( cd);
		}

		/// <summary>
		/// Assigns the fields directly, so setting the hole value here raises no change
		/// notification. The Set methods re-link the collections' back-references to cd.
		/// </summary>
		internal void WriteTo(ChartData cd)
		{
			if (cd == null)
				return;
			cd.holeValue = this.holeValue;
			cd.layoutType = this.layoutType;
			cd.isDefaultSet = this.isDefaultSet;
			// ApplyTo clears cd.SeriesList again before adding the loaded series.
			this.seriesListS.ApplyTo( cd.SeriesList);
			cd.SetTrendLines( this.trendLines);
			cd.SetFunctions(this.functions);
			cd.SetPointStyles( this.pointStyles);
		}
		[XmlAttributeAttribute]
		[DefaultValue(Chart2DLayoutEnum.ArrayLayout)]
		public Chart2DLayoutEnum Layout
		{
			get { return layoutType; }
			set { layoutType = value;
			}
		}
		
		[XmlAttributeAttribute]
		[DefaultValue((double)float.MaxValue)]
		public double Hole
		{
			get {return holeValue;}
			set 
			{
				holeValue = value;
			}
		}
		[DefaultValue(false)]
		[XmlAttributeAttribute]
		public bool DefaultSet
		{
			get {return  this.isDefaultSet; }
			set { this.isDefaultSet = value;}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(DataSeriesSerializer))]
		public DataSeriesCollectionSerializer DataSeriesCollection
		{
			get 
			{
				return seriesListS;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(TrendLine))]
		public TrendLinesCollection TrendsList
		{
			get
			{
				return trendLines;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FunctionsCollection FunctionsList
		{
			get
			{
				return functions;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(PointStyle))]		
		public PointStylesCollection PointStylesList
		{
			get
			{
				return pointStyles;
			}
		}
	}
	/// <summary>
	/// List of DataSeriesSerializer items with a typed indexer, one for each series in order.
	/// </summary>
	internal class DataSeriesCollectionSerializer : System.Collections.CollectionBase
	{
		public DataSeriesCollectionSerializer()
		{
		}
		/// <summary>
		/// Wraps each series of the collection, keeping the same order.
		/// </summary>
		public DataSeriesCollectionSerializer(ChartDataSeriesCollection cdsc)
		{
			foreach (ChartDataSeries series in cdsc)
			{
				DataSeriesSerializer dss = new DataSeriesSerializer(series);
				this.InnerList.Add(dss);
			}
		}
		/// <summary>
		/// Replaces every series of the target: it clears the collection, then creates one new
		/// series for each stored item and fills it.
		/// </summary>
		public void ApplyTo(ChartDataSeriesCollection cdsc)
		{
			cdsc.Clear();
			foreach (DataSeriesSerializer dss in this)
			{
				ChartDataSeries series = cdsc.AddNewSeries();
				dss.ApplyTo(series);
			}
		}

		public DataSeriesSerializer this[int index]
		{
			get {return (DataSeriesSerializer)this.InnerList[index]; }
			set { this.InnerList[index] = value;}
		}	
	}
	/// <summary>
	/// Serializable copy of one series' settings and data. The numeric arrays are stored as
	/// ';'-separated strings, the value types as type names, and the data fields as one ';'-joined
	/// string.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	internal class DataSeriesSerializer 
	{
		/// <summary>
		/// Prefix stripped from type names when saving and added back when loading.
		/// </summary>
		private const string conSystem = "System.";
		private FitTypeEnum fitType;
		private ChartLineStyle lineStyle = null;
		private ChartSymbolStyle symbolStyle = null;
		private string seriesLabel = null;
		private int offset = 0;
		private SeriesDisplayEnum display;
		private bool legendEntry = true;
		private bool autoEnumerate = false;

		private string  dataX = string.Empty;
		private string  dataY = string.Empty;
		private string  dataY1 = string.Empty;
		private string  dataY2 = string.Empty;
		private string  dataY3 = string.Empty;
		private string  dataTypes = string.Empty;
		private string  dataFields = string.Empty;
		private string	tag = string.Empty;
		private string	tooltipText = string.Empty;
		private string	tooltipTextLegend = string.Empty;
		private FillStyle fillStyle = null;

		public DataSeriesSerializer()
		{
			
		}
		/// <summary>
		/// A null series leaves all defaults in place. The data arrays and value types are only
		/// captured when SeriesPoints exists.
		/// </summary>
		public DataSeriesSerializer(ChartDataSeries sr)
		{
			if (sr == null)
				return;
			this.seriesLabel = sr.LabelText;
			this.fitType = sr.CurveFit;
			this.lineStyle = sr.LineStyleState;
			this.symbolStyle = sr.SymbolStyleState; 
			this.offset = sr.OffsetValue;
			this.legendEntry = sr.ShowInLegend; 
			this.display = sr.DisplayMode;
			this.autoEnumerate = sr.AutoEnumerateEnabled; 
			ChartSeriesData dataArrays = sr.SeriesPoints;
			if(dataArrays!=null)
			{
				
				this.XValues = dataArrays.xValues;
				this.YValues = dataArrays.yValues; 
				this.Y1Values = dataArrays.thirdValues;
				this.Y2Values = dataArrays.fourthValues; 
				this.Y3Values = dataArrays.fifthValues; 
				SetDataTypeDef(dataArrays);
			}
			// The data field names are always saved, even when SeriesPoints is null.
			SetDataFields( sr);
			//tag
			if (sr.UserData is string)
				this.tag = (string)sr.UserData;

			this.tooltipText = sr.TooltipTextValue;
			this.tooltipTextLegend = sr.LegendTooltipTextValue;
			this.fillStyle = sr.FillStyleState;
		}
		/// <summary>
		/// Reverse of the capturing constructor. It also re-attaches the series as the change
		/// listener of the restored line, symbol and fill styles.
		/// </summary>
		public void ApplyTo(ChartDataSeries sr)
		{
			if (sr == null)
				return;
			sr.LabelText = this.seriesLabel;
			sr.CurveFit = this.fitType;
			sr.LineStyleState = this.lineStyle;
			// A style restored from XML has no listener, so the series is set as its listener
			// again.
			if (sr.LineStyleState != null)
				sr.LineStyleState.changeListener = sr;
			sr.SymbolStyleState = this.symbolStyle; 
			if (sr.SymbolStyleState != null)
				sr.SymbolStyleState.m_notify = sr;
			sr.OffsetValue = this.offset;
			sr.ShowInLegend = this.legendEntry; 
			sr.DisplayMode = this.display;
			sr.AutoEnumerateEnabled = this.autoEnumerate; 
			ChartSeriesData dataArrays = sr.SeriesPoints;
			if(dataArrays!=null)
			{
				
				dataArrays.xValues = this.XValues;
				dataArrays.yValues = this.YValues;
				dataArrays.thirdValues = this.Y1Values;
				dataArrays.fourthValues = this.Y2Values; 
				dataArrays.fifthValues = this.Y3Values; 
				GetDataTypeDef( dataArrays);
			}
			// Only a string tag was saved, so an empty tag leaves UserData as it is.
			GetDatafields(sr);
			//tag
			if (tag.Length != 0)
				sr.UserData = tag;
			//ToolTipText
			sr.TooltipTextValue = tooltipText;
			sr.LegendTooltipTextValue = tooltipTextLegend;
			// The fill style is only replaced when one was stored; otherwise the series keeps its
			// current fill.
			if (fillStyle != null)
			{
				sr.FillStyleState = fillStyle;
				sr.FillStyleState.changeNotifier = sr;
			}

		}
		/// <summary>
		/// For example, System.Double becomes Double. Names outside the System namespace are kept
		/// whole.
		/// </summary>
		private string GetDataTypeTypeString(Type dt)
		{
			string strType = dt.ToString();
			if (strType.StartsWith(conSystem))
				strType = strType.Substring(conSystem.Length);

			return strType;
		}
		/// <summary>
		/// Restores the five field names only when the stored text splits into exactly five parts.
		/// For example, "a;b;;;" gives a, b and three empty names.
		/// </summary>
		private void GetDatafields(ChartDataSeries sr)
		{
			if (dataFields != null && !dataFields.Equals(string.Empty))
			{
				string dtArry = this.dataFields;
				string[] Dts = dtArry.Split(new char[]{';'});
				if (Dts.Length == 5)
				{
					sr.X.dataField = Dts[0];
					sr.Y.dataField = Dts[1];
					sr.Y1.dataField = Dts[2];
					sr.Y2.dataField = Dts[3];
					sr.Y3.dataField = Dts[4];
				}			
			}
		}
		/// <summary>
		/// Always joins the five arrays' field names, empty ones included, so loading finds five
		/// parts.
		/// </summary>
		private void SetDataFields(ChartDataSeries sr)
		{
			this.dataFields = sr.X.dataField + ";" + sr.Y.dataField + ";" 
				+ sr.Y1.dataField + ";" + sr.Y2.dataField + ";" + sr.Y3.dataField;
		}
		/// <summary>
		/// A name without a dot gets System. added back, so Double becomes System.Double. The
		/// result is null if Type.GetType cannot resolve the name.
		/// </summary>
		private Type GetDataTypeFromTypeString(string dt)
		{
			string newStr =  dt;
			if (newStr.IndexOf('.') < 0)
				newStr = conSystem + dt;
			Type retType = Type.GetType(newStr);
			return retType;
		}
		/// <summary>
		/// Entries beyond the length of valueTypes are ignored, and missing entries leave the
		/// existing types unchanged.
		/// </summary>
		private void GetDataTypeDef(ChartSeriesData dataDef)
		{
			if (dataTypes != null && !dataTypes.Equals(string.Empty))
			{
				string dtArry = this.dataTypes;
				string[] Dts = dtArry.Split(new char[]{';'});
				for (int i = 0; i < Dts.Length; i++)
				{
					if (i < dataDef.valueTypes.Length)
						dataDef.valueTypes[i] = GetDataTypeFromTypeString(Dts[i]);
				}
			}
		}
		/// <summary>
		/// Reads exactly the first five entries of valueTypes, one for each of X, Y, Y1, Y2 and Y3.
		/// </summary>
		private void SetDataTypeDef(ChartSeriesData dataDef)
		{
			Type[] types = dataDef.valueTypes;
			this.dataTypes = GetDataTypeTypeString(types[0]) + ";" 
				+ this.GetDataTypeTypeString(types[1]) + ";" 
				+ this.GetDataTypeTypeString(types[2]) + ";" 
				+ this.GetDataTypeTypeString(types[3]) + ";" 
				+ this.GetDataTypeTypeString(types[4]);
		}
		
		[XmlAttributeAttribute]
		[DefaultValue(FitTypeEnum.Line)]
		public FitTypeEnum FitType
		{
			get { return fitType; }
			set { fitType = value; }
		}

		public ChartLineStyle LineStyle
		{
			get { return lineStyle; }
			set { lineStyle = value; }
		}

		public ChartSymbolStyle SymbolStyle
		{
			get { return symbolStyle; }
			set { symbolStyle = value; }
		}

		public string SeriesLabel
		{
			get { return seriesLabel; }
			set { seriesLabel = value; }
		}

		[XmlAttributeAttribute]
		[DefaultValue(0)]
		public int Offset
		{
			get { return offset; }
			set { offset = value; }
		}
		[DefaultValue(SeriesDisplayEnum.Show)]
		public SeriesDisplayEnum Display
		{
			get{return display;}
			set 
			{
				display = value;
			}
		}

		[DefaultValue(true)]
		public bool LegendEntry
		{
			get{return legendEntry;}
			set 
			{
				legendEntry = value;
			}
		}

		#region DataArray Representation
		[DefaultValue("")]
		public string X
		{
			get { return dataX; }
			set { dataX = value; }
		}

		[DefaultValue("")]
		public string Y
		{
			get { return dataY; }
			set { dataY = value; }
		}

		[DefaultValue("")]
		public string Y1
		{
			get { return dataY1; }
			set { dataY1 = value; }
		}

		[DefaultValue("")]
		public string Y2
		{
			get { return dataY2; }
			set { dataY2 = value; }
		}

		[DefaultValue("")]
		public string Y3
		{
			get { return dataY3; }
			set { dataY3 = value; }
		}

		public string DataTypes
		{
			get { return dataTypes; }
			set { dataTypes = value; }
		}

		public string DataFields
		{
			get { return dataFields; }
			set { dataFields = value; }
		}
		#endregion DataArray Representation

		[DefaultValue("")]
		public string Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		[DefaultValue("")]
		public string TooltipText
		{
			get { return tooltipText; }
			set { tooltipText = value; }
		}

		[DefaultValue("")]
		public string TooltipTextLegend
		{
			get { return tooltipTextLegend; }
			set { tooltipTextLegend = value; }
		}
		public FillStyle FillStyle
		{
			get { return fillStyle; }
			set { fillStyle = value; }
		}

		[DefaultValue(false)]
		public bool AutoEnumerate
		{
			get{return autoEnumerate;}
			set {autoEnumerate = value;}
		}
	
		/// <summary>
		/// Uses the "R" format so each double can be parsed back to the same value.
		/// </summary>
		private string ToSerialString(double[] arr)
		{
			return C1.Win.DorviRoBase.ChartDrawing.GetString(arr, ';', "R");
		}
		private double[] FromSerialString(string str)
		{
			return C1.Win.DorviRoBase.ChartDrawing.GetSArray(str, ';');
		}
		/// <summary>
		/// Each get parses the stored string again, so it returns a new array on every read.
		/// </summary>
		internal double[] XValues { get { return this.FromSerialString(dataX);} set 
									 { this.dataX = this.ToSerialString(value);}}
		internal double[] YValues { get { return this.FromSerialString(dataY);} set 
									 { this.dataY = this.ToSerialString(value);}}
		internal double[] Y1Values { get { return this.FromSerialString(dataY1);} set 
									  { this.dataY1 = this.ToSerialString(value);}}
		internal double[] Y2Values { get { return this.FromSerialString(dataY2);} set 
									  { this.dataY2 = this.ToSerialString(value);}}
		internal double[] Y3Values { get { return this.FromSerialString(dataY3);} set 
									  { this.dataY3 = this.ToSerialString(value);}}
	}
}
