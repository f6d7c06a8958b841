/*
 * Turns a chart's series into drawn output in two phases. RenderChart analyses the series into the
 * shared DataInfo and derives a data-space rectangle, which the active plotter may widen. It
 * records those limits on the FlexChart and pushes them into the axes. It then clips header and
 * footer, lays out legend, axes and plot area, raises the rendering events and has one plotter per
 * series draw and register hit areas. DrawTitleAndAxesAndLegend must run afterwards, since it
 * draws into rectangles and layout left by RenderChart. Hit testing and data-label building read
 * the HitTester filled during plotting, so they return data points only after a render.
 */
using C1.Android.Core;
using DorviRo.Plotters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Android.Chart
{
    /// <summary>
    /// Plotter instances are created on first use and shared by every series of the same family.
    /// DataInfo and the x-binding lists are rebuilt on every render, so no state from one chart
    /// configuration carries into the layout of the next.
    /// </summary>
    internal class ChartRenderer : ChartRendererBase
    {
        #region fields
        /// <summary>
        /// Refers to the same object as the base class's _chartBase. Both are assigned in the
        /// constructor and again at the start of every RenderChart.
        /// </summary>
        protected IChart _chart;
        /// <summary>
        /// Holds the margin rectangle during the early part of RenderChart and is replaced by
        /// layoutSingle with the final plot area. Hit testing, label clipping and origin placement
        /// read the final value.
        /// </summary>
        private _Rect _plotRect;
        /// <summary>
        /// The plotter fields are filled lazily by the matching properties below and then reused
        /// across renders. Every plotter receives the same _dataInfo instance.
        /// </summary>
        private LinePlotter _linePlotter;
        private AreaPlotter _areaPlotter;

        private ColumnPlotter _columnPlotter;
        private BubblePlotter _bubblePlotter;
        private FinancialPlotter _financialPlotter;
        private WaterfallPlotter _waterfallPlotter;
        private HistogramPlotter _histogramPlotter;

        /// <summary>
        /// Stays null until PrepareDataToDraw first touches the HitTester property. Until then
        /// HitTest reports element types but no data points, and HitTest with a series index
        /// returns null.
        /// </summary>
        private HitTester _hitTester;
        /// <summary>
        /// Shared by reference with every plotter constructed here, so each Analyse call in
        /// RenderChart is seen by the plotters without being passed again.
        /// </summary>
        protected DataInfo _dataInfo = new DataInfo();
        /// <summary>
        /// Cleared at the start of CreateLabels and refilled by RenderLabels with the drawn
        /// rectangle of each unrotated, non-custom label, each tagged with its data point.
        /// </summary>
        private List<RectArea> _lblAreas = new List<RectArea>();
        /// <summary>
        /// Filled by BindX with numeric x values only when every x item converted to a number.
        /// Otherwise it is left empty and _xlabels holds the strings instead, so at most one of the
        /// two lists is non-empty after binding.
        /// </summary>
        private List<double> _xvals = new List<double>();
        private List<string> _xlabels = new List<string>();
        /// <summary>
        /// The data type of the last x item BindX converted. It is used only when DataInfo reports
        /// no x data type of its own.
        /// </summary>
        private DataType? _xDataType;
        /// <summary>
        /// Receives the cached event args whose point matches a hit area when
        /// AdjustDataLabelsToHitTestArea reconciles a cache larger than the area list. CreateLabels
        /// then reads it by area index.
        /// </summary>
        private List<DataLabelLoadingEventArgs> tempDataLabelArgsCache;
        /// <summary>
        /// Holds one event args entry per custom label, added in the same step that adds the label.
        /// RenderLabels can therefore look it up with the label's index.
        /// </summary>
        private List<DataLabelLoadingEventArgs> totalDataLabelArgsCache;
        /// <summary>
        /// Holds event args whose label will not be shown; each has Position set to None.
        /// RenderCustomDataLabels hands them to the chart after the visible labels are processed.
        /// </summary>
        private List<DataLabelLoadingEventArgs> outDataLabelArgsCache;
        /// <summary>
        /// Snapshot of the margin rectangle before header clipping. DrawTitleAndAxesAndLegend draws
        /// the header against it.
        /// </summary>
        private _Rect plotterRect;
        /// <summary>
        /// The rectangle left after the header is clipped off. The footer title is drawn against
        /// it.
        /// </summary>
        private _Rect clipHeaderRect;
        /// <summary>
        /// The rectangle left after both header and footer are clipped. This same rectangle is
        /// passed to Layout.
        /// </summary>
        private _Rect clipFooterRect;
        #endregion

        #region object model
        /// <summary>
        /// Measuring and plotting must run before titles, axes and legend are drawn, because those
        /// use rectangles and axis layout computed in RenderChart. The two calls therefore cannot
        /// be swapped.
        /// </summary>
        public override void Render(IChartBase chart, IRenderEngine engine, AnimationManager animationManager, double width, double height)
        {
            RenderChart((IChart)chart, engine, width, height);
            DrawTitleAndAxesAndLegend((IChart)chart, engine, width, height);
        }
        /// <summary>
        /// Stores the chart in both the typed field and the base-class field so that base members
        /// and this class see the same object.
        /// </summary>
        public ChartRenderer(IChart chart)
        {
            _chartBase = _chart = chart;
        }

        public _Rect PlotRect
        {
            get { return _plotRect; }
        }

        public DataInfo DataInfo
        {
            get { return _dataInfo; }
        }

        /// <summary>
        /// Created on first access. One instance serves the Line, Scatter, LineSymbols, Spline,
        /// SplineSymbols, Step and StepSymbols types, and GetPlotter rewrites its Flags on each
        /// request. A series must therefore be plotted right after its own GetPlotter call, before
        /// another series reconfigures the shared instance.
        /// </summary>
        protected LinePlotter LinePlotter
        {
            get
            {
                if (_linePlotter == null)
                {
                    _linePlotter = new LinePlotter(_chart, _dataInfo);
                }
                return _linePlotter;
            }
        }

        /// <summary>
        /// Single instance shared by the Area, SplineArea and StepArea types. GetPlotter sets its
        /// Flags before each use.
        /// </summary>
        protected AreaPlotter AreaPlotter
        {
            get
            {
                if (_areaPlotter == null)
                {
                    _areaPlotter = new AreaPlotter(_chart, _dataInfo);
                }
                return _areaPlotter;
            }
        }

        /// <summary>
        /// Serves both Column and Bar. GetPlotter sets no flags for either type.
        /// </summary>
        protected ColumnPlotter ColumnPlotter
        {
            get
            {
                if (_columnPlotter == null)
                {
                    _columnPlotter = new ColumnPlotter(_chart, _dataInfo);
                }
                return _columnPlotter;
            }
        }

        protected BubblePlotter BubblePlotter
        {
            get
            {
                if (_bubblePlotter == null)
                {
                    _bubblePlotter = new BubblePlotter(_chart, _dataInfo);
                }
                return _bubblePlotter;
            }
        }

        /// <summary>
        /// Shared by Candlestick and HighLowOpenClose; GetPlotter sets the Candle flag or None.
        /// RenderChart also uses it for limit adjustment on finance charts whose main plotter is
        /// different.
        /// </summary>
        protected FinancialPlotter FinancialPlotter
        {
            get
            {
                if (_financialPlotter == null)
                {
                    _financialPlotter = new FinancialPlotter(_chart, _dataInfo);
                }
                return _financialPlotter;
            }
        }

        protected WaterfallPlotter WaterfallPlotter
        {
            get
            {
                if (_waterfallPlotter == null)
                {
                    _waterfallPlotter = new WaterfallPlotter(_chart, _dataInfo);
                }
                return _waterfallPlotter;
            }
        }

        protected HistogramPlotter HistogramPlotter
        {
            get
            {
                if (_histogramPlotter == null)
                {
                    _histogramPlotter = new HistogramPlotter(_chart, _dataInfo);
                }
                return _histogramPlotter;
            }
        }

        /// <summary>
        /// Built from the chart alone. PrepareDataToDraw clears it at the start of each render and
        /// attaches it to every plotter that draws a series.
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

        #region private
        /// <summary>
        /// Turns DataInfo's ranges into a data-space rectangle. Left and top are the minima, and
        /// width and height are the spans. A zero span is replaced so that the range touches zero
        /// instead of collapsing. The parameter hides the field of the same name, though both refer
        /// to the same object when called from RenderChart.
        /// </summary>
        private _Rect GetPlotRectFromDataInfo(DataInfo _dataInfo)
        {
          double xmin = _dataInfo.getMinX();
          double ymin = _dataInfo.getMinY();
          double xmax = _dataInfo.getMaxX();
          double ymax = _dataInfo.getMaxY();
          double yValue = (ymin == ymax && ymin > 0) ? 0 : ymin;
          double xValue = (xmin == xmax && xmin > 0) ? 0 : xmin;
          double width = (xmin == xmax) ? Math.Abs(xmax) : xmax - xmin;
          double height = (ymin == ymax) ? Math.Abs(ymax) : ymax - ymin;
          return new _Rect(xValue, yValue, width, height);
        }

        /// <summary>
        /// Computes limits, layout and plot geometry for one frame. The order matters: data
        /// analysis before limit adjustment, limits stored before the axes read them, the font set
        /// before header and footer are measured, layout before the rendering events, and plotting
        /// last. It requires a FlexChart, because the cast on the next lines throws for any other
        /// IChart.
        /// </summary>
        private void RenderChart(IChart chart, IRenderEngine engine, double w, double h,bool fireRenderingEvent = true)
        {
            // Re-binds to the chart passed in, so the renderer always works on the chart that
            // asked for this frame.
            _chartBase = _chart = chart;
            FlexChart flexChart = (FlexChart)_chart;
            _Size sz = new _Size(w, h);
            _Margin plotMargin = chart.GetMargin();
            // Plot area before any layout. With w = 400, h = 300 and margins of 10 on each side
            // this gives a rectangle of (10, 10, 380, 280).
            _Rect rect = new _Rect(plotMargin.Left, plotMargin.Top, w - plotMargin.Left - plotMargin.Right, h - plotMargin.Top - plotMargin.Bottom);
            _plotRect = rect;
            bool isRotated = chart.IsRotated();
            ChartStackingType stacking = chart.Stacking;

            var axisX = chart.AxisX;
            var axisY = chart.AxisY;
            var cSeries = chart.Series;
            // x binding runs only when no series is a histogram. Only in that case are the
            // category values and labels rebuilt from the chart's x items.
            if (!cSeries.Any(s => s.ChartType == ChartType.Histogram))
            {
                BindX();
            }

            // Passes the bound x values only when BindX produced numbers; an empty list goes in as
            // null. A log base above zero on either axis turns on logarithmic analysis for that
            // axis.
            _dataInfo.Analyse(cSeries, isRotated, stacking, (_xvals != null && _xvals.Count > 0) ? _xvals : null, axisX.LogBase > 0, axisY.LogBase > 0);

          _Rect adjustedPlotRect = GetPlotRectFromDataInfo(_dataInfo);

            // In a rotated chart the value range runs horizontally and the x range vertically.
            // Left with top and width with height are swapped, so that from here on Left and Right
            // hold the horizontal screen extent.
            if (isRotated)
            {
                adjustedPlotRect = new _Rect(adjustedPlotRect.Top, adjustedPlotRect.Left, adjustedPlotRect.Height, adjustedPlotRect.Width);
            }

            // Called without a series, GetPlotter returns the waterfall plotter if any series is a
            // waterfall, and otherwise the plotter for the chart-level type. It is cleared before
            // it adjusts limits so that nothing left from the previous frame affects the result.
            var plotter = GetPlotter();
            plotter.Clear();
            adjustedPlotRect = plotter.AdjustLimits(adjustedPlotRect);
            // A finance chart whose main plotter is not the financial one still has its limits
            // widened by the financial plotter. Reading the FinancialPlotter property in this
            // comparison creates that plotter if it does not exist yet.
            if(flexChart.IsFinanceChart() && plotter != FinancialPlotter)
            {
                adjustedPlotRect = FinancialPlotter.AdjustLimits(adjustedPlotRect);
            }
            if (flexChart.IsSplineChart())
            {
                adjustedPlotRect = LinePlotter.AdjustSplineLimits(adjustedPlotRect);
            }

            // The adjusted limits are stored as two-element lists on the chart.
            // ExchangeAxesMinAndMax copies them into the axes only when a list holds exactly two
            // values, so the Clear calls stop values from an earlier frame from piling up.
            flexChart.AxisXInitM.Clear();
            flexChart.AxisXInitM.Add(adjustedPlotRect.Left);
            flexChart.AxisXInitM.Add(adjustedPlotRect.Right);
            flexChart.AxisYInitM.Clear();
            flexChart.AxisYInitM.Add(adjustedPlotRect.Top);
            flexChart.AxisYInitM.Add(adjustedPlotRect.Bottom);

            // When rotated, the x data type together with the category labels and x values goes to
            // the Y axis, and the y data type goes to the X axis. Otherwise each axis gets its own
            // data. In both branches ExchangeAxesMinAndMax runs first so that the stored limits
            // are in place before UpdateActualLimits reads the axes.
            if (isRotated)
            {
                // A null type from DataInfo falls back to the type BindX found among the raw x
                // items.
                DataType? xtype = _dataInfo.GetDataTypeX();
                if (xtype == null) xtype = _xDataType;
                ExchangeAxesMinAndMax((ChartAxis)axisX, (ChartAxis)axisY, true, 
                                      adjustedPlotRect.Left, adjustedPlotRect.Right, adjustedPlotRect.Top, adjustedPlotRect.Bottom);
                axisX.UpdateActualLimits(_dataInfo.GetDataTypeY(), adjustedPlotRect.Left, adjustedPlotRect.Right, null, null);
                axisY.UpdateActualLimits(xtype, adjustedPlotRect.Top, adjustedPlotRect.Bottom, _xlabels, _xvals);
            }
            else
            {
                DataType? xtype = _dataInfo.GetDataTypeX();
                if (xtype == null) xtype = _xDataType;
                ExchangeAxesMinAndMax((ChartAxis)axisX, (ChartAxis)axisY, false, 
                                      adjustedPlotRect.Left, adjustedPlotRect.Right, adjustedPlotRect.Top, adjustedPlotRect.Bottom);
                axisX.UpdateActualLimits(xtype, adjustedPlotRect.Left, adjustedPlotRect.Right, _xlabels, _xvals);
                axisY.UpdateActualLimits(_dataInfo.GetDataTypeY(), adjustedPlotRect.Top, adjustedPlotRect.Bottom, null, null);
            }

            // The chart font is set on the engine before header and footer are clipped, because
            // clipping measures the title text with the engine's current font.
            _Style chartStyle = ((IStyleProvider)chart).GetStyle(null);
            if (chartStyle != null && chartStyle.Font != null)
            {
                engine.SetFont(chartStyle.Font as C1.Android.Core.C1Font);
            }
            // Copies are kept because rect is reassigned by each clipping step. The header is
            // clipped first, then the footer, and each intermediate rectangle is saved for drawing
            // titles later.
            plotterRect = new _Rect(rect.Left, rect.Top, rect.Width, rect.Height);
            rect = ClipHeaderAndFooterRect(engine, rect, _chart.Header, false);
            clipHeaderRect = new _Rect(rect.Left, rect.Top, rect.Width, rect.Height);
            rect = ClipHeaderAndFooterRect(engine, rect, _chart.Footer, true);
            clipFooterRect = new _Rect(rect.Left, rect.Top, rect.Width, rect.Height);

            var axes = _chart.GetAxes();
            // Every axis gets the same flag telling whether all series are hidden.
            var hidden = flexChart.IsAllSeriesHidden();
            foreach (var ax in axes)
            {
                ((ChartAxis)ax).isLabelHidenInDynamic = hidden;
            }
            // Auxiliary axes are updated after the main axes have their limits and before Layout,
            // which may read the limits of every axis.
            UpdateAuxAxes(axes, isRotated);

            // Layout plot, relying on overridable virtual method.
            Layout(engine, rect, sz);
            // Raise the rendering events if requested.
            if (fireRenderingEvent)
            {
                // The rendering events fire after layout has fixed the plot area and before any
                // series is drawn. Callers that pass false skip both events.
                chart.OnRendering(engine, w, h);
                chart.OnRenderingData(engine);
            }
            // Series are plotted last, once axes hold final limits and rectangles, because
            // plotters convert data to pixels through the axes.
            PrepareDataToDraw(chart, engine, plotter);
        }

        /// <summary>
        /// Second phase of Render; it relies on state left by RenderChart. The header title uses
        /// the unclipped rectangle and the footer uses the rectangle left after the header was
        /// removed. Axes come next, then custom axis labels, and the legend last.
        /// </summary>
        private void DrawTitleAndAxesAndLegend(IChart chart, IRenderEngine engine, double w, double h)
        {
            FlexChart flexChart = (FlexChart)chart;
            // draw header and footer(title, subtitle)
            DrawTitle(engine, plotterRect, _chart.Header, false);
            DrawTitle(engine, clipHeaderRect, _chart.Footer, true);

            var axes = _chart.GetAxes();
            // Render axes.
            RenderAxes(engine, axes);
            // Render custom axis labels.
            if (((IChartAxis)flexChart.AxisX).HasCustomLabel)
            {
                flexChart.ClearCustomizedAxisXLabels();
                flexChart.AxisX.HandleCustomAxisLabels(engine);
            }
            if (((IChartAxis)flexChart.AxisY).HasCustomLabel)
            {
                flexChart.ClearCustomizedAxisYLabels();
                flexChart.AxisY.HandleCustomAxisLabels(engine);
            }
            // Render legend.
            IChartLegend legend = _chart.Legend;
            // A legend position of None skips drawing. The legend is drawn into the rectangle and
            // position fields that layout left from measuring it.
            if (legend.Position != ChartPositionType.None)
            {
                legend.Render(engine, _legendPosition, _legendRect);
            }
        }

        /// <summary>
        /// Copies the stored limits into the axis objects. When rotated, the X actual-limit list
        /// feeds the Y axis and the Y one the X axis, while the initial-limit lists, recorded from
        /// the already swapped limits, go to the matching screen axis; the user Min/Max are not
        /// consulted. When not rotated, an explicit axis Min or Max (not NaN) takes priority over
        /// the computed limit. The four data parameters are not read.
        /// </summary>
        private void ExchangeAxesMinAndMax(ChartAxis ax, ChartAxis ay, bool rotated,
                                           double dataXMin, double dataXMax, double dataYMin, double dataYMax)
        {
            // Rotated charts take the initial limits as recorded, because those were stored after
            // the swap in RenderChart. The lowercase axisYM and axisXM lists are read here but are
            // not written anywhere in this class.
            if (rotated)
            {
                FlexChart chart = (FlexChart)ax.Chart;
                // Each Count check skips the copy when a list is not exactly two long, so the axis
                // keeps the values it already had.
                if (chart.AxisXInitM.Count == 2)
                {
                    ax._initMin = chart.AxisXInitM[0];
                    ax._initMax = chart.AxisXInitM[1];
                }
                if (chart.AxisYInitM.Count == 2)
                {
                    ay._initMin = chart.AxisYInitM[0];
                    ay._initMax = chart.AxisYInitM[1];
                }

                if(chart.axisYM.Count == 2)
                {
                    ax.actualMin = chart.axisYM[0];
                    ax.actualMax = chart.axisYM[1];
                }
                if(chart.axisXM.Count == 2)
                {
                    ay.actualMin = chart.axisXM[0];
                    ay.actualMax = chart.axisXM[1];
                }
            }
            else
            {
                FlexChart chart = (FlexChart)ax.Chart;
                if (chart.AxisXInitM.Count == 2)
                {
                    // A user-set Min or Max, meaning any value other than NaN, wins over the
                    // computed limit. For example, Min = 0 with a computed left of 3.2 leaves
                    // _initMin at 0.
                    ax._initMin = !double.IsNaN(ax.Min) ? ax.Min : chart.AxisXInitM[0];
                    ax._initMax = !double.IsNaN(ax.Max) ? ax.Max : chart.AxisXInitM[1];
                }
                if (chart.AxisYInitM.Count == 2)
                {
                    ay._initMin = !double.IsNaN(ay.Min) ? ay.Min : chart.AxisYInitM[0];
                    ay._initMax = !double.IsNaN(ay.Max) ? ay.Max : chart.AxisYInitM[1];
                }

                if (chart.axisXM.Count == 2)
                {
                    ax.actualMin = chart.axisXM[0];
                    ax.actualMax = chart.axisXM[1];
                }

                if (chart.axisYM.Count == 2)
                {
                    ay.actualMin = chart.axisYM[0];
                    ay.actualMax = chart.axisYM[1];
                }
            }

        }

        /// <summary>
        /// Legend space is taken first, so the axes and plot are laid out in what remains. The
        /// method is virtual, so a subclass can replace the whole layout.
        /// </summary>
        internal virtual void Layout(IRenderEngine engine, _Rect rect, _Size size)
        {
            // Calculate legend layout.
            IChartLegend legend = _chart.Legend;
            if (legend.Position != ChartPositionType.None)
            {
                rect = MeasureLegend(engine, legend, rect);
            }
            // Single chart style.
            layoutSingle(engine, rect, size);
        }

        /// <summary>
        /// Axes render in the order GetAxes returns them, which puts the two main axes before any
        /// auxiliary ones.
        /// </summary>
        internal virtual void RenderAxes(IRenderEngine engine, IList<IChartAxis> axes)
        {
            for (int i = 0; i < axes.Count; i++)
            {
                axes[i].Render(engine);
            }
        }
        #region prepareData

        /// <summary>
        /// The hit tester is cleared first so that hit areas describe only this frame. The plotter
        /// argument is replaced for each series, so a series-level chart type overrides the
        /// chart-level one. Series whose visibility is Hidden or Legend are not drawn and add no
        /// hit areas.
        /// </summary>
        private void PrepareDataToDraw(IChart chart, IRenderEngine engine, IPlotter plotter)
        {
            HitTester.Clear();
            for (int i = 0; i < chart.Series.Count; i++)
            {
                var series = chart.Series[i];
                plotter = GetPlotter(series);
                if (series.Visibility == ChartSeriesVisibilityType.Visible || series.Visibility == ChartSeriesVisibilityType.Plot)
                {
                    plotter.HitTester = HitTester;
                    plotter.PlotSeries(engine, series);
                }
            }
        }
        #endregion
        /// <summary>
        /// Performs a hit test on the specified chart.
        /// </summary>
        /// <param name="pt">The screen point to hit test.</param>
        /// <returns>Hit test info based on the specified point.</returns>
        public ChartHitTestInfo HitTest(_Point pt)
        {
            // Without a chart no hit info is built, so callers receive null.
            if (_chart == null)
            {
                return null;
            }
            ChartHitTestInfo ht = new ChartHitTestInfo(_chart, pt, ChartElementType.None);

            // Header, footer and legend are checked before the plot, so a point inside one of them
            // reports that element with no data point.
            if (_headerRect.Contains(pt.X, pt.Y))
            {
                ht.ChartElement = ChartElementType.Header;
            }
            else if (_footerRect.Contains(pt.X, pt.Y))
            {
                ht.ChartElement = ChartElementType.Footer;
            }
            else if (_legendRect.Contains(pt.X, pt.Y))
            {
                ht.ChartElement = ChartElementType.Legend;
                int n = _chart.Legend.HitTest(pt.X, pt.Y);
                // The index from the legend is used only when it maps to an existing series. The
                // point index is set to -1 because a legend entry stands for a whole series.
                if (n >= 0 && n < _chart.Series.Count)
                    ht.SetData(_chart.Series[n], -1);
            }
            else
            {
                // A NaN coordinate passes its range check, so a point with only one known
                // coordinate is still tested against data.
                bool hitx = double.IsNaN(pt.X) || (pt.X >= _plotRect.Left && pt.X <= _plotRect.Right);
                bool hity = double.IsNaN(pt.Y) || (pt.Y >= _plotRect.Top && pt.Y <= _plotRect.Bottom);
                if (_hitTester != null && hitx && hity)
                {
                    // Data-point lookup needs a hit tester from a previous render. The data point
                    // and distance set here stay on the result even when the element chosen below
                    // is an axis.
                    HitResult hr = _hitTester.HitTest(pt, false);
                    if (hr != null && hr.Area != null)
                    {
                        ht.SetDataPoint(hr.Area.Tag as ChartDataPoint);
                        ht.Distance = hr.Distance;
                    }
                }

                // Axis rectangles take priority over the plot area. Anything in none of the
                // rectangles counts as the chart area.
                if (_chart.AxisX.Rect.Contains(pt.X, pt.Y))
                {
                    ht.ChartElement = ChartElementType.AxisX;
                }
                else if (_chart.AxisY.Rect.Contains(pt.X, pt.Y))
                {
                    ht.ChartElement = ChartElementType.AxisY;
                }
                else if (_plotRect.Contains(pt.X, pt.Y))
                {
                    ht.ChartElement = ChartElementType.PlotArea;
                }
                else
                {
                    ht.ChartElement = ChartElementType.ChartArea;
                }
            }
            return ht;
        }

        /// <summary>
        /// Performs a hit test on the specified chart.
        /// </summary>
        /// <param name="pt">The screen point to hit test.</param>
        /// <param name="seriesIndex">The index of the series to hit test.</param>
        /// <returns>Hit test info based on the specified point.</returns>
        public ChartHitTestInfo HitTest(_Point pt, int seriesIndex)
        {
            // Searches only the given series. It returns null before the first render, when
            // nothing is hit, or when the hit area carries no area object.
            if (_chart != null && _hitTester != null)
            {
                HitResult hr = _hitTester.HitTestSeries(pt, seriesIndex, false);
                if (hr != null && hr.Area != null)
                {
                    ChartHitTestInfo ht = new ChartHitTestInfo(_chart, pt, ChartElementType.None);
                    ht.SetDataPoint(hr.Area.Tag as ChartDataPoint);
                    ht.Distance = hr.Distance;
                    return ht;
                }
            }
            return null;
        }

        /// <summary>
        /// Waterfall has priority. A waterfall series uses the waterfall plotter, and with no
        /// series given a single waterfall series anywhere selects it for the whole chart.
        /// Histogram series come next. Otherwise the series' own chart type is used, or the chart's
        /// type when the series has none.
        /// </summary>
        protected virtual IPlotter GetPlotter(IChartSeries series = null)
        {
            if (series is IWaterfall || (series == null && _chart.Series.Any(s => s is IWaterfall)))
            {
                return WaterfallPlotter;
            }

            if (series is IHistogramSeries)
            {
                return HistogramPlotter;
            }

            ChartType chartType = (series == null || !series.ChartType.HasValue) ? _chart.ChartType : series.ChartType.Value;

            return GetPlotter(chartType);
        }

        /// <summary>
        /// Maps a chart type to a shared plotter and, for line, area and financial plotters,
        /// overwrites Flags on that shared instance. A type not listed in the switch returns null.
        /// </summary>
        protected IPlotter GetPlotter(ChartType chartType)
        {
            IPlotter plotter = null;
            switch (chartType)
            {
                case ChartType.Line:
                    var lp = LinePlotter;
                    lp.Flags = PlotterFlags.Lines;
                    plotter = lp;
                    break;
                case ChartType.Scatter:
                    var sp = LinePlotter;
                    sp.Flags = PlotterFlags.Symbols;
                    plotter = sp;
                    break;
                case ChartType.LineSymbols:
                    var lsp = LinePlotter;
                    lsp.Flags = PlotterFlags.Symbols | PlotterFlags.Lines;
                    plotter = lsp;
                    break;
                case ChartType.Area:
                    var ap = AreaPlotter;
                    ap.Flags = PlotterFlags.None;
                    plotter = ap;
                    break;
                case ChartType.Spline:
                    var spp = LinePlotter;
                    spp.Flags = PlotterFlags.Lines | PlotterFlags.Splines;
                    plotter = spp;
                    break;
                case ChartType.SplineSymbols:
                    var ssp = LinePlotter;
                    ssp.Flags = PlotterFlags.Symbols | PlotterFlags.Lines | PlotterFlags.Splines;
                    plotter = ssp;
                    break;
                case ChartType.SplineArea:
                    var sap = AreaPlotter;
                    sap.Flags = PlotterFlags.Lines | PlotterFlags.Splines;
                    plotter = sap;
                    break;
                case ChartType.Step:
                    var stp = LinePlotter;
                    stp.Flags = PlotterFlags.Lines | PlotterFlags.Step;
                    plotter = stp;
                    break;
                case ChartType.StepSymbols:
                    var stsp = LinePlotter;
                    stsp.Flags = PlotterFlags.Symbols | PlotterFlags.Lines | PlotterFlags.Step;
                    plotter = stsp;
                    break;
                case ChartType.StepArea:
                    var stap = AreaPlotter;
                    stap.Flags = PlotterFlags.Lines | PlotterFlags.Step;
                    plotter = stap;
                    break;
                case ChartType.Column:
                    var cp = ColumnPlotter;
                    plotter = cp;
                    break;
                case ChartType.Bar:
                    var bp = ColumnPlotter;
                    plotter = bp;
                    break;
                case ChartType.Histogram:
                    var hist = HistogramPlotter;
                    plotter = hist;
                    break;
                case ChartType.Bubble:
                    var bup = BubblePlotter;
                    plotter = bup;
                    break;
                case ChartType.Candlestick:
                    var fp = FinancialPlotter;
                    fp.Flags = PlotterFlags.Candle;
                    plotter = fp;
                    break;
                case ChartType.HighLowOpenClose:
                    var fpp = FinancialPlotter;
                    fpp.Flags = PlotterFlags.None;
                    plotter = fpp;
                    break;
            }
            return plotter;
        }

        /// <summary>
        /// True for every chart type except Column, Bar, HighLowOpenClose and Candlestick.
        /// layoutSingle uses it to let a slanted X label shrink the right edge by its cosine width.
        /// </summary>
        bool NeedsConsiderAngle()
        {
            if (_chart.ChartType != ChartType.Column &&
                _chart.ChartType != ChartType.Bar &&
                _chart.ChartType != ChartType.HighLowOpenClose &&
                _chart.ChartType != ChartType.Candlestick)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// First pass: each axis is measured, and the plot bounds shrink inside rect, with
        /// positions relative to rect's origin. Explicit plot margins then override the computed
        /// edges, and the final plot rectangle is fixed. Second pass: each axis rectangle is placed
        /// around that plot, stacking outward when several axes share a side. The local 'top'
        /// carries the right-hand limit, and lx and ly reserve room for label overhang at the ends.
        /// </summary>
        private void layoutSingle(IRenderEngine engine, _Rect rect, _Size size)
        {
            double w = rect.Width;
            double h = rect.Height;
            // Desired slots for axes X and Y(16:12 or 12:16 ratio).
            _Size desiredAx = new _Size(w, 0.75 * h);
            _Size desiredAy = new _Size(h, 0.75 * w);
            // align axes out of the plot.
            int offset = 5;
            double lx = 0.0;
            double ly = 0.0;
            double top = w;
            double bottom = h;
            double plotXstart = 0.0, plotYstart = 0.0;
            double plotXend = w, plotYend = h;
            List<IChartAxis> axes = _chart.GetAxes(); ;
            _Margin plotMargin;
            for (int i = 0; i < axes.Count; i++)
            {
                // layout axes.
                IChartAxis ax = axes[i];
                double origin = ax.Origin;
                if (ax.AxisType == AxisType.X)
                {
                    double desiredY = ax.GetHeight(engine, w);
                    if (desiredY > desiredAx.Height)
                        desiredY = desiredAx.Height;
                    ax.DesiredSize = new _Size(desiredAx.Width, desiredY);
                    if (_chart.IsRotated())
                    {
                        // In a rotated chart the X-axis origin is a category position. It is
                        // mapped linearly from the half-padded category range onto the Y axis
                        // range. For example, origin 2 with categories 0..4 gives ratio (2 + 0.5)
                        // / 5 = 0.5, which is 50 on a Y axis of 0..100.
                        double ratio = (origin - (_dataInfo.getOrigin() - 0.5)) / (_dataInfo.getEnd() + 0.5 - (_dataInfo.getOrigin() - 0.5));
                        origin = _chart.AxisY.GetMin() + ratio * (_chart.AxisY.GetMax() - _chart.AxisY.GetMin());
                    }
                    // An origin counts only when it lies strictly inside the other axis's range.
                    // An origin equal to the minimum or maximum, or NaN, puts the axis at its edge
                    // position.
                    bool? isOrigin = ax.HasOrigin = (!double.IsNaN(origin)
                        && origin > _chart.AxisY.GetMin() && origin < _chart.AxisY.GetMax());

                    ChartPositionType p = ax.Position;
                    if (p == ChartPositionType.Auto)
                        p = ChartPositionType.Bottom;
                    if (p == ChartPositionType.Bottom)
                    {

                        // Half the widest annotation is kept free at the left, so that the first
                        // centred label is not cut off.
                        lx = Math.Max(lx, ax.AnnoSize.Width * 0.5);
                        double angle = ax.LabelAngle * Math.PI / 180;
                        // A slanted label shrinks the right limit by its cosine width plus the
                        // offset of 5. Column-like and financial types use half the label width
                        // instead.
                        if (angle > 0 && angle < 90 && NeedsConsiderAngle())
                        {
                            top = Math.Min(top, w - ax.AnnoSize.Width * Math.Cos(angle) - offset);
                        }
                        else
                        {
                            top = Math.Min(top, w - ax.AnnoSize.Width * 0.5);
                        }
                        if (isOrigin == true)
                        {
                            // For an axis drawn at its origin, the plot bottom shrinks only by
                            // what would hang below it. With plotYend 300 and the axis 30 high, a
                            // local of 250 ends at 280 and costs nothing, while a local of 290
                            // costs 20.
                            double local = _convertY(origin, plotYstart, plotYend);
                            plotYend -= Math.Max(0, local + desiredY - plotYend);
                        }
                        else
                        {
                            plotYend -= desiredY;
                        }
                    }
                    else if (p == ChartPositionType.Top)
                    {
                        lx = Math.Max(lx, ax.AnnoSize.Width * 0.5);
                        top = Math.Min(top, w - ax.AnnoSize.Width * 0.5);
                        if (isOrigin == true)
                        {
                            double local = _convertY(origin, plotYstart, plotYend);
                            // The top case mirrors the bottom: with plotYstart 0, local 20 and
                            // desiredY 30, the axis would start at -10, so the top moves down by
                            // 10.
                            plotYstart += Math.Max(0, plotYstart - (local - desiredY));
                        }
                        else
                        {
                            plotYstart += desiredY;
                        }
                    }
                }
                else if (ax.AxisType == AxisType.Y)
                {
                    double desiredX = ax.GetHeight(engine, h);
                    if (desiredX > desiredAy.Height)
                        desiredX = desiredAy.Height;
                    ax.DesiredSize = new _Size(desiredAy.Width, desiredX);

                    // For a date x axis in an unrotated chart, the Y axis origin is mapped from
                    // the category range onto the X axis range, using the same ratio as the
                    // rotated X case above.
                    if (_dataInfo.GetDataTypeX() == DataType.Date && !_chart.IsRotated())
                    {
                        double ratio = (origin - (_dataInfo.getOrigin() - 0.5)) / (_dataInfo.getEnd() + 0.5 - (_dataInfo.getOrigin() - 0.5));
                        origin = _chart.AxisX.GetMin() + ratio * (_chart.AxisX.GetMax() - _chart.AxisX.GetMin());
                    }
                    bool? isOrigin = ax.HasOrigin = (!double.IsNaN(origin)
                        && origin > _chart.AxisX.GetMin() && origin < _chart.AxisX.GetMax());

                    ChartPositionType p = ax.Position;
                    if (p == ChartPositionType.Auto)
                        p = ChartPositionType.Left;
                    if (p == ChartPositionType.Left)
                    {
                        // A left or right Y axis reserves half its widest annotation at top and
                        // bottom, so that the end labels fit vertically.
                        ly = Math.Max(ly, ax.AnnoSize.Width * 0.5);
                        bottom = Math.Min(bottom, h - ax.AnnoSize.Width * 0.5);
                        if (isOrigin == true)
                        {
                            double local = _convertX(origin, plotXstart, plotXend);
                            // The left side shrinks only by the part of the origin axis that would
                            // stick out past the current left edge. The right side below mirrors
                            // it.
                            plotXstart += Math.Max(0, plotXstart - (local - desiredX));
                        }
                        else
                        {
                            plotXstart += desiredX;
                        }
                    }
                    else if (p == ChartPositionType.Right)
                    {
                        ly = Math.Max(ly, ax.AnnoSize.Width * 0.5);
                        bottom = Math.Min(bottom, h - ax.AnnoSize.Width * 0.5);
                        if (isOrigin == true)
                        {
                            double local = _convertX(origin, plotXstart, plotXend);
                            plotXend -= Math.Max(0, local + desiredX - plotXend);
                        }
                        else
                        {
                            plotXend -= desiredX;
                        }
                    }
                }
            }
            plotMargin = _chart.GetPlotMargin();

            // A non-NaN plot margin wins over the computed edge. Left and Top are absolute
            // positions, while Right and Bottom are measured in from the full size rather than
            // from rect. With a width of 500 and a right margin of 20, the right edge is at 480.
            if (!double.IsNaN(plotMargin.Left))
            {
                lx = plotXstart = plotMargin.Left;
            }
            else
            {
                // Computed edges are relative to rect, so rect.Left or rect.Top is added here. The
                // larger of the overhang reserve and the axis-driven edge is used.
                lx = plotXstart = Math.Max(lx, plotXstart) + rect.Left;
            }
            if (!double.IsNaN(plotMargin.Right))
            {
                top = plotXend = (size.Width - plotMargin.Right);
            }
            else
            {
                top = plotXend = Math.Min(top, plotXend) + rect.Left;
            }
            if (!double.IsNaN(plotMargin.Top))
            {
                ly = plotYstart = plotMargin.Top;
            }
            else
            {
                ly = plotYstart = Math.Max(ly, plotYstart) + rect.Top;
            }
            if (!double.IsNaN(plotMargin.Bottom))
            {
                bottom = plotYend = (size.Height - plotMargin.Bottom);
            }
            else
            {
                bottom = plotYend = Math.Min(bottom, plotYend) + rect.Top;
            }
            // layout plot rect.
            w = Math.Max(1, top - lx);
            h = Math.Max(1, bottom - ly);
            _plotRect = new _Rect(lx, ly, w, h);
            _Style plotStyle = ((IStyleProvider)_chart).GetStyle("Plot");
            // draw plot border.
            if (plotStyle != null && (plotStyle.Fill != null || plotStyle.Stroke != null))
            {
                engine.SetStroke(plotStyle.Stroke);
                engine.SetStrokeThickness(plotStyle.StrokeThickness);
                engine.SetStrokePattern(plotStyle.StrokePattern);
                engine.SetFill(plotStyle.Fill);
                engine.DrawRect(lx, ly, w, h);
            }
            for (int i = 0; i < axes.Count; i++)
            {
                // layout axes.
                IChartAxis ax = axes[i];
                double origin = ax.Origin;
                if (ax.AxisType == AxisType.X)
                {
                    _Rect rc = new _Rect();
                    ChartPositionType p = ax.Position;
                    if (p == ChartPositionType.Auto)
                        p = ChartPositionType.Bottom;
                    // Without an origin, each axis is placed outside the plot, and the edge moves
                    // out by its thickness so that a second axis on the same side stacks beyond
                    // it. Any position other than Bottom or Top gets a rectangle one pixel high at
                    // the plot top.
                    if (!ax.HasOrigin)
                    {
                        if (p == ChartPositionType.Bottom)
                        {
                            rc = new _Rect(lx, plotYend, w, ax.DesiredSize.Height);
                            plotYend += ax.DesiredSize.Height;
                        }
                        else if (p == ChartPositionType.Top)
                        {
                            rc = new _Rect(lx, plotYstart - ax.DesiredSize.Height, w, ax.DesiredSize.Height);
                            plotYstart -= ax.DesiredSize.Height;
                        }
                        else
                        {
                            rc = new _Rect(lx, plotYstart, w, 1);
                        }
                    }
                    else
                    {
                        if (_chart.IsRotated())
                        {
                            double ratio = (origin - (_dataInfo.getOrigin() - 0.5)) / (_dataInfo.getEnd() + 0.5 - (_dataInfo.getOrigin() - 0.5));
                            origin = _chart.AxisY.GetMin() + ratio * (_chart.AxisY.GetMax() - _chart.AxisY.GetMin());
                        }
                        // An axis at its origin sits at the pixel of the origin within the final
                        // plot. Only the part that sticks out past the plot moves the outer edge.
                        double ypoint = _convertY(origin, _plotRect.Top, _plotRect.Bottom);
                        if (p == ChartPositionType.Bottom)
                        {
                            rc = new _Rect(lx, ypoint, w, ax.DesiredSize.Height);
                            plotYend += Math.Max(0, rc.Bottom - _plotRect.Bottom);
                        }
                        else if (p == ChartPositionType.Top)
                        {
                            rc = new _Rect(lx, ypoint - ax.DesiredSize.Height, w, ax.DesiredSize.Height);
                            plotYstart -= Math.Max(0, _plotRect.Top - rc.Top);
                        }
                    }
                    ax.Layout(rc, _plotRect);
                }
                else if (ax.AxisType == AxisType.Y)
                {
                    _Rect rc = new _Rect();
                    ChartPositionType p = ax.Position;
                    if (p == ChartPositionType.Auto)
                        p = ChartPositionType.Left;
                    if (!ax.HasOrigin)
                    {
                        if (p == ChartPositionType.Left)
                        {
                            // A Y-axis rectangle is built with length h and thickness
                            // DesiredSize.Height, placed left of plotXstart or right of plotXend,
                            // and the edge moves out for any further axis.
                            rc = new _Rect(plotXstart - ax.DesiredSize.Height, ly, h, ax.DesiredSize.Height);
                            plotXstart -= ax.DesiredSize.Height;
                        }
                        else if (p == ChartPositionType.Right)
                        {
                            rc = new _Rect(plotXend, ly, h, ax.DesiredSize.Height);
                            plotXend += ax.DesiredSize.Height;
                        }
                        else
                        {
                            rc = new _Rect(plotXstart, ly, h, 1);
                        }
                    }
                    else
                    {
                        if (_dataInfo.GetDataTypeX() == DataType.Date && !_chart.IsRotated())
                        {
                            double ratio = (origin - (_dataInfo.getOrigin() - 0.5)) / (_dataInfo.getEnd() + 0.5 - (_dataInfo.getOrigin() - 0.5));
                            origin = _chart.AxisX.GetMin() + ratio * (_chart.AxisX.GetMax() - _chart.AxisX.GetMin());
                        }
                        // The origin pixel comes from the X axis mapping over the final plot
                        // width. The left and right edges move by the full thickness even here.
                        double xpoint = _convertX(origin, _plotRect.Left, _plotRect.Right);
                        if (p == ChartPositionType.Left)
                        {
                            rc = new _Rect(xpoint - ax.DesiredSize.Height, ly, h, ax.DesiredSize.Height);
                            plotXstart -= ax.DesiredSize.Height;
                        }
                        else if (p == ChartPositionType.Right)
                        {
                            rc = new _Rect(xpoint, ly, h, ax.DesiredSize.Height);
                            plotXend += ax.DesiredSize.Height;
                        }
                    }
                    ax.Layout(rc, _plotRect);
                }
            }
        }

        /// <summary>
        /// Used when a series has more cached custom-label args than hit areas. For each area it
        /// compares the point's x text and y text with each cached arg. Matches go to
        /// tempDataLabelArgsCache in area order, and any arg that does not match is marked None and
        /// queued for delivery as a hidden label. outDataLabelArgsCache is not cleared here;
        /// CreateLabels clears it before each pass.
        /// </summary>
        private void AdjustDataLabelsToHitTestArea(List<IHitArea> hitAreas, List<DataLabelLoadingEventArgs> argsCache)
        {
            if (tempDataLabelArgsCache == null)
            {
                tempDataLabelArgsCache = new List<DataLabelLoadingEventArgs>();
            }
            if (outDataLabelArgsCache == null)
            {
                outDataLabelArgsCache = new List<DataLabelLoadingEventArgs>();
            }
            tempDataLabelArgsCache.Clear();
            int area_count = hitAreas.Count;
            IChartDataLabel lbl = _chart.DataLabel;
            for (int i = 0; i < area_count; i++)
            {
                ChartDataPoint dpt = hitAreas[i].Tag as ChartDataPoint;
                // An area without a data point compares against empty strings.
                string dptX = "";
                string dptY = "";
                if (dpt != null)
                {
                    dptX = dpt.ValueX;
                    dptY = dpt.DataY.ToString();
                }
                for (int j = 0; j < argsCache.Count; j++)
                {
                    DataLabelLoadingEventArgs item = argsCache[j];
                    string itemX = item.DataPoint.ValueX;
                    string itemY = item.DataPoint.DataY.ToString();
                    if (string.Equals(dptX, itemX) && string.Equals(dptY, itemY))
                    {
                        tempDataLabelArgsCache.Add(item);
                    }
                    else
                    {
                        item.Position = ChartLabelPosition.None;
                        outDataLabelArgsCache.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Renders custom data labels.
        /// </summary>
        /// <param name="engine">The engine to render data labels with.</param>
        public void RenderCustomDataLabels(IRenderEngine engine)
        {
            List<Lbl> lbls = CreateLabels(engine, _hitTester, true);
            if (lbls == null || lbls.Count == 0)
            {
                return;
            }

            if (_chart.DataLabel.Position == ChartLabelPosition.Auto)
            {
                ArrangeLabelsAuto(engine, lbls, _chart.DataLabel.MaxAutoLabels);
            }

            if (_chart.DataLabel.Overlapping == ChartLabelOverlapping.Hide)
            {
                HideOverlappedLabels(lbls, _chart.GetPlotRect(), _chart.DataLabel.OverlappingOptions);
            }

            RenderLabels(engine, lbls, true);
            if(outDataLabelArgsCache != null && outDataLabelArgsCache.Count > 0)
            {
                foreach(var e in outDataLabelArgsCache)
                {
                    ((FlexChart)_chart).HandleCustomDataLabels(e);
                }
            }
        }

        /// <summary>
        /// Renders data labels.
        /// </summary>
        /// <param name="engine">The engine to render data labels with.</param>
        public void RenderDataLabels(IRenderEngine engine)
        {
            bool b = ((ChartBase)_chartBase).HasCustomDataLabel();
            if (b)
            {
                return;
            }
            List<Lbl> lbls = CreateLabels(engine, _hitTester, false);
            if (lbls == null || lbls.Count == 0)
            {
                return;
            }

            if (_chart.DataLabel.Position == ChartLabelPosition.Auto)
            {
                ArrangeLabelsAuto(engine, lbls, _chart.DataLabel.MaxAutoLabels);
            }

            if (_chart.DataLabel.Overlapping == ChartLabelOverlapping.Hide)
            {
                HideOverlappedLabels(lbls, _chart.GetPlotRect(), _chart.DataLabel.OverlappingOptions);
            }

            RenderLabels(engine, lbls, false);
        }

        /// <summary>
        /// Builds one label per data point that has a hit area, is inside the plot and is accepted
        /// by the series' label filter. The label's anchor and text box are computed for the
        /// configured position. In custom mode event args are also created or reused, in step with
        /// the labels. The hit tester must already hold areas from a render.
        /// </summary>
        private List<Lbl> CreateLabels(IRenderEngine engine, HitTester hitTester, bool isCustom)
        {
            _lblAreas.Clear();
            if (totalDataLabelArgsCache != null)
            {
                totalDataLabelArgsCache.Clear();
            }
            if (outDataLabelArgsCache != null)
            {
                outDataLabelArgsCache.Clear();
            }
            IChartDataLabel lbl = _chart.DataLabel;
            ChartLabelPosition pos = lbl.Position;
            var series = _chart.Series;
            int len = series.Count;
            bool border = lbl.Border;
            int xd = 2;
            int offset = lbl.Offset;
            bool line = lbl.ConnectingLine;

            // With no explicit offset, a connecting line gets 16 pixels and no line gets 0. A
            // border takes away xd (2), so the defaults with line and border give 14.
            if (offset == 0)
            {
                offset = line ? 16 : 0;
            }
            if (border)
            {
                offset -= xd;
            }
            _Style textStyle = ((IStyleProvider)lbl).GetStyle(null);
            _Style bdrStyle = border ? ((IStyleProvider)lbl).GetStyle("Border") : null;
            // The plot rectangle grown by one pixel on each side, so points lying exactly on the
            // plot edge still get labels.
            _Rect enlargedPr = new _Rect(_plotRect.Left - 1, _plotRect.Top - 1, _plotRect.Width + 2, _plotRect.Height + 2);

            List<Lbl> lbls = new List<Lbl>();

            for (int n = 0; n < _chart.Series.Count; n++)
            {
                IChartSeries s = _chart.Series[n];
                // Nothing is created when the content template is null or empty. Position None
                // suppresses ordinary labels but not custom ones.
                if (lbl != null && !string.IsNullOrEmpty(lbl.Content))
                {
                    if (lbl.Position != ChartLabelPosition.None || isCustom)
                    {
                        IDataLabelProvider dlp = s as IDataLabelProvider;
                        List<IHitArea> areas = hitTester.GetArea(n);
                        if (areas != null)
                        {
                            int area_count = areas.Count;
                            // Custom mode reads the cache stored on the series, which must be a
                            // ChartSeries, or the cast throws.
                            List<DataLabelLoadingEventArgs> argsCache = isCustom ? ((ChartSeries)s).DataLabelEventArgsCache : null;
                            // A cache larger than the area count means the cached args no longer
                            // line up with the points. They are first matched to areas by value.
                            if (isCustom && argsCache.Count > area_count)
                            {
                                AdjustDataLabelsToHitTestArea(areas, argsCache);
                            }
                            for (int i = 0; i < area_count; i++)
                            {
                                ChartDataPoint dpt = areas[i].Tag as ChartDataPoint;
                                // A series that provides labels can exclude individual points, and
                                // those points get no label.
                                if (dlp != null && !dlp.IsDataLabel(dpt))
                                {
                                    dpt = null;
                                }

                                if (dpt != null)
                                {
                                    // A hit info is built only so that the keyword replacement can
                                    // format this point. Its formatted x and y are also copied
                                    // back onto the point below.
                                    var hit = new ChartHitTestInfo((IChartBase)_chart, new _Point(), ChartElementType.None);
                                    hit.SetDataPoint(dpt);
                                    Keywords kw = new Keywords(hit);
                                    String content = kw.Replace(lbl.Content);
                                    IChartAxis ax2 = s.AxisX != null ? s.AxisX : _chart.AxisX;
                                    IChartAxis ay2 = s.AxisY != null ? s.AxisY : _chart.AxisY;
                                    _Point pt = Convert(new _Point(dpt.DataX, dpt.DataY), ax2, ay2);
                                    IHitArea area = areas[i];
                                    double local = 0;
                                    // For rectangle areas such as columns the anchor moves to the
                                    // middle of the bar along the category direction. When
                                    // rotated, local takes the bar height, used later to shift
                                    // custom anchors by half of it.
                                    if (area is RectArea)
                                    {
                                        var rArea = (RectArea)area;
                                        if (_chart.IsRotated())
                                        {
                                            pt.Y = rArea.Rect.Top + 0.5 * rArea.Rect.Height;
                                            local = rArea.Rect.Height;
                                        }
                                        else
                                        {
                                            pt.X = rArea.Rect.Left + 0.5 * rArea.Rect.Width;
                                            local = 0;
                                        }
                                    }
                                    // Points outside the enlarged plot are skipped, so they add
                                    // neither a label nor an event arg.
                                    if (enlargedPr.Contains(pt.X, pt.Y))
                                    {
                                        C1.Android.Core.C1Size sz = engine.MeasureString(content);
                                        dpt.Point = pt;
                                        _Point pt2 = AdjustPoint(pos, new _Point(pt.X, pt.Y), new _Size(sz.Width, sz.Height), enlargedPr);
                                        pt.X = pt2.X;
                                        pt.Y = pt2.Y;
                                        dpt.ValueY = hit._yfmt;
                                        dpt.ValueX = hit._xfmt.ToString();
                                        Lbl lb = new Lbl() { Point0 = pt, Text = content, DataPoint = dpt };
                                        // Ordinary labels set the engine's text style before any
                                        // trimming or wrapping is measured. The fill takes the
                                        // style's stroke colour.
                                        if (!isCustom)
                                        {
                                            engine.SetFill(textStyle.Stroke);
                                            engine.SetStrokeThickness(textStyle.StrokeThickness);
                                            engine.SetStroke(textStyle.Stroke);
                                            engine.SetFont(textStyle.Font as C1.Android.Core.C1Font);
                                        }
                                        // A positive MaxWidth trims with an end ellipsis or wraps
                                        // up to MaxLines, and the text is remeasured so that the
                                        // box matches what will be drawn.
                                        if (lbl.MaxWidth > 0)
                                        {
                                            if (lbl.ContentOptions == ContentOptions.Trim)
                                            {
                                                content = RenderUtils.Compact(engine, content, lbl.MaxWidth, EllipsisFormat.End);
                                                sz = engine.MeasureString(content);
                                                lb.Text = content;
                                            }
                                            else if (lbl.ContentOptions == ContentOptions.WordWrap)
                                            {
                                                content = RenderUtils.Wrap(engine, content, lbl.MaxWidth, lbl.MaxLines);
                                                sz = engine.MeasureString(content);
                                                lb.Text = content;
                                            }
                                        }
                                        switch (pos)
                                        {
                                            // Point1 is the end of the connecting line, offset
                                            // from the anchor, and the text moves a further xd
                                            // beyond it. Ordinary labels then turn the anchor into
                                            // the top-left corner of the box. For example, an
                                            // anchor (100, 200) with offset 16 and a 40 by 12 box
                                            // gives Point1 (100, 184) and a box at (80, 170).
                                            case ChartLabelPosition.Top:
                                                lb.Point1 = new _Point(pt.X, pt.Y - offset);
                                                pt.Y -= xd + offset;
                                                if (!isCustom)
                                                {
                                                    pt.X -= 0.5 * sz.Width;
                                                    pt.Y -= sz.Height;
                                                }
                                                else
                                                {
                                                    // Custom labels keep the offset anchor, but the
                                                    // point moves up by half the bar height held in
                                                    // local.
                                                    dpt.Point = new _Point(dpt.Point.X, dpt.Point.Y - local / 2);// Handled after custom parameter rendering
                                                }
                                                break;
                                            case ChartLabelPosition.Bottom:
                                                lb.Point1 = new _Point(pt.X, pt.Y + offset);
                                                pt.Y += xd + offset;
                                                if (!isCustom)
                                                {
                                                    pt.X -= 0.5 * sz.Width;
                                                }
                                                else
                                                {
                                                    dpt.Point = new _Point(dpt.Point.X, dpt.Point.Y + local / 2); ;// Handled after custom parameter rendering
                                                }
                                                break;
                                            case ChartLabelPosition.Left:
                                                lb.Point1 = new _Point(pt.X - offset, pt.Y);
                                                pt.X -= xd + offset;
                                                if (!isCustom)
                                                {
                                                    pt.X -= sz.Width;
                                                    pt.Y -= 0.5 * sz.Height;
                                                }
                                                break;
                                            case ChartLabelPosition.Right:
                                                lb.Point1 = new _Point(pt.X + offset, pt.Y);
                                                pt.X += xd + offset;
                                                if (!isCustom)
                                                {
                                                    pt.Y -= 0.5 * sz.Height;
                                                }
                                                break;
                                            case ChartLabelPosition.Center:
                                                if (!isCustom)
                                                {
                                                    pt.X -= 0.5 * sz.Width;
                                                    pt.Y -= 0.5 * sz.Height;
                                                }
                                                break;
                                            // An Auto label is placed later by the arrangement
                                            // step, so only its size matters here. A border widens
                                            // it by 2 times (2 + thickness), and the position is
                                            // reset to the origin.
                                            case ChartLabelPosition.Auto:
                                                if (bdrStyle != null)
                                                {
                                                    sz.Width += 2 * (2 + bdrStyle.StrokeThickness);
                                                }
                                                pt.X = 0;
                                                pt.Y = 0;
                                                break;
                                        }
                                        lb.Rect = new _Rect(pt.X, pt.Y, sz.Width, sz.Height);
                                        lbls.Add(lb);
                                        if (isCustom)
                                        {
                                            DataLabelLoadingEventArgs ee = null;
                                            // While fewer args are cached than there are areas, a
                                            // new arg is created and the loading event fires. The
                                            // arg is appended, or inserted at the start index of a
                                            // pending collection change so that it stays aligned
                                            // with the points.
                                            if (argsCache.Count < area_count)
                                            {
                                                ee = new DataLabelLoadingEventArgs(dpt, null, pos);

                                                ee.Engine = engine;
                                                ((ChartBase)_chartBase).OnDataLabelsLoading(ee);
                                                bool b = ((ChartBase)_chartBase).collectionChangedEventArgs != null;
                                                if (!b)
                                                {
                                                    argsCache.Add(ee);
                                                }
                                                else
                                                {
                                                    argsCache.Insert(((ChartBase)_chartBase).collectionChangedEventArgs.NewStartingIndex, ee);
                                                }

                                            }
                                            else
                                            {
                                                // With a full cache the args are reused: by index
                                                // when the counts match, or from the reconciled temp
                                                // list when the cache was larger.
                                                ee = argsCache.Count == area_count ? argsCache[i] : tempDataLabelArgsCache[i];
                                                ee.DataPoint = dpt;
                                                ee.Position = pos;
                                            }
                                            if (totalDataLabelArgsCache == null)
                                            {
                                                totalDataLabelArgsCache = new List<DataLabelLoadingEventArgs>();
                                            }
                                            // Added right after the matching label, so entry k of
                                            // this list belongs to label k. RenderLabels depends
                                            // on that alignment.
                                            totalDataLabelArgsCache.Add(ee);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return lbls;
        }

        /// <summary>
        /// The force-based helper moves labels within the chart's plot rectangle and is limited to
        /// maxLabels.
        /// </summary>
        private void ArrangeLabelsAuto(IRenderEngine engine, List<Lbl> lbls, int maxLabels)
        {
            ForceHelper fh = new ForceHelper();
            fh.Arrange(engine, lbls, _chart.GetPlotRect(), maxLabels);
        }

        /// <summary>
        /// Labels whose Rect was cleared by overlap hiding are skipped. In custom mode they are
        /// handed to the chart with Position None. Custom labels that remain visible are passed to
        /// the chart instead of being drawn here. Ordinary labels are drawn, and only unrotated
        /// ones record a hit rectangle in _lblAreas.
        /// </summary>
        private void RenderLabels(IRenderEngine engine, List<Lbl> lbls, bool isCustom)
        {
            for (int i = 0; i < lbls.Count; i++)
            {
                if (lbls[i].Rect == null)
                {
                    if (isCustom)
                    {
                        var e = totalDataLabelArgsCache[i];
                        e.Position = ChartLabelPosition.None;
                        ((FlexChart)_chart).HandleCustomDataLabels(e);
                    }
                    continue;
                }
                if (isCustom)
                {
                    var e = totalDataLabelArgsCache[i];
                    ((FlexChart)_chart).HandleCustomDataLabels(e);
                    continue;
                }
                _Rect? r9 = null;
                _Rect r = lbls[i].Rect.GetValueOrDefault();
                _Point lpt1 = lbls[i].Point0;
                _Point lpt2 = lbls[i].Point1;
                String s = lbls[i].Text;
                ChartDataPoint dpt = lbls[i].DataPoint;
                var ii = _chart.Series[dpt.SeriesIndex];
                IChartDataLabel lbl = _chart.DataLabel;
                // A centred label gets no connecting line even when one is enabled.
                bool cline = lbl.ConnectingLine && lbl.Position != ChartLabelPosition.Center;
                _Style textStyle = ((IStyleProvider)lbl).GetStyle(null);
                _Style bdrStyle = lbl.Border ? ((IStyleProvider)lbl).GetStyle("Border") : null;
                int pIndex = dpt.PointIndex;
                _Point p = new _Point(r.Left, r.Top);
                if (cline)
                {
                    engine.DrawLine(lpt1.X, lpt1.Y, lpt2.X, lpt2.Y);
                }
                // Rotated labels are drawn without a resulting rectangle, so r9 stays null and no
                // hit area is added for them.
                if (lbl.Angle != 0)
                {
                    RenderRotatedLabel(engine, s, lbl, p, r, textStyle, bdrStyle);
                }
                else
                {
                    r9 = (_Rect?)RenderUtils.RenderText(engine, s, p, 0, 0, textStyle, bdrStyle, null);
                }
                if (r9.HasValue)
                {
                    _Rect r1 = (_Rect)r9;
                    var hitArea = new RectArea(r1);
                    hitArea.Tag = dpt;
                    _lblAreas.Add(hitArea);
                }
            }
        }

        /// <summary>
        /// Moves the anchor from the top-left of the label box to the edge that faces the data
        /// point, then draws rotated text around that anchor. The alignment arguments change with
        /// the side and with the sign of the angle, and exactly 90 or -90 use their own values on
        /// the left and right. Position None draws nothing, and any position not listed is centred.
        /// </summary>
        private void RenderRotatedLabel(IRenderEngine engine, String s, IChartDataLabel lbl, _Point lpt, _Rect rect, _Style style, _Style bdrStyle)
        {
            int angle = lbl.Angle;
            switch (lbl.Position)
            {
                case ChartLabelPosition.Left:
                    lpt.X += rect.Width;
                    lpt.Y += 0.5 * rect.Height;
                    if (angle > 0)
                    {
                        if (angle == 90)
                        {
                            RenderUtils.RenderRotatedText(engine, s, lpt, 1, 0, lpt, angle, style, bdrStyle);
                        }
                        else
                        {
                            RenderUtils.RenderRotatedText(engine, s, lpt, 2, 1, lpt, angle, style, bdrStyle);
                        }
                    }
                    else if (angle < 0)
                    {
                        if (angle == -90)
                        {
                            RenderUtils.RenderRotatedText(engine, s, lpt, 1, 2, lpt, angle, style, bdrStyle);
                        }
                        else
                        {
                            RenderUtils.RenderRotatedText(engine, s, lpt, 2, 1, lpt, angle, style, bdrStyle);
                        }
                    }
                    break;
                case ChartLabelPosition.Top:
                    lpt.X += 0.5 * rect.Width;
                    lpt.Y += rect.Height;
                    if (angle != 90 && angle != -90)
                    {
                        // For slanted text the anchor moves up by half the box height times the
                        // absolute sine. At 30 degrees with a height of 12 that is 3 pixels. The
                        // bottom case moves down by the same amount.
                        lpt.Y -= 0.5 * rect.Height * Math.Abs(Math.Sin(angle * Math.PI / 180));
                    }
                    if (angle > 0)
                    {
                        RenderUtils.RenderRotatedText(engine, s, lpt, 0, 1, lpt, angle, style, bdrStyle);
                    }
                    else if (angle < 0)
                    {
                        RenderUtils.RenderRotatedText(engine, s, lpt, 2, 1, lpt, angle, style, bdrStyle);
                    }
                    break;
                case ChartLabelPosition.Right:
                    lpt.Y += 0.5 * rect.Height;
                    if (angle > 0)
                    {
                        if (angle == 90)
                        {
                            RenderUtils.RenderRotatedText(engine, s, lpt, 1, 2, lpt, angle, style, bdrStyle);
                        }
                        else
                        {
                            RenderUtils.RenderRotatedText(engine, s, lpt, 0, 1, lpt, angle, style, bdrStyle);
                        }
                    }
                    else if (angle < 0)
                    {
                        if (angle == -90)
                        {
                            RenderUtils.RenderRotatedText(engine, s, lpt, 1, 0, lpt, angle, style, bdrStyle);
                        }
                        else
                        {
                            RenderUtils.RenderRotatedText(engine, s, lpt, 0, 1, lpt, angle, style, bdrStyle);
                        }
                    }
                    break;
                case ChartLabelPosition.Bottom:
                    lpt.X += 0.5 * rect.Width;
                    if (angle != 90 && angle != -90)
                    {
                        lpt.Y += 0.5 * rect.Height * Math.Abs(Math.Sin(angle * Math.PI / 180));
                    }
                    if (angle > 0)
                    {
                        RenderUtils.RenderRotatedText(engine, s, lpt, 2, 1, lpt, angle, style, bdrStyle);
                    }
                    else if (angle < 0)
                    {
                        RenderUtils.RenderRotatedText(engine, s, lpt, 0, 1, lpt, angle, style, bdrStyle);
                    }
                    break;
                case ChartLabelPosition.None:
                    break; 
                default:
                    lpt.X += 0.5 * rect.Width;
                    lpt.Y += 0.5 * rect.Height;
                    RenderUtils.RenderRotatedText(engine, s, lpt, 1, 1, lpt, lbl.Angle, style, bdrStyle);
                    break;
            }
        }

        private void HideOverlappedLabels(List<Lbl> lbls, _Rect bnds, ChartLabelOverlappingOptions options)
        {
            // get labels count
            int len = lbls.Count;

            // allow overlaps if center of label is inside another label
            var allowOverlapsInsideLabels = (options & ChartLabelOverlappingOptions.OverlapDataPoints) <= 0;

            // allow overlaps outside plot area
            var allowOverlapsOutsidePlot = (options & ChartLabelOverlappingOptions.OutsidePlotArea) <= 0;

            // check all labels
            for (int i = 0; i < len; i++)
            {
                // get first rectangle
                if (lbls[i].Rect != null)
                {
                    // Labels are checked greedily in list order, so earlier labels win. A label
                    // hidden earlier no longer blocks later ones because its Rect is null.
                    _Rect r1 = (_Rect)lbls[i].Rect;

                    // remove labels outside plot if needed
                    if (allowOverlapsOutsidePlot)
                    {
                        var r = _Rect.Intersect(r1, bnds);
                        // A label is dropped when the bounds clip more than 2 pixels of its width
                        // or height. For example, a 40-pixel label running 3 pixels past the right
                        // edge intersects 37 wide and is hidden.
                        if (r1.Width - r.Width > 2 || r1.Height - r.Height > 2)
                        {
                            lbls[i].Rect = null;
                            continue;
                        }
                    }

                    // check overlaps with previous rectangles
                    for (int j = 0; j < i; j++)
                    {
                        // get second rectangle
                        if (lbls[j].Rect != null)
                        {
                            _Rect r2 = (_Rect)lbls[j].Rect;
                           
                            // remove overlapping labels if not allowed
                            if (allowOverlapsInsideLabels && r1.Contains(lbls[j].Point0.X, lbls[j].Point0.Y))
                            {
                                // Hidden when its box covers an earlier label's anchor point,
                                // otherwise when it overlaps an earlier label by more than 4
                                // pixels in both directions.
                                lbls[i].Rect = null;
                            }
                            else
                            {
                                var r = _Rect.Intersect(r1, r2);
                                if (r != _Rect.Empty && r.Width > 4 && r.Height > 4)
                                {
                                    lbls[i].Rect = null;
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Pushes a label anchor back toward the plot for the given position, allowing up to auto
        /// (10 pixels) of spill on most sides. For example, with Top, pt.Y 0, a box 12 high and
        /// pr.Top 0, the box would start at -12, past the -10 limit, so pt.Y moves down by 2.
        /// </summary>
        private _Point AdjustPoint(ChartLabelPosition position, _Point pt, _Size sz, _Rect pr)
        {
            double auto = 10;

            switch (position)
            {
                case ChartLabelPosition.Top:
                    if (pt.Y - sz.Height < pr.Top - auto)
                        pt.Y += Math.Abs(pt.Y - sz.Height - (pr.Top - auto));
                    if (pt.X + sz.Width / 2 > pr.Right)
                        pt.X -= pt.X + sz.Width / 2 - pr.Right;
                    if (pt.X - sz.Width / 2 < pr.Left - auto)
                        pt.X += Math.Abs((pt.X - sz.Width / 2) - (pr.Left - auto));
                    break;
                case ChartLabelPosition.Bottom:
                    if (pt.Y + sz.Height > pr.Bottom + auto)
                        pt.Y -= Math.Abs(pt.Y + sz.Height - pr.Bottom - auto);
                    if (pt.Y - auto / 2 < pr.Top)
                        pt.Y += Math.Abs(pt.Y - auto / 2 - pr.Top);
                    if (pt.X + sz.Width / 2 > pr.Right)
                        pt.X -= pt.X + sz.Width / 2 - pr.Right;
                    if (pt.X - sz.Width / 2 < pr.Left)
                        pt.X += Math.Abs((pt.X - sz.Width / 2) - (pr.Left - auto));
                    break;
                case ChartLabelPosition.Left:
                    if (pt.X - sz.Width < pr.Left - auto)
                        pt.X += Math.Abs((pt.X - sz.Width) - (pr.Left - auto));
                    if (pt.Y - sz.Height / 2 < pr.Top)
                        pt.Y += Math.Abs((pt.Y - sz.Height / 2) - pr.Top) + auto / 2;
                    break;
                case ChartLabelPosition.Right:
                    // For Right, a box that would end beyond the right edge plus 10 is shifted
                    // left so that it ends exactly there. A box above the top moves down past it
                    // with an extra 5 pixels.
                    if (pt.X + sz.Width > pr.Right + auto)
                        pt.X -= pt.X + sz.Width - pr.Right - auto;
                    if (pt.Y - sz.Height / 2 < pr.Top)
                        pt.Y += Math.Abs((pt.Y - sz.Height / 2) - pr.Top) + auto / 2;
                    break;
                case ChartLabelPosition.Center:
                    if (pt.X + sz.Width / 2 > pr.Right + auto)
                        pt.X -= pt.X + sz.Width / 2 - pr.Right - auto;
                    else if (pt.X - sz.Width / 2 < pr.Left - auto)
                    {
                        pt.X += Math.Abs((pt.X - sz.Width / 2) - (pr.Left - auto));
                    }
                    if (pt.Y - sz.Height / 2 < pr.Top)
                        pt.Y += Math.Abs((pt.Y - sz.Height / 2) - pr.Top) + auto / 2;
                    break;
                // Auto treats the anchor as able to extend the full width on either side. A box
                // too far right is pulled in, one too far left is pushed in, and the vertical
                // direction is clamped the same way.
                case ChartLabelPosition.Auto:
                    if (pt.X + sz.Width > pr.Right + auto)
                        pt.X -= pt.X + sz.Width - pr.Right - auto;
                    else if (pt.X - sz.Width < pr.Left - auto)
                        pt.X += Math.Abs((pt.X - sz.Width) - (pr.Left - auto));
                    if (pt.Y + sz.Height > pr.Bottom + auto)
                        pt.Y -= Math.Abs(pt.Y + sz.Height - pr.Bottom - auto);
                    if (pt.Y - auto / 2 < pr.Top)
                        pt.Y += Math.Abs(pt.Y - auto / 2 - pr.Top);
                    break;
            }
            return new _Point(pt.X, pt.Y);
        }

        private void BindX()
        {
            _xDataType = null;
            _xlabels.Clear();
            _xvals.Clear();
            List<object> xvals = _chart.GetXItems();
            if (xvals != null)
            {
                int count = xvals.Count;
                for (int i = 0; i < count; i++)
                {
                    object x = xvals[i];
                    if (x is double)
                    {
                        _xvals.Add((double)x);
                        _xDataType = DataType.Number;
                    }
                    else if (x is DateTime)
                    {
                        _xvals.Add(DataUtils.ToOADate((DateTime)x));
                        _xDataType = DataType.Date;
                    }
                    else if (x is Int64 || x is Int32 || x is Int16 || x is decimal || x is byte)
                    {
                        _xvals.Add(System.Convert.ToDouble(x));
                        _xDataType = DataType.Number;
                    }
                    _xlabels.Add(x == null ? null : x.ToString());
                }
                // Any item that did not convert, including null, leaves the value list shorter
                // than the item count.
                if (_xvals.Count == count)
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
        /// Axes from index 2 on are treated as auxiliary axes. Their limits come from the union of
        /// the visible data rectangles of the series that use them. An auxiliary axis with no
        /// series gets no data type.
        /// </summary>
        private void UpdateAuxAxes(List<IChartAxis> axes, bool isRotated)
        {
            for (int n = 2; n < axes.Count; n++)
            {
                IChartAxis ax = axes[n];
                // Collects every series bound to this axis through either its X or its Y axis.
                List<IChartSeries> ls = new List<IChartSeries>();
                for (int i = 0; i < _chart.Series.Count; i++)
                {
                    IChartSeries s = _chart.Series[i];
                    if (s.AxisX == ax || s.AxisY == ax)
                    {
                        ls.Add(s);
                    }
                }
                double min = double.NaN, max = double.NaN;
                for (int i = 0; i < ls.Count; i++)
                {
                    IChartSeries s = ls[i];
                    // Series whose visibility is Hidden or Legend are left out of the limits. If
                    // every attached series is left out, min and max stay NaN when passed to the
                    // axis.
                    if (s.Visibility != ChartSeriesVisibilityType.Hidden)
                    {
                        if (s.Visibility != ChartSeriesVisibilityType.Legend)
                        {
                            _Rect r = DataUtils.GetDataRect(s);
                            if (r != _Rect.Empty)
                            {
                                // The horizontal extent of the data rectangle feeds an X axis in
                                // an unrotated chart or a Y axis in a rotated one. Otherwise the
                                // vertical extent is used.
                                if ((ax.AxisType == AxisType.X && !isRotated) || (ax.AxisType == AxisType.Y && isRotated))
                                {
                                    if (double.IsNaN(min) || r.Left < min)
                                        min = r.Left;
                                    if (double.IsNaN(max) || r.Right > max)
                                        max = r.Right;
                                }
                                else
                                {
                                    if (double.IsNaN(min) || r.Top < min)
                                        min = r.Top;
                                    if (double.IsNaN(max) || r.Bottom > max)
                                        max = r.Bottom;
                                }
                            }
                        }
                    }
                }
                // The data type comes from the first attached series whatever its visibility.
                DataType? type = ls.Count > 0 ? (DataType?)ls[0].GetDataType(0) : null;
                axes[n].UpdateActualLimits(type, min, max, null, null);
            }
        }

        /// <summary>
        /// Converts a data point to pixels through the given axes, one coordinate per axis.
        /// Virtual, so subclasses can change the mapping used for label anchors.
        /// </summary>
        public virtual _Point Convert(_Point pt, IChartAxis ax, IChartAxis ay)
        {
            return new _Point(ax.Convert(pt.X), ay.Convert(pt.Y));
        }

        /// <summary>
        /// Linear map from the main X axis range to the pixel span, reversed when the axis is. With
        /// an axis of 0..100 over pixels 50..450, x = 25 gives 150, or 350 when reversed.
        /// </summary>
        private double _convertX(double x, double left, double right)
        {
            IChartAxis ax = _chart.AxisX;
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
        /// Screen y grows downward, so an unreversed axis maps its minimum to the bottom. With an
        /// axis of 0..10 over pixels 0..200, y = 2 gives 160, or 40 when reversed.
        /// </summary>
        private double _convertY(double y, double top, double bottom)
        {
            IChartAxis ax = _chart.AxisY;
            if (ax.Reversed)
            {
                return top + (bottom - top) * (y - ax.GetMin()) / (ax.GetMax() - ax.GetMin());
            }
            else
            {
                return bottom - (bottom - top) * (y - ax.GetMin()) / (ax.GetMax() - ax.GetMin());
            }
        }
        #endregion
    }
}
