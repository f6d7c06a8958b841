/*
 * Draws one chart and answers hit tests on what was drawn. RenderChart runs the pipeline: it reads
 * the x items with BindX, analyses the series into the shared DataInfo, works out and adjusts the
 * axis limits, lays out the legend, axes and plot area, then draws the axes, the series and the
 * legend. The plotters and the hit tester are built on first use around the chart that RenderChart
 * stores, and every plotter shares the same DataInfo. While the series are plotted they register
 * hit areas, which HitTest, HitTest by series and RenderDataLabels read afterwards, so those calls
 * only find data after a render. The axis limits go through lists kept on the FlexChart, so the
 * chart passed in must be a FlexChart for the casts to succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CoreGraphics;
using UIKit;
using DorviRo;
using DorviRo.Plotters;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
    /// <summary>
    /// The renderer class，which is used to render chart.
    /// </summary>
    internal class ChartRenderer : ChartRendererBase
    {
        /// <summary>
        /// Set by RenderChart, not by the constructor, so the lazily built plotters and hit tester
        /// must not be touched before the first render.
        /// </summary>
        protected IChart _chart;
        /// <summary>
        /// Starts each render as the margin-reduced control bounds, then layoutSingle replaces it
        /// with the final plot area that HitTest and RenderDataLabels test points against.
        /// </summary>
        private _Rect _plotRect;
        /// <summary>
        /// One DataInfo instance is handed to every plotter when it is created, so Analyse in
        /// RenderChart refills the data that all plotters read on the next pass.
        /// </summary>
        protected DataInfo _dataInfo = new DataInfo();
        /// <summary>
        /// Each plotter is created once and reused for every series of its kind.
        /// GetPlotter(ChartType) rewrites its Flags before each use.
        /// </summary>
        LinePlotter _linePlotter;
        AreaPlotter _areaPlotter;
        ColumnPlotter _columnPlotter;
        BubblePlotter _bubblePlotter;
        FinancialPlotter _financialPlotter;
        WaterfallPlotter _waterfallPlotter;
        /// <summary>
        /// Null until RenderData first asks for it. RenderData clears it each pass, the plotters
        /// fill it, and both HitTest overloads and RenderDataLabels read its areas.
        /// </summary>
        HitTester _hitTester;
        /// <summary>
        /// Filled by BindX with the type of the last numeric or date x item it met. RenderChart
        /// falls back to it when DataInfo reports no x data type.
        /// </summary>
        DataType? _xDataType;
        /// <summary>
        /// Bounds of the data labels drawn in the last RenderDataLabels call, each tagged with its
        /// data point; the list is emptied at the start of every call.
        /// </summary>
        List<RectArea> _lblAreas = new List<RectArea>();
        /// <summary>
        /// After BindX at most one of _xvals and _xlabels has entries: _xvals when every x item is
        /// numeric or a date, otherwise _xlabels.
        /// </summary>
        List<double> _xvals = new List<double>();
        List<string> _xlabels = new List<string>();
        /// <summary>
        /// Views created during a data-label loading pass and added to the chart; the next loading
        /// pass removes them before adding new ones.
        /// </summary>
        List<UIView> _dataLabels = new List<UIView>();
        /// <summary>
        /// Create the instance of renderer.
        /// </summary>
        /// <param name="chart">The chart part is used to render.</param>
        public ChartRenderer(IChart chart)
        {
        }

        /// <summary>
        /// Gets the plot region.
        /// </summary>
        public _Rect PlotRect
        {
            get
            {
                return _plotRect;
            }
        }
        /// <summary>
        /// Gets the data information.
        /// </summary>
        public DataInfo DataInfo
        {
            get
            {
                return _dataInfo;
            }
        }

        protected LinePlotter LinePlotter
        {
            get
            {
                // Created with the chart stored at first access; later renders reuse this instance
                // and its shared DataInfo.
                if (_linePlotter == null)
                {
                    _linePlotter = new LinePlotter(_chart, _dataInfo);
                }
                return _linePlotter;
            }
        }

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
                if(_waterfallPlotter == null)
                {
                    // Like the other plotters, the waterfall plotter is built once and shared by
                    // all waterfall series.
                    _waterfallPlotter = new WaterfallPlotter(_chart, _dataInfo);
                }
                return _waterfallPlotter;
            }
        }

        private HitTester HitTester
        {
            get
            {
                if (_hitTester == null)
                {
                    // The hit tester is shared by every plotter that RenderData uses, so the areas
                    // of all series gather in one place.
                    _hitTester = new HitTester(_chart);
                }
                return _hitTester;
            }
        }

        /// <summary>
        /// Renders the chart.
        /// </summary>
        /// <param name="chart">The chart which will be rendered.</param>
        /// <param name="engine">The device for interface-independent drawing.</param>
        /// <param name="w">The width of control.</param>
        /// <param name="h">The height of control.</param>
        public void RenderChart(IChart chart, IRenderEngine engine, double w, double h)
        {
            // Both fields are set here, and _chartBase is what the data-label code casts to
            // ChartBase, so a render must come before labels are drawn.
            _chartBase = _chart = chart;
            _Size size = new _Size(w, h);
            var chartMargin = chart.GetMargin();
            // Bounds are the control size minus the chart margin. For example, w = 400, h = 300
            // and a margin of 10 on each side give (10, 10, 380, 280).
            _Rect bounds = new _Rect(chartMargin.Left, chartMargin.Top, w - chartMargin.Left - chartMargin.Right, h - chartMargin.Top - chartMargin.Bottom);
            // Provisional plot area only; layoutSingle overwrites it once the legend, titles and
            // axes have taken their space.
            _plotRect = bounds;

            bool isRotated = chart.IsRotated();

            ChartStackingType stacked = chart.Stacking;

            var axisX = chart.AxisX;
            var axisY = chart.AxisY;

            // Must run before Analyse, because Analyse receives the _xvals that BindX fills.
            BindX();

            var series = chart.Series;
            // Numeric x values are passed only when BindX kept some, otherwise null. A log scale
            // counts as on for an axis whenever its LogBase is above zero.
            _dataInfo.Analyse(series, isRotated, stacked, _xvals != null && _xvals.Count > 0 ? _xvals : null, axisX.LogBase > 0, axisY.LogBase > 0);

            // Data-space rectangle: Left/Width hold the X range and Top/Height the Y range, so Top
            // is the Y minimum, not a screen top. X from 0 to 10 and Y from 5 to 25 give (0, 5,
            // 10, 20).
            _Rect axisLimits = new _Rect(_dataInfo.getMinX(), _dataInfo.getMinY(),
                                     _dataInfo.getMaxX() - _dataInfo.getMinX(), _dataInfo.getMaxY() - _dataInfo.getMinY());
            if (isRotated)
            {
                // For rotated charts the ranges trade places so the horizontal range carries Y
                // data: (0, 5, 10, 20) becomes (5, 0, 20, 10).
                axisLimits = new _Rect(axisLimits.Top, axisLimits.Left, axisLimits.Height, axisLimits.Width);
            }

            // The plotter chosen for the chart as a whole, with no series given, clears its state
            // and gets the first chance to widen the limits.
            var plotter = GetPlotter();
            plotter.Clear();
            axisLimits = plotter.AdjustLimits(axisLimits);

            var hasHighLowOpenClose = false;
            var hasLine = false;
            // Each series uses its own chart type when set, otherwise the chart's, to find out
            // whether any financial or spline series is mixed in.
            for (var i = 0; i < series.Count; i++)
            {
                var chartType = series[i].ChartType ?? chart.ChartType;
                if (chartType == ChartType.Candlestick || chartType == ChartType.HighLowOpenClose)
                {
                    hasHighLowOpenClose = true;
                }
                else if (chartType == ChartType.Spline || chartType == ChartType.SplineSymbols || chartType == ChartType.SplineArea)
                {
                    hasLine = true;
                }
            }

            // adjust axis limits
            if (hasHighLowOpenClose && plotter != FinancialPlotter)
            {
                // Financial series need the financial plotter's extra room even when the main
                // plotter is a different one. When the main plotter is already financial, the
                // limits were adjusted at the call above.
                axisLimits = FinancialPlotter.AdjustLimits(axisLimits);
            }
            // Spline series mixed into a chart whose own type name does not start with Spline get
            // the line plotter's spline adjustment on top of the main one.
            if (hasLine && !chart.ChartType.ToString().StartsWith("Spline"))
            {
                axisLimits = LinePlotter.AdjustSplineLimits(axisLimits);
            }

            // The initial limits are recorded only while the list holds fewer than two entries, so
            // the first render's limits stay and later renders append nothing. The X list gets
            // Left then Right, and the Y list gets Top then Bottom, which are the minimum and
            // maximum in data space.
            if (((FlexChart)_chart).AxisXInitM.Count < 2)
            {
                ((FlexChart)_chart).AxisXInitM.Add(axisLimits.Left);
                ((FlexChart)_chart).AxisXInitM.Add(axisLimits.Right);
            }
            if (((FlexChart)_chart).AxisYInitM.Count < 2)
            {
                ((FlexChart)_chart).AxisYInitM.Add(axisLimits.Top);
                ((FlexChart)_chart).AxisYInitM.Add(axisLimits.Bottom);
            }

            // update axes
            if (isRotated)
            {
                // exchange y and x axes
                DataType? dataTypeX = _dataInfo.GetDataTypeX();
                // Data-derived type first, then the type BindX found from the chart's x items.
                if (dataTypeX == null)
                {
                    dataTypeX = _xDataType;
                }

                // Copies any stored limits onto the axes before UpdateActualLimits runs with the
                // freshly computed ranges.
                ExchangeAxesMinAndMax((ChartAxis)axisX, (ChartAxis)axisY, isRotated,
                    axisLimits.Left, axisLimits.Right, axisLimits.Top, axisLimits.Bottom);

                // Rotated: the horizontal axis shows the Y data, so it takes the Y data type and
                // no labels, while the vertical axis takes the x type, labels and values.
                axisX.UpdateActualLimits(_dataInfo.GetDataTypeY(), axisLimits.Left, axisLimits.Right, null, null);
                axisY.UpdateActualLimits(dataTypeX, axisLimits.Top, axisLimits.Bottom, _xlabels, _xvals);
            }
            else
            {
                DataType? dataTypeX = _dataInfo.GetDataTypeX();
                if (dataTypeX == null)
                {
                    dataTypeX = _xDataType;
                }

                ExchangeAxesMinAndMax((ChartAxis)axisX, (ChartAxis)axisY, isRotated,
                    axisLimits.Left, axisLimits.Right, axisLimits.Top, axisLimits.Bottom);
                // Unrotated: the X axis gets the x type with the category labels or numeric x
                // values, and the Y axis gets only the value range.
                axisX.UpdateActualLimits(dataTypeX, axisLimits.Left, axisLimits.Right, _xlabels, _xvals);
                axisY.UpdateActualLimits(_dataInfo.GetDataTypeY(), axisLimits.Top, axisLimits.Bottom, null, null);
            }
            // The chart style's font becomes the engine default before titles, axes and labels are
            // measured.
            var plotStyle = ((IStyleProvider)chart).GetStyle();
            if (plotStyle != null && plotStyle.Font != null)
            {
                engine.SetFont(plotStyle.Font as C1Font);
            }

            // render header/footer
            bounds = DrawTitle(engine, bounds, _chart.Header, false);
            bounds = DrawTitle(engine, bounds, _chart.Footer, true);

            var usedAxes = _chart.GetAxes();

            // Stays true when there are no series at all, which also hides the dynamic labels of
            // every axis.
            var allSeriesHidden = true;
            foreach (IChartSeries item in series)
            {
                if (item.Visibility != ChartSeriesVisibilityType.Hidden)
                {
                    allSeriesHidden = false;
                    break;
                }
            }

            foreach (ChartAxis item in usedAxes)
            {
                item.isLabelHidenInDynamic = allSeriesHidden;
            }

            // handle unbound axes
            UpdateAuxAxes(usedAxes, isRotated);

            // Layout must come first, since the axis rectangles, the plot rectangle and the legend
            // rectangle it sets are used by the drawing calls that follow.
            Layout(engine, bounds, size);
            chart.OnRendering(engine, w, h);
            RenderAxes(engine, usedAxes);
            chart.OnRenderingData(engine);
            // Plotting also fills the hit tester, so hit tests and data labels see this pass's
            // areas only after this call.
            RenderData(chart, engine, plotter);

            var legend = _chart.Legend;
            if (legend.Position != ChartPositionType.None)
            {
                // _legendPosition and _legendRect come from MeasureLegend, which Layout called
                // when the legend position is not None.
                legend.Render(engine, _legendPosition, _legendRect);
            }
        }

        /// <summary>
        /// This copies stored initial limits and actual limits onto the axes, but only for lists
        /// that hold exactly two entries. When rotated, the horizontal axis takes the Y actual-limit
        /// list and the vertical axis the X one, while the initial-limit lists, recorded from the
        /// already swapped limits, go to the matching screen axis.
        /// </summary>
        private void ExchangeAxesMinAndMax(ChartAxis ax, ChartAxis ay, bool rotated, double dataXMin, double dataXMax, double dataYMin, double dataYMax)
        {
            if (rotated)
            {
                // The initial-limit lists were filled from the already swapped limits, so they go
                // to the horizontal and vertical axes unchanged in both branches.
                var flexChart = (FlexChart)ax.Chart;
                if (flexChart.AxisXInitM.Count == 2)
                {
                    ax._initMin = flexChart.AxisXInitM[0];
                    ax._initMax = flexChart.AxisXInitM[1];
                }
                if (flexChart.AxisYInitM.Count == 2)
                {
                    ay._initMin = flexChart.AxisYInitM[0];
                    ay._initMax = flexChart.AxisYInitM[1];
                }

                // Only this pair is crossed in the rotated case: axisYM goes to the horizontal
                // axis and axisXM to the vertical one.
                if (flexChart.axisYM.Count == 2)
                {
                    ax.actualMin = flexChart.axisYM[0];
                    ax.actualMax = flexChart.axisYM[1];
                }
                if (flexChart.axisXM.Count == 2)
                {
                    ay.actualMin = flexChart.axisXM[0];
                    ay.actualMax = flexChart.axisXM[1];
                }
            }
            else
            {
                var flexChart = (FlexChart)ax.Chart;
                if (flexChart.AxisXInitM.Count == 2)
                {
                    ax._initMin = flexChart.AxisXInitM[0];
                    ax._initMax = flexChart.AxisXInitM[1];
                }
                if (flexChart.AxisYInitM.Count == 2)
                {
                    ay._initMin = flexChart.AxisYInitM[0];
                    ay._initMax = flexChart.AxisYInitM[1];
                }

                if (flexChart.axisXM.Count == 2)
                {
                    ax.actualMin = flexChart.axisXM[0];
                    ax.actualMax = flexChart.axisXM[1];
                }
                if (flexChart.axisYM.Count == 2)
                {
                    ay.actualMin = flexChart.axisYM[0];
                    ay.actualMax = flexChart.axisYM[1];
                }
            }
        }

        /// <summary>
        /// The legend is measured first and returns the rectangle left over, which layoutSingle
        /// then shares among the axes and the plot area.
        /// </summary>
        internal virtual void Layout(IRenderEngine engine, _Rect rect, _Size size)
        {
            // legends
            if (_chart.Legend.Position != ChartPositionType.None)
            {
                rect = MeasureLegend(engine, _chart.Legend, rect);
            }
            layoutSingle(engine, rect, size);
        }

        /// <summary>
        /// Axes are drawn in list order, after layout has given each one its rectangle.
        /// </summary>
        internal virtual void RenderAxes(IRenderEngine engine, IList<IChartAxis> axes)
        {
            for (var i = 0; i < axes.Count; i++)
            {
                axes[i].Render(engine);
            }
        }

        private void RenderData(IChart chart, IRenderEngine engine, IPlotter plotter)
        {
            // Cleared so the areas reflect only the series drawn in this pass.
            HitTester.Clear();

            for (var i = 0; i < chart.Series.Count; i++)
            {
                var series = chart.Series[i];
                IPlotter ip = plotter;

                //get the plotter for the specific series
                ip = GetPlotter(series);

                // Only Visible and Plot series are drawn and registered for hit testing. Other
                // visibility values, such as Hidden and Legend, are skipped.
                if (series.Visibility == ChartSeriesVisibilityType.Visible || series.Visibility == ChartSeriesVisibilityType.Plot)
                {
                    ip.HitTester = HitTester;
                    ip.PlotSeries(engine, series);
                }
            }
        }

        /// <summary>
        /// Gets the hit test information.
        /// </summary>
        /// <param name="pt">A '_Point' instance specifies the logic data's coordinate.</param>
        /// <returns>The hit test information.</returns>
        public ChartHitTestInfo HitTest(_Point pt)
        {
            // Before the first render there is nothing to test, so null is returned rather than an
            // empty result.
            if (_chart == null)
                return null;

            ChartHitTestInfo ht = new ChartHitTestInfo(_chart, pt, ChartElementType.None);

            // The regions are tried in a fixed order: header, footer, legend, then the plot and
            // axis area. The first rectangle that contains the point decides the element.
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
                // The legend returns an item index, which is used as a series index only when it
                // falls in 0 to Series.Count - 1.
                int index = _chart.Legend.HitTest(pt.X, pt.Y);
                if (index >= 0 && index < _chart.Series.Count)
                {
                    ht.SetData(_chart.Series[index]);
                }
            }
            else
            {
                // A NaN coordinate counts as inside, so a point with only X or only Y given is
                // tested along that one dimension. The edges of the plot rectangle count as
                // inside.
                var inX = double.IsNaN(pt.X) || pt.X >= _plotRect.Left && pt.X <= _plotRect.Right;
                var inY = double.IsNaN(pt.Y) || pt.Y >= _plotRect.Top && pt.Y <= _plotRect.Bottom;
                // hit DataPoint in plot Rect
                if (_hitTester != null && inX & inY)
                {
                    // A data point can be attached even when the element below turns out to be an
                    // axis, since the element is chosen apart from the data hit.
                    var ret = _hitTester.HitTest(pt);
                    if (ret != null && ret.Area != null)
                    {
                        ht.SetDataPoint(ret.Area.Tag as ChartDataPoint);
                        ht.Distance = ret.Distance;
                    }
                }

                // Axis rectangles are checked before the plot area, so a point on an axis inside
                // the plot reports the axis.
                if (_chart.AxisX.Rect.Contains(pt.X, pt.Y))
                    ht.ChartElement = ChartElementType.AxisX;
                else if (_chart.AxisY.Rect.Contains(pt.X, pt.Y))
                    ht.ChartElement = ChartElementType.AxisY;
                else if (_plotRect.Contains(pt.X, pt.Y))
                    ht.ChartElement = ChartElementType.PlotArea;
                else
                    ht.ChartElement = ChartElementType.ChartArea;
            }

            return ht;
        }

        /// <summary>
        /// Gets the hit test information.
        /// </summary>
        /// <param name="pt">A '_Point' instance specifies the logic data's coordinate.</param>
        /// <param name="seriesIndex">The index of the series to test.</param>
        /// <returns>The hit test information of the data point in the series; otherwise, null.</returns>
        public ChartHitTestInfo HitTest(_Point pt, int seriesIndex)
        {
            // Requires a completed render with plotted series; otherwise, or when nothing in that
            // series is hit, the result is null.
            if (_chart != null && _hitTester != null)
            {
                var ret = _hitTester.HitTestSeries(pt, seriesIndex);
                if (ret != null && ret.Area != null)
                {
                    ChartHitTestInfo ht = new ChartHitTestInfo(_chart, pt, ChartElementType.None);
                    ht.SetDataPoint(ret.Area.Tag as ChartDataPoint);
                    ht.Distance = ret.Distance;
                    return ht;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the plotter for the specified chart type.
        /// </summary>
        /// <param name="series">The Series containing the chart type.</param>
        /// <returns>The plotter for the specified chart type.</returns>
        protected virtual IPlotter GetPlotter(IChartSeries series = null)
        {
            // Waterfall wins over every chart type: a waterfall series gets the waterfall plotter,
            // and with no series given, any waterfall series in the chart makes it the main
            // plotter.
            if (series is IWaterfall || 
                (series == null && _chart.Series.Any(s => s is IWaterfall)))
            {
                return WaterfallPlotter;
            }
            else
            {
                // The series' own chart type applies when set; otherwise the chart's type is used,
                // and it is also used when no series is given.
                var chartType = series == null || series.ChartType == null ? _chart.ChartType : series.ChartType.Value;
                return GetPlotter(chartType);
            }
        }

        protected IPlotter GetPlotter(ChartType chartType)
        {
            // Any chart type not listed below leaves this null, so callers get no plotter for it.
            IPlotter ip = null;
            switch (chartType)
            {
                case ChartType.Line:
                    LinePlotter linePlotter = LinePlotter;
                    // Several chart types share one plotter instance and differ only in Flags, so
                    // the flags set by the last call decide how the next PlotSeries draws.
                    linePlotter.Flags = PlotterFlags.Lines;
                    ip = linePlotter;
                    break;
                case ChartType.Scatter:
                    LinePlotter linePlotter2 = LinePlotter;
                    linePlotter2.Flags = PlotterFlags.Symbols;
                    ip = linePlotter2;
                    break;
                case ChartType.LineSymbols:
                    LinePlotter linePlotter3 = LinePlotter;
                    linePlotter3.Flags = PlotterFlags.Symbols | PlotterFlags.Lines;
                    ip = linePlotter3;
                    break;
                case ChartType.Area:
                    AreaPlotter areaPlotter1 = AreaPlotter;
                    areaPlotter1.Flags = PlotterFlags.None;
                    ip = areaPlotter1;
                    break;
                case ChartType.Spline:
                    LinePlotter linePlotter4 = LinePlotter;
                    linePlotter4.Flags = PlotterFlags.Lines | PlotterFlags.Splines;
                    ip = linePlotter4;
                    break;
                case ChartType.SplineSymbols:
                    LinePlotter linePlotter5 = LinePlotter;
                    linePlotter5.Flags = PlotterFlags.Symbols | PlotterFlags.Lines | PlotterFlags.Splines;
                    ip = linePlotter5;
                    break;
                case ChartType.SplineArea:
                    AreaPlotter areaPlotter2 = AreaPlotter;
                    areaPlotter2.Flags = PlotterFlags.Lines | PlotterFlags.Splines;
                    ip = areaPlotter2;
                    break;
                case ChartType.Column:
                    // Column and Bar share one plotter with unchanged flags.
                    ip = ColumnPlotter;
                    break;
                case ChartType.Bar:
                    ip = ColumnPlotter;
                    break;
                case ChartType.Bubble:
                    ip = BubblePlotter;
                    break;
                case ChartType.Candlestick:
                    FinancialPlotter financialPlotter1 = FinancialPlotter;
                    financialPlotter1.Flags = PlotterFlags.Candle;
                    ip = financialPlotter1;
                    break;
                case ChartType.HighLowOpenClose:
                    FinancialPlotter financialPlotter2 = FinancialPlotter;
                    financialPlotter2.Flags = PlotterFlags.None;
                    ip = financialPlotter2;
                    break;
            }
            return ip;
        }

        /// <summary>
        /// Works in coordinates relative to rect (0 to w, 0 to h) and adds rect.Left and rect.Top
        /// at the end. The first pass shrinks the plot edges by each axis's thickness, and the
        /// second pass gives every axis its rectangle around the settled plot area.
        /// </summary>
        private void layoutSingle(IRenderEngine engine, _Rect rect, _Size size)
        {
            var w = rect.Width;
            var h = rect.Height;
            // No axis may be thicker than three quarters of the other dimension. For horizontal
            // axes the length is the width; for vertical axes the length is stored as the width
            // (h) and the thickness as the height.
            _Size maxAxisHSize = new _Size(w, 0.75 * h);
            _Size maxAxisVSize = new _Size(h, 0.75 * w);
            var left = 0.0;
            var top = 0.0;
            var right = w;
            var bottom = h;

            var plotLeft = 0.0;
            var plotTop = 0.0;
            var plotRight = w;
            var plotBottom = h;

            List<IChartAxis> list = _chart.GetAxes();
            for (var i = 0; i < list.Count; i++)
            {
                var axis = list[i];
                var origin = axis.Origin;
                if (axis.AxisType == AxisType.X)
                {
                    var logHeight = axis.GetHeight(engine, w);
                    if (logHeight > maxAxisHSize.Height)
                    {
                        logHeight = maxAxisHSize.Height;
                    }
                    axis.DesiredSize = new _Size(maxAxisHSize.Width, logHeight);

                    if (_chart.IsRotated())
                    {
                        // The origin is in category-index space, where the categories span from
                        // getOrigin() - 0.5 to getEnd() + 0.5, and is mapped linearly onto the Y
                        // axis range. With getOrigin() = 0 and getEnd() = 4 the span is -0.5 to
                        // 4.5, so an origin of 2 gives ratio 0.5 and lands midway between the Y
                        // minimum and maximum.
                        var ratio = (origin - (_dataInfo.getOrigin() - 0.5)) / (_dataInfo.getEnd() + 0.5 - (_dataInfo.getOrigin() - 0.5));
                        origin = _chart.AxisY.GetMin() + ratio * (_chart.AxisY.GetMax() - _chart.AxisY.GetMin());
                    }

                    // The axis crosses the plot only when the origin lies strictly between the Y
                    // axis minimum and maximum; NaN or a value at an edge puts the axis outside
                    // the plot.
                    var hasOrigin = axis.HasOrigin = !double.IsNaN(origin) && origin > _chart.AxisY.GetMin() && origin < _chart.AxisY.GetMax();
                    var position = axis.Position;
                    if (position == ChartPositionType.Auto)
                        position = ChartPositionType.Bottom;

                    if (position == ChartPositionType.Bottom)
                    {
                        // Half the annotation width is kept free at each end so the first and last
                        // labels are not cut off.
                        left = Math.Max(left, axis.AnnoSize.Width * 0.5);
                        right = Math.Min(right, w - axis.AnnoSize.Width * 0.5);
                        if (hasOrigin)
                        {
                            // _convertY uses the plot edges as they stand after the earlier axes,
                            // so axis order in the list affects the result.
                            var yy = _convertY(origin, plotTop, plotBottom);
                            // A crossing axis takes space only for the part that sticks out below
                            // the plot. With plotBottom = 300, yy = 290 and height 20, it sticks
                            // out by 10, so plotBottom becomes 290.
                            plotBottom -= Math.Max(0, yy + logHeight - plotBottom);
                        }
                        else
                        {
                            plotBottom -= logHeight;
                        }
                    }
                    else if (position == ChartPositionType.Top)
                    {
                        left = Math.Max(left, axis.AnnoSize.Width * 0.5);
                        right = Math.Min(right, w - axis.AnnoSize.Width * 0.5);
                        if (hasOrigin)
                        {
                            var yy = _convertY(origin, plotTop, plotBottom);
                            // Mirror of the bottom case: with plotTop = 0, yy = 10 and height 20,
                            // the axis reaches 10 above the plot, so plotTop moves down by 10.
                            plotTop += Math.Max(0, plotTop - (yy - logHeight));
                        }
                        else
                        {
                            plotTop += logHeight;
                        }
                    }

                }
                else if (axis.AxisType == AxisType.Y)
                {
                    var logHeight = axis.GetHeight(engine, h);
                    if (logHeight > maxAxisVSize.Height)
                    {
                        logHeight = maxAxisVSize.Height;
                    }
                    axis.DesiredSize = new _Size(maxAxisVSize.Width, logHeight);

                    var type = _dataInfo.GetDataTypeX();
                    // For vertical axes the origin is remapped from category space only when the x
                    // data are dates and the chart is not rotated.
                    if (type == DataType.Date && !_chart.IsRotated())
                    {
                        var ratio = (origin - (_dataInfo.getOrigin() - 0.5)) / (_dataInfo.getEnd() + 0.5 - (_dataInfo.getOrigin() - 0.5));
                        origin = _chart.AxisX.GetMin() + ratio * (_chart.AxisX.GetMax() - _chart.AxisX.GetMin());
                    }

                    var hasOrigin = axis.HasOrigin =
                                 !double.IsNaN(origin) && origin > _chart.AxisX.GetMin() && origin < _chart.AxisX.GetMax();
                    var position = axis.Position;
                    if (position == ChartPositionType.Auto)
                        position = ChartPositionType.Left;

                    if (position == ChartPositionType.Left)
                    {
                        top = Math.Max(top, axis.AnnoSize.Width * 0.5);
                        bottom = Math.Min(bottom, h - axis.AnnoSize.Width * 0.5);
                        if (hasOrigin)
                        {
                            var xx = _convertX(origin, plotLeft, plotRight);
                            // A left axis crossing at the origin takes only the part of its
                            // thickness that reaches past the left plot edge.
                            plotLeft += Math.Max(0, plotLeft - (xx - logHeight));
                        }
                        else
                        {
                            plotLeft += logHeight;
                        }

                    }
                    else if (position == ChartPositionType.Right)
                    {
                        top = Math.Max(top, axis.AnnoSize.Width * 0.5);
                        bottom = Math.Min(bottom, h - axis.AnnoSize.Width * 0.5);
                        if (hasOrigin)
                        {
                            var xx = _convertX(origin, plotLeft, plotRight);
                            plotRight -= Math.Max(0, xx + logHeight - plotRight);
                        }
                        else
                        {
                            plotRight -= logHeight;
                        }
                    }
                }
            }

            // NaN in a plot margin means automatic layout. A set Left or Top is taken from the
            // control edge, and a set Right or Bottom is taken from the full control size, so both
            // ignore the legend and title space in rect.
            var plotMargin = _chart.GetPlotMargin();
            if (!double.IsNaN(plotMargin.Left))
            {
                left = plotLeft = plotMargin.Left;
            }
            else
            {
                // Automatic edges keep the tighter of the label inset and the axis inset, then
                // shift from rect-relative to control coordinates.
                left = plotLeft = Math.Max(left, plotLeft) + rect.Left;
            }
            if (!double.IsNaN(plotMargin.Right))
            {
                right = plotRight = size.Width - plotMargin.Right;
            }
            else
            {
                right = plotRight = Math.Min(right, plotRight) + rect.Left;
            }
            if (!double.IsNaN(plotMargin.Top))
            {
                top = plotTop = plotMargin.Top;
            }
            else
            {
                top = plotTop = Math.Max(top, plotTop) + rect.Top;
            }
            if (!double.IsNaN(plotMargin.Bottom))
            {
                bottom = plotBottom = size.Height - plotMargin.Bottom;
            }
            else
            {
                bottom = plotBottom = Math.Min(bottom, plotBottom) + rect.Top;
            }

            // Width and height are held to at least 1 even when the axes and margins use up all
            // the space.
            w = Math.Max(1, right - left);
            h = Math.Max(1, bottom - top);
            _plotRect = new _Rect(left, top, w, h);
            var plotRect = _plotRect;

            // The plot background and border are drawn here, before the axes and series, so they
            // sit beneath them.
            var style = ((IStyleProvider)_chart).GetStyle("Plot");
            if (style != null)
            {
                if (style.Fill != null || style.Stroke != null)
                {
                    engine.SetStroke(style.Stroke);
                    engine.SetStrokeThickness(style.StrokeThickness);
                    engine.SetStrokePattern(style.StrokePattern);
                    engine.SetFill(style.Fill);
                    engine.DrawRect(left, top, w, h);
                }
            }

            // layout axes
            for (var i = 0; i < list.Count; i++)
            {
                // Second pass: the plot rectangle is now fixed, and plotTop, plotBottom, plotLeft
                // and plotRight serve as cursors that stack further axes outward.
                var this_axis = list[i];
                var origin = this_axis.Origin;
                if (this_axis.AxisType == AxisType.X)
                {
                    _Rect axisRect = new _Rect();
                    var position = this_axis.Position;
                    if (position == ChartPositionType.Auto)
                        position = ChartPositionType.Bottom;
                    if (!this_axis.HasOrigin)
                    {
                        // render axis out of plot
                        if (position == ChartPositionType.Bottom)
                        {
                            // Axes outside the plot are stacked. Two bottom axes of height 20 and
                            // 15 sit at plotBottom and at plotBottom + 20.
                            axisRect = new _Rect(left, plotBottom, w, this_axis.DesiredSize.Height);
                            plotBottom += this_axis.DesiredSize.Height;
                        }
                        else if (position == ChartPositionType.Top)
                        {
                            axisRect = new _Rect(left, plotTop - this_axis.DesiredSize.Height, w, this_axis.DesiredSize.Height);
                            plotTop -= this_axis.DesiredSize.Height;
                        }
                        else
                        {
                            // Any other position gets a one-unit-high strip at the top edge of the
                            // plot.
                            axisRect = new _Rect(left, plotTop, w, 1);
                        }
                    }
                    else
                    {
                        if (_chart.IsRotated())
                        {
                            var ratio = (origin - (_dataInfo.getOrigin() - 0.5)) / (_dataInfo.getEnd() + 0.5 - (_dataInfo.getOrigin() - 0.5));
                            origin = _chart.AxisY.GetMin() + ratio * (_chart.AxisY.GetMax() - _chart.AxisY.GetMin());
                        }
                        // A crossing axis is placed at the origin's screen Y inside the final plot
                        // rectangle rather than at the running edges.
                        var yy = _convertY(origin, plotRect.Top, plotRect.Bottom);
                        if (position == ChartPositionType.Bottom)
                        {
                            axisRect = new _Rect(left, yy, w, this_axis.DesiredSize.Height);
                            plotBottom += Math.Max(0, axisRect.Bottom - plotRect.Bottom);
                        }
                        else if (position == ChartPositionType.Top)
                        {
                            axisRect = new _Rect(left, yy - this_axis.DesiredSize.Height, w, this_axis.DesiredSize.Height);
                            plotTop -= Math.Max(0, plotRect.Top - axisRect.Top);
                        }
                    }
                    // Each axis receives its own rectangle together with the shared final plot
                    // rectangle.
                    this_axis.Layout(axisRect, plotRect);
                }
                else if (this_axis.AxisType == AxisType.Y)
                {
                    _Rect axisRect = new _Rect();
                    var position = this_axis.Position;
                    if (position == ChartPositionType.Auto)
                        position = ChartPositionType.Left;
                    if (!this_axis.HasOrigin)
                    {
                        // render axis out of plot
                        if (position == ChartPositionType.Left)
                        {
                            // Vertical axis rectangles keep the rotated form: X is the outer edge,
                            // Width is the axis length h, and Height is the thickness.
                            axisRect = new _Rect(plotLeft - this_axis.DesiredSize.Height, top, h, this_axis.DesiredSize.Height);
                            plotLeft -= this_axis.DesiredSize.Height;
                        }
                        else if (position == ChartPositionType.Right)
                        {
                            axisRect = new _Rect(plotRight, top, h,  this_axis.DesiredSize.Height);
                            plotRight += this_axis.DesiredSize.Height;
                        }
                        else
                        {
                            axisRect = new _Rect(plotLeft, top, h, 1);
                        }
                    }
                    else
                    {
                        var type = _dataInfo.GetDataTypeX();
                        if (type == DataType.Date && !_chart.IsRotated())
                        {
                            var ratio = (origin - (_dataInfo.getOrigin() - 0.5)) / (_dataInfo.getEnd() + 0.5 - (_dataInfo.getOrigin() - 0.5));
                            origin = _chart.AxisX.GetMin() + ratio * (_chart.AxisX.GetMax() - _chart.AxisX.GetMin());
                        }
                        // The origin's screen X inside the final plot rectangle decides where a
                        // crossing vertical axis sits.
                        var xx = _convertX(origin, plotRect.Left, plotRect.Right);
                        if (position == ChartPositionType.Left)
                        {
                            axisRect = new _Rect(xx - this_axis.DesiredSize.Height, top, h, this_axis.DesiredSize.Height);
                            plotLeft -= this_axis.DesiredSize.Height;
                        }
                        else if (position == ChartPositionType.Right)
                        {
                            axisRect = new _Rect(xx, top, h, this_axis.DesiredSize.Height);
                            plotRight += this_axis.DesiredSize.Height;
                        }
                    }
                    this_axis.Layout(axisRect, plotRect);
                }
            }
        }

        /// <summary>
        /// Reads the hit areas that the plotters registered, so it needs a completed RenderData.
        /// For each labelled point it either draws the text with an optional connecting line, or,
        /// while the chart reports data-label loading, stores a position on the point and raises
        /// the loading event instead.
        /// </summary>
        internal void RenderDataLabels(IRenderEngine engine)
        {
            _lblAreas.Clear();
            IChartDataLabel dataLabel = _chart.DataLabel;
            ChartLabelPosition position = dataLabel.Position;
            IList<IChartSeries> series = _chart.Series;
            int numSeries = series.Count;
            bool border = dataLabel.Border;
            var style = ((IStyleProvider)dataLabel).GetStyle();
            // The engine's fill and stroke both take the label style's stroke value.
            engine.SetFill(style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetStroke(style.Stroke);
            engine.SetFont(style.Font as C1Font);
            var boder_style = ((IStyleProvider)dataLabel).GetStyle("Border");
            if (!dataLabel.Border)
            {
                // Without a border the border style is kept but its stroke thickness is set to
                // zero before the text is drawn.
                boder_style.StrokeThickness = 0;
            }
            int offset = dataLabel.Offset;
            int padding = 2;
            var connectingLine = dataLabel.ConnectingLine;

            // An offset of zero becomes 16 when a connecting line is shown, so the line has
            // length. With a border, 2 is taken off again. For example, Offset 0, ConnectingLine
            // on and Border on give 14, and the text then sits 14 + 2 = 16 from the point.
            if (offset == 0)
                offset = connectingLine ? 16 : 0;

            if (border)
                offset -= padding;

            // The plot rectangle is grown by one unit on every side so points lying on its edges
            // still get labels.
            var extendedPlots = new _Rect(_plotRect.Left - 1, _plotRect.Top - 1, _plotRect.Width + 2, _plotRect.Height + 2);
            bool labelsReset = false;
            for (var i = 0; i < numSeries; ++i)
            {
                IChartSeries ser = series[i];
                IDataLabelProvider dlp = ser as IDataLabelProvider;

                IList<IHitArea> areas = _hitTester.GetArea(i);
                if (areas != null)
                {
                    for (int k = areas.Count, j = 0; j < k; ++j)
                    {
                        var dataPoint = areas[j].Tag as ChartDataPoint;
                        // A series that provides its own label rule can turn off single points;
                        // those points get no label.
                        if (dlp != null && !dlp.IsDataLabel(dataPoint))
                        {
                            dataPoint = null;
                        }
                        if (dataPoint != null)
                        {
                            var chi = new ChartHitTestInfo(_chart, default(_Point), ChartElementType.None);
                            chi.SetDataPoint(dataPoint);
                            var keywords = new Keywords(chi);
                            string text = keywords.Replace(dataLabel.Content);
                            var axisX = (ser.AxisX != null) ? ser.AxisX : _chart.AxisX;
                            var axisY = (ser.AxisY != null) ? ser.AxisY : _chart.AxisY;
                            // The anchor is the data point converted through the series' own axes
                            // when set, otherwise through the chart's main axes.
                            var pt = Convert(new _Point(dataPoint.DataX, dataPoint.DataY), axisX, axisY);
                            var ha = areas[j];
                            var barWidth = 0.0;
                            // For bars the anchor moves to the middle of the bar across its
                            // thickness, and that thickness is kept as barWidth for the loading
                            // offset below.
                            if (ha is RectArea)
                            {
                                var ra = (RectArea)ha;
                                if (_chart.IsRotated())
                                {
                                    pt.Y = ra.Rect.Top + 0.5 * ra.Rect.Height;
                                    barWidth = ra.Rect.Height;
                                }
                                else
                                {
                                    pt.X = ra.Rect.Left + 0.5 * ra.Rect.Width;
                                    barWidth = ra.Rect.Width;
                                }
                            }
                            if (extendedPlots.Contains(pt.X, pt.Y))
                            {
                                _Rect? rect = null;
                                CGSize sz = engine.MeasureString(text);
                                bool isDataLabelLoading = ((ChartBase)_chartBase).IsDataLabelsLoading();
                                // AdjustPoint pulls the anchor back toward the plot so the
                                // measured text fits, give or take its padding.
                                _Point originpt = AdjustPoint(position, new _Point(pt.X, pt.Y), new _Size(sz.Width, sz.Height), extendedPlots);
                                // When drawing directly, the adjusted point is used. While
                                // loading, the adjusted point is stored on the data point and pt
                                // keeps the raw anchor.
                                if (!isDataLabelLoading)
                                {
                                    pt.X = originpt.X;
                                    pt.Y = originpt.Y;
                                }
                                else
                                {
                                    dataPoint.Point = originpt;
                                }

                                // The formatted X and Y values from the hit info are stored on the
                                // data point, where the loading event can read them.
                                dataPoint.ValueY = chi._yfmt;
                                dataPoint.ValueX = chi._xfmt.ToString();


                                switch (position)
                                {
                                    case ChartLabelPosition.Top:
                                        if (connectingLine)
                                            engine.DrawLine(pt.X, pt.Y, pt.X, pt.Y - offset);
                                        pt.Y -= padding + offset;
                                        if (!isDataLabelLoading)
                                            rect = RenderUtils.RenderText(engine, text, pt, 1, 2, style, boder_style);
                                        else
                                        {
                                            // While loading, top and bottom labels shift the
                                            // stored point by half the bar thickness; left, right
                                            // and center leave it as it is.
                                            dataPoint.Point = new _Point(dataPoint.Point.X, dataPoint.Point.Y - barWidth / 2);
                                        }
                                        break;
                                    case ChartLabelPosition.Bottom:
                                        if (connectingLine)
                                            engine.DrawLine(pt.X, pt.Y, pt.X, pt.Y + offset);
                                        pt.Y += padding + offset;
                                        if (!isDataLabelLoading)
                                            rect = RenderUtils.RenderText(engine, text, pt, 1, 0, style, boder_style);
                                        else
                                        {
                                            dataPoint.Point = new _Point(dataPoint.Point.X, dataPoint.Point.Y + barWidth / 2);
                                        }
                                        break;
                                    case ChartLabelPosition.Left:
                                        if (connectingLine)
                                            engine.DrawLine(pt.X, pt.Y, pt.X - offset, pt.Y);
                                        pt.X -= padding + offset;
                                        if (!isDataLabelLoading)
                                            rect = RenderUtils.RenderText(engine, text, pt, 2, 1, style, boder_style);
                                        break;
                                    case ChartLabelPosition.Right:
                                        if (connectingLine)
                                            engine.DrawLine(pt.X, pt.Y, pt.X + offset, pt.Y);
                                        pt.X += padding + offset;
                                        if (!isDataLabelLoading)
                                            rect = RenderUtils.RenderText(engine, text, pt, 0, 1, style, boder_style);
                                        break;
                                    case ChartLabelPosition.Center:
                                        if (!isDataLabelLoading)
                                            rect = RenderUtils.RenderText(engine, text, pt, 1, 1, style, boder_style);
                                        break;
                                    case ChartLabelPosition.None:
                                        // Position None draws nothing and hides every view left
                                        // from an earlier loading pass.
                                        if(_dataLabels.Count > 0)
                                        {
                                            foreach(UIView view in _dataLabels)
                                            {
                                                view.Hidden = true;
                                            }
                                
                                        }
                                        break;
                                }
                                if (isDataLabelLoading)
                                {
                                    // Outside XF, each label gets a new UIView that the handler
                                    // may fill or replace; whatever view e.View holds afterwards
                                    // is added to the chart and tracked. With XF, or with position
                                    // None, the event carries no view.
                                    if(!((ChartBase)_chartBase).IsXF && position != ChartLabelPosition.None)
                                    {
                                        // Views left over from an earlier pass are removed once,
                                        // before the first new view of this pass is added.
                                        if(!labelsReset)
                                        {
                                            labelsReset = true;
                                            foreach(UIView label in _dataLabels)
                                            {
                                                label.RemoveFromSuperview();
                                            }
                                            _dataLabels.Clear();
                                        }   
                                        var view = new UIView();
                                        DataLabelLoadingEventArgs e = new DataLabelLoadingEventArgs(dataPoint, view, position);
                                        e.Engine = engine;
                                        ((ChartBase)_chartBase).OnDataLabelsLoading(e);
                                        ((FlexChart)_chart).Add(e.View);
                                        _dataLabels.Add(e.View);
                                    }
                                    else
                                    {
                                        DataLabelLoadingEventArgs e = new DataLabelLoadingEventArgs(dataPoint, null, position);
                                        e.Engine = engine;
                                        ((ChartBase)_chartBase).OnDataLabelsLoading(e);
                                    }
                                }

                                // Only labels drawn directly produce a rectangle, which is kept
                                // together with its data point.
                                if (rect != null)
                                {
                                    var rectArea = new RectArea(rect.Value);
                                    rectArea.Tag = dataPoint;
                                    _lblAreas.Add(rectArea);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Moves a label anchor so text of size sz stays within pr, allowing up to padding (10)
        /// past some edges. For Top: with pt.Y = 5, height 20 and pr.Top = 0, 5 - 20 = -15 lies
        /// past -10, so pt.Y moves by 5 to 10, leaving the text top at -10. padding / 2 is integer
        /// division and gives 5.
        /// </summary>
        private _Point AdjustPoint(ChartLabelPosition position, _Point pt, _Size sz, _Rect pr)
        {
            var padding = 10;
            switch (position)
            {
                case ChartLabelPosition.Top:
                    if (pt.Y - sz.Height < pr.Top - padding)
                    {
                        // The shift leaves the label's top exactly padding above the rectangle's
                        // top.
                        pt.Y += Math.Abs(pt.Y - sz.Height - pr.Top + padding);
                    }
                    if (pt.X + sz.Width / 2 > pr.Right)
                    {
                        pt.X -= pt.X + sz.Width / 2 - pr.Right;
                    }
                    if (pt.X - sz.Width / 2 < pr.Left - padding)
                    {
                        pt.X += Math.Abs(pt.X - sz.Width / 2 - pr.Left + padding);
                    }
                    break;
                case ChartLabelPosition.Bottom:
                    // Bottom labels are first pulled up to at most padding below the rectangle,
                    // then pushed down if the anchor comes within half the padding of the top
                    // edge.
                    if (pt.Y + sz.Height > pr.Bottom+padding)
                    {
                        pt.Y -= Math.Abs(pt.Y + sz.Height - pr.Bottom - padding);
                    }
                    if (pt.Y - padding / 2 < pr.Top)
                    {
                        pt.Y += Math.Abs(pt.Y - padding / 2 - pr.Top);
                    }
                    if (pt.X + sz.Width / 2 > pr.Right)
                    {
                        pt.X -= pt.X + sz.Width / 2 - pr.Right;
                    }
                    if (pt.X - sz.Width / 2 < pr.Left)
                    {
                        pt.X += Math.Abs(pt.X - sz.Width / 2 - pr.Left + padding);
                    }
                    break;
                case ChartLabelPosition.Left:
                    if (pt.X - sz.Width < pr.Left - padding)
                    {
                        pt.X += Math.Abs(pt.X - sz.Width - pr.Left + padding);
                    }
                    if (pt.Y - sz.Height / 2 < pr.Top)
                    {
                        pt.Y += Math.Abs(pt.Y - sz.Height / 2 - pr.Top) + padding / 2;
                    }
                    break;
                case ChartLabelPosition.Right:
                    // A right-side label is moved left until its end is exactly padding past the
                    // right edge.
                    if (pt.X + sz.Width > pr.Right + padding)
                    {
                        pt.X -= pt.X + sz.Width - pr.Right - padding;
                    }
                    if (pt.Y - sz.Height / 2 < pr.Top)
                    {
                        pt.Y += Math.Abs(pt.Y - sz.Height / 2 - pr.Top) + padding / 2;
                    }
                    break;
                case ChartLabelPosition.Center:
                    // Center labels are checked horizontally against one edge at most, since the
                    // right-edge test runs first and the left test only in the else branch.
                    if (pt.X + sz.Width / 2 > pr.Right + padding)
                    {
                        pt.X -= pt.X + sz.Width / 2 - pr.Right - padding;
                    }
                    else if (pt.X - sz.Width / 2 < pr.Left - padding)
                    {
                        pt.X += Math.Abs(pt.X - sz.Width / 2 - pr.Left + padding);
                    }
                    if (pt.Y - sz.Height / 2 < pr.Top)
                    {
                        pt.Y += Math.Abs(pt.Y - sz.Height / 2 - pr.Top) + padding / 2;
                    }
                    break;
            }
            return new _Point(pt.X, pt.Y);
        }

        /// <summary>
        /// Turns the chart's x items into numeric values when each item is numeric or a date,
        /// otherwise into text labels. For example, [1, 2.5, 3] yields _xvals {1, 2.5, 3} and no
        /// labels, while ["A", 2] yields labels {"A", "2"} and no values.
        /// </summary>
        private void BindX()
        {
            _xDataType = null;
            _xlabels.Clear();
            _xvals.Clear();

            List<object> xValues = _chart.GetXItems();

            if (xValues != null)
            {
                int numValues = xValues.Count;
                for (int i = 0; i < numValues; ++i)
                {
                    var vv = xValues[i];

                    // Item types not tested below, such as Single, count as non-numeric and make
                    // the whole list fall back to labels.
                    if (vv is Double)
                    {
                        _xvals.Add((Double)vv);
                        _xDataType = DataType.Number;
                    }
                    else if (vv is DateTime)
                    {
                        // Dates become OLE automation dates, so they share the numeric axis with
                        // plain numbers.
                        _xvals.Add(DataUtils.ToOADate((DateTime)vv));
                        _xDataType = DataType.Date;
                    }
                    else if (vv is Int64 || vv is Int32 || vv is Int16 || vv is Decimal || vv is Byte)
                    {
                        _xvals.Add(System.Convert.ToDouble(vv));
                        _xDataType = DataType.Number;
                    }

                    // A label is recorded for each item, null for a null item, so the two lists
                    // stay the same length until one is dropped below.
                    _xlabels.Add(vv != null ? vv.ToString() : null);
                }
                // The lists are kept or dropped as a whole, never mixed. An empty x list passes
                // this test and leaves both lists empty.
                if (_xvals.Count == numValues)
                {
                    _xlabels.Clear();
                }
                else
                {
                    _xvals.Clear();
                }
            }
        }

        // Find axes which use specific unbound ranges.
        private void UpdateAuxAxes(List<IChartAxis> axes, bool isRotated)
        {
            // Starts at the third entry, so the first two axes in the list get no limits from
            // here. Series are matched to an axis by reference through their AxisX or AxisY.
            for (int i = 2; i < axes.Count; ++i)
            {
                var axis = axes[i];
                List<IChartSeries> list = new List<IChartSeries>();
                for (int j = 0; j < _chart.Series.Count; ++j)
                {
                    var ser = _chart.Series[j];
                    if (ser.AxisX == axis || ser.AxisY == axis)
                    {
                        list.Add(ser);
                    }
                }

                double min = double.NaN;
                double max = double.NaN;
                for (int j = 0; j < list.Count; ++j)
                {
                    var ser = list[j];
                    // Hidden and legend-only series do not widen the range; an empty data
                    // rectangle is skipped as well.
                    if (ser.Visibility != ChartSeriesVisibilityType.Hidden && ser.Visibility != ChartSeriesVisibilityType.Legend)
                    {
                        var dataRect = DataUtils.GetDataRect(ser);
                        if (dataRect != _Rect.Empty)
                        {
                            // The data rectangle's horizontal range applies to an X axis in normal
                            // charts and to a Y axis in rotated ones, and the vertical range to
                            // the other cases. Series X ranges 0 to 5 and 3 to 9 give 0 to 9.
                            if ((axis.AxisType == AxisType.X && !isRotated) || (axis.AxisType == AxisType.Y && isRotated))
                            {
                                if (double.IsNaN(min) || dataRect.Left < min)
                                {
                                    min = dataRect.Left;
                                }
                                if (double.IsNaN(max) || dataRect.Right > max)
                                {
                                    max = dataRect.Right;
                                }
                            }
                            else
                            {
                                if (double.IsNaN(min) || dataRect.Top < min)
                                {
                                    min = dataRect.Top;
                                }
                                if (double.IsNaN(max) || dataRect.Bottom > max)
                                {
                                    max = dataRect.Bottom;
                                }
                            }
                        }
                    }
                }
                // The data type comes from the first matched series, even a hidden one. With no
                // matched series both limits stay NaN and the type is null.
                DataType? dataType = list.Count > 0 ? (DataType?)list[0].GetDataType(0) : null;
                axes[i].UpdateActualLimits(dataType, min, max, null, null);
            }
        }

        /// <summary>
        /// Maps a data point to screen coordinates with the two given axes, one coordinate on each.
        /// </summary>
        public virtual _Point Convert(_Point pt, IChartAxis ax, IChartAxis ay)
        {
            return new _Point(ax.Convert(pt.X), ay.Convert(pt.Y));
        }

        /// <summary>
        /// Linear map of x from the X axis range onto left..right. With min 0, max 100, left 50,
        /// right 250 and x = 25, the result is 50 + 200 × 0.25 = 100, or 250 - 50 = 200 when
        /// reversed.
        /// </summary>
        private double _convertX(double x, double left, double right)
        {
            var axis = _chart.AxisX;
            if (axis.Reversed)
            {
                return right - (right - left) * (x - axis.GetMin()) / (axis.GetMax() - axis.GetMin());
            }
            else
            {
                return left + (right - left) * (x - axis.GetMin()) / (axis.GetMax() - axis.GetMin());
            }
        }

        /// <summary>
        /// Screen Y grows downward, so the normal case maps the minimum to bottom. With top 0,
        /// bottom 200, min 0 and max 10, y = 5 gives 100 and y = 0 gives 200; a reversed axis maps
        /// the minimum to top instead.
        /// </summary>
        private double _convertY(double y, double top, double bottom)
        {
            var axis = _chart.AxisY;
            if (axis.Reversed)
            {
                return top + (bottom - top) * (y - axis.GetMin()) / (axis.GetMax() - axis.GetMin());
            }
            else
            {
                return bottom - (bottom - top) * (y - axis.GetMin()) / (axis.GetMax() - axis.GetMin());
            }
        }
    }
}
