/*
 * Shared base for chart plotters. It keeps the chart and its DataInfo, resolves each series' axes,
 * clip rectangle and style, and turns data pairs into screen coordinates through per-axis or radar
 * conversion functions. Subclasses override AdjustLimits and PlotSeries. The stackPos and stackNeg
 * totals carry over from one PlotSeries call to the next until Clear is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SmartAssembly.Attributes;

namespace DorviRo.Plotters
{
    [DoNotObfuscateType]
    internal class BasePlotter : IPlotter
    {
        protected IChart _chart;
        protected DataInfo _dataInfo;

        /// <summary>
        /// An axis set on the series takes precedence over the chart's default axis; the same holds
        /// for GetAxisY.
        /// </summary>
        protected IAxis GetAxisX(ISeries series)
        {
            if (series.AxisX == null)
                return _chart.AxisX;
            else
            {
                return series.AxisX;
            }
        }

        protected IAxis GetAxisY(ISeries series)
        {
            if (series.AxisY == null)
                return _chart.AxisY;
            else
            {
                return series.AxisY;
            }
        }

        protected bool IsSelected(ISeries series)
        {
            return _chart.SelectionMode == ChartSelectionMode.Series && series == _chart.SelectedSeries;
        }

        /// <summary>
        /// Starts from the series' default style. When series selection mode is on and this series
        /// is the selected one, the chart's "Selected" style, if any, is combined with it.
        /// </summary>
        protected _Style GetStyle(ISeries series)
        {
            IStyleProvider sp = series;
            var st = sp.GetStyle(null);

            if (IsSelected(series))
            {
                // note: here we just combine explicit selection style
                var selStyle = ((IStyleProvider)_chart).GetStyle("Selected");
                if (selStyle != null)
                {
                    st = selStyle.Combine(st);
                }
            }

            return st;
        }

        /// <summary>
        /// Returns null unless the chart is in point selection mode and has a "Selected" style.
        /// Otherwise it combines that style with the series' "Symbol" style and default style.
        /// </summary>
        protected _Style GetSelectedSymStyle(ISeries series)
        {
            _Style selStyle = null;
            if (this.Chart.SelectionMode == ChartSelectionMode.Point)
            {
                // note: here we just combine explicit selection style
                var style = ((IStyleProvider)_chart).GetStyle("Selected");
                if (style != null)
                {
                    selStyle = style.Combine(((IStyleProvider)series).GetStyle("Symbol").Combine(((IStyleProvider)series).GetStyle(null)));
                }
            }

            return selStyle;
        }

        /// <summary>
        /// Diameter of the hit-test circles placed on data points.
        /// </summary>
        protected double DEFAULT_SYM_SIZE = 10.0;

        /// <summary>
        /// Running stacked totals keyed by X value, with positive and negative values kept apart.
        /// Each plotted series adds to them, so they must be cleared before a new pass.
        /// </summary>
        protected Dictionary<double, double> stackPos = new Dictionary<double, double>();
        protected Dictionary<double, double> stackNeg = new Dictionary<double, double>();

        public BasePlotter(IChart chart, DataInfo dataInfo)
        {
            _chart = chart;
            _dataInfo = dataInfo;
        }

        public IChart Chart
        {
            get { return _chart; }
        }

        /// <summary>
        /// With no plot areas, the whole plot rectangle is used. Otherwise the area named by the X
        /// axis is used, then the one named by the Y axis, and the plot rectangle if neither name
        /// matches.
        /// </summary>
        protected _Rect GetClipRect(IAxis ax, IAxis ay)
        {
            var plotAreas = _chart.GetPlotAreas();
            if (plotAreas.Count == 0)
            {
                return _chart.GetPlotRect();
            }
            var area = plotAreas.FirstOrDefault(a => a.Name == ax.PlotAreaName);
            if (area != null)
            {
                return area.Rect;
            }
            area = plotAreas.FirstOrDefault(a => a.Name == ay.PlotAreaName);
            if (area != null)
            {
                return area.Rect;
            }
            return _chart.GetPlotRect();
        }

        public HitTester HitTester { get; set; }
        public virtual _Rect AdjustLimits(_Rect plotRect)
        {
            return plotRect;
        }

        public virtual void PlotSeries(IRenderEngine engine, ISeries series)
        {
        }

        public virtual void Clear()
        {
            stackPos.Clear();
            stackNeg.Clear();
        }

        PlotterFlags _flags;
        public PlotterFlags Flags
        {
            get
            {
                return _flags;
            }
            set
            {
                _flags = value;
            }
        }

        public virtual void AdjustLayout()
        {
        }

        protected T GetOption<T>(string name)
        {
            return (T)this.Chart.GetOption(name);
        }

        /// <summary>
        /// Returns defValue whenever the stored option is not a T, including when it is null.
        /// </summary>
        protected T GetOption<T>(string name, T defValue)
        {
            T result = defValue;
            var val = this.Chart.GetOption(name);
            if (val is T)
                result = (T)val;
            return result;

        }

        /// <summary>
        /// Only ARGB integer fills are changed, and only when there are fewer than 1000 points. The
        /// RGB part is kept and the alpha becomes 180, so 0xFF336699 becomes 0xB4336699. Any other
        /// fill is returned unchanged.
        /// </summary>
        protected object AddTransparency(object fill)
        {
            if (fill is int && _dataInfo.NPts < 1000) // perf issue...
            {
                var color = System.Drawing.Color.FromArgb((int)fill);
                fill = System.Drawing.Color.FromArgb(180, color).ToArgb();
            }
            return fill;
        }

        /// <summary>
        /// For a radar chart the (x, y) pair is converted as one point and its screen X is taken.
        /// Otherwise only x goes through the X axis and y is ignored; GetConvertFuncY mirrors this
        /// for Y.
        /// </summary>
        protected virtual Func<double, double, double> GetConvertFuncX(IAxis ax, IAxis ay)
        {
            IRadarChart rc = _chart as IRadarChart;
            if (rc != null)
            {
                return (x, y) => rc.Convert(new _Point(x, y)).X;
            }
            return (x, y) => ax.Convert(x);
        }

        protected virtual Func<double, double, double> GetConvertFuncY(IAxis ax, IAxis ay)
        {
            IRadarChart rc = _chart as IRadarChart;
            if (rc != null)
            {
                return (x, y) => rc.Convert(new _Point(x, y)).Y;
            }
            return (x, y) => ay.Convert(y);
        }
    }
}
