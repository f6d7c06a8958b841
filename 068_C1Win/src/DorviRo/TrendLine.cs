namespace C1.Win.DorviRo
{
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Reflection;
	using System.Text;
	using System.Windows.Forms;
	using C1.Util.Localization;

	#region TrendLine
	/// <summary>
	/// Trendline object.
	/// </summary>
	public sealed class TrendLine : ILabeled, iNotifyChanges, ICloneable
	{
		#region Fields

		// Predefined Macros:
		// {{#COEFF}} - Coefficients of curve
		// {{#TRENDTYPE}} - Name of TrendLineType
		// {{#SHORTTRENDTYPE}} - Short TrendLine type
		// {{#DSLABEL}} - Data Series Label
		// {{#FORMULA}} - Trend formula
		static private readonly string[] s_MacrosTexts =
			new string[]{"#DSLABEL", "#TRENDTYPE", "#SHORTTRENDTYPE", "#NTERMS", "#PERIOD"};
		static private readonly string s_coeffMacroText = "#COEFF";
		static private readonly string s_formulaMacroText = "#FORMULA";
		
		static private readonly string[] s_shortTrendLineNames = new string[]
			{"Poly", "Expo", "Ln", "Pow", "Fourier", "MovAvg", "Avg", "Min", "Max"};

		// reused buffer for the plotted points
		private PointF[] tmpArray;

		// property variable
		private int _dataSeriesIndex = 0;				// Index of data series used for linear regression
		private int _numTerms = 2;						// parameter of regress curve (number of coefficients).
			// for polynom and fourier curve only (2 for linear, 3 for parabola, etc.)
		private int _movAvgPeriod = 2;					// N chart points, where the start and end of Moving Average line. (for movAvg trendline only).
			// The start of period will be shifted on (_numTerms - 1).
		private bool _plotOverData = true;				// If TrandLine is plotted over series data (only with PlotCommand = Line).
		private TrendLineTypeEnum _trendType = TrendLineTypeEnum.Polynom;		// Calculation method of trendline.
		private string _text = "{#SHORTTRENDTYPE}.({#DSLABEL})";
		private double _forecastFwd = 0d;				// trendlines forecasting after last point
		private double _forecastBwd = 0d;				// trendlines forecasting before first point
		private bool _legendEntry = true;				// add entry to legend
		private int _plotNumPnts = 200;					// number of points to plot
		private DataArrayEnum _dataArrayEnum = DataArrayEnum.Y;	// data array field of DataSeries using for regression
		private bool _visible = true;					// visible
		private ICustomTrendLine _customTL = null;				// if not null, user implements all functionality
		private RegressionStatistics _statistics = null;	// Regress curve statistics
		private RegressionOptions _regressOptions = null;	// Regression calculation options.
		private TrendLinesCollection _trendlines = null;
		private RegressionFit _regressAlgorithm = new RegressionFit();
		private ChartLineStyle _lineStyle = new ChartLineStyle();
		private PlotLinesMethodEnum _plotLinesMethod = PlotLinesMethodEnum.Lines;


		#endregion

		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="TrendLine"/> class.
		/// </summary>
		public TrendLine()
		{
			this._regressOptions = new RegressionOptions(this);

			//subscribe on notification if line style is changed
			this._lineStyle.SetChangeListener(this);
		}
		#endregion

		#region Cloning
		/// <summary>
		/// Creates a copy of this object (ICloneable implementation).
		/// </summary>
		/// <returns>A copy of this object.</returns>
		object ICloneable.Clone()
		{
			TrendLine tl = new TrendLine();

			tl._forecastBwd = this._forecastBwd;
			tl._forecastFwd = this._forecastFwd;
			tl._dataArrayEnum = this._dataArrayEnum;
			tl._dataSeriesIndex = this._dataSeriesIndex;
			if (this._lineStyle != null)
			{
				// The cloned style is subscribed to the copy, so edits to it notify the copy and
				// not the source.
				tl._lineStyle = (ChartLineStyle)((ICloneable)_lineStyle).Clone();
				// subscribe on notifications
				tl._lineStyle.SetChangeListener(tl);
			}
			tl._plotLinesMethod = this._plotLinesMethod;
			tl._plotNumPnts = this._plotNumPnts;
			tl._plotOverData = this._plotOverData;
			tl._movAvgPeriod = this._movAvgPeriod;
			tl._numTerms = this._numTerms;
			tl._legendEntry = this._legendEntry;
			tl._text = this._text;
			tl._visible = this._visible;
			tl._trendType = this._trendType;

			if (this._regressOptions != null)
			{
				if (tl._regressOptions == null)
				{
					tl._regressOptions = new RegressionOptions(tl);
				}

				tl._regressOptions.NumTerms = this._regressOptions.NumTerms;
				tl._regressOptions.UseYIntercept = this._regressOptions.UseYIntercept;
				tl._regressOptions.YIntercept = this._regressOptions.YIntercept;
			}
 
			// The copy has no owning collection, so it triggers no redraws until one is assigned.
			return tl;
		}
		#endregion

		#region public properties

		/// <summary>
		/// Provides a capability to calculate own data for trend lines.
		/// Also CustomTrendLine related property will be used (Visible, LineStyle, PlotNumPnts, PlotLineMetod, Text).
		/// </summary>
		[Localized("Gets or sets the object that implements ICustomTrendLine interface.")]
		[Browsable(false)]
		public ICustomTrendLine CustomTrendLine
		{
			get { return _customTL; }
			set
			{
				if (_customTL != value)
				{
					_customTL = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Type of trendline.
		/// </summary>
		[Localized("Gets or sets type of trendline")]
		[DefaultValue(TrendLineTypeEnum.Polynom)]
		public TrendLineTypeEnum TrendLineType
		{
			get { return _trendType; }
			set
			{
				if (_trendType != value)
				{
					_trendType = value;

					this.ResetRegression();
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// For polynomial and fourier curves, the number of coefficients in regression equation.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Localized("Gets or sets the number of terms in regression equation. Only for polynomial and fourier trends.")]
		[DefaultValue(2)]
		public int NumTerms
		{
			get { return _numTerms; }
			set
			{
				// NumTerms is not range-checked, and because it sets the fit size, the fit is
				// always reset.
				_numTerms = value;
				this.ResetRegression();
				this.NotifyChanges();
			}
		}
		/// <summary>
		/// For movAvg curve, the number of chart points, where the start and end of Moving Average line.
		/// The start of period will be shifted on (_numTerms-1).
		/// </summary>
		[Localized("Gets or sets period for Moving Average trendline.")]
		[DefaultValue(2)]
		public int Period
		{
			get { return _movAvgPeriod; }
			set
			{
				// Values of zero or below are ignored. No regression reset is needed because
				// moving averages are recomputed on every draw.
				if (_movAvgPeriod != value && value > 0)
				{
					_movAvgPeriod = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Line style used for drawing the trendline.
		/// </summary>
		[Localized("Gets or sets the line style.")]
		[LocalizedCategory("Plot")]
		public ChartLineStyle LineStyle
		{
			get { return _lineStyle; }
			set
			{
				if (_lineStyle != value)
				{
					_lineStyle = value;
					if (_lineStyle != null)
					{
						// Subscribe on LineStyle changes notifications from LineStyle.
						_lineStyle.SetChangeListener(this);
					}
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// How long the trendline extends backward (prolonguation), comparing the data series minimum.
		/// </summary>
		[Localized("Gets or sets how long the trendline extends comparing series data minimum.")]
		[LocalizedCategory("Plot")]
		[DefaultValue(0d)]
		public double ForecastBackward
		{
			get { return _forecastBwd; }
			set
			{
				if (_forecastBwd != value)
				{
					_forecastBwd = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// How long the trendline extends forward (prolonguation), comparing the data series maximum.
		/// </summary>
		[Localized("Gets or sets how long the trendline extends comparing series data maximum.")]
		[LocalizedCategory("Plot")]
		[DefaultValue(0d)]
		public double ForecastForward
		{
			get { return _forecastFwd; }
			set
			{
				if (_forecastFwd != value)
				{
					_forecastFwd = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// If TrendLine is plotted over data (only for PlotCommand = Lines).
		/// </summary>
		[Localized("Gets or sets whether the trendline is plotted over or behind data.")]
		[LocalizedCategory("Plot")]
		[DefaultValue(true)]
		public bool PlotOverData
		{
			get { return _plotOverData; }
			set	
			{
				if (value != _plotOverData)
				{
					_plotOverData = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// If TrendLine participates in legend.
		/// </summary>
		[Localized("Gets or sets whether the trendline appears in the legend.")]
		[DefaultValue(true)]
		public bool LegendEntry
		{
			get { return _legendEntry; }
			set
			{
				if (_legendEntry != value)
				{
					_legendEntry = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Text used as trendline label.
		/// </summary>
		[Localized("Gets or sets the text that will be shown in legend.")]
		[DefaultValue("")]
		public string Text
		{
			get
			{
				// A custom implementation owns the label, and the stored text is ignored.
				if (_customTL != null)
					return _customTL.Text;
				return _text;
			}
			set
			{
				if (_text != value)
				{
					_text = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// DataArray (X, Y, Y1 etc.) of DataSeries used for trend line calculation.
		/// </summary>
		[Localized("Gets or sets the array of y values that is used for trendline.")]
		[DefaultValue(DataArrayEnum.Y)]
		public DataArrayEnum DataArray
		{
			get { return _dataArrayEnum; }
			set
			{
				if (_dataArrayEnum != value)
				{
					_dataArrayEnum = value;
					this.ResetRegression();
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// PlotNumPnts.
		/// </summary>
		[Localized("Gets or sets the number of points of trendline plotting.")]
		[DefaultValue(200)]
		[LocalizedCategory("Plot")]
		public int PlotNumPoints
		{
			get { return _plotNumPnts; }
			set
			{
				// Values outside 2..10000 are ignored; at least two points are needed for the step
				// division.
				if (_plotNumPnts != value && value > 1 && value <= 10000)
				{
					_plotNumPnts = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Method of trend line plot.
		/// </summary>
		[Localized("Gets or sets the method of trendline plotting.")]
		[DefaultValue(PlotLinesMethodEnum.Lines)]
		[LocalizedCategory("Plot")]
		public PlotLinesMethodEnum PlotLinesMethod
		{
			get { return _plotLinesMethod; }
			set 
			{ 
				if (value != _plotLinesMethod)
				{
					_plotLinesMethod = value;
					this.NotifyChanges();
				}
			}
		}
		/// <summary>
		/// If TrendLine is visible.
		/// </summary>
		[Localized("Gets or sets whether the trendline is visible.")]
		[LocalizedCategory("Plot")]
		[DefaultValue(true)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (value != _visible)
				{
					_visible = value;
					this.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Text used as trendline label.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string Label
		{
			get 
			{  
				return this.BuildLabel();
			}
			set {}
		}
		/// <summary>
		/// Index of data series in chart's series list which is used for trend lines calculation.
		/// </summary>
		[Localized("Gets or sets the data series index that is used for trendline plotting.")]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[TypeConverter(typeof(SeriesIndexConverter))]
		public int SeriesIndex
		{
			get
			{
				return _dataSeriesIndex;
			}
			set
			{
				if (_dataSeriesIndex != value)
				{
					_dataSeriesIndex = value;
					this.ResetRegression();
					this.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets the count of data series available in Chart.SeriesList.
		/// </summary>
		internal int SeriesIndexCount
		{
			get
			{
				return this.TrendLines.ChartData.SeriesList.Count;
			}
		}

		/// <summary>
		/// Label of data series in chart's series list which is used for trend lines calculation.
		/// </summary>
		[Localized("Gets the data series label that is used for trendline plotting.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SeriesLabel
		{
			get 
			{
				ChartDataSeries cds = _ds;

				if (cds != null)
				{
					return cds.Label;
				}
				else
				{
					//cds is null, Chart.SeriesList does not contains series with such index property value
					return "none";
				}
			}
		}
		/// <summary>
		/// Statistics information about regression, see <see cref="RegressionStatistics"/> class.
		/// Can be null for some trend types.
		/// </summary>
		[Localized("Gets the statistics information about regression.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RegressionStatistics RegressionStatistics
		{
			get
			{
				if (this.IsAlgorithmTrendType())
				{
					// Statistics are filled during Read, so a new object forces a recalculation to
					// populate it; if the fit fails, null is returned.
					if (_statistics == null || (!_regressAlgorithm.IsCalculated()))
					{
						bool bChanged = false;

						if (_statistics == null)
						{
							_statistics = new RegressionStatistics();
							bChanged = this.UpdateRegression(true);
						}
						else
						{
							bChanged = this.EnsureRegression();
						}

						if (!bChanged)
							return null;
					}

					return _statistics;
				}
				else
				{
					return null;
				}
			}
		}
		/// <summary>
		/// The options for trend line regression calculation.
		/// </summary>
		[Localized("Gets the options for regression calculation.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RegressionOptions RegressionOptions
		{
			get
			{
				return _regressOptions;
			}
		}
		/// <summary>
		/// Indicates whether calculation of trend line considers YIntercept.
		/// Applicable only for Polynomial trend line type.
		/// </summary>
		[Localized("Gets or set whether the trend line uses YIntercept property. Only for polynomial trend line.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public bool UseYIntercept
		{
			// UseYIntercept and YIntercept are held by the regressor, which Clone does not copy.
			get { return _regressAlgorithm.GetHasIntercept(); }
			set 
			{ 
				_regressAlgorithm.SetHasIntercept(value);
				// A redraw is requested only when the setter left the fit unread, since only then
				// does the value change the curve.
				if (this.IsAlgorithmTrendType() && !_regressAlgorithm.IsCalculated())
					NotifyChanges();
			}
		}
		/// <summary>
		/// Specifies the trend line value at the zero point ( x = 0 ).
		/// Applicable only for Polynimal trend line type.
		/// </summary>
		[Localized("Gets or set the value at which trend line intercepts x=0 line. Only for polynomial trend line.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(0d)]
		public double YIntercept
		{
			get { return _regressAlgorithm.GetIntercept(); }
			set 
			{
				_regressAlgorithm.SetIntercept(value);
				if (this.IsAlgorithmTrendType() && !_regressAlgorithm.IsCalculated())
					NotifyChanges();
			}
		}
		#endregion		

		#region internal

		internal TrendLinesCollection TrendLines
		{
			get 
			{ 
				return this._trendlines; 
			}
			set 
			{ 
				this._trendlines = value; 
			}
		}

		private ChartDataSeries _ds
		{
			get 
			{ 
				//data series associated with trend lines
				if ( _trendlines != null && (_dataSeriesIndex >= 0 && _dataSeriesIndex < _trendlines.ChartData.SeriesList.Count) )
				{
					return _trendlines.ChartData[_dataSeriesIndex];
				}
				else
				{
					return null;
				}
			}
		}
        
		private C1.Win.DorviRo.ChartDataArray CDA
		{
			get 
			{ 
				if (_ds != null)
				{
					switch(this._dataArrayEnum)
					{
						case DataArrayEnum.Y:
							return _ds.Y;
						case DataArrayEnum.Y1:
							return _ds.Y1;
						case DataArrayEnum.Y2:
							return _ds.Y2;
						case DataArrayEnum.Y3:
							return _ds.Y3;
					}
				}

				return null; 
			}
		}

		/// <summary>
		/// Gets the X axis.
		/// </summary>
		private ChartAxis AxisX
		{ 
			get
			{
				if (_ds != null)
				{
					return _ds._group._chart._chartarea.GetAxisX();
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Gets the Y axis.
		/// </summary>
		private ChartAxis AxisY
		{ 
			get
			{
				if (_ds != null)
				{
					// A group whose drawing order is not the default is plotted against the second
					// Y axis.
					if (_ds._group.DrawingOrder == 0)
					{
						return _ds._group._chart._chartarea.GetAxisY();
					}
					else
					{
						return _ds._group._chart._chartarea.GetAxisY2();
					}
				}
				else
				{
					return null;
				}
			}
		}
        
		#endregion
 
        #region Internal Events

        /// <summary>
        /// Sets LineStyle color for normal trend line.
        /// </summary>
        internal void ApplyDefaultColor()
        {
            if (_ds == null)
                return;

            // An explicitly set colour is never overwritten.
            if (!_lineStyle.Color.IsEmpty)
                return;

            Color plotColor = Color.Empty;
            // Check DataSeries.LineStyle.
            if (_ds.LineStyle.Pattern != LinePatternEnum.None)
            {
                plotColor = _ds.LineStyle.Color;
            }
            else if (_ds.SymbolStyle.Shape != SymbolShapeEnum.None)
            {
                plotColor = _ds.SymbolStyle.Color;
            }

            // Derives the default colour from the series line, or else from its symbols, darkened
            // by 10% so the trend stays distinguishable. Black is used when neither colour is
            // available.
            if (!plotColor.IsEmpty && plotColor != Color.Transparent)
            {
                _lineStyle.Color = ControlPaint.Dark(plotColor, 0.1f);
                return;
            }

            _lineStyle.Color = Color.Black;
        }

        #endregion

        #region private members

        private bool isRegressRangeLimited()
        {
            if (_customTL != null)
            {
                return false;
            }
            // These types plot as two-point straight lines, so a two-point fit is enough.
            return (_trendType == TrendLineTypeEnum.Polynom && _numTerms == 2)
                || _trendType == TrendLineTypeEnum.Average
                || _trendType == TrendLineTypeEnum.Maximum
                || _trendType == TrendLineTypeEnum.Minimum;
        }

		private bool IsAlgorithmTrendType()
		{
			if(this._customTL!=null)
				return false;
			// Moving average, average, min and max are computed directly and have no regression
			// coefficients or statistics.
			return !(
				this._trendType == TrendLineTypeEnum.MovingAverage
				||this._trendType == TrendLineTypeEnum.Average
				||this._trendType == TrendLineTypeEnum.Maximum
				||this._trendType == TrendLineTypeEnum.Minimum
				);
		}

		/// <summary>
		/// Gets the value used as forecast after the maximum X value.
		/// </summary>
		/// <param name="currCG">The ChartGroup.</param>
		/// <returns>The result.</returns>
		private double GetEndPoint(ChartGroup currCG)
		{
			// The forecast extends past the data but is capped at the X axis maximum, so the line
			// never goes beyond the axis.
			return System.Math.Min(_ds.MaxX + _forecastFwd, currCG._chart.ChartArea.AxisX.Max);
		}

		/// <summary>
		/// Gets the value used as forecast before the minimum X value.
		/// </summary>
		/// <param name="currCG">The ChartGroup.</param>
		/// <returns>The result.</returns>
		private double GetStartPoint(ChartGroup currCG)
		{
			// Capped at the X axis minimum in the same way.
			return System.Math.Max(_ds.MinX - _forecastBwd, currCG._chart.ChartArea.AxisX.Min);
		}

        #region GetRelPointCached

        private void GetRelPointCached(ChartGroup chartGroup, ref PointF point,
            double axisX, double axisY)
        {
            // Uses the group's cached transform when available; otherwise it falls back to
            // converting through integer coordinates.
            if (chartGroup._plotCache is GroupPlotCache)
            {
                GroupPlotCache cacheData = (GroupPlotCache)chartGroup._plotCache;
                point = cacheData.DataToPointF(axisX, axisY);
            }
            else
            {
                int x = 0, y = 0;
                chartGroup.DataCoordToCoord(axisX, axisY, ref x, ref y);
                point.X = x;
                point.Y = y;
            }
        }
        #endregion

		#region RemoveHoleDataPairs
		private void RemoveHoleDataPairs(ref double[] xs, ref double[] ys)
		{
			// Pairs are kept only when both values are non-holes, so x and y stay aligned. The
			// shorter length wins when the arrays differ.
			int length = System.Math.Min(xs.Length, ys.Length);
			ChartDataSeries cds = this._ds;

			ArrayList newXs = new ArrayList(length);
			ArrayList newYs = new ArrayList(length);

			for (int i = 0; i < length; ++i)
			{
				if (!cds.IsHole(xs[i]) && !cds.IsHole(ys[i]))
				{
					newXs.Add(xs[i]);
					newYs.Add(ys[i]);
				}
			}

			if (newXs.Count != xs.Length)
			{
				xs = new double[newXs.Count];
				newXs.CopyTo(xs);
			}

			if (newYs.Count != ys.Length)
			{
				ys = new double[newYs.Count];
				newYs.CopyTo(ys);
			}
		}
		#endregion

		#region moving average
		private PointF[] CalculateMovingAverage(ChartGroup currCG, double[] xs, double[] ys)
		{
			// At least Period+1 points are required; otherwise no line is drawn.
			if (xs.Length <= _movAvgPeriod)
				return null;

			// Sorts x and y together so each window averages neighbours by x, not by data order.
			// This reorders the caller's arrays in place.
			Array.Sort(xs, ys);

			// One point per full window, placed at the window's last x. For 10 points and period 3
			// that gives 8 points, the first at xs[2] averaging ys[0..2].
			PointF[] values = new PointF[xs.Length - _movAvgPeriod + 1];

			for (int i = 0; i < values.Length; ++i)
			{
				double x = xs[i +_movAvgPeriod - 1];
				double y = ys[i + _movAvgPeriod - 1];

				for (int j = 1; j < _movAvgPeriod; ++j)
				{
					y += ys[i + _movAvgPeriod - j - 1];
				}

				y /= _movAvgPeriod;

				this.GetRelPointCached(currCG, ref values[i], x, y);
			}
			return values;
		}
		#endregion

		#region CustomTrendLine calculation
		internal PointF[] CalculateCustomTrendLine(double[] xValues,
			double[] yValues, ref bool isLimited)
		{
			this._customTL.Calculate(this, xValues, yValues);

			double[] values_Xs = this._customTL.GetXValues();
			double[] values_Ys = this._customTL.GetYValues();

			// A custom result needs at least two points and matching array lengths.
			if ( values_Xs == null|| values_Ys==null  || values_Xs.Length < 2 || values_Xs.Length != values_Ys.Length )
				return null;

			PointF[] ptValues=new PointF[values_Xs.Length];

			double axisXmin = AxisX.Minimum();
			double axisXmax = AxisX.Maximum();
			double axisYmin = AxisY.Minimum();
			double axisYmax = AxisY.Maximum();

			// Widens the axis range by each custom point so that isLimited shows whether clipping
			// is needed.
			for (int i = 0; i < ptValues.Length; ++i)
			{
				if ( values_Xs[i] > axisXmax )
				{
					axisXmax = values_Xs[i];
				}
				if ( values_Xs[i] < axisXmin )
				{
					axisXmin = values_Xs[i];
				}
				if ( values_Ys[i] > axisYmax )
				{
					axisYmax = values_Ys[i];
				}
				if ( values_Ys[i] < axisYmin )
				{
					axisYmin = values_Ys[i];
				}

				this.GetRelPointCached(_ds._group, ref ptValues[i], values_Xs[i], values_Ys[i]);
			}

			isLimited = ChartGeometry.IsRangeExceeded( axisXmin, axisYmin,
				axisXmax, axisYmax, AxisX, AxisY );

			return ptValues;
		}
		#endregion

		#region CalculatePoints of TrendLine - return point values array
		internal PointF[] CalculatePoints(ChartGroup currCG, ref bool isLimited)
		{
			double[] xValues = (double[])_ds.X.CopyDataOut(typeof(double));
			double[] yValues = (double[])(CDA.CopyDataOut(typeof(double)));

			if (xValues == null || yValues == null || xValues.Length == 0 || yValues.Length == 0)
				return null;

			this.RemoveHoleDataPairs(ref xValues, ref yValues);

			if (_customTL != null)
			{
				return CalculateCustomTrendLine(xValues, yValues, ref isLimited);
			}

			switch (_trendType)
			{
				case TrendLineTypeEnum.MovingAverage:
					return this.CalculateMovingAverage(currCG, xValues, yValues);
				case TrendLineTypeEnum.Minimum:
				case TrendLineTypeEnum.Maximum:
                    // Uses the series' cached MinY/MaxY rather than the selected DataArray.
                    double ymMaxMin = this._trendType == TrendLineTypeEnum.Minimum ? this._ds.MinY : this._ds.MaxY;

                    PointF[] ptsMaxMin = new PointF[2];

					this.GetRelPointCached(currCG, ref ptsMaxMin[0],
						this.GetStartPoint(currCG), ymMaxMin);
                    this.GetRelPointCached(currCG, ref ptsMaxMin[1], 
						this.GetEndPoint(currCG), ymMaxMin);

                    return ptsMaxMin;
				case TrendLineTypeEnum.Average:
					{
						double ymAvg = 0;
						int cnt = 0;
						// Holes were already removed above, so this check does not filter anything
						// further here.
						for (int i = 0; i < xValues.Length; i++)
						{
							if (!this._ds.IsHole(xValues[i]) && !this._ds.IsHole(yValues[i]))
							{
								ymAvg += yValues[i];
								cnt++;
							}
						}
						if (cnt > 0)
						{
							ymAvg /= cnt;

							PointF[] ptsAvg = new PointF[2];

							this.GetRelPointCached(currCG, ref ptsAvg[0],
								this.GetStartPoint(currCG), ymAvg);
							this.GetRelPointCached(currCG, ref ptsAvg[1],
								this.GetEndPoint(currCG), ymAvg);

							return ptsAvg;
						}
					}
					return null;
				default:
					{
                        PointF[] ptsPolinom = null;

						try
						{
							this._regressAlgorithm.SetFitType((RegressionFit.FitType)this._trendType);

							this._regressAlgorithm.SetOrder(this._numTerms);

							//calculate trendline data here and use it later on
							if ( !this._regressAlgorithm.IsCalculated()
								&& !this._regressAlgorithm.TryFit(xValues, yValues, this._statistics) ) 
								return null;

							// A straight-line fit only needs its two end points; a curve is
							// sampled at PlotNumPoints points.
							int numPoints = this.isRegressRangeLimited() ? 2 : _plotNumPnts;

							if (numPoints == 2)
							{
                                ptsPolinom = new PointF[2];
							}
							else
							{
								if (this.tmpArray == null || this.tmpArray.Length != numPoints)
								{
									this.tmpArray = new PointF[numPoints];
								}
								// The buffer is reused across draws, so callers must not keep the
								// returned array, because the next call overwrites it.
								ptsPolinom = this.tmpArray;
							}

							double xMax = this.GetEndPoint(currCG);
							double xMin = this.GetStartPoint(currCG);
							// Points are spaced evenly so that the first is xMin and the last is
							// xMax. With xMin 0, xMax 10 and 200 points, the step is 10/199.
							double xDiff = (xMax - xMin) / (numPoints - 1);

							if(this._trendType==TrendLineTypeEnum.Logarithmic
								||this._trendType==TrendLineTypeEnum.Power)
							{
								// Log and power curves are undefined for x <= 0, so the range is
								// moved to start at one step above zero. With xMax 10 and 200
								// points, both the step and the start are 0.05.
								if(xMin<=0)
								{
									xDiff=xMax/numPoints;
									xMin=xDiff;
								}
							}
							double x = xMin;

							// Start from the current Y axis range and widen it by each computed y,
							// so that isLimited reports when the curve leaves the visible range
							// and needs clipping.
							double ymMin = currCG._chart._chartarea.GetAxisY().Minimum(),
							ymMax = currCG._chart._chartarea.GetAxisY().Maximum();

							for (int i = 0; i < numPoints; i++)
							{
								if (i != 0)
									x = x + xDiff;

								double y = this._regressAlgorithm.Predict(x);

								if (y > ymMax)
									ymMax = y;
								if (y < ymMin)
									ymMin = y;

								this.GetRelPointCached(currCG, ref ptsPolinom[i], x, y);
							}

							isLimited = ChartGeometry.IsRangeExceeded(xMin, ymMin,
								xMax, ymMax,
								currCG._chart._chartarea.GetAxisX(),
								currCG._chart._chartarea.GetAxisY());
						}
						catch (OverflowException)
						{
							return null;
						}
						catch (NullReferenceException)
						{
							return null;
						}

						return ptsPolinom;
					}
			}
		}
		#endregion

		#region BuildLabel
		private object GetCoefficientsObj(string macroString)
		{
			if (macroString.StartsWith(s_coeffMacroText))
			{
				// "#COEFF3" gives "3"; an index without digits throws FormatException and yields
				// an empty string. A negative index passes the length check and would throw
				// IndexOutOfRangeException.
				string strInx = macroString.Substring(s_coeffMacroText.Length);
				if (strInx.Length > 0)
				{
					try
					{
						int inx = Int32.Parse(strInx);

						double[] coeff = this.GetCoefficients();
						if (coeff != null && inx < coeff.Length)
						{
							return coeff[inx];
						}
						return string.Empty;
					}
					catch (FormatException)
					{
						return string.Empty;
					}
				}
			}
			else
			{
				switch (macroString)
				{
					case "#DSLABEL":
						return _ds.Label;
					case "#TRENDTYPE":
						return _trendType.ToString();
					case "#SHORTTRENDTYPE":
						// Indexes by the enum's integer value, so the order of names must match
						// TrendLineTypeEnum's declaration order; a value past the ninth entry
						// throws IndexOutOfRangeException, which nothing here catches.
						return s_shortTrendLineNames[(int)_trendType];
					case "#NTERMS":
						return _numTerms.ToString();
					case "#PERIOD":
						return _movAvgPeriod.ToString();
				}
			}
			return string.Empty;
		}

		internal string BuildLabel()
		{
			if (this._customTL != null)
				return this._customTL.Text;

			if (_text == null || _text.Length == 0)
				return string.Empty;

			if (_ds != null)
			{
				string tmpText = _text;
				int inxObj = 0;

				foreach(string macroStr in s_MacrosTexts)
				{
					if (tmpText.IndexOf(macroStr) != -1)
						inxObj++;
				}
                
				// Only #COEFF0 through #COEFF(NumTerms-1) are counted; a higher index left in the
				// text stays unreplaced, and string.Format then usually throws FormatException,
				// which returns the raw text.
				for (int i = 0; i < _numTerms; i++)
				{
					if (tmpText.IndexOf(s_coeffMacroText + i.ToString()) != -1)
						inxObj++;
				}

				//'Process Formula Macro...
				int pos = tmpText.IndexOf(s_formulaMacroText);
				int pos2 = -1;
				if (pos != -1)
				{
					pos2 = tmpText.IndexOf("}", pos);
					if (pos2 != -1)
						inxObj++;						
				}
                
				if (inxObj > 0)
				{
					// The array is sized by the same three counting passes that fill it below, so
					// the counting and filling loops must check the same macros in the same order
					// or SetValue goes out of range.
					object[] args = (object[])Array.CreateInstance(typeof(object), inxObj);                   
                
					inxObj = 0;

					//'first replace internal text
					foreach(string macroStr in s_MacrosTexts)
					{
						if (tmpText.IndexOf(macroStr) != -1)
						{
							args.SetValue(this.GetCoefficientsObj(macroStr), inxObj);
							// Each macro is replaced by its position in args, turning "{#DSLABEL}"
							// into "{0}" so that string.Format below fills it in. The default text
							// "{#SHORTTRENDTYPE}.({#DSLABEL})" becomes "{1}.({0})" because
							// #DSLABEL is processed first.
							tmpText = tmpText.Replace(macroStr, inxObj.ToString());
							inxObj++;
						}
					}

					//replace coefficients
					for (int i = 0; i < _numTerms; i++)
					{
						string str = s_coeffMacroText + i.ToString();
						if (tmpText.IndexOf(str) != -1)
						{
							args.SetValue(this.GetCoefficientsObj(str), inxObj);
							tmpText = tmpText.Replace(str, inxObj.ToString());
							inxObj++;
						}
					}
                    
					try
					{
						//'Process Formula Macro...
						pos = tmpText.IndexOf(s_formulaMacroText);
						if (pos != -1)
						{
							pos2 = tmpText.IndexOf("}", pos);
							if (pos2 != -1)
							{
								// Everything between "#FORMULA" and the next "}" is a format
								// suffix, so "{#FORMULA:F2}" yields ":F2" and each coefficient is
								// formatted with "{0:F2}".
								string formulaFmt = tmpText.Substring(pos + s_formulaMacroText.Length, 
									pos2 - pos - s_formulaMacroText.Length);
								args.SetValue(this.GetTrendFormula(formulaFmt), inxObj);
								// Only the macro and its suffix are replaced, leaving the
								// surrounding braces to become the "{n}" placeholder.
								tmpText = tmpText.Replace(s_formulaMacroText + formulaFmt, inxObj.ToString());
								inxObj++;
							}
						}

						tmpText = string.Format(tmpText, args);
					}
					catch(FormatException)
					{
                        // A malformed format or a null coefficient array during formula building
                        // falls back to the unexpanded text rather than failing the legend.
                        return _text;
					}
					catch (System.NullReferenceException)
					{
                        return _text;
					}
				}
				return tmpText;
			}
			else
			{
				return _text;
			}
		}
		#endregion

		#region GetTrendFormula

		private string AddPlus(string str)
		{
			if (!str.StartsWith("-"))
			{
				str = " + " + str;
			}
			else
			{
				// Turns a leading minus into a spaced operator, so "-2.5" becomes " - 2.5" and "3"
				// becomes " + 3".
				str = " - " + str.Substring(1);
			}
			return str;
		}

		private string GetTrendFormula(string formatStr)
		{
			double[] coeffs = this.GetCoefficients();
			StringBuilder formula = new StringBuilder();
			string str = "{0" + formatStr + "}";
			switch (this._trendType)
			{
				case TrendLineTypeEnum.Polynom:
					// Polynom and Fourier read coeffs[1] without a length check, so they need at
					// least two coefficients.
					formula.AppendFormat(str, coeffs[0]);
					formula.Append(this.AddPlus(string.Format(str, coeffs[1])));
					formula.Append("*x");
					for (int i = 2; i < coeffs.Length; i++)
					{
						formula.Append(this.AddPlus(string.Format(str, coeffs[i])));
						formula.Append("*x^");
						formula.Append(i);
					}
					break;
				case TrendLineTypeEnum.Logarithmic:
					formula.AppendFormat(str, coeffs[0]);
					formula.Append(" * ln(");
					formula.AppendFormat(str, coeffs[1]);
					formula.Append("*x)");
					break;
				case TrendLineTypeEnum.Exponent:
					formula.AppendFormat(str, coeffs[0]);
					formula.Append(" * exp(");
					formula.AppendFormat(str, coeffs[1]);
					formula.Append("*x)");
					break;
				case TrendLineTypeEnum.Power:
					formula.AppendFormat(str, coeffs[0]);
					formula.Append(" * x^");
					formula.AppendFormat(str, coeffs[1]);
					break;
				case TrendLineTypeEnum.Fourier:
					formula.AppendFormat(str, coeffs[0]);
					formula.Append(this.AddPlus(string.Format(str, coeffs[1])));
					formula.Append("cos(x)");
					if (coeffs.Length > 2)
					{
						formula.Append(this.AddPlus(string.Format(str, coeffs[2])));
						formula.Append("sin(x)");
					}
					// Past the sine term, odd indexes are cosines and even indexes are sines of
					// harmonic (i+1)/2. Index 3 gives cos(2*x) and index 4 gives sin(2*x).
					for (int i = 3; i < coeffs.Length; i++)
					{
						formula.Append(this.AddPlus(string.Format(str, coeffs[i])));
						int j = (i + 1)/2;
						if (i % 2 == 1)
						{
							formula.AppendFormat("cos({0}*x)", j);
						}
						else
						{
							formula.AppendFormat("sin({0}*x)", j);
						}
					}
					break;
				default:
					return this._trendType.ToString();
			}
			return formula.ToString();
		}
		#endregion

		#region ResetRegression
		internal void ResetRegression()
		{
			this._regressAlgorithm.Invalidate();
		}
		#endregion

		/// <summary>
		/// Draws line segments between consecutive points, skipping segments with NaN coordinates.
		/// </summary>
		/// <param name="graphics">Graphics object to use while drawing.</param>
		/// <param name="pen">The <see cref="System.Drawing.Pen"/> used to draw.</param>
		/// <param name="points">Array of <see cref="System.Drawing.PointF"/> to connect.</param>
		private void DrawCurveManyDim(Graphics graphics, Pen pen, PointF[] points)
		{
			for (int i = 0; i < points.Length - 1; i++)
			{
				// Segments touching a NaN point are skipped, so gaps appear instead of GDI+
				// errors.
				if (
					!float.IsNaN(points[i].X) && !float.IsNaN(points[i].Y)
					&& !float.IsNaN(points[i + 1].X) && !float.IsNaN(points[i + 1].Y)
					)
				{
					graphics.DrawLine(pen, points[i], points[i + 1]);
				}
			}
		}

		/// <summary>
		/// Draws the trendline.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> used to draw.</param>
		/// <param name="currCG">The current <see cref="ChartGroup"/></param>
		internal void Draw(Graphics graphics, ChartGroup currCG)
		{
			if (currCG == null || this._ds == null)
				return;

			bool isLimited = false;
			PointF[] points = this.CalculatePoints(currCG, ref isLimited);
			if (points == null || this._lineStyle.Pattern == LinePatternEnum.None)
				return;

			Pen linePen = new Pen(this._lineStyle.Color, (float)this._lineStyle.Thickness);
			linePen.DashStyle = (DashStyle)this._lineStyle.Pattern;
			linePen.LineJoin = LineJoin.Round;

			// Only out-of-range lines are clipped to the plot area; the clip can split them into
			// several pieces.
			if (isLimited)
			{
				Array arrPointsTrimmed = ChartGeometry.ClipPolyline(
					currCG._chart._chartarea.GetPlotArea()._rect, points);

				if (arrPointsTrimmed != null)
				{
					for (int i = 0; i < arrPointsTrimmed.Length; i++)
					{
						PointF[] plotPnts = (PointF[])arrPointsTrimmed.GetValue(i);
						if (this._plotLinesMethod == PlotLinesMethodEnum.Splines)
						{
							graphics.DrawCurve(linePen, plotPnts);
						}
						else if (linePen.Width == 1F && linePen.DashStyle == DashStyle.Solid)
						{
							this.DrawCurveManyDim(graphics, linePen, plotPnts);
						}
						else
						{
							graphics.DrawLines(linePen, plotPnts);
						}
					}
				}
			}
			else
			{
				if (this._plotLinesMethod == PlotLinesMethodEnum.Splines)
				{
					graphics.DrawCurve(linePen, points);
				}
				else if (linePen.Width == 1F && linePen.DashStyle == DashStyle.Solid)
				{
					this.DrawCurveManyDim(graphics, linePen, points);
				}
				else
				{
					graphics.DrawLines(linePen, points);
				}
			}

			linePen.Dispose();
		}
        
		/// <summary>
		/// Notifies the owning collection that the trendline has changed.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (this.TrendLines != null)
				this.TrendLines.RefreshChart();
		}

		#endregion

		#region Access properties/methods

		/// <summary>
		/// Gets the value showed in legend calculated using trend line parameters.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			if (this._text != null && this._text.Length > 0)
				return this.BuildLabel();
			return base.ToString();
		}

		/// <summary>
		/// Calculates regression coefficients.
		/// </summary>
		/// <returns></returns>
		internal bool EnsureRegression()
		{
			return this.UpdateRegression(false);
		}

		internal bool UpdateRegression(bool forceRecalc)
		{
			// make sure we have the data to work with
			double[] xs = (double[])_ds.X.CopyDataOut(typeof(double));
			double[] ys = (double[])CDA.CopyDataOut(typeof(double));

			if (xs == null || ys == null || xs.Length == 0 || ys.Length == 0)
				return false;

			this.RemoveHoleDataPairs(ref xs, ref ys);

			this._regressAlgorithm.SetFitType((RegressionFit.FitType)this._trendType);
			this._regressAlgorithm.SetOrder(this._numTerms);

			// Without forceRecalc, a cached fit is kept and the data is still copied.
			if (!this._regressAlgorithm.IsCalculated() || forceRecalc)
			{
				//do calculation only if requiered
				this._regressAlgorithm.TryFit(xs, ys, this._statistics);
			}

			return this._regressAlgorithm.IsCalculated();
		}
		        
		/// <summary>
		/// Gets the calculated coefficients.
		/// </summary>
		/// <returns>An array of doubles representing the curve coefficients.</returns>
		[Browsable(false)]
		[Localized("Gets the array of coeffficients of trendline equation.")]
		public double[] GetCoefficients()
		{
			if (IsAlgorithmTrendType())
			{
				if (!_regressAlgorithm.IsCalculated())
					this.EnsureRegression();

				return _regressAlgorithm.GetCoefficients();
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Returns the Y value for the specified X value.
		/// </summary>
		/// <param name="x">The X value.</param>
		/// <returns>The Y value coresponding to the specified X value.</returns>
		public double GetY(double x)
		{
			if (this._customTL != null)
			{
				return this._customTL.GetY(x);
			}

			if (this.IsAlgorithmTrendType())
			{
				if (!_regressAlgorithm.IsCalculated())
					this.EnsureRegression();


				return _regressAlgorithm.Predict(x);
			}

			return 0d;
		}

		#endregion
	}
	#endregion

	internal class SeriesIndexConverter : Int32Converter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
		{
			int count = GetSeriesCount(ctx);
			if (count > 0)
			{
				// add values: -1, 0, 1 ... (count - 1)
				int[] values = new int[count + 1];
				// Index -1 is offered along with every valid series, allowing the trend to be
				// detached.
				for (int i = 0; i < values.Length; i++)
				{
					values[i] = i - 1;
				}
				return new TypeConverter.StandardValuesCollection(values);
			}
			return null;
		}

		private int GetSeriesCount(ITypeDescriptorContext ctx)
		{
			if (ctx.Instance != null)
			{
				// get the name of the property which contains whe count of the available series at runtme
				String s = ctx.PropertyDescriptor.Name + "Count";
				// the name of the property transfarmed to : PropertyNameCount

				// get the property info
				PropertyInfo pi = ctx.Instance.GetType().GetProperty(s,
					BindingFlags.NonPublic | BindingFlags.Instance);

				// the property has to be non-public ("internal")..
				if (pi != null)
				{
					return (int)pi.GetValue(ctx.Instance, null);
				}
			}
			return 0;
		}
	}
}
