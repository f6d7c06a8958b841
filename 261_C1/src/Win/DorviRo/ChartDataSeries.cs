/*
 * Models one chart data series. It owns the X, Y, Y1, Y2, Y3 and point-data arrays, the line,
 * symbol and fill styles, and the histogram and data-label settings, and it turns the series'
 * numbers into screen points. Property setters go through NotifyChanges, which calls
 * OnDataSeriesChanged. That method drops the cached min/max bounds, the point caches, the array
 * statistics and the histogram intervals, then raises DataSeriesChanged and notifies the parent
 * ChartData. The four bounds are rebuilt lazily by UpdateCache the next time cacheMaxX or a
 * sibling is read. RenderPoints is the drawing entry point. It either draws a filtered polyline or
 * returns filtered DataPoint arrays for symbol drawing, and both results are kept until the next
 * change clears them.
 */
namespace C1.Win.DorviRo
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Xml.Serialization;
	using C1.Util.Localization;
	using System.Drawing.Design;
	using System.ComponentModel;

	/// <summary>
	/// Represents a single data series.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.HiddenPropsTypeConverter))]
	public class ChartDataSeries : DorviRoBase.iNotifyChanges, ICloneable, ChartSeriesItem
	{
		#region ctor

		/// <summary>
		/// Initializes a new instance of the ChartDataSeries class.
		/// </summary>
		public ChartDataSeries()
		{
			// No parent is passed, so ParentData stays null. Until a parent is set, _group is
			// null, _hole is NaN and MaxY/MinY look only at the Y channel.
			this.init(null);
		}

		/// <summary>
		/// Initializes a new instance of the ChartDataSeries class.
		/// </summary>
		/// <param name="parent">The parent of this ChartDataSeries.</param>
		public ChartDataSeries(ChartData parent)
		{
			// Same setup as the parameterless constructor, but the series starts attached, so
			// group lookups, the hole value and change propagation reach the parent at once.
			this.init(parent);
		}
		#endregion

		#region Data Series Event Handling

		#region "ChartDataSeriesEventHandler (DataSeriesChanged)"
		/// <summary>
		/// Occurs when the ChartDataSeries has changed.
		/// </summary>
		public event ChartDataSeriesEventHandler DataSeriesChanged;

		/// <summary>
		/// Used to mark internal cache variables poor when series is changed
		/// </summary>
		internal void InvalidateCache()
		{
			// The next read of cacheMaxX, cacheMinX, cacheMaxY or cacheMinY sees this flag false
			// and calls UpdateCache, so bounds are recomputed from the current data.
			this.CacheValid = false;
			// When the store exists, its needCalculate flag is also cleared here.
			if (this.DataCache != null)
				this.DataCache.needCalculate = false;
		}

		/// <summary>
		/// Fires the OnDataSeriesChanged event.
		/// </summary>
		/// <param name="e">The System.EventArgs event data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void OnDataSeriesChanged(ChartDataSeriesEventArgs e)
		{
			// Every cache is cleared before any handler runs. A DataSeriesChanged handler or the
			// parent that reads bounds or points therefore gets values rebuilt from the new state,
			// not stale ones.
			InvalidateCache();

			this.ClearPathCache();

			// Statistics on all six ChartDataArray objects are reset, not only the one whose data
			// changed.
			this.invalidateChartDataArrayCache();

			// Dropping the interval cache makes the next _isHistogram read build a new Histogram2
			// from the current data and histogram settings.
			if (this.HistogramIntervalCache != null)
				this.HistogramIntervalCache = null;

			// Handlers run after the caches are cleared and before the parent is told.
			if (this.DataSeriesChanged != null)
				this.DataSeriesChanged(this, e);

			// Passes the change upward so the parent ChartData can react as well.
			if (this.ParentData != null)
				this.ParentData.NotifyChanges();
		}

		/// <summary>
		/// NotifyChanges
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			// Event args are built and caches cleared only if someone is listening or a parent
			// exists. For a detached series with no handlers, the caches are left as they are
			// after a property change.
			if (this.DataSeriesChanged != null || this.ParentData != null)
			{
				ChartDataSeriesEventArgs csea = new ChartDataSeriesEventArgs();
				this.OnDataSeriesChanged(csea);
			}
		}
		#endregion

		#region "invalidateChartDataArrayCache"
		/// <summary>
		/// Used to mark ChartDataArray objects of this series as invalided
		/// </summary>
		private void invalidateChartDataArrayCache()
		{
			// The notification does not say which channel changed, so every store's statistics are
			// reset and recomputed on demand.
			this.XStore.ResetStatistics();
			this.YStore.ResetStatistics();
			this.Y1Store.ResetStatistics();
			this.Y2Store.ResetStatistics();
			this.Y3Store.ResetStatistics();
			this.PointDataStore.ResetStatistics();
		}
		#endregion
		#endregion

		#region Properties

		#region "_parent (System.Object)"
		/// <summary>
		/// The owning ChartData, or null while the series is detached. Group lookup, the hole
		/// value, label-count invalidation and change propagation all go through it.
		/// </summary>
		internal ChartData ParentData;

		/// <summary>
		/// Gets or sets the ChartDataSeries parent.
		/// </summary>
		internal ChartData _parent
		{
			get
			{
				return ParentData;
			}
			set
			{
				ParentData = value;
			}
		}
		#endregion

		#region "Group"
		/// <summary>
		/// Gets the ChartGroup to which this series belongs.
		/// </summary>
		[Browsable(false)]
		[C1Description("Gets the chart group.")]
		public ChartGroup Group
		{
			get 
			{
				return this._group;
			}
		}
		internal ChartGroup _group
		{
			get 
			{
				// A detached series has no group, so _isHistogram reports false for it and bounds
				// come from the raw data.
				if (this.ParentData == null)
					return null;
				return this.ParentData._group;
			}
		}
		#endregion

		#region "DataLabels / AxisLabeles"
		/// <summary>
		/// Created with the series and exposed read-only. Callers change label settings on this
		/// instance instead of replacing it.
		/// </summary>
		internal DataLabel DataLabelStore = new DataLabel();

		/// <summary>
		/// The settings for data labels of the series.
		/// </summary>
		public DataLabel DataLabel
		{
			get { return this.DataLabelStore; }
		}
		#endregion

		#region "FillStyle"
		internal FillStyle FillStyleStore;

		/// <summary>
		/// Sets and gets the fill style of the series.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the fill style.")]
		public FillStyle FillStyle
		{
			get { return FillStyleStore; }
			set 
			{
				// Assigning the same instance again does nothing and raises no change.
				if (this.FillStyleStore == value)
					return;
				// The old style is detached before the new one is attached, so a replaced
				// FillStyle no longer refers back to this series. A null value is stored without
				// error and still raises a change.
				if (this.FillStyleStore != null) 
					this.FillStyleStore.parent = null;
				this.FillStyleStore = value;
				if (this.FillStyleStore != null) 
					this.FillStyleStore.parent = this;
				this.NotifyChanges();
			}
		}
		#endregion

		#region "PlotFilter"
		/// <summary>
		/// The minimum pixel step between kept points in the standard filter. With the default 1, a
		/// point is kept whenever its screen position moves by at least one pixel from the last
		/// kept point.
		/// </summary>
		internal int plotFilterValue = 1;

		/// <summary>
		/// Sets and gets the plot filter value.
		/// </summary>
		[C1Description("Gets or sets the plot filter value.")]
		[DefaultValue(1)]
		public int PlotFilter
		{
			get { return plotFilterValue; }
			set 
			{ 
				// Values outside 1 to 10 are ignored without error. Setting 0 or 11 keeps the old
				// value and raises no change.
				if ((value<1)||(value>10)) return;
				if (this.plotFilterValue!=value)
				{
					this.plotFilterValue=value;
					this.NotifyChanges();
				}
			}
		}
		#endregion

		#region "PlotFilterMethod"
		/// <summary>
		/// Alternative makes RenderPoints use the min/max-preserving filter when the store reports
		/// an X work array. Any other value uses the pixel-distance filter driven by PlotFilter.
		/// </summary>
		internal PlotFilterMethodEnum PlotFilterMethodValue;

		/// <summary>
		/// Sets and gets the plot filter method.
		/// </summary>
		[C1Description("Gets or sets the plot filter method.")]
		[DefaultValue(PlotFilterMethodEnum.None)]
		public PlotFilterMethodEnum PlotFilterMethod
		{
			get { return PlotFilterMethodValue; }
			set 
			{ 
				if (this.PlotFilterMethodValue != value)
				{
					this.PlotFilterMethodValue = value;
					this.NotifyChanges();
				}
			}
		}
		#endregion

		#region "cacheMaxX"

		/// <summary>
		/// A lazily cached MaxX. The first read after InvalidateCache recomputes all four bounds
		/// together through UpdateCache, and later reads return the stored values.
		/// </summary>
		internal double cacheMaxX
		{
			get
			{
				if (!this.CacheValid)
					this.UpdateCache();
				return this.CachedMaxXValue;
			}
		}
		#endregion

		#region "cacheMinX"
		/// <summary>
		/// Same lazy rule as cacheMaxX. A single UpdateCache call fills all four cached fields.
		/// </summary>
		internal double cacheMinX
		{
			get
			{
				if (!this.CacheValid)
					this.UpdateCache();
				return this.CachedMinXValue;
			}
		}
		#endregion

		#region "cacheMaxY"
		internal double cacheMaxY
		{
			get
			{
				if (!this.CacheValid)
					this.UpdateCache();
				return this.CachedMaxYValue;
			}
		}
		#endregion

		#region "cacheMinY"
		internal double cacheMinY
		{
			get
			{
				if (!this.CacheValid)
					this.UpdateCache();
				return this.CachedMinYValue;
			}
		}
		#endregion
		
		#region UpdateCache
		/// <summary>
		/// Reads MaxX, MinX, MaxY and MinY, each of which may build the histogram interval cache as
		/// a side effect. It then marks the cache valid until the next InvalidateCache.
		/// </summary>
		internal void UpdateCache()
		{
			this.CachedMaxXValue = this.MaxX;
			this.CachedMinXValue = this.MinX;
			this.CachedMaxYValue = this.MaxY;
			this.CachedMinYValue = this.MinY;
			this.CacheValid = true;
		}
		#endregion
		#region "TooltipText"
		/// <summary>
		/// Never null, because the setter maps null to an empty string. Changing it raises no
		/// change notification.
		/// </summary>
		internal string TooltipTextValue = string.Empty;
		/// <summary>
		/// Gets or sets tooltip text.
		/// </summary>
		[C1Description("Gets or sets the tooltip text.")]
		public string TooltipText
		{
			get 
			{
				return this.TooltipTextValue;
			}
			set 
			{
				if (this.TooltipTextValue != value)
				{
					if (value == null)
						this.TooltipTextValue = string.Empty;
					else
						this.TooltipTextValue = value;
				}
			}
		}
		/// <summary>
		/// Follows the same null-to-empty rule as TooltipText. Both names are added to
		/// GetHiddenProperties output when the chart has a web chart.
		/// </summary>
		internal string TooltipTextLegendValue = string.Empty;
		/// <summary>
		/// Gets or sets legend tooltip text.
		/// </summary>
		[C1Description("Gets or sets the legend tooltip text.")]
		public string TooltipTextLegend
		{
			get 
			{
				return this.TooltipTextLegendValue;
			}
			set 
			{
				if (this.TooltipTextLegendValue != value)
				{
					if (value == null)
						this.TooltipTextLegendValue = string.Empty;
					else
						this.TooltipTextLegendValue = value;
				}
			}
		}
		#endregion

		#region "_hole (System.Double)"
		/// <summary>
		/// NaN when detached, otherwise the parent's hole marker. ApplyTransform writes this value
		/// into points that cannot be shown on a log axis.
		/// </summary>
		internal double _hole
		{
			get
			{
				if (this.ParentData == null) return double.NaN;
				return this.ParentData.Hole;
			}
		}
		#endregion

		#region "_isHistogram"
		/// <summary>
		/// Reports whether the group draws a histogram. As a side effect, on first use it builds
		/// HistogramIntervalCache, so MaxX, MinX, MaxY and MinY can read interval bounds and counts
		/// from it.
		/// </summary>
		internal bool _isHistogram
		{
			get
			{
				if (this._group == null) return false;
				bool result = this._group._isHistogram;
				if (result && this.HistogramIntervalCache==null)
				{
					// -1 tells Histogram2 not to normalize. Otherwise the group's normalization
					// interval is passed on.
					double normalizedTo = (this._group.Histogram.Normalized) ? this._group.Histogram.NormalizationInterval : -1;
					ChartHistogram h = this.Histogram;
					switch (h.IntervalCreationMethod)
					{
						// Automatic: the histogram settings compute the start and width, then the
						// Y data is binned into IntervalNumber intervals of that width.
						case IntervalMethodEnum.Automatic:
							double wdt; double st;
							h.ComputeIntervals(out st, out wdt);
							this.HistogramIntervalCache = new Histogram2(this.DataCache.yData,st,wdt,h.IntervalNumber,normalizedTo);
							break;
						// SemiAutomatic uses the start, width and count set on the histogram
						// directly.
						case IntervalMethodEnum.SemiAutomatic:
							this.HistogramIntervalCache = new Histogram2(this.DataCache.yData,h.IntervalStart,h.IntervalWidth,h.IntervalNumber,normalizedTo);
							break;
						// XDataBoundaries bins the Y data using the X values as interval
						// boundaries.
						case IntervalMethodEnum.XDataBoundaries:
							this.HistogramIntervalCache = new Histogram2(this.DataCache.yData,this.DataCache.xData,normalizedTo);
							break;
						// Any other method reports the series as not a histogram, so no cache is
						// built and bounds fall back to the raw data. The next read tries again.
						default:
							result = false;
							break;
					}

				}
				return result;
			}
		}
		#endregion

		#region "Histogram"
		internal ChartHistogram HistogramStore;
		/// <summary>
		/// Built by _isHistogram and cleared by OnDataSeriesChanged. It is non-null only while the
		/// series is a histogram.
		/// </summary>
		internal Histogram2 HistogramIntervalCache;

		/// <summary>
		/// Gets or sets the histogram settings of the series.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartHistogram Histogram
		{
			get
			{
				return this.HistogramStore;
			}
			set
			{
				// There is no equality check here. The new settings object is pointed back at this
				// series before the change is raised, so its later edits report to this series.
				this.HistogramStore = value;
				this.HistogramStore.Series = this;
				this.NotifyChanges();
			}
		}
		#endregion


		#endregion

		#region Fields

		#region "seriesLabel"
		/// <summary>
		/// Backing field for Label. It is copied by Clone and returned by ToString.
		/// </summary>
		internal string labelText = "";
		#endregion

		#region "_legendEntry"
		/// <summary>
		/// Backing field for LegendEntry. Series appear in the legend unless this is cleared.
		/// </summary>
		internal bool legendEntryValue = true;
		#endregion

		#region "offset"
		/// <summary>
		/// Backing field for Offset, which the setter keeps within 0 to 120.
		/// </summary>
		internal int OffsetValue = 0;
		#endregion

		#region "origRect"
		internal Rectangle EmptyBounds = Rectangle.Empty;
		#endregion

		#region "cacheValid"
		/// <summary>
		/// False until UpdateCache runs, and false again after each InvalidateCache. It guards the
		/// four cached bound fields below.
		/// </summary>
		internal bool CacheValid = false;
		#endregion

		#region "maxXCached"
		internal double CachedMaxXValue;
		#endregion

		#region "minXCached"
		internal double CachedMinXValue;
		#endregion

		#region "maxYCached"
		internal double CachedMaxYValue;
		#endregion

		#region "minYCached"
		internal double CachedMinYValue;
		#endregion

		#region "data arrays"
		/// <summary>
		/// The working store holding the numeric xData and yData arrays used for bounds, histograms
		/// and point building.
		/// </summary>
		internal SeriesDataStore DataCache;
		/// <summary>
		/// One ChartDataArray per channel, each created in init with the matching array index.
		/// Their statistics are all reset together on every change.
		/// </summary>
		internal ChartDataArray PointDataStore;
		internal ChartDataArray XStore;
		internal ChartDataArray YStore;
		internal ChartDataArray Y1Store;
		internal ChartDataArray Y2Store;
		internal ChartDataArray Y3Store;
		#endregion

		#endregion

		#region Initialization

		#region "init (System.Object)"
		private void init(ChartData parent)
		{
			// The parent is set first. The style, array and histogram objects created next all
			// receive this series as owner.
			this.ParentData = parent;
			// Every store field is created here, so none is null after construction. The public
			// getters and Clone read them without checks.
			DataCache = new SeriesDataStore(this);
			LineStyleStore = new ChartLineStyle((DorviRoBase.iNotifyChanges)this);
			SymbolStyleStore = new ChartSymbolStyle((DorviRoBase.iNotifyChanges)this);
			PointDataStore = new ChartDataArray(this, C1.Win.DorviRo.SeriesDataStore._arrayIndexEnum.PointData);
			XStore = new ChartDataArray(this, C1.Win.DorviRo.SeriesDataStore._arrayIndexEnum.X);
			YStore = new ChartDataArray(this, C1.Win.DorviRo.SeriesDataStore._arrayIndexEnum.Y);
			Y1Store = new ChartDataArray(this, C1.Win.DorviRo.SeriesDataStore._arrayIndexEnum.Y1);
			Y2Store = new ChartDataArray(this, C1.Win.DorviRo.SeriesDataStore._arrayIndexEnum.Y2);
			Y3Store = new ChartDataArray(this, C1.Win.DorviRo.SeriesDataStore._arrayIndexEnum.Y3);
			FillStyleStore = new FillStyle((DorviRoBase.iNotifyChanges)this);
			this.HistogramStore = new ChartHistogram(this);
		}
		#endregion
		#endregion

		#region ClassesPublic
		#region class "ChartLineStyle"
		internal ChartLineStyle LineStyleStore;

		/// <summary>
		/// Sets and gets the line style of the series.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the line style")]
		public ChartLineStyle LineStyle
		{
			get { return LineStyleStore; }
			set 
			{
				// Uses the same detach-then-attach rule as FillStyle, and also clears the incoming
				// style's needReset flag.
				if (this.LineStyleStore == value)
					return;
				if (this.LineStyleStore != null) 
					this.LineStyleStore._parent = null;
				this.LineStyleStore = value;
				if (this.LineStyleStore != null) 
				{
					this.LineStyleStore._parent = this;
					this.LineStyleStore.needReset = false;
				}
				this.NotifyChanges();
			}
		}
		#endregion
		#region class "ChartSymbolStyle"
		internal ChartSymbolStyle SymbolStyleStore;

		/// <summary>
		/// Sets and gets the symbol style of the series.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the symbol style")]
		public ChartSymbolStyle SymbolStyle
		{
			get { return SymbolStyleStore; }
			set 
			{
				// Uses the same detach-then-attach rule as FillStyle. A null value is stored and
				// still raises a change.
				if (this.SymbolStyleStore == value)
					return;
				if (this.SymbolStyleStore != null) 
					this.SymbolStyleStore._parent = null;
				this.SymbolStyleStore = value;
				if (this.SymbolStyleStore != null) 
					this.SymbolStyleStore._parent = this;
				this.NotifyChanges();
			}
		}
		#endregion
		#endregion

		#region "fitType (System.Int16)"
		internal FitTypeEnum FitTypeValue;
		/// <summary>
		/// Gets and sets the curve fit type.
		/// </summary>
		[DefaultValue(FitTypeEnum.Line)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the curve fit type")]
		public FitTypeEnum FitType
		{
			get 
			{
				return this.FitTypeValue;
			}
			set
			{
				// Raises a change even when the value is unchanged, unlike LegendEntry or Offset.
				this.FitTypeValue = value;
				this.NotifyChanges();
			}
		}
		#endregion

		#region "show (System.Boolean)"
		internal SeriesDisplayEnum DisplayValue;

		/// <summary>
		/// Get or sets the display of the series.
		/// </summary>
		[DefaultValue(SeriesDisplayEnum.Show)]
		[C1Description("Get or sets the display of the series")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public SeriesDisplayEnum Display
		{
			get
			{
				return this.DisplayValue;
			}
			set
			{
				// Like FitType, this raises a change on every assignment, equal or not.
				this.DisplayValue = value;
				this.NotifyChanges();
			}
		}
		#endregion

		#region "LegendEntry"
		/// <summary>
		/// Gets or sets whether the series appears in the legend.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("Gets or sets whether the series appears in the legend")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool LegendEntry
		{
			get
			{
				return this.legendEntryValue;
			}
			set
			{
				if (this.legendEntryValue != value)
				{
					this.legendEntryValue = value;
					this.NotifyChanges();
				}
			}
		}
		#endregion

		#region "Tag (System.Object)"
		/// <summary>
		/// Raises no change notification and is not copied by Clone.
		/// </summary>
		internal object TagValue;
		/// <summary>
		/// Gets or sets user data for the series.
		/// </summary>
		[TypeConverter(typeof(StringConverter))]
		[C1Category("Data")]
		[C1Description("Gets or sets user data for the series.")]
		public object Tag
		{
			get{return TagValue;}
			set{TagValue = value;}
		}
		#endregion

		#region "SeriesLabel (System.String)"
		/// <summary>
		/// Gets or sets the series label.
		/// </summary>
		[C1Description("Gets or sets the series label.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Label
		{
			get 
			{
				return this.labelText;
			}
			set 
			{
				if (this.labelText != value)
				{
					// A label change invalidates the parent series list's count parameters before
					// the general change notification.
					this.labelText = value;
					if (this.ParentData != null)
						this.ParentData.SeriesList.invalidateSeriesCountParameters();
					this.NotifyChanges();
				}
			}
		}
		#endregion

		#region "Offset"

		/// <summary>
		/// Gets or sets the series offset for appropriate charts
		/// </summary>
		[C1Description("Gets or sets the series offset for appropriate charts")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Offset
		{
			get{return this.OffsetValue;}
			set
			{
				// Out-of-range values are clamped rather than rejected, unlike PlotFilter. -5
				// becomes 0 and 200 becomes 120. A clamped value equal to the current one raises
				// nothing.
				if (value < 0)
					value = 0;
				else if (value > 120)
					value = 120;
				if (value != this.OffsetValue)
				{
					this.OffsetValue = value;
					this.NotifyChanges();
				}
			}
		}
		#endregion

		#region cacheData

		#region "GetDataPoints"
		internal DataPoint[] GetDataPoints()
		{
			// Point building is delegated entirely to the store.
			return this.DataCache.getDataPoints();
		}
		#endregion

		#region "GetPointMatrix"
		internal double[,] GetPointMatrix()
		{
			// Returns the store's data as the two-dimensional array built by convertData.
			return this.DataCache.convertData();
		}
		#endregion

		#region "ToDoubleArray"
		internal double[] ToDoubleArray(int index)
		{
			// Selects a Y channel from the store by index and converts its contents to a double
			// array.
			return new DorviRoDataConverter(this.DataCache.getYDataArrayByIndex(index)).DoubleValArray;
		}
		#endregion

		#endregion

		#region Attached Data Properties

		#region "Length (System.Int32)"
		/// <summary>
		/// Gets the number of points in the series.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets the number of points in the series"), C1Category("Data")]
		public int Length
		{
			get 
			{
				// The length comes from the store, not from any single ChartDataArray.
				return this.DataCache.getLenght();
			}
		}
		#endregion

		#region "SeriesData (ChartDataSeries)"
		/// <summary>
		/// Gets the current series.
		/// </summary>
		[C1Category("Data")]
		[Editor(typeof(C1.Win.DorviRo.DataEditor.Chart2dDataTypeEditor), typeof(UITypeEditor))]
		[C1Description("Gets the current series")]
		[Browsable(true)]
		[TypeConverter(typeof(System.ComponentModel.TypeConverter))]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ChartDataSeries SeriesData
		{
			get 
			{
				// Returns the series itself, so the designer attaches the data editor to the whole
				// series.
				return this;
			}
		}
		#endregion

		#region "YData (C1.Win.DorviRo.ChartDataArray)"
		/// <summary>
		/// Gets the ChartDataArray object for the Y data.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets the ChartDataArray object for the Y data"), C1Category("Data")]
		public C1.Win.DorviRo.ChartDataArray Y
		{
			get
			{
				return this.YStore;
			}
		}
		#endregion

		#region "YData1 (C1.Win.DorviRo.ChartDataArray)"
		/// <summary>
		/// Gets the ChartDataArray object for the Y1 data.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets the ChartDataArray object for the Y1 data"), C1Category("Data")]
		public C1.Win.DorviRo.ChartDataArray Y1
		{
			get
			{
				return this.Y1Store;
			}
		}
		#endregion

		#region "YData2 (C1.Win.DorviRo.ChartDataArray)"
		/// <summary>
		/// Gets the ChartDataArray object for the Y2 data.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets the ChartDataArray object for the Y2 data"), C1Category("Data")]
		public C1.Win.DorviRo.ChartDataArray Y2
		{
			get
			{
				return this.Y2Store;
			}
		}
		#endregion

		#region "YData3 (C1.Win.DorviRo.ChartDataArray)"
		/// <summary>
		/// Gets the ChartDataArray object for the Y3 data.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets the ChartDataArray object for the Y3 data"), C1Category("Data")]
		public C1.Win.DorviRo.ChartDataArray Y3
		{
			get
			{
				return this.Y3Store;
			}
		}
		#endregion

		#region "XData (C1.Win.DorviRo.ChartDataArray)"
		/// <summary>
		/// Gets the ChartDataArray object for the X data.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets the ChartDataArray object for the X data"), C1Category("Data")]
		public C1.Win.DorviRo.ChartDataArray X
		{
			get
			{
				return this.XStore;
			}
		}
		#endregion

		#region "PointData (C1.Win.DorviRo.ChartDataArray)"
		/// <summary>
		/// Gets the ChartDataArray object for the PointData data.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("Gets the ChartDataArray object for the PointF data"), C1Category("Data")]
		public C1.Win.DorviRo.ChartDataArray PointData
		{
			get
			{
				return this.PointDataStore;
			}
		}
		#endregion

		#region "isHole"
		/// <summary>
		/// Method returns true if the passed value is hole.
		/// </summary>
		/// <param name="x">Object to test.</param>
		/// <returns>True if the passed value is hole.</returns>
		public bool IsHole(double x)
		{
			// NaN, either infinity, and the parent's hole marker all count as holes. ParentData is
			// read without a check, so the series must have a parent when this is called.
			return double.IsNaN(x) || double.IsInfinity(x) || (x == this.ParentData.Hole);
		}
		#endregion

		#region "MaxX"
		/// <summary>
		/// Returns the maximum X value of the series point data array.
		/// </summary>
		[C1Description("Returns the maximum X value of the series point data array"), C1Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxX
		{
			get
			{
				// For histograms the X range is the span of the intervals, not the raw X data.
				// Reading _isHistogram also makes sure the interval cache exists.
				if (this._isHistogram)
				{
					return this.HistogramIntervalCache.GetUpperBound();
				}
				else
					return ComputeMaxValue(DataCache.getXData(), XStore.Hole);
			}
		}
		#endregion

		#region "MinX"
		/// <summary>
		/// Returns NaN when there is no store. Otherwise the store finds the minimum of d, treating
		/// the given hole value as missing.
		/// </summary>
		internal double ComputeMinValue(double[] d, object hole)
		{
			if (DataCache == null)
				return double.NaN;
			return DataCache.getMinDouble(d, hole);
		}

		/// <summary>
		/// Returns the minimum X value of the series point data array.
		/// </summary>
		[C1Description("Returns the minimum X value of the series point data array"), C1Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinX
		{
			get
			{
				if (this._isHistogram)
				{
					return this.HistogramIntervalCache.GetLowerBound();
				}
				else
					return ComputeMinValue(DataCache.getXData(), XStore.Hole);
			}
		}
		#endregion

		#region "MaxY"
		/// <summary>
		/// Mirrors ComputeMinValue: NaN without a store, otherwise the store's maximum of d,
		/// skipping the hole value.
		/// </summary>
		internal double ComputeMaxValue(double[] d, object hole)
		{
			if (DataCache == null)
				return double.NaN;
			return DataCache.getMaxDouble(d, hole);
		}

		/// <summary>
		/// Returns the maximum Y value of the series point data array.
		/// </summary>
		[C1Description("Returns the maximum Y value of the series point data array"), C1Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxY
		{
			get
			{
				if (this._isHistogram)
				{
					// For histograms the Y range is the tallest interval count.
					return this.HistogramIntervalCache.GetMaxCount();
				}
				// Starts from the Y channel. Further Y channels are folded in only when the series
				// has a parent.
				double maxY = ComputeMaxValue(this.DataCache.getYData(), this.YStore.Hole);
				if (this.ParentData != null)
				{
					// The count from getLen gates each extra channel: above 1 adds Y1, above 2
					// adds Y2, above 3 adds Y3. With a count of 3 and maxima Y=5, Y1=9, Y2=7, the
					// result is 9 and Y3 is ignored.
					int len = this.DataCache.getLen();
					if (len>1)
					{
						double d = this.ComputeMaxValue(this.DataCache.getY1Data(), this.Y1Store.Hole);
						// A NaN from a channel never wins this comparison. A NaN starting value
						// from Y is not replaced either, since every comparison with NaN is false.
						if (d > maxY)
							maxY = d;
						if (len>2)
						{
							d = this.ComputeMaxValue(this.DataCache.getY2Data(), this.Y2Store.Hole);
							if (d > maxY)
								maxY = d;
							if (len>3)
							{
								d = this.ComputeMaxValue(this.DataCache.getY3Data(), this.Y3Store.Hole);
								if (d > maxY)
									maxY = d;
							}
						}
					}
				}
				return maxY;
			}
		}
		#endregion

		#region "MinY"
		/// <summary>
		/// Returns the minimum Y value of the series point data array.
		/// </summary>
		[C1Description("Returns the minimum Y value of the series point data array"), C1Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinY
		{
			get
			{
				if (this._isHistogram)
				{
					// For histograms the lower Y bound is the smallest interval count.
					return this.HistogramIntervalCache.GetMinCount();
				}
				// Mirrors MaxY: starts from Y, then folds in Y1 to Y3 according to getLen, keeping
				// the smaller value each time.
				double res = ComputeMinValue(this.DataCache.getYData(), this.YStore.Hole);
				if (this.ParentData != null)
				{
					int len = this.DataCache.getLen();
					if (len > 1)
					{
						double d = this.ComputeMinValue(this.DataCache.getY1Data(), this.Y1Store.Hole);
						if (d < res)
							res = d;
						if (len > 2)
						{
							d = this.ComputeMinValue(this.DataCache.getY2Data(), this.Y2Store.Hole);
							if (d < res)
								res = d;
							if (len > 3)
							{
								d = this.ComputeMinValue(this.DataCache.getY3Data(), this.Y2Store.Hole);
								if (d < res)
									res = d;
							}
						}
					}
				}
				return res;
			}
		}
		#endregion

		#endregion

		#region ICloneable implementation
		/// <summary>
		/// Creates a new instance of <see cref="ChartDataSeries"/> with 
		/// a copy of all settings from the current instance.
		/// </summary>
		/// <returns>A copy of the current instance.</returns>
		public virtual object Clone()
		{
			// Starts from a new detached series, so the copy has no parent and uses the data
			// arrays and histogram settings created by init. Only the appearance settings below
			// are carried over.
			ChartDataSeries cds = new ChartDataSeries();
			// Line style fields are written directly into the copy's own style. isCloned is set
			// and needReset is cleared on that copy.
			cds.LineStyleStore.Color = this.LineStyleStore.Color;
			cds.LineStyleStore.pen = this.LineStyleStore.pen;
			cds.LineStyleStore.Pattern = this.LineStyleStore.Pattern;
			cds.LineStyleStore.isCloned = true;
			cds.LineStyleStore.needReset = false;
			cds.LineStyleStore.hasObj = this.LineStyleStore.hasObj;
			cds.LineStyleStore.isRefl = this.LineStyleStore.isRefl;
			cds.SymbolStyleStore.Color = this.SymbolStyleStore.Color;
			cds.SymbolStyleStore.Shape = this.SymbolStyleStore.Shape;
			cds.SymbolStyleStore.Size = this.SymbolStyleStore.Size;
			cds.SymbolStyleStore.OutlineColor = this.SymbolStyleStore.OutlineColor;
			cds.SymbolStyleStore.OutlineWidth = this.SymbolStyleStore.OutlineWidth;
			// Backing fields are assigned directly, so the copy raises no change notifications
			// while being filled.
			cds.FitTypeValue = this.FitTypeValue;
			cds.labelText = this.labelText;
			cds.legendEntryValue = this.legendEntryValue;
			cds.OffsetValue = this.OffsetValue;
			cds.DisplayValue = this.DisplayValue;
			cds.AutoEnumerateValue = this.AutoEnumerateValue;
			// Fill settings are copied into the copy's own FillStyle through CopyFrom, instead of
			// sharing this series' instance.
			cds.FillStyleStore.CopyFrom(this.FillStyleStore);
			return cds;
		}


		#endregion

		#region "ToString"
		/// <summary>
		/// Returns the label of the series.
		/// </summary>
		/// <returns>The series label or an empty string.</returns>
		public override string ToString()
		{
			// labelText starts empty but the Label setter accepts null, so null is returned as an
			// empty string here.
			if (this.labelText != null)
				return this.labelText;
			return string.Empty;
		}
		#endregion

		#region "autoEnumerate"
		internal bool AutoEnumerateValue;

		/// <summary>
		/// Gets or sets whether the X values of the series are automatically set to their index value.
		/// </summary>
		[C1Description("Gets or sets whether the X values of the series are automatically set to their index value")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		public bool AutoEnumerate
		{
			get
			{
				return this.AutoEnumerateValue;
			}
			set
			{
				if (AutoEnumerateValue != value)
				{
					AutoEnumerateValue = value;
					this.NotifyChanges();
				}
			}
		}
		#endregion


		#region "CreateDataEditor (System.Object)"
		internal System.Windows.Forms.Form CreateDataEditor()
		{
				// The dialog is filled from this series and returned without being shown.
				// ApplyDataEditor writes its contents back.
				DataEditor.Chart2dDataEditor dlg = new DataEditor.Chart2dDataEditor();
				DataEditor.Chart2dDataTypeEditor.LoadSeriesData(this, dlg);
				return dlg;
		}
		#endregion

		#region "ApplyDataEditor (System.Object)"
		internal void ApplyDataEditor(System.Windows.Forms.Form editForm)
		{
			// A form of another type skips the data copy, but the chart is still marked as changed
			// below.
			DataEditor.Chart2dDataEditor editFormCast= editForm as DataEditor.Chart2dDataEditor;
			if (editFormCast != null)
				DataEditor.Chart2dDataTypeEditor.SaveSeriesData(this, editFormCast);
			// Reads the chart through the group, so the series must belong to a group here. The
			// chart's vc object is flagged as changed after the edit.
			DorviRo ch = this._group._chart;
			if (ch != null && ch.vc != null)
				ch.vc.changed = true;
		}
		#endregion

		#region "SerializeToXml (System.String)"
		internal string SerializeToXml()
		{
			// Wraps the series in a serializer object, writes XML into memory, then rewinds and
			// reads the whole stream back as text.
			DataSeriesSerializer sst=new DataSeriesSerializer(this);
			System.IO.MemoryStream memString = new System.IO.MemoryStream();
			C1.Win.DorviRoBase.ChartXmlSerializer xs = new C1.Win.DorviRoBase.ChartXmlSerializer();
			System.Xml.XmlTextWriter writer;
			string text = "";
			xs.Serialize(memString,sst,(XmlSerializerNamespaces)null,out writer);
			// Serialization leaves the stream at its end. Without rewinding, ReadToEnd would
			// return an empty string.
			memString.Seek(0,System.IO.SeekOrigin.Begin);
			System.IO.StreamReader sr2 = new System.IO.StreamReader(memString);
			text = sr2.ReadToEnd();
			sr2.Close();
			writer.Close();
			return text;
		}
		#endregion

		#region "DeserializeFromXml (System.String)"
		internal void DeserializeFromXml(string s)
		{
			// Null or empty input does nothing and leaves the series unchanged.
			if (s!=null && s.Length>0)
			{
				System.IO.MemoryStream memString = new System.IO.MemoryStream();
				System.IO.StreamWriter sw = new System.IO.StreamWriter(memString);
				sw.Write(s);
				// Flushing pushes the buffered text into the memory stream before rewinding.
				// Without it, the deserializer could see a short or empty stream.
				sw.Flush();
				memString.Seek(0,System.IO.SeekOrigin.Begin);
				C1.Win.DorviRoBase.ChartXmlSerializer xs = new C1.Win.DorviRoBase.ChartXmlSerializer();
				DataSeriesSerializer sst = (DataSeriesSerializer)xs.Deserialize(memString, typeof(DataSeriesSerializer));
				sw.Close();
				memString.Close();
				// Settings are applied only if deserialization produced an object.
				if (sst!=null)
					sst.ApplyTo(this);
			}
		}
		#endregion

		#region "HiddenProperties"

		#region "shouldPersistHiddenProperties"
		internal bool _excludeDataPersistence
		{
			get
			{
				// True only when the series has a parent, that parent has a chart, and the chart's
				// chartDescriptor flag is set.
				return this._parent != null && this._parent._chart != null && this._parent._chart.chartDescriptor;
			}
		}
		#endregion

		/// <summary>
		/// Gets the names of the properties that are hidden for the current chart type.
		/// </summary>
		/// <returns>The names of the hidden properties.</returns>
		public string[] GetHiddenProperties()
		{
			// Reads the group's chart type, so the series must belong to a group. Each chart type
			// maps to the list of property names to hide for that type.
			Chart2DTypeEnum cht = this._group.ChartType;
			string[] rr = null;
			switch (cht)
			{
				case Chart2DTypeEnum.Area:rr = new string[] {"LineStyle","SymbolStyle","Offset","Y1","Y2","Y3","PlotFilter","PlotFilterMethod","Histogram"};
					break;
				case Chart2DTypeEnum.Bar:rr = new string[] {"LineStyle","FitType","SymbolStyle","Offset","Y1","Y2","Y3","PlotFilter","PlotFilterMethod","Histogram"};
					break;
				case Chart2DTypeEnum.Bubble:rr = new string[] {"FillStyle","Offset","Y2","Y3","PlotFilter","PlotFilterMethod","Histogram"};
					break;
				case Chart2DTypeEnum.HiLo:rr = new string[] {"FillStyle","FitType","Offset","SymbolStyle","Y2","Y3","PlotFilter","PlotFilterMethod","Histogram"};
					break;
				case Chart2DTypeEnum.Candle:rr = new string[] {"FillStyle","FitType","Offset","PlotFilter","PlotFilterMethod","Histogram"};
					break;
				case Chart2DTypeEnum.HiLoOpenClose:rr = new string[] {"FillStyle","FitType","Offset","PlotFilter","PlotFilterMethod","Histogram"};
					break;
				case Chart2DTypeEnum.Pie:rr = new string[] {"LineStyle","FitType","SymbolStyle","Y1","Y2","Y3","PlotFilter","PlotFilterMethod","Histogram"};
					break;
				case Chart2DTypeEnum.Polar:rr = new string[] {"FillStyle","Offset","Y1","Y2","Y3","PlotFilter","PlotFilterMethod","Histogram"};
					break;
				case Chart2DTypeEnum.Radar:rr = new string[] {"Offset","Y1","Y2","Y3","PlotFilter","PlotFilterMethod","Histogram"};
					break;
				case Chart2DTypeEnum.Gantt:rr = new string[] {"LineStyle","FitType","Offset","X","Y2","Y3","PlotFilter","PlotFilterMethod","Histogram"};
					break;
				case Chart2DTypeEnum.Histogram:rr = new string[] {"LineStyle","SymbolStyle","Offset","Y1","Y2","Y3","PlotFilter","PlotFilterMethod"};
					break;
				case Chart2DTypeEnum.Step:rr = new string[] {"FillStyle","Offset","Y1","Y2","Y3","PlotFilter","PlotFilterMethod","Histogram"};
					break;
				// Chart types not listed above hide FillStyle, Offset, the extra Y channels and
				// Histogram, but keep both plot filter settings visible.
				default:rr = new string[] {"FillStyle","Offset","Y1","Y2","Y3","Histogram"};
					break;

			}
			// With a web chart the two tooltip names are appended. For example, Area's 9 names
			// become 11.
			if (this._group._chart.m_webChart != null)
			{
				string[] webProps = new string[] {"TooltipText","TooltipTextLegend"};
				string[] sss = new string[rr.Length+webProps.Length];
				Array.Copy(rr,sss,rr.Length);
				Array.Copy(webProps,0,sss,rr.Length,webProps.Length);
				rr = sss;
			}
			return rr;
		}
		#endregion

		#region "DataDrawEventArgs"

		#region Declarations

		#region fields
		/// <summary>
		/// Delegate fields behind the Draw and PostDraw events, combined and removed through the
		/// explicit accessors. HasDraw and HasPostDraw test them.
		/// </summary>
		private DrawSeriesEventHandler isDataDraw; 
		private PostDrawSeriesEventHandler isDataPostDraw; 
		#endregion

		#endregion

		#region Events

		#region "Draw"
		/// <summary>
		/// Occurs when the series is drawing.
		/// </summary>
		[C1Description("Occurs when the series is drawing.")]
		public event DrawSeriesEventHandler Draw
		{
			add
			{
				this.isDataDraw = (DrawSeriesEventHandler)Delegate.Combine(this.isDataDraw, value);
			}
			remove
			{
				this.isDataDraw = (DrawSeriesEventHandler)Delegate.Remove(this.isDataDraw, value);
			}
		}
		#endregion

		#region "DataPostDraw"
		/// <summary>
		/// Occurs after the series was drawn.
		/// </summary>
		[C1Description("Occurs after the series was drawn.")]
		public event PostDrawSeriesEventHandler PostDraw
		{
			add
			{
				this.isDataPostDraw = (PostDrawSeriesEventHandler)Delegate.Combine(this.isDataPostDraw, value);
			}
			remove
			{
				this.isDataPostDraw = (PostDrawSeriesEventHandler)Delegate.Remove(this.isDataPostDraw, value);
			}
		}
		#endregion

		#endregion

		#region Properties

		#region "HasBeforeDataDrawEvent"
		internal bool HasDraw
		{
			get
			{
				// Callers check this before RaiseDrawSeries, which invokes the delegate without a
				// null test.
				return this.isDataDraw != null;
			}
		}
		#endregion

		#region "HasPostDataDrawEvent"
		internal bool HasPostDraw
		{
			get
			{
				return this.isDataPostDraw != null;
			}
		}
		#endregion

		#endregion

		#region Methods

		#region "RaiseDrawSeries (DrawSeriesEventArgs)"
		internal bool RaiseDrawSeries(DrawSeriesEventArgs dsea)
		{
			// Reads the chart through the group. Chart state is saved before the handler runs and
			// callLevel is lowered afterwards. The handler's Cancel flag is returned to the
			// caller.
			C1.Win.DorviRoBase.baseChart bc = (C1.Win.DorviRoBase.baseChart)this._group._chart;
			bc.beginSaveState();
			this.isDataDraw(this, dsea);
			bc.callLevel = bc.callLevel - 1;
			return dsea.Cancel;
		}
		#endregion

		#region "RaisePostDrawSeries (PostDrawSeriesEventArgs)"
		internal void RaisePostDrawSeries(PostDrawSeriesEventArgs dsea)
		{
			// Same save and restore around the handler as RaiseDrawSeries, but there is no result.
			// Callers check HasPostDraw first.
			C1.Win.DorviRoBase.baseChart bc = (C1.Win.DorviRoBase.baseChart)this._group._chart;
			bc.beginSaveState();
			this.isDataPostDraw(this, dsea);
			bc.callLevel = bc.callLevel - 1;
		}
		#endregion

		#endregion
		#endregion

		#region "ChartLabelsPerform"

		#region "ApplyLabelStyle"
		internal void ApplyLabelStyle()
		{
			// A detached series is left unstyled.
			if (this.ParentData == null) return;
			DorviRo ch = this._group._chart;
			this.DataLabelStore._label._chart = ch;
			// Clears the label reference in the attach data before a style is chosen.
			this.DataLabelStore._label.AttachMethodData.SetLabel((ChartLabel)null);
			// A named style is looked up in the chart's default label styles. Otherwise the
			// default style is fetched and its name is written to the label, so later reads of
			// StyleName see it.
			if (this.DataLabelStore.StyleName.Length > 0)
			{
				C1.Win.DorviRoBase.baseChartStyle stdLabelStyle = ch.ChartLabels._defaultLabelStyle.getByName(this.DataLabelStore.StyleName);
				this.DataLabelStore._label.setStyle(stdLabelStyle);
			}
			else
			{
				C1.Win.DorviRoBase.baseChartStyle stdLabelStyle = ch.ChartLabels._defaultLabelStyle.getByName((string)null,true);
				this.DataLabelStore._label.StyleName = stdLabelStyle.GetStyleName();
				this.DataLabelStore._label.setStyle(stdLabelStyle);
			}
		}
		#endregion

		#region "DrawLabels"
		/// <summary>
		/// Template values are reused across calls. The dictionary is created once and cleared at
		/// the start of each DrawLabels.
		/// </summary>
		private TemplateDictionary multinameCollection;
		internal void DrawLabels(Graphics g,Rectangle plotArea,int groupIndex,int seriesIndex,ArrayList arRect,ArrayList arDrawRect)
		{
			// Nothing is drawn unless label text is set and the label is visible.
			if (this.DataLabelStore.Text.Length>0 && this.DataLabelStore.Visible)
			{
				ChartLabel mlbItem = this.DataLabelStore._label;
				// The single shared label is attached by data index, so AutoPosition places it at
				// this group, series and point.
				mlbItem.attachMethod = AttachMethodEnum.DataIndex;
				mlbItem.AttachMethodData.GroupIndex = groupIndex;
				mlbItem.AttachMethodData.SeriesIndex = seriesIndex;
				if (this.multinameCollection == null)
					this.multinameCollection = new TemplateDictionary();
				else
					this.multinameCollection.Clear();
				this.multinameCollection.SetItem("#TEXT",Label);
				this.multinameCollection.SetItem("#ISERIES",seriesIndex);
				// One label is made per kept point. With Filter 3, points 0, 3, 6 and so on get
				// labels.
				for (int iPoint=0;iPoint<this.PointData.Length;iPoint++)
					if (iPoint%this.DataLabelStore.Filter==0)
					{
						this.multinameCollection.SetItem("#IPOINT",iPoint);
						// Each channel's value is set only when that channel has the point.
						// Otherwise the dictionary keeps the value set for an earlier point.
						if (iPoint<this.X.Length)
						{
							this.multinameCollection.SetItem("#XVAL",X[iPoint]);
						}
						if (iPoint<this.Y.Length)
						{
							this.multinameCollection.SetItem("#YVAL",Y[iPoint]);
							double adda=0;
							Chart2DTypeEnum ct = this._group.ChartType;
							// For pie and bar charts, %YVAL is the point's share of the
							// accumulated total. A Y of 25 over an accumulated 200 gives 0.125.
							// Pie looks up the total by point index, bar by X value.
							if (ct==Chart2DTypeEnum.Pie || ct == Chart2DTypeEnum.Bar)
							{
								SeriesRenderBase ccm2 = this._group.crdm as SeriesRenderBase;
								if (ccm2 != null && ccm2.AccumulatedValues!=null)
								{
									double c2ind = (ct==Chart2DTypeEnum.Pie) ? iPoint : X.GetDouble(iPoint);
									if (!Double.IsNaN(c2ind))
										adda=ccm2.GetAccumulatedValue(c2ind);
								}
							}
							// With an accumulated total of 0, %YVAL is not set for this point.
							if (adda!=0)
								this.multinameCollection.SetItem("%YVAL",Y.GetDouble(iPoint)/adda);
						}
						if (iPoint<this.Y1.Length)
							this.multinameCollection.SetItem("#Y1VAL",Y1[iPoint]);
						if (iPoint<this.Y2.Length)
							this.multinameCollection.SetItem("#Y2VAL",Y2[iPoint]);
						if (iPoint<this.Y3.Length)
							this.multinameCollection.SetItem("#Y3VAL",Y3[iPoint]);
						// Placeholders in the label text are replaced from the dictionary, then
						// AutoPosition places the label at the current point.
						mlbItem.m_text = this.multinameCollection.FormatTemplate(this.DataLabelStore.Text);
						mlbItem.AttachMethodData.PointIndex = iPoint;
						mlbItem.AutoPosition(g,plotArea);
						// Labels that could not be positioned are skipped.
						if (mlbItem.isPositioned)
						{
							// Auto-compass labels are collected in arRect for later placement.
							// Fixed-compass labels are drawn now, and their rectangles are added
							// to arDrawRect.
							if (mlbItem.Compass == LabelCompassEnum.Auto)
							{
								C1.Win.DorviRoBase.LabelItem rc = new C1.Win.DorviRoBase.LabelItem(mlbItem.rangesAvailable[1],mlbItem.Size,mlbItem.m_text);
								rc.setData(mlbItem);
								arRect.Add(rc);
							}
							else
							{
								arDrawRect.Add(mlbItem._rect);
								mlbItem.Draw(g,plotArea);
							}
						}
					}
			}
		}
		#endregion
		#endregion

		#region "Draw Lines"

		#region "point caches"
		/// <summary>
		/// A scratch list shared by all four point builders. getPoints holds the cached polyline
		/// and getPaSeries the cached DataPoints. ClearPathCache clears both on every change.
		/// </summary>
		private ArrayList altPtArray;
		private Point[] getPoints = null;
		private DataPoint[] getPaSeries = null;
		#endregion

		#region "ClearPathCache"
		internal void ClearPathCache()
		{
			// Forces the next RenderPoints to rebuild from the current data and scales.
			this.getPoints = null;
			this.getPaSeries = null;
		}
		#endregion

		#region "ApplyTransform"
		internal double[] ApplyTransform(double[] d,Axis2 axis)
		{
			// Works in place, so callers clone first to keep the store's arrays intact. On a log
			// axis, each positive non-hole value goes through ToLog, and zero, negatives and holes
			// become the hole marker. On a linear axis, the array is returned unchanged.
			for (int j = 0; j < d.Length; j++)
			{
				if (axis.Logarithmic())
					if (!this.IsHole(d[j]) && d[j] > 0)
					{
						d[j] = axis.ToLog(d[j]);
					}
					else
						d[j] = _hole;
			}
			return d;
		}
		#endregion

		#region "drawLine2DPoints"
		/// <summary>
		/// Calculates and draws the filtered line points of the series.
		/// </summary>
		/// <param name="g">The Graphics object used to draw the series.</param>
		/// <param name="pn">The pen used to draw the lines.</param>
		/// <param name="cst">The coordinate mapping of the plot area.</param>
		private void drawLine2DPoints(Graphics g,Pen pn,SeriesHitTester cst)
		{
			// The polyline is built only once. Later calls reuse getPoints until ClearPathCache
			// runs.
			if (this.getPoints == null)
			{
				if (this.altPtArray == null)
					this.altPtArray = new ArrayList(1000);
				this.altPtArray.Clear();
				double normX = cst.ScaleX;
				double normY = cst.ScaleY;
				double leftCoord = cst.OffsetX;
				double topCoord = cst.OffsetY;
				float filt = this.plotFilterValue;
				// yy is filled from the X data and xx from the Y data. Below, yy pairs with the X
				// scale and xx with the Y scale.
				double[] yy = this.DataCache.xData;
				double[] xx = this.DataCache.yData;
				// Only indices present in both arrays are used. An empty array means nothing is
				// drawn.
				int minHeight = Math.Min(yy.Length,xx.Length);
				if (minHeight == 0)
					return;
				int ind = 0;
				int isy = minHeight-1;
				// With an X or Y work array, the index range is narrowed to points inside that
				// scale's visible min and max. A -1 or an inverted range means nothing is visible.
				if (this.DataCache.isXWorkArray)
				{
					ind = C1.Win.DorviRoBase.ChartGeometry.getMinArray(yy,cst.XScale.Min());
					isy = C1.Win.DorviRoBase.ChartGeometry.getMaxArray(yy,cst.XScale.Max());
					if (ind == -1 || isy == -1 || isy<ind)
						return;
				}
				else if(this.DataCache.isYWorkArray)
				{
					ind = C1.Win.DorviRoBase.ChartGeometry.getMinArray(xx,cst.YScale.Min());
					isy = C1.Win.DorviRoBase.ChartGeometry.getMaxArray(xx,cst.YScale.Max());
					if (ind == -1 || isy == -1 || isy<ind)
						return;
				}
				// The array is cloned before the log transform so the cached data is not
				// overwritten.
				if (cst.XScale.Logarithmic())
				{
					yy = (double[])yy.Clone();
					yy = this.ApplyTransform(yy,cst.XScale);
				}
				if (cst.YScale.Logarithmic())
				{
					xx = (double[])xx.Clone();
					xx = this.ApplyTransform(xx,cst.YScale);
				}
				// Transposed sends Y data through ScaleX to screen X and X data through ScaleY to
				// screen Y.
				if (cst.Transposed)
				{
					// Leading holes are skipped so the first point is a real one. If every point
					// is a hole, nothing is drawn.
					while (ind<=isy && (this.IsHole(yy[ind]) || this.IsHole(xx[ind]))) 
						ind++;
					if (ind>isy) 
						return;
					int xcount = (int)Math.Round(normX*xx[ind]+leftCoord);
					int ycount = (int)Math.Round(normY*yy[ind]+topCoord);
					Point gPoint = new Point(xcount,ycount);
					this.altPtArray.Add(gPoint);
					for (int i = ind+1 ; i<=isy ; i++ )
					{
						if (!this.IsHole(yy[i]) && !this.IsHole(xx[i]))
						{
							xcount = (int)Math.Round(normX*xx[i]+leftCoord);
							ycount = (int)Math.Round(normY*yy[i]+topCoord);
							int iAbs = xcount-gPoint.X;
							if (iAbs<0) iAbs = -iAbs;
							int jAbs = ycount - gPoint.Y;
							if (jAbs < 0) jAbs = -jAbs;
							// A point is kept only if it moves at least PlotFilter pixels on
							// either axis from the last kept point, not from the previous raw
							// point. With filter 2 and last kept x 10, a point at 11 is dropped
							// and one at 12 is kept.
							if (iAbs >= filt || jAbs >= filt)
							{
								gPoint = new Point(xcount,ycount);
								this.altPtArray.Add(gPoint);
							}
						}
					}
				}
				else
				{
					while (ind<=isy && (this.IsHole(yy[ind]) || this.IsHole(xx[ind]))) 
						ind++;
					if (ind>isy) 
						return;
					int xcount = (int)Math.Round(normX*yy[ind]+leftCoord);
					int ycount = (int)Math.Round(normY*xx[ind]+topCoord);
					Point gPoint = new Point(xcount,ycount);
					this.altPtArray.Add(gPoint);
					for (int i = ind+1 ; i<=isy ; i++ )
					{
						if (!this.IsHole(yy[i]) && !this.IsHole(xx[i]))
						{
							xcount = (int)Math.Round(normX*yy[i]+leftCoord);
							ycount = (int)Math.Round(normY*xx[i]+topCoord);
							int iAbs = xcount-gPoint.X;
							if (iAbs<0) iAbs = -iAbs;
							int jAbs = ycount - gPoint.Y;
							if (jAbs < 0) jAbs = -jAbs;
							if (iAbs >= filt || jAbs >= filt)
							{
								gPoint = new Point(xcount,ycount);
								this.altPtArray.Add(gPoint);
							}
						}
					}
				}
				// A single point cannot form a line, so getPoints stays null and the build repeats
				// on the next call.
				if (this.altPtArray.Count>1)
				{
					this.getPoints = new Point[this.altPtArray.Count];
					this.altPtArray.CopyTo(this.getPoints);
				}
			}
			// With a null pen, the points are cached but nothing is drawn.
			if (this.getPoints != null && this.getPoints.Length>1 && pn!=null)
				g.DrawLines(pn,this.getPoints);
		}
		#endregion

		#region "calculateChartPaSeries"
		/// <summary>
		/// Gets the filtered data points of the series.
		/// </summary>
		/// <param name="cst">The coordinate mapping of the plot area.</param>
		/// <returns>The filtered data points.</returns>
		private DataPoint[] calculateChartPaSeries(SeriesHitTester cst)
		{
			// Uses the same range narrowing and pixel filter as drawLine2DPoints, but returns
			// DataPoints in data units. The log-transformed copies only decide spacing.
			if (this.getPaSeries == null)
			{
				if (this.altPtArray == null)
					this.altPtArray = new ArrayList(1000);
				this.altPtArray.Clear();
				double normX = cst.ScaleX;
				double normY = cst.ScaleY;
				double leftCoord = cst.OffsetX;
				double topCoord = cst.OffsetY;
				float filt = this.plotFilterValue;
				double[] yy = this.DataCache.xData;
				double[] xx = this.DataCache.yData;
				int minHeight = Math.Min(yy.Length,xx.Length);
				if (minHeight == 0)
					return new DataPoint[0];
				int ind = 0;
				int isy = minHeight-1;
				if (this.DataCache.isXWorkArray)
				{
					ind = C1.Win.DorviRoBase.ChartGeometry.getMinArray(yy,cst.XScale.Min());
					isy = C1.Win.DorviRoBase.ChartGeometry.getMaxArray(yy,cst.XScale.Max());
					if (ind == -1 || isy == -1 || isy<ind)
						return new DataPoint[0];
				}
				else if(this.DataCache.isYWorkArray)
				{
					ind = C1.Win.DorviRoBase.ChartGeometry.getMinArray(xx,cst.YScale.Min());
					isy = C1.Win.DorviRoBase.ChartGeometry.getMaxArray(xx,cst.YScale.Max());
					if (ind == -1 || isy == -1 || isy<ind)
						return new DataPoint[0];
				}

				// yyo and xxo are the copies used for screen spacing. yy and xx keep the original
				// values placed in the returned points.
				double[] yyo = yy;
				double[] xxo = xx;
				if (cst.XScale.Logarithmic())
				{
					yyo = (double[])yy.Clone();
					yyo = this.ApplyTransform(yyo,cst.XScale);
				}
				if (cst.YScale.Logarithmic())
				{
					xxo = (double[])xx.Clone();
					xxo = this.ApplyTransform(xxo,cst.YScale);
				}
				if (cst.Transposed)
				{
					// Holes are not skipped here. The first point in range is kept whatever its
					// value, and later points are filtered by pixel distance only.
					int xcount = (int)Math.Round(normX*xxo[ind]+leftCoord);
					int ycount = (int)Math.Round(normY*yyo[ind]+topCoord);
					Point gPoint = new Point(xcount,ycount);
					this.altPtArray.Add(new DataPoint(yy[ind],xx[ind]));
					for (int i = ind+1 ; i<=isy ; i++ )
					{
						xcount = (int)Math.Round(normX*xxo[i]+leftCoord);
						ycount = (int)Math.Round(normY*yyo[i]+topCoord);
						int iAbs = xcount-gPoint.X;
						if (iAbs<0) iAbs = -iAbs;
						int jAbs = ycount - gPoint.Y;
						if (jAbs < 0) jAbs = -jAbs;
						if (iAbs >= filt || jAbs >= filt)
						{
							gPoint = new Point(xcount,ycount);
							this.altPtArray.Add(new DataPoint(yy[i],xx[i]));
						}
					}
				}
				else
				{
					int xcount = (int)Math.Round(normX*yyo[ind]+leftCoord);
					int ycount = (int)Math.Round(normY*xxo[ind]+topCoord);
					Point gPoint = new Point(xcount,ycount);
					this.altPtArray.Add(new DataPoint(yy[ind],xx[ind]));
					for (int i = ind+1 ; i<=isy ; i++ )
					{
						xcount = (int)Math.Round(normX*yyo[i]+leftCoord);
						ycount = (int)Math.Round(normY*xxo[i]+topCoord);
						int iAbs = xcount-gPoint.X;
						if (iAbs<0) iAbs = -iAbs;
						int jAbs = ycount - gPoint.Y;
						if (jAbs < 0) jAbs = -jAbs;
						if (iAbs >= filt || jAbs >= filt)
						{
							gPoint = new Point(xcount,ycount);
							this.altPtArray.Add(new DataPoint(yy[i],xx[i]));
						}
					}
				}
				// Unlike the polyline case, even a one-point result is cached.
				this.getPaSeries = new DataPoint[this.altPtArray.Count];
				this.altPtArray.CopyTo(this.getPaSeries);
			}
			return this.getPaSeries;
		}
		#endregion

		#region "drawLine2DPointsPlotAlternative"
		/// <summary>
		/// The alternative filter collapses consecutive points in the same pixel column (or row) to
		/// that group's min and max. Spikes stay visible while long runs shrink to a few points per
		/// pixel.
		/// </summary>
		private void drawLine2DPointsPlotAlternative(Graphics g,Pen pn,SeriesHitTester cst)
		{
			if (this.getPoints == null)
			{
				if (this.altPtArray == null)
					this.altPtArray = new ArrayList(1000);
				else
					this.altPtArray.Clear();
				// axisReverse is true when the X work array lies along screen X, which means
				// either not transposed with an X work array, or transposed without one. It
				// decides whether groups are formed by screen X (tmp1) or screen Y (tmp2).
				bool axisReverse = (this.DataCache.isXWorkArray && !cst.Transposed)
					|| (!this.DataCache.isXWorkArray && cst.Transposed);
				double normX = cst.ScaleX;
				double normY = cst.ScaleY;
				double leftCoord = cst.OffsetX;
				double topCoord = cst.OffsetY;
				double[] yy = this.DataCache.xData;
				double[] xx = this.DataCache.yData;
				int minHeight = Math.Min(yy.Length,xx.Length);
				if (minHeight == 0)
					return;
				int ind = 0;
				int isy = minHeight-1;
				if (this.DataCache.isXWorkArray)
				{
					ind = C1.Win.DorviRoBase.ChartGeometry.getMinArray(yy,cst.XScale.Min());
					isy = C1.Win.DorviRoBase.ChartGeometry.getMaxArray(yy,cst.XScale.Max());
					if (ind == -1 || isy == -1 || isy<ind)
						return;
				}
				else
				{
					ind = C1.Win.DorviRoBase.ChartGeometry.getMinArray(xx,cst.YScale.Min());
					isy = C1.Win.DorviRoBase.ChartGeometry.getMaxArray(xx,cst.YScale.Max());
					if (ind == -1 || isy == -1 || isy<ind)
						return;
				}
				if (cst.XScale.Logarithmic())
				{
					yy = (double[])yy.Clone();
					yy = this.ApplyTransform(yy,cst.XScale);
				}
				if (cst.YScale.Logarithmic())
				{
					xx = (double[])xx.Clone();
					xx = this.ApplyTransform(xx,cst.YScale);
				}
				// After the swap, yy always holds what goes to screen X and xx what goes to screen
				// Y.
				if (cst.Transposed)
				{
					double[] swap = yy;
					yy = xx;
					xx = swap;
				}

				while (ind<=isy && (this.IsHole(yy[ind]) || this.IsHole(xx[ind]))) 
					ind++;
				if (ind>isy) 
					return;

				double tmp1 = normX*yy[ind]+leftCoord;
				double tmp2 = normY*xx[ind]+topCoord;
				Point p1 = new Point((int)Math.Round(tmp1),(int)Math.Round(tmp2));
				this.altPtArray.Add(p1);
				double prev1 = tmp1;
				double prev2 = tmp2;
				// prev3 and prev4 track the min and max of the other screen coordinate within the
				// current group, seeded from the first point.
				double prev3 = tmp2;
				double prev4 = tmp2;
				if (axisReverse)
				{
					prev3 = tmp2;
					prev4 = tmp2;
				}
				else
				{
					prev3 = tmp1;
					prev4 = tmp1;
				}
				double pPrev13 = tmp1;
				double pPrev24 = tmp2;
				// The grouping threshold is fixed at one pixel. PlotFilter is not used on this
				// path.
				float fFilter = 1;
				for (int i = ind+1 ; i<=isy ; i++ )
				{
					if (this.IsHole(yy[i]) || this.IsHole(xx[i]))
						continue;
					tmp1 = normX*yy[i]+leftCoord;
					tmp2 = normY*xx[i]+topCoord;
					if (axisReverse)
					{
						// When screen X moves more than one pixel, the finished group is emitted
						// as four points: its min and max at the group's column, the group's last
						// point, then the new point. A group at column 10 with y from 40 to 55,
						// last y 48, and a new point (12,50) gives (10,40), (10,55), (10,48),
						// (12,50).
						if (Math.Abs(tmp1-prev1)>fFilter)
						{
							int iprev1 = (int)Math.Round(prev1);
							this.altPtArray.Add(new Point(iprev1,(int)Math.Round(prev3)));
							this.altPtArray.Add(new Point(iprev1,(int)Math.Round(prev4)));
							this.altPtArray.Add(new Point(iprev1,(int)Math.Round(pPrev24)));
							this.altPtArray.Add(new Point((int)Math.Round(tmp1),(int)Math.Round(tmp2)));
							prev1 = tmp1;
							prev2=tmp2;
							prev3 = tmp2;
							prev4 = tmp2;
						}
						else
						{
							// Because of the else-if, a value is compared with the min only when
							// it is not above the max.
							if (tmp2 > prev4) prev4 = tmp2;
							else if (tmp2 < prev3) prev3 = tmp2;
						}
					}
					else
					{
						// Same four-point emission with the axes exchanged: groups share a screen
						// row, and prev3 and prev4 track screen X.
						if (Math.Abs(tmp2-prev2)>fFilter)
						{
							int iprev2 = (int)Math.Round(prev2);
							this.altPtArray.Add(new Point((int)Math.Round(prev3),iprev2));
							this.altPtArray.Add(new Point((int)Math.Round(prev4),iprev2));
							this.altPtArray.Add(new Point((int)Math.Round(pPrev13),iprev2));
							this.altPtArray.Add(new Point((int)Math.Round(tmp1),(int)Math.Round(tmp2)));
							prev1 = tmp1;
							prev2 = tmp2;
							prev3 = tmp1;
							prev4 = tmp1;
						}
						else
						{
							if (tmp1>prev4) prev4=tmp1;
							else if (tmp1 < prev3) prev3 = tmp1;
						}
					}
					// pPrev13 and pPrev24 hold the previous non-hole point, which becomes the
					// group's closing point.
					pPrev13 = tmp1;
					pPrev24 = tmp2;
				}
				if (this.altPtArray.Count>1)
				{
					this.getPoints = new Point[this.altPtArray.Count];
					this.altPtArray.CopyTo(this.getPoints);
				}
			}
			if (this.getPoints != null && this.getPoints.Length>1 && pn!=null)
				g.DrawLines(pn,this.getPoints);
		}
		#endregion

		#region "calculateChartPaSeriesPlotAlternative"
		/// <summary>
		/// Gets the data points of the series reduced by the alternative plot filter.
		/// </summary>
		/// <param name="cst">The coordinate mapping of the plot area.</param>
		/// <returns>The filtered data points.</returns>
		private DataPoint[] calculateChartPaSeriesPlotAlternative(SeriesHitTester cst)
		{
			// Groups points exactly like the alternative line builder, but emits DataPoints in
			// data units. Min and max are tracked on the original values, while pixel distance
			// sets the group boundaries.
			if (this.getPaSeries == null)
			{
				if (this.altPtArray == null)
					this.altPtArray = new ArrayList(1000);
				this.altPtArray.Clear();
				bool axisReverse = (this.DataCache.isXWorkArray && !cst.Transposed) || (!this.DataCache.isXWorkArray && cst.Transposed);
				double normX = cst.ScaleX;
				double normY = cst.ScaleY;
				double leftCoord = cst.OffsetX;
				double topCoord = cst.OffsetY;
				double[] yy = this.DataCache.xData;
				double[] xx = this.DataCache.yData;
				int minHeight = Math.Min(yy.Length,xx.Length);
				if (minHeight == 0)
					return new DataPoint[0];
				int ind = 0;
				int isy = minHeight-1;
				if (this.DataCache.isXWorkArray)
				{
					ind = C1.Win.DorviRoBase.ChartGeometry.getMinArray(yy,cst.XScale.Min());
					isy = C1.Win.DorviRoBase.ChartGeometry.getMaxArray(yy,cst.XScale.Max());
					if (ind == -1 || isy == -1 || isy<ind)
						return new DataPoint[0];
				}
				else
				{
					ind = C1.Win.DorviRoBase.ChartGeometry.getMinArray(xx,cst.YScale.Min());
					isy = C1.Win.DorviRoBase.ChartGeometry.getMaxArray(xx,cst.YScale.Max());
					if (ind == -1 || isy == -1 || isy<ind)
						return new DataPoint[0];
				}
				double[] yyo = yy;
				double[] xxo = xx;
				if (cst.XScale.Logarithmic())
				{
					yyo = (double[])yy.Clone();
					yyo = this.ApplyTransform(yyo,cst.XScale);
				}
				if (cst.YScale.Logarithmic())
				{
					xxo = (double[])xx.Clone();
					xxo = this.ApplyTransform(xxo,cst.YScale);
				}
				double tmp1,tmp2;
				if (cst.Transposed)
				{
					tmp1 = normX*xxo[ind]+leftCoord;
					tmp2 = normY*yyo[ind]+topCoord;
				}
				else
				{
					tmp1 = normX*yyo[ind]+leftCoord;
					tmp2 = normY*xxo[ind]+topCoord;
				}
				DataPoint p1 = new DataPoint(yy[ind],xx[ind]);
				this.altPtArray.Add(p1);
				double prev1 = tmp1;
				double prev2 = tmp2;
				// lastX and lastY hold the data coordinates of the point that opened the current
				// group. vx and vy hold the previous point.
				double lastX = yy[ind];
				double lastY = xx[ind];
				double prev3, prev4;
				if (axisReverse)
				{
					prev3 = xx[ind];
					prev4 = xx[ind];
				}
				else
				{
					prev3 = yy[ind];
					prev4 = yy[ind];
				}
				double vx=yy[ind];
				double vy=xx[ind];
				float fFilter = 1;
				for (int i = ind+1 ; i<=isy ; i++ )
				{
					if (cst.Transposed)
					{
						tmp1 = normX*xxo[i]+leftCoord;
						tmp2 = normY*yyo[i]+topCoord;
					}
					else
					{
						tmp1 = normX*yyo[i]+leftCoord;
						tmp2 = normY*xxo[i]+topCoord;
					}
					if (axisReverse)
					{
						if (Math.Abs(tmp1-prev1)>fFilter)
						{
							// The group closes with its min, its max and the previous point's Y,
							// all at the opening point's X, followed by the new point.
							this.altPtArray.Add(new DataPoint(lastX,prev3));
							this.altPtArray.Add(new DataPoint(lastX,prev4));
							this.altPtArray.Add(new DataPoint(lastX,vy));
							this.altPtArray.Add(new DataPoint(yy[i],xx[i]));
							prev1 = tmp1;
							prev2 = tmp2;
							lastX = yy[i];
							lastY = xx[i];
							prev3 = xx[i];
							prev4 = xx[i];
						}
						else
						{
							if (xx[i]>prev4) prev4=xx[i];
							else if (xx[i]<prev3) prev3 = xx[i];
						}
					}
					else
					{
						if (Math.Abs(tmp2-prev2)>fFilter)
						{
							// Same closing pattern with the axes exchanged: min, max and previous
							// X at the opening point's Y, then the new point.
							this.altPtArray.Add(new DataPoint(prev3,lastY));
							this.altPtArray.Add(new DataPoint(prev4,lastY));
							this.altPtArray.Add(new DataPoint(vx,lastY));
							this.altPtArray.Add(new DataPoint(yy[i],xx[i]));
							prev1 = tmp1;
							prev2 = tmp2;
							lastX = yy[i];
							lastY = xx[i];
							prev3 = yy[i];
							prev4 = yy[i];
						}
						else
						{
							if (yy[i]>prev4) prev4=yy[i];
							else if (yy[i]<prev3) prev3 = yy[i];
						}
					}
					vx=yy[i];
					vy=xx[i];
				}
				DataPoint[] filtered = new DataPoint[this.altPtArray.Count];
				this.altPtArray.CopyTo(filtered);
				// Only results with more than one point are cached. Shorter results are still
				// returned but rebuilt on each call.
				if (this.altPtArray.Count>1)
				{
					this.getPaSeries = filtered;
				}
				return filtered;
			}
			return this.getPaSeries;
		}
		#endregion

		#region "RenderPoints (System.Drawing.Graphics, System.Drawing.Pen, SeriesHitTester)"
		/// <summary>
		/// Draws the series
		/// </summary>
		/// <param name="g">The Graphics object used to draw the series.</param>
		/// <param name="pn">The pen used to draw the lines.</param>
		/// <param name="cst">The coordinate mapping of the plot area.</param>
		/// <returns>The data points to be drawn as symbols.</returns>
		internal DataPoint[] RenderPoints(Graphics g,Pen pn,SeriesHitTester cst)
		{
			// A missing store or array gives an empty result rather than an error.
			if (this.DataCache==null || this.DataCache.xData==null|| this.DataCache.yData==null || this.XStore==null || this.YStore==null)
				return new DataPoint[0];
			// Lets the store check the current X and Y hole values for its zero-array state before
			// isZeroArray is read below.
			this.DataCache.validateHolePointsForZeroArray(XStore.Hole,YStore.Hole);
			// With no symbols and data present, the series is drawn as a line here and an empty
			// array is returned. Otherwise nothing is drawn, and the filtered points are returned
			// for symbol drawing.
			if (this.SymbolStyle.Shape == SymbolEnum.None && !this.DataCache.isZeroArray)
			{
				// The alternative filter applies only when the store has an X work array.
				// Otherwise the pixel-distance filter is used.
				if (this.PlotFilterMethodValue==PlotFilterMethodEnum.Alternative && this.DataCache.isXWorkArray)
					this.drawLine2DPointsPlotAlternative(g,pn,cst);
				else
					this.drawLine2DPoints(g,pn,cst);
				return new DataPoint[0];
			}
			else
			{
				if (this.PlotFilterMethodValue==PlotFilterMethodEnum.Alternative && this.DataCache.isXWorkArray)
					return this.calculateChartPaSeriesPlotAlternative(cst);
				else
					return this.calculateChartPaSeries(cst);
			}
		}
		#endregion
		#endregion
	}
}
