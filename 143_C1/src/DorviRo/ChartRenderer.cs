/*
 * Renders a chart onto an IRenderEngine and answers hit tests against the most recent render.
 * RenderChart runs a fixed sequence: it binds the X items, has the shared DataInfo analyse the
 * series, picks a plotter and adjusts the data limits, and pushes those limits into the axes. It
 * then lays out the titles, legend, axes and plot area, in either single-area or multi-area form,
 * and draws the series, axes, data labels and legend. Plotters are created on first use, share the
 * chart and the one DataInfo instance, and are cleared on every render. One HitTester is filled by
 * the plotters while they draw, and HitTest and the label renderer read it afterwards. _chart,
 * _plotRect, _xvals and _xlabels are set during RenderChart, so HitTest, PlotRect and the
 * conversions reflect the last render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DorviRo
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
	class ChartRenderer : ChartRendererBase
	{
        #region ** fields
        /// <summary>
        /// Assigned in RenderChart, not in the constructor, so it stays null until the first
        /// render; HitTest returns null in that state. The lazy plotter properties pass this field
        /// to each new plotter, so they have to be first read after RenderChart has set it.
        /// </summary>
        protected IChart _chart;
		/// <summary>
		/// Starts as the layout rectangle minus the chart margins, then is replaced by layoutSingle
		/// or layoutMultiple with the final pixel area of the data. HitTest uses it to decide
		/// whether to test data points at all.
		/// </summary>
		private _Rect _plotRect;
		private Plotters.LinePlotter _linePlotter;
		private Plotters.AreaPlotter _areaPlotter;
		private Plotters.ColumnPlotter _columnPlotter;
		private Plotters.HistogramPlotter _histogramPlotter;
		private Plotters.BubblePlotter _bubblePlotter;
		private Plotters.FinancialPlotter _financialPlotter;
        private Plotters.WaterfallPlotter _waterfallPlotter;
        private Plotters.FunnelPlotter _funnelPlotter;
        private Plotters.BoxWhiskerPlotter _boxWhiskerPlotter;
        private HitTester _hitTester;
		/// <summary>
		/// One instance per renderer, handed to every plotter at construction, so the grouping and
		/// range analysis done in RenderChart is what all plotters read.
		/// </summary>
		protected DataInfo _dataInfo = new DataInfo();
        /// <summary>
        /// Numeric X positions from BindX; kept only when every X item converted to a number,
        /// otherwise emptied.
        /// </summary>
        private List<double> _xvals = new List<double>();
		/// <summary>
		/// Text of each X item; kept only when some item could not be converted to a number,
		/// otherwise emptied.
		/// </summary>
		private List<string> _xlabels = new List<string>();
        /// <summary>
        /// Set by BindX to Number or Date according to the last converted item; RenderChart uses it
        /// when DataInfo reports no X data type.
        /// </summary>
        private DataType? _xDataType;
        private LabelRenderer _labelRenderer;
		#endregion

		#region ** constructor

        public ChartRenderer(IChart chart)
        {
            // Only the label renderer is built here; the chart reaches the rest of the renderer
            // through RenderChart.
            _labelRenderer = new LabelRenderer(chart, this);
        }
		#endregion

        #region ** properties

		/// <summary>
		/// Final plot area of the last layout, in the same pixel coordinates as the render engine.
		/// </summary>
		public _Rect PlotRect
        {
            get
            {
                return _plotRect;
            }
        }
        public DataInfo DataInfo
        {
            get
            {
                return _dataInfo;
            }
        }

        /// <summary>
        /// Line, Scatter, Spline and Step types all share this one instance; GetPlotter rewrites
        /// its Flags on each request, so the flags in effect are those of the last chart type asked
        /// for.
        /// </summary>
        protected Plotters.LinePlotter LinePlotter
		{
			get 
			{
				if (_linePlotter == null)
				{
					_linePlotter = new Plotters.LinePlotter(_chart, _dataInfo);
				}
				return _linePlotter;
			}
		}
		/// <summary>
		/// Shared by Area, SplineArea and StepArea, which differ only in the Flags GetPlotter sets.
		/// </summary>
		protected Plotters.AreaPlotter AreaPlotter
		{
			get 
			{
				if (_areaPlotter == null)
				{
					_areaPlotter = new Plotters.AreaPlotter(_chart, _dataInfo);
				}
				return _areaPlotter;
			}
		}
		protected Plotters.ColumnPlotter ColumnPlotter
		{
			get 
			{
				if (_columnPlotter == null)
				{
					_columnPlotter = new Plotters.ColumnPlotter(_chart, _dataInfo);
				}
				return _columnPlotter;
			}
		}
		protected Plotters.HistogramPlotter HistogramPlotter
		{
			get 
			{
				if (_histogramPlotter == null)
				{
					_histogramPlotter = new Plotters.HistogramPlotter(_chart, _dataInfo);
				}
				return _histogramPlotter;
			}
		}
		protected Plotters.BubblePlotter BubblePlotter
		{
			get 
			{
				if (_bubblePlotter == null)
				{
					_bubblePlotter = new Plotters.BubblePlotter(_chart, _dataInfo);
				}
				return _bubblePlotter;
			}
		}
		/// <summary>
		/// Shared by Candlestick and HighLowOpenClose, distinguished by the Candle flag.
		/// </summary>
		protected Plotters.FinancialPlotter FinancialPlotter
		{
			get 
			{
				if (_financialPlotter == null)
				{
					_financialPlotter = new Plotters.FinancialPlotter(_chart, _dataInfo);
				}
				return _financialPlotter;
			}
		}
        protected Plotters.WaterfallPlotter WaterfallPlotter
        {
            get
            {
                if (_waterfallPlotter == null)
                {
                    _waterfallPlotter = new Plotters.WaterfallPlotter(_chart, _dataInfo);
                }
                return _waterfallPlotter;
            }
        }
        protected Plotters.FunnelPlotter FunnelPlotter
        {
            get
            {
                if (_funnelPlotter == null)
                {
                    _funnelPlotter = new Plotters.FunnelPlotter(_chart, _dataInfo);
                }
                return _funnelPlotter;
            }
        }
        protected Plotters.BoxWhiskerPlotter BoxWhiskerPlotter
        {
            get
            {
                if (_boxWhiskerPlotter == null)
                {
                    _boxWhiskerPlotter = new Plotters.BoxWhiskerPlotter(_chart, _dataInfo);
                }
                return _boxWhiskerPlotter;
            }
        }
        /// <summary>
        /// Created once and reused: RenderData clears it and hands it to each plotter, and HitTest
        /// reads it afterwards.
        /// </summary>
        private HitTester HitTester
		{
			get 
			{
				if (_hitTester == null)
				{
					_hitTester = new HitTester(_chart);
				}
				return _hitTester;
			}
		}
        #endregion
        #region ** render
        /// <summary>
        /// Renders the whole chart into a w by h area. Order matters: data must be analysed before
        /// limits are computed, limits must reach the axes before layout measures them, and layout
        /// must finish before anything is drawn.
        /// </summary>
        public void RenderChart(IChart chart, IRenderEngine engine, double w, double h)
		{
            // Both this class's field and the base class field are pointed at the chart being
            // drawn, so base helpers such as DrawTitle and MeasureLegend see the same chart.
            _chartBase = _chart = chart;

            _Size sz = new _Size(w, h);
			_Margin margin = chart.GetMargin();

			// For example, w = 400 with left margin 50 and right margin 20 gives a rectangle 330
			// wide starting at x = 50.
			var plotRect = new _Rect(margin.Left, margin.Top, 
				w - margin.Left - margin.Right, h - margin.Top - margin.Bottom);
            _plotRect = plotRect;

            // obtain axes
            bool isRotated = chart.IsRotated();
			Stacking stacking = chart.Stacking;
			IAxis ax = chart.AxisX;
			IAxis ay = chart.AxisY;
            
            // obtain data
            var sd = chart.Series;
            _dataInfo.InitGroupData(sd);
            // Charts containing any histogram series skip X binding here.
            if (!sd.Any(s => s.ChartType == ChartType.Histogram || s.ChartType == ChartType.RangedHistogram))
            {
                BindX();
            }
			// BindX runs before Analyse, so _xvals holds the values bound for this render.
			_dataInfo.Analyse(sd, isRotated, stacking,
				(_xvals != null && _xvals.Count > 0) ? _xvals : null,
				ax.LogBase > 0, ay.LogBase > 0);
			
			// adjust limits according to the plotter
			_Rect limits = new _Rect(_dataInfo.getMinX(), _dataInfo.getMinY(),
			  _dataInfo.getMaxX() - _dataInfo.getMinX(),
			  _dataInfo.getMaxY() - _dataInfo.getMinY());
			// Rotated charts swap the two ranges. Limits (Left 0, Top 10, Width 5, Height 90)
			// become (Left 10, Top 0, Width 90, Height 5), so the Y data range lies along the
			// horizontal direction.
			if (isRotated)
			{
                limits = new _Rect(limits.Top, limits.Left, limits.Height, limits.Width);
			}
			// With no series argument, the plotter is chosen for the chart as a whole; RenderData
			// picks plotters per series later.
			var plotter = GetPlotter();

            // Clears the per-render state of every plotter created so far, including the one just
            // picked, before any of them adjusts limits or plots.
            ClearPlotters();
            limits = plotter.AdjustLimits(limits);
            // The scan below finds whether any series, whatever the chart-level type, is financial
            // or spline.
            bool hasFinancial = false, hasSpline = false; 
            for (int i = 0; i < sd.Count; i++)
            {
                switch (sd[i].ChartType)
                {
                    case ChartType.Candlestick:
                    case ChartType.HighLowOpenClose:
                        hasFinancial = true;
                        break;
                    case ChartType.Spline:
                    case ChartType.SplineSymbols:
                    case ChartType.SplineArea:
                        hasSpline = true;
                        break;
                }
            }
            // A chart-level plotter that is not the financial one still gets the financial limit
            // adjustment applied on top when at least one series is financial.
            if (hasFinancial && plotter != FinancialPlotter)
            {
                limits = FinancialPlotter.AdjustLimits(limits);
            }
            if (hasSpline)
            {
                // The spline adjustment runs only when the chart's own type name does not begin
                // with "Spline", for example a Line chart holding one Spline series; a Spline,
                // SplineSymbols or SplineArea chart skips it here.
                if (!chart.ChartType.ToString().StartsWith("Spline"))
                {
                    limits = LinePlotter.AdjustSplineLimits(limits);
                }
            }

			// update axes
            if (isRotated)
            {
                // When rotated, X data lies along the vertical axis, so ay gets the X data type,
                // the X range and the bound labels and values, while ax gets the Y data type.
                DataType? dx = _dataInfo.GetDataTypeX();
                if (!dx.HasValue)
                {
                    // Falls back to the type found while binding X items when the analysed series
                    // carry no X type.
                    dx = _xDataType;
                }
                ax.UpdateActualLimits(_dataInfo.GetDataTypeY(), limits.Left, limits.Right, null, null);
                ay.UpdateActualLimits(dx, limits.Top, limits.Bottom, _xlabels, _xvals);
            }
			else
			{
                DataType? dx = _dataInfo.GetDataTypeX();
                if (!dx.HasValue)
                {
                    dx = _xDataType;
                }
                ax.UpdateActualLimits(dx, limits.Left, limits.Right, _xlabels, _xvals);
                ay.UpdateActualLimits(_dataInfo.GetDataTypeY(), limits.Top, limits.Bottom, null, null);
            }

            // layout chart parts
            _Style style = ((IStyleProvider)chart).GetStyle(null);
            // The chart style's font becomes the engine's default before titles and axes are
            // measured.
            if (style != null && style.Font != null)
            {
                engine.SetFont(style.Font);
            }

            // Each DrawTitle call returns the rectangle left over after its title, so the header
            // and then the footer shrink the same rectangle that Layout receives.
            plotRect = DrawTitle(engine, plotRect, _chart.Header, false);
            plotRect = DrawTitle(engine, plotRect, _chart.Footer, true);

			var axes = _chart.GetAxes();
            // Auxiliary axes get their limits before Layout, because layout reads axis minimum and
            // maximum values, through origin checks and ShowAxis.
            UpdateAuxAxes(axes, isRotated);

			Layout(engine, plotRect, sz);
            // Only the chart-level plotter gets this call, and only after the axes and _plotRect
            // are final.
            plotter.AdjustLayout();

			// render the chart
            chart.OnRendering(engine, w, h);
            chart.OnRenderingData(engine);
            RenderData(chart, engine, plotter);
            bool renderAxes;
            // The first series' own chart type decides when it has one; otherwise the chart's type
            // does. In either case a Funnel chart is drawn without axes.
            if (sd.Count > 0 && sd[0].ChartType.HasValue)
            {
                renderAxes = sd[0].ChartType != ChartType.Funnel;
            }
            else
            {
                renderAxes = chart.ChartType != ChartType.Funnel;
            }
            if (renderAxes)
            {
			    RenderAxes(engine, axes);
            }
			// Labels are drawn after the data so they can use the areas the plotters registered in
			// the hit tester.
			RenderDataLabels(engine);
			var legend = _chart.Legend;
			if (legend.Position != Position.None)
			{
                // _legendPosition and _legendRect are the values recorded when Layout measured the
                // legend.
                legend.Render(engine, _legendPosition, _legendRect);
			}
            chart.OnRendered(engine, w, h);
		}

		/// <summary>
		/// Measures the legend first so the rectangle left for axes and plot excludes it; charts
		/// with any plot areas defined use the multi-area layout.
		/// </summary>
		internal virtual void Layout(IRenderEngine engine, _Rect rect, _Size size)
		{
			if (_chart.Legend.Position != Position.None)
			{
				rect = MeasureLegend(engine, _chart.Legend, rect);
			}

			if (_chart.GetPlotAreas().Count > 0)
			{
				layoutMultiple(engine, rect, size);
			}
			else
			{
				layoutSingle(engine, rect, size);
			}
		}

		/// <summary>
		/// Draws axes in the order returned by GetAxes, so later axes paint over earlier ones where
		/// they overlap.
		/// </summary>
		internal virtual void RenderAxes(IRenderEngine engine, IList<IAxis> axes)
		{
			for (int i = 0; i < axes.Count; i++)
			{
				axes[i].Render(engine);
			}
		}

        #endregion

        #region ** ClearPlotters
        /// <summary>
        /// Clears only the plotters that have already been created; the lazy properties are not
        /// touched, so no plotter is created here.
        /// </summary>
        protected virtual void ClearPlotters()
        {
            if (_linePlotter != null)
            {
                _linePlotter.Clear();
            }
            if (_areaPlotter != null)
            {
                _areaPlotter.Clear();
            }
            if (_columnPlotter != null)
            {
                _columnPlotter.Clear();
            }
            if (_bubblePlotter != null)
            {
                _bubblePlotter.Clear();
            }
            if (_financialPlotter != null)
            {
                _financialPlotter.Clear();
            }
            if (_waterfallPlotter != null)
            {
                _waterfallPlotter.Clear();
            }
            if (_funnelPlotter != null)
            {
                _funnelPlotter.Clear();
            }
            if (_boxWhiskerPlotter != null)
            {
                _boxWhiskerPlotter.Clear();
            }
            if (_histogramPlotter != null)
            {
                _histogramPlotter.Clear();
            }
        }
        #endregion

        #region ** RenderData
        /// <summary>
        /// Draws every series through the plotter chosen for that series, so one chart can mix
        /// plotter types. The hit tester is emptied first so it holds only areas from this render.
        /// </summary>
        private void RenderData(IChart chart, IRenderEngine engine, Plotters.IPlotter plotter)
		{
			HitTester.Clear();

			var sd = chart.Series;
			for (int si = 0; si < sd.Count; si++)
			{
				var series = sd[si];
				var sp = plotter;
				sp = GetPlotter(series);
				// Series whose visibility is Visible or Plot are drawn; any other visibility skips
				// both the drawing and the series events.
				if (series.Visibility == DorviRo.SeriesVisibility.Visible || series.Visibility == SeriesVisibility.Plot)
				{
					// A false return from OnRendering skips the plotting, but OnRendered is still
					// raised for that series.
					if (series.OnRendering(engine))
					{
						// The shared tester is attached before each call so whichever plotter
						// draws the series records its areas in the same place.
						sp.HitTester = HitTester;
						sp.PlotSeries(engine, series);
					}
                    series.OnRendered(engine);
				}
			}
		}
        #endregion

        #region ** HitTest

        /// <summary>
        /// Classifies a point by checking the header, footer and legend rectangles in that order,
        /// then the data, axes and plot area. Returns null before the first render.
        /// </summary>
        public virtual HitTestInfo HitTest(_Point pt)
        {
            if (_chart == null)
            {
                return null;
            }
			HitTestInfo hti = new HitTestInfo(_chart, pt, ChartElement.None);

			if (_headerRect.Contains(pt.X, pt.Y))
			{
				hti.ChartElement = ChartElement.Header;
			}
			else if (_footerRect.Contains(pt.X, pt.Y))
			{
				hti.ChartElement = ChartElement.Footer;
			}
			else if (_legendRect.Contains(pt.X, pt.Y))
			{
				hti.ChartElement = ChartElement.Legend;
				int result = _chart.Legend.HitTest(pt.X, pt.Y);
                // A legend item index maps directly to a series index; out-of-range results leave
                // only the element set, and the point index is passed as -1.
                if (result >= 0 && result < _chart.Series.Count)
                {
                    hti.SetData(_chart.Series[result], -1);
                }
            }
			else
			{
				// A NaN coordinate disables the range check for that direction; for example, (NaN,
				// 120) is tested against the data when 120 lies between the plot top and bottom,
				// whatever the X position.
				if (_hitTester != null && 
					(double.IsNaN(pt.X) || (pt.X >= _plotRect.Left && pt.X <= _plotRect.Right)) &&
					(double.IsNaN(pt.Y) || (pt.Y >= _plotRect.Top && pt.Y <= _plotRect.Bottom)))
				{
					// A found area's tag, if it is a DataPoint, becomes the hit point, together
					// with its distance from pt.
					var hr = _hitTester.HitTest(pt, false);
					if (hr != null && hr.Area != null)
					{
						hti.SetDataPoint(hr.Area.Tag as DataPoint);
                        hti.Distance = hr.Distance;
                    }
				}
				// The element is decided separately from the data hit, so a point can carry a data
				// point and still be reported as PlotArea, or as ChartArea when it lies outside
				// every rectangle listed.
				if (_chart.AxisX.Rect.Contains(pt.X, pt.Y))
				{
					hti.ChartElement = ChartElement.AxisX;
				}
				else if (_chart.AxisY.Rect.Contains(pt.X, pt.Y))
				{
					hti.ChartElement = ChartElement.AxisY;
				}
				else if (_plotRect.Contains(pt.X, pt.Y))
				{
					hti.ChartElement = ChartElement.PlotArea;
				}
				else
				{
					hti.ChartElement = ChartElement.ChartArea;
				}
            }
            return hti;
        }

        /// <summary>
        /// Tests only the series at seriesIndex, using the areas recorded in the last render.
        /// Returns null when nothing has been rendered or nothing is hit; on a hit, ChartElement
        /// stays None.
        /// </summary>
        public HitTestInfo HitTest(_Point pt, int seriesIndex)
        {
            if (_chart != null && _hitTester != null)
            {
                HitResult hr = _hitTester.HitTestSeries(pt, seriesIndex, false);
                if (hr != null && hr.Area != null)
                {
                    HitTestInfo hti = new HitTestInfo(_chart, pt, ChartElement.None);
                    hti.SetDataPoint(hr.Area.Tag as DataPoint);
                    hti.Distance = hr.Distance;
                    return hti;
                }
            }
            return null;
        }

        #endregion

        #region ** GetPlotter
        /// <summary>
        /// Precedence is waterfall, then box-whisker, then histogram series, then chart type. With
        /// no series given, any waterfall or box-whisker series in the chart selects that plotter
        /// for the whole chart. A series without its own chart type falls back to the chart's type.
        /// </summary>
        protected virtual Plotters.IPlotter GetPlotter(ISeries series = null)
        {
            if (series is IWaterfall || series == null && _chart.Series.Any(s => s is IWaterfall))
            {
                return WaterfallPlotter;
            }

            if (series is IBoxWhisker || series == null && _chart.Series.Any(s => s is IBoxWhisker))
            {
                return BoxWhiskerPlotter;
            }

            // histogram
            if (series is IHistogramSeries)
            {
                return HistogramPlotter;
            }

            ChartType t = (series == null || series.ChartType == null) ? _chart.ChartType : series.ChartType.Value;
            return GetPlotter(t);

        }

        /// <summary>
        /// Maps a chart type to a plotter and sets the flags that plotter should draw with. Line,
        /// Scatter, LineSymbols, Spline, SplineSymbols, Step and StepSymbols share LinePlotter and
        /// differ by Flags; Column and Bar share ColumnPlotter. Types without a case return null.
        /// </summary>
        protected Plotters.IPlotter GetPlotter(ChartType chartType)
        {
            Plotters.IPlotter plotter = null;
            switch (chartType)
            {
                case ChartType.Line:
                    Plotters.LinePlotter lp = LinePlotter;
                    lp.Flags = Plotters.PlotterFlags.Lines;
                    plotter = lp;
                    break;
                case ChartType.Scatter:
                    Plotters.LinePlotter sp = LinePlotter;
                    sp.Flags = Plotters.PlotterFlags.Symbols;
                    plotter = sp;
                    break;
                case ChartType.LineSymbols:
                    Plotters.LinePlotter lsp = LinePlotter;
                    lsp.Flags = Plotters.PlotterFlags.Symbols | Plotters.PlotterFlags.Lines;
                    plotter = lsp;
                    break;
                case ChartType.Area:
                    Plotters.AreaPlotter ap = AreaPlotter;
                    ap.Flags = Plotters.PlotterFlags.None;
                    plotter = ap;
                    break;
                case ChartType.Spline:
                    Plotters.LinePlotter slp = LinePlotter;
                    slp.Flags = Plotters.PlotterFlags.Lines | Plotters.PlotterFlags.Splines;
                    plotter = slp;
                    break;
                case ChartType.SplineSymbols:
                    Plotters.LinePlotter ssp = LinePlotter;
                    ssp.Flags = Plotters.PlotterFlags.Symbols | Plotters.PlotterFlags.Lines | Plotters.PlotterFlags.Splines;
                    plotter = ssp;
                    break;
                case ChartType.SplineArea:
                    Plotters.AreaPlotter sap = AreaPlotter;
                    sap.Flags = Plotters.PlotterFlags.Lines | Plotters.PlotterFlags.Splines;
                    plotter = sap;
                    break;
                case ChartType.Step:
                    Plotters.LinePlotter stp = LinePlotter;
                    stp.Flags = Plotters.PlotterFlags.Lines | Plotters.PlotterFlags.Step;
                    plotter = stp;
                    break;
                case ChartType.StepSymbols:
                    Plotters.LinePlotter stap = LinePlotter;
                    stap.Flags = Plotters.PlotterFlags.Symbols | Plotters.PlotterFlags.Lines | Plotters.PlotterFlags.Step;
                    plotter = stap;
                    break;
                case ChartType.StepArea:
                    Plotters.AreaPlotter stsp = AreaPlotter;
                    stsp.Flags = Plotters.PlotterFlags.Lines | Plotters.PlotterFlags.Step;
                    plotter = stsp;
                    break;
                case ChartType.Column:
                    plotter = ColumnPlotter;
                    break;
                case ChartType.Bar:
                    plotter = ColumnPlotter;
                    break;
                case ChartType.Histogram:
                case ChartType.RangedHistogram:
                    plotter = HistogramPlotter;
                    break;
                case ChartType.Bubble:
                    plotter = BubblePlotter;
                    break;
                case ChartType.Candlestick:
                    Plotters.FinancialPlotter cdls = FinancialPlotter;
                    cdls.Flags = Plotters.PlotterFlags.Candle;
                    plotter = cdls;
                    break;
                case ChartType.HighLowOpenClose:
                    Plotters.FinancialPlotter hlc = FinancialPlotter;
                    hlc.Flags = Plotters.PlotterFlags.None;
                    plotter = hlc;
                    break;
                case ChartType.Funnel:
                    plotter = FunnelPlotter;
                    break;
            }
            return plotter;
        }
#endregion

        /// <summary>
        /// Lays out a chart with one plot area in two passes. The first pass measures each axis and
        /// reserves its space: left, right, top and bottom keep half of the end labels inside,
        /// while leftA, rightA, topA and bottomA hold the space taken by axes and scrollbars. Plot
        /// margins then override either set. The second pass places each axis rectangle around the
        /// final plot rectangle.
        /// </summary>
        private void layoutSingle(IRenderEngine engine, _Rect rect, _Size size)
		{
			double w = rect.Width, h = rect.Height;

			// preliminary position and size
			var dhx = new _Size(w, 0.75 * h);
			var dvx = new _Size(h, 0.75 * w);
			double left = 0, top = 0;
			double right = w, bottom = h;
			double leftA = 0, topA = 0, rightA = w, bottomA = h;
			var axes = _chart.GetAxes();
			for (int i = 0; i < axes.Count; i++)
			{
				var axis = axes[i];
				var origin = axis.Origin;
			    // Axes of the concrete Axis class with a visible scrollbar reserve its height, for
			    // X axes, or its width, for Y axes, on the side where the axis sits.
			    if (axis is C1.Win.Chart.Axis)
			    {
			        var scrollbar = ((C1.Win.Chart.Axis) axis).Scrollbar;
			        if (scrollbar != null && scrollbar.Visible)
			        {
			            if (axis.AxisType == AxisType.X)
			            {
                            if (axis.Position == Position.Top)
                            {
                                topA += scrollbar.Height;
                            }
                            else
                            {
                                bottomA -= scrollbar.Height;
                            }
			            }
			            else
			            {
                            if (axis.Position == Position.Left)
                            {
                                leftA += scrollbar.Width;
                            }
                            else
                            {
                                rightA -= scrollbar.Width;
                            }
			            }
			        }
			    }
				if (axis.AxisType == AxisType.X)
				{
					double axh = axis.GetHeight(engine, w);
					if (axh > dhx.Height)
					{
						axh = dhx.Height;
					}
					axis.DesiredSize = new _Size(dhx.Width, axh);

					// The origin counts only when it lies strictly inside the Y range; with a
					// range of 0 to 100, an origin of 0 gives false and the axis sits at the plot
					// edge.
					axis.HasOrigin = (!double.IsNaN(origin) && origin > _chart.AxisY.GetMin()  && origin < _chart.AxisY.GetMax());
					var at = axis.Position;
					if (at == Position.Auto) at = Position.Bottom;
					if (at == Position.Bottom)
					{
						// End labels are centred on the plot ends, so half of the widest
						// annotation can overhang each side; the plot is narrowed by that half
						// width.
						left = Math.Max(left, axis.AnnoSize.Width * 0.5);
						right = Math.Min(right, w - axis.AnnoSize.Width * 0.5);
						if (axis.HasOrigin)
						{
                            // Only the part of the axis that would extend past bottomA is
                            // reserved. With topA 0, bottomA 300, Y range 0 to 100 and axh 40, an
                            // origin of 20 maps to 240 and reserves nothing, while an origin of 5
                            // maps to 285 and reserves 25.
                            double pos1 = _convertY(origin, topA, bottomA);
							bottomA -= Math.Max(0, pos1 + axh - bottomA);
						}
						else
						{
							bottomA -= axh;
						}
					}
					else if (at == Position.Top)
					{
						left = Math.Max(left, axis.AnnoSize.Width * 0.5);
						right = Math.Min(right, w - axis.AnnoSize.Width * 0.5);
						if (axis.HasOrigin)
						{
							var pos1 = _convertY(origin, topA, bottomA);
							topA += Math.Max(0, topA - (pos1 - axh));
						}
						else
						{
							topA += axh;
						}
					}
				}
				else if (axis.AxisType == AxisType.Y)
				{
					// GetHeight returns the thickness across the axis, measured against the plot
					// height for Y axes.
					double axw = axis.GetHeight(engine, h);
					if (axw > dvx.Height)
					{
						axw = dvx.Height;
					}
					axis.DesiredSize = new _Size(dvx.Width, axw);

					axis.HasOrigin = (!double.IsNaN(origin) && origin > _chart.AxisX.GetMin() && origin < _chart.AxisX.GetMax());
					var at = axis.Position;
					if (at == Position.Auto) at = Position.Left;
					if (at == Position.Left)
					{
						top = Math.Max(top, axis.AnnoSize.Height * 0.5);
						bottom = Math.Min(bottom, h - axis.AnnoSize.Height * 0.5);
						if (axis.HasOrigin)
						{
							var pos1 = _convertX(origin, leftA, rightA);
							leftA += Math.Max(0, leftA - (pos1 - axw));
						}
						else
						{
							leftA += axw;
						}
					}
					else if (at == Position.Right)
					{
						top = Math.Max(top, axis.AnnoSize.Height * 0.5);
						bottom = Math.Min(bottom, h - axis.AnnoSize.Height * 0.5);
						if (axis.HasOrigin)
						{
							var pos1 = _convertX(origin, leftA, rightA);
							rightA -= Math.Max(0, pos1 + axw - rightA);
						}
						else
						{
							rightA -= axw;
						}
					}
				}
			}

            // update using settings in Plot
            var cm = _chart.GetPlotMargin();
            // A NaN margin means automatic. A set Left or Top margin is an absolute coordinate,
            // while Right and Bottom are measured back from the full size. Automatic values are
            // relative to rect and are shifted by its Left and Top.
            if (!double.IsNaN(cm.Left))
            {
                left = leftA = cm.Left;
            }
            else
            {
                left = leftA = Math.Max(left, leftA) + rect.Left;
            }

            if (!double.IsNaN(cm.Right))
            {
                right = rightA = size.Width - cm.Right;
            }
            else
            {
                right = rightA = Math.Min(right, rightA) + rect.Left;
            }

            if (!double.IsNaN(cm.Top))
            {
                top = topA = cm.Top;
            }
            else
            {
                top = topA = Math.Max(top, topA) + rect.Top;
                // When data labels sit above points and the X axis is not on top, the top margin
                // is at least one text height plus 8 pixels, so labels over the highest points
                // stay visible.
                if (_chart.DataLabel != null && _chart.DataLabel.Position == LabelPosition.Top)
                {
                    if (_chart.AxisX.Position != Position.Top)
                    {
                        var style = ((IStyleProvider)_chart.DataLabel).GetStyle(null);
                        engine.SetFont(style.Font);
                        _Size sizeTop = engine.MeasureString("0");
                        top = topA = Math.Max(top, sizeTop.Height + 8);
                    }
                }
            }

            if (!double.IsNaN(cm.Bottom))
            {
                bottom = bottomA = size.Height - cm.Bottom;
            }
            else
            {
                bottom = bottomA = Math.Min(bottom, bottomA) + rect.Top;
            }

			// plot size
			w = Math.Max(1, right - left);
			h = Math.Max(1, bottom - top);
			// save plot rect
			_plotRect = new _Rect(left, top, w, h);

            // render plot style background
            var plotStyle = ((IStyleProvider)_chart).GetStyle("Plot");
            if (plotStyle != null)
            {
                if (plotStyle.Fill != null || plotStyle.Stroke != null)
                {
                    engine.SetStroke(plotStyle.Stroke);
                    engine.SetStrokeThickness(plotStyle.StrokeThickness);
                    engine.SetStrokePattern(plotStyle.StrokePattern);
                    engine.SetFill(plotStyle.Fill);
                    engine.DrawRect(left, top, w, h);
                }
            }
				
			// layout axes
			for (int i = 0; i < axes.Count; i++)
			{
				var axis = axes[i];
				var origin = axis.Origin;
				if (axis.AxisType == AxisType.X)
				{
					var ar = new _Rect();
                    var at = axis.Position;
                    if (at == Position.Auto) at = Position.Bottom;
                    // Axes without an origin stack outward from the plot edge. Each Bottom axis
                    // moves bottomA down by its thickness, so the next one sits below it. Position
                    // None gives a 1-pixel strip at the top.
                    if (!(axis.HasOrigin) || at == Position.None)
					{
						if (at == Position.Bottom)
						{
							ar = new _Rect(left, bottomA, w, axis.DesiredSize.Height);
							bottomA = bottomA + axis.DesiredSize.Height;
						}
						else if (at == Position.Top)
						{
							ar = new _Rect(left, topA - axis.DesiredSize.Height, w, axis.DesiredSize.Height);
							topA = topA - axis.DesiredSize.Height;
						}
                        else
                        {
							ar = new _Rect(left, topA, w, 1);
                        }
					}
					else
					{
                        // An axis placed at its origin starts at the origin's pixel position
                        // inside the final plot rectangle rather than at an edge.
                        double pos2 = _convertY(origin, _plotRect.Top, _plotRect.Bottom);
						if (at == Position.Bottom)
						{
                            ar = new _Rect(left, pos2, w, axis.DesiredSize.Height);
							bottomA += Math.Max(0, ar.Bottom - _plotRect.Bottom);
						}
						else if (at == Position.Top)
						{
                            ar = new _Rect(left, pos2 - axis.DesiredSize.Height, w, axis.DesiredSize.Height);
							topA -= Math.Max(0, _plotRect.Top - ar.Top);
						}
					}
					axis.Layout(ar, _plotRect);
				}
				else if (axis.AxisType == AxisType.Y)
				{
					var ar = new _Rect();
					var at = axis.Position;
                    if (at == Position.Auto) at = Position.Left;
					if (!(axis.HasOrigin) || at == Position.None)
					{
                        if (at == Position.Left)
						{
							// Y axis rectangles take the plot height as the third argument and the
							// thickness as the fourth, following the same swapped convention as
							// dvx.
							ar = new _Rect(leftA - axis.DesiredSize.Height, top, h, axis.DesiredSize.Height);
							leftA = leftA - axis.DesiredSize.Height;
                        }
                        else if (at == Position.Right)
						{
							ar = new _Rect(rightA, top, h, axis.DesiredSize.Height);
							rightA = rightA + axis.DesiredSize.Height;
                        }
                        else
						{
							ar = new _Rect(leftA, top, h, 1);
                        }
					}
					else
					{
						var pos2 = _convertX(origin, _plotRect.Left, _plotRect.Right);
                        if (at == Position.Left)
						{
							ar = new _Rect(pos2 - axis.DesiredSize.Height, top, h, axis.DesiredSize.Height);
							leftA = leftA - axis.DesiredSize.Height;
                        }
                        else if (at == Position.Right)
						{
							ar = new _Rect(pos2, top, h, axis.DesiredSize.Height);
							rightA = rightA + axis.DesiredSize.Height;
						}
					}

					axis.Layout(ar, _plotRect);
				}
			}
		}

        /// <summary>
        /// True when both the minimum and the maximum are numbers; if either is NaN their
        /// difference is NaN and the axis takes no space in the multi-area layout.
        /// </summary>
        private bool ShowAxis(IAxis axis)
        {
            double amin = axis.GetMin();
            return !double.IsNaN(axis.GetMax() - amin);
        }

        /// <summary>
        /// Lays out several plot areas. X axes are grouped by their plot area's column and Y axes
        /// by row, and an axis whose area name matches nothing joins group 0. Each group computes
        /// its own edges, the plot rectangle is the intersection of all of them, and the rectangle
        /// is then split into column widths and row heights for the axes and plot areas.
        /// </summary>
        private void layoutMultiple(IRenderEngine engine, _Rect rect, _Size size)
        {
            double w = rect.Width;
            double h = rect.Height;

            var defX = new List<_AreaDef>();
            var defY = new List<_AreaDef>();

            var axes = _chart.GetAxes();
            var naxes = axes.Count;
            var pareas = _chart.GetPlotAreas();
            Dictionary<IAxis, _Rect> axrect = new Dictionary<IAxis, _Rect>();

            for (int i = 0; i < naxes; i++)
            {
                var axis = axes[i];
                var plotArea = GetPlotArea(pareas, axis.PlotAreaName);

                if (axis.AxisType == AxisType.X)
                {
                    int n = plotArea != null ? plotArea.Column : 0;
                    while (defX.Count <= n)
                    {
                        defX.Add(new _AreaDef());
                    }
                    defX[n].Axes.Add(axis);
                }
                else if (axis.AxisType == AxisType.Y)
                {
                    int n = plotArea != null ? plotArea.Row : 0;
                    while (defY.Count <= n)
                    {
                        defY.Add(new _AreaDef());
                    }
                    defY[n].Axes.Add(axis);
                }
            }

            int ndefX = defX.Count;
            int ndefY = defY.Count;

            // Here the cap is 0.3 of the opposite dimension, so with w = 400 and h = 300, X axes
            // are at most 90 thick and Y axes at most 120.
            var dhx = new _Size(w, 0.3 * h);
            var dvx = new _Size(h, 0.3 * w);

            double left0 = 0, top0 = 0;
            double right0 = w, bottom0 = h;

            for (int i = 0; i < ndefX; i++)
            {
                var def = defX[i];
                def.right = w;
                def.bottom = h;

                for (int j = 0; j < def.Axes.Count; j++)
                {
                    var axis = def.Axes[j];

                    if (ShowAxis(axis))
                    {
                        double axh = axis.GetHeight(engine, axis.AxisType == AxisType.X ? w : h);
                        if (axh > dhx.Height)
                        {
                            axh = dhx.Height;
                        }
                        var ds = new _Size(dhx.Width, axh);
                        axis.DesiredSize = ds;

                        // Only the first column reserves room for half of the left end label, and
                        // only the last column does so for the right end.
                        if (i == 0)
                        {
                            def.left = Math.Max(def.left, axis.AnnoSize.Width * 0.5);
                        }
                        if (i == ndefX - 1)
                        {
                            def.right = Math.Min(def.right, w - axis.AnnoSize.Width * 0.5);
                        }

                        // Only axes positioned explicitly at Bottom or Top reserve space here;
                        // other positions do not move the group's edges.
                        if (axis.Position == Position.Bottom)
                        {
                            def.bottom -= ds.Height;
                        }
                        else if (axis.Position == Position.Top)
                        {
                            def.top += ds.Height;
                        }
                    }
                }
            }

            for (int i = 0; i < ndefY; i++)
            {
                var def = defY[i];
                def.right = w;
                def.bottom = h;

                for (int j = 0; j < def.Axes.Count; j++)
                {
                    var axis = def.Axes[j];

                    if (ShowAxis(axis))
                    {
                        var ds = new _Size(dvx.Width, axis.GetHeight(engine, axis.AxisType == AxisType.X ? w : h));
                        if (ds.Height > dvx.Height)
                        {
                            ds.Height = dvx.Height;
                        }
                        axis.DesiredSize = ds;

                        // Row groups reserve half of the annotation width at the top of the first
                        // row and at the bottom of the last row.
                        if (i == 0)
                        {
                            def.top = Math.Max(def.top, axis.AnnoSize.Width * 0.5);
                        }
                        if (i == ndefY - 1)
                        {
                            def.bottom = Math.Min(def.bottom, h - axis.AnnoSize.Width * 0.5);
                        }

                        if (axis.Position == Position.Left)
                        {
                            def.left += ds.Height;
                        }
                        else if (axis.Position == Position.Right)
                        {
                            def.right -= ds.Height;
                        }
                    }
                }
            }

            left0 = 0; top0 = 0;
            right0 = w; bottom0 = h;

            // The plot rectangle takes the largest left and top and the smallest right and bottom
            // over all groups, so it clears every group's axes.
            for (int i = 0; i < ndefX; i++)
            {
                var def = defX[i];
                left0 = Math.Max(left0, def.left);
                top0 = Math.Max(top0, def.top);
                right0 = Math.Min(right0, def.right);
                bottom0 = Math.Min(bottom0, def.bottom);
            }

            for (int i = 0; i < ndefY; i++)
            {
                var def = defY[i];
                left0 = Math.Max(left0, def.left);
                top0 = Math.Max(top0, def.top);
                right0 = Math.Min(right0, def.right);
                bottom0 = Math.Min(bottom0, def.bottom);
            }

            // Edges are clamped to the range 0 to w or 0 to h, then shifted into rect's
            // coordinates.
            double left = left0 = Math.Max(left0, 0) + rect.Left;
            double right = right0 = Math.Min(w, right0) + rect.Left;
            double top = top0 = Math.Max(top0, 0) + rect.Top;
            double bottom = bottom0 = Math.Min(h, bottom0) + rect.Top;

            // plot size
            _plotRect = new _Rect(left0, top0, right0 - left0, bottom0 - top0);

            var plotRect = _plotRect;
            double aleft = left;

            // One width per column; aleft advances by each width, so columns sit side by side from
            // the left edge.
            var widths = PlotAreaHelper.CalculateWidths(_plotRect.Width, ndefX, pareas);
            for (int i = 0; i < ndefX; i++)
            {
                bottom = bottom0;
                top = top0;

                var def = defX[i];
                double width = widths[i];
                for (int j = 0; j < def.Axes.Count; j++)
                {
                    var axis = def.Axes[j];

                    // Each X axis gets a rectangle covering its column across the full plot
                    // height; axes in one column stack outward from the plot edge.
                    _Rect ardef = new _Rect(aleft, plotRect.Top, width, plotRect.Height);

                    var ar = new _Rect();

                    if (axis.Position == Position.Bottom)
                    {
                        ar = new _Rect(aleft, bottom, width, axis.DesiredSize.Height);
                        bottom += axis.DesiredSize.Height;
                    }
                    else if (axis.Position == Position.Top)
                    {
                        ar = new _Rect(aleft, top - axis.DesiredSize.Height, width, axis.DesiredSize.Height);
                        top -= axis.DesiredSize.Height;
                    }

                    axrect[axis] = ardef;
                    axis.Layout(ar, ardef);
                }

                // On the first column only, plot areas whose column index is beyond the number of
                // X groups copy the rectangle of the first area in column 0.
                var dpa = pareas.FirstOrDefault(a => a.Column == 0);
                for (int j = 0; j < pareas.Count; j++)
                {
                    var pa = pareas[j];
                    if (pa.Column == i)
                    {
                        pa.Rect = new _Rect(aleft, pa.Rect.Top, width, pa.Rect.Height);
                    }
                    else if (pa.Column >= ndefX && i == 0 && dpa != null)
                    {
                        pa.Rect = dpa.Rect;
                    }
                }

                aleft = aleft + width;
            }

            double atop = top0;
            var heights = PlotAreaHelper.CalculateHeights(_plotRect.Height, ndefY, pareas);

            for (int i = 0; i < ndefY; i++)
            {
                left = left0;
                right = right0;

                var def = defY[i];
                double height = heights[i];
                for (int j = 0; j < def.Axes.Count; j++)
                {
                    var axis = def.Axes[j];

                    // A Y axis cell spans its row; the horizontal span comes from a recorded cell
                    // when one exists, otherwise from the first column's width.
                    _Rect ardef = new _Rect(plotRect.Left, atop, plotRect.Width, height);
                    if (axrect.ContainsKey(axis))
                    {
                        ardef.Left = axrect[axis].Left;
                        ardef.Width = axrect[axis].Width;
                    }
                    else if (widths != null && widths.Length != 0)
                    {
                        ardef.Width = widths[0];
                    }

                    var ar = new _Rect();

                    if (axis.Position == Position.Left)
                    {
                        ar = new _Rect(left - axis.DesiredSize.Height, atop, height, axis.DesiredSize.Height);
                        left -= axis.DesiredSize.Height;
                    }
                    else if (axis.Position == Position.Right)
                    {
                        ar = new _Rect(right, atop, height, axis.DesiredSize.Height);
                        right += axis.DesiredSize.Height;
                    }

                    axrect[axis] = ardef;
                    axis.Layout(ar, ardef);
                }

                // On the first row only, plot areas whose row index is beyond the number of Y
                // groups copy the rectangle of the first area in row 0.
                var dpa = pareas.FirstOrDefault(a => a.Row == 0);
                for (int j = 0; j < pareas.Count; j++)
                {
                    var pa = pareas[j];
                    if (pa.Row == i)
                    {
                        pa.Rect = new _Rect(pa.Rect.Left, atop, pa.Rect.Width, height);
                    }
                    else if (pa.Row >= ndefY && i == 0 && dpa != null)
                    {
                        pa.Rect = dpa.Rect;
                    }
                }

                atop = atop + height;
            }
        }

        /// <summary>
        /// Returns the first plot area with a matching name, or null when none matches, in which
        /// case the caller uses group 0.
        /// </summary>
        private IPlotArea GetPlotArea(IList<IPlotArea> list, string name)
        {
            return list.FirstOrDefault(a => a.Name == name);
        }

        /// <summary>
        /// Edges of one row or column group, relative to the layout rectangle, together with the
        /// axes in that group; right and bottom are set to the full size before measuring.
        /// </summary>
        private class _AreaDef
        {
            public double left = 0;
            public double right = 0;
            public double top = 0;
            public double bottom = 0;

            private List<IAxis> _axes = new List<IAxis>();
            public List<IAxis> Axes
            {
                get
                {
                    return _axes;
                }
            }

            public _AreaDef()
            {
            }
        }

        private void RenderDataLabels(IRenderEngine engine)
		{
			_labelRenderer.RenderDataLabels(engine, _hitTester);
		}

        /// <summary>
        /// Converts the chart's X items into numbers. Double, DateTime (as an OLE date), long, int,
        /// short, decimal and byte convert; anything else, including null, does not. For example,
        /// [1, 2.5] keeps values 1 and 2.5 and clears the labels, while [1, "a"] clears the values
        /// and keeps the labels "1" and "a".
        /// </summary>
        private void BindX()
        {
            _xDataType = null;
            _xlabels.Clear();
            _xvals.Clear();
            var vals = _chart.GetXItems();
            if (vals != null)
            {
                var n = vals.Count;
                for (int i = 0; i < n; i++)
                {
                    var v = vals[i];
                    if (v is double)
                    {
                        _xvals.Add((double)v);
                        _xDataType = DataType.Number;
                    }
                    else if (v is DateTime)
                    {
                        _xvals.Add(DataUtils.ToOADate((DateTime)v));
                        _xDataType = DataType.Date;
                    }
                    else if ( v is long || v is int || v is short || v is decimal || v is byte)
                    {
                        _xvals.Add(System.Convert.ToDouble(v));
                        _xDataType = DataType.Number;
                    }
                    // A label is recorded for every item, so the label list always has one entry
                    // per item before the final choice below.
                    _xlabels.Add(v != null ? v.ToString() : null);
                }
                // A full conversion keeps only the numeric values; any unconverted item keeps only
                // the labels.
                if (_xvals.Count == n)
                {
                    _xlabels.Clear();
                }
                else
                {
                    _xvals.Clear();
                }
            }
        }

        /// <summary>
        /// Computes limits for every axis after the first two entries of the list, from the series
        /// bound to that axis as either its X or Y axis. Series that are Hidden or shown only in
        /// the legend are ignored. If no series contributes, min and max stay NaN.
        /// </summary>
        private void UpdateAuxAxes(List<IAxis> axes, bool isRotated)
        {
            for (int i = 2; i < axes.Count; i++)
            {
                var axis = axes[i];

                var seriesList = new List<ISeries>();
                for (int j = 0; j < _chart.Series.Count; j++)
                {
                    var series = _chart.Series[j];
                    if (series.AxisX == axis || series.AxisY == axis)
                    {
                        seriesList.Add(series);
                    }
                }
                double min = double.NaN;
                double max = double.NaN;
                for (int j = 0; j < seriesList.Count; j++)
                {
                    var series = seriesList[j];
                    if ((series.Visibility != SeriesVisibility.Hidden) && (series.Visibility != SeriesVisibility.Legend))
                    {
                        var r = DorviRo.DataUtils.GetDataRect(series);
                        if (r != _Rect.Empty)
                        {
                            // The horizontal extent of a data rectangle feeds an X axis on an
                            // unrotated chart or a Y axis on a rotated one; otherwise the vertical
                            // extent is used.
                            if ((axis.AxisType == AxisType.X && !isRotated) || (axis.AxisType == AxisType.Y && isRotated))
                            {
                                if (double.IsNaN(min) || r.Left < min)
                                {
                                    min = r.Left;
                                }
                                if (double.IsNaN(max) || r.Right > max)
                                {
                                    max = r.Right;
                                }
                            }
                            else
                            {
                                if (double.IsNaN(min) || r.Top < min)
                                {
                                    min = r.Top;
                                }
                                if (double.IsNaN(max) || r.Bottom > max)
                                {
                                    max = r.Bottom;
                                }
                            }
                        }
                    }
                }
                // The index passed to GetDataType is 1 for an X axis and 0 otherwise. The first
                // bound series sets the type, so an axis that no series uses gets no type.
                int n = (axis.AxisType == AxisType.X) ? 1 : 0;
                var dt = seriesList.Count > 0 ? seriesList[0].GetDataType(n) : (DataType?)null;
                axes[i].UpdateActualLimits(dt, min, max, null, null);
            }
        }

        /// <summary>
        /// Maps a data point to pixels through the given axes, each converting one coordinate.
        /// </summary>
        public virtual _Point Convert(_Point pt, IAxis ax, IAxis ay)
		{
			return new _Point(ax.Convert(pt.X), ay.Convert(pt.Y));
		}

		/// <summary>
		/// Maps an X value linearly between left and right using the main X axis range. With range
		/// 0 to 100, left 50 and right 450, x = 25 gives 150, or 350 when the axis is reversed.
		/// </summary>
		private double _convertX(double x, double left, double right)
		{
			var ax = _chart.AxisX;

			if (ax.Reversed)
			{
                return right - (right - left) * (x - ax.GetMin()) / (ax.GetMax() - ax.GetMin());
			}
			else
			{
                return left + (right - left) * (x - ax.GetMin()) / (ax.GetMax() - ax.GetMin());
			}
		}

        /// <summary>
        /// Maps a Y value so larger values sit higher. With range 0 to 100, top 0 and bottom 300, y
        /// = 20 gives 240, or 60 when the axis is reversed.
        /// </summary>
        private double _convertY(double y, double top, double bottom)
		{
			var ay = _chart.AxisY;

			if (ay.Reversed)
			{
                return top + (bottom - top) * (y - ay.GetMin()) / (ay.GetMax() - ay.GetMin());
			}
			else
			{
                return bottom - (bottom - top) * (y - ay.GetMin()) / (ay.GetMax() - ay.GetMin());
			}
		}
	}
}
