using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.UWP.Chart;
using C1.UWP.Core;
using DorviRo.Plotters;

namespace DorviRo.Plotters
{
    internal class BasePlotter : IPlotter
    {
        // internal members
        protected IChart _chart;
        protected DataInfo _dataInfo;

        // members
        private PlotterFlags _flags;
        protected double DEFAULT_SYM_SIZE = 10;
        /// <summary>
        /// Running stack tops keyed by x, shared across the series plotted between calls to Clear;
        /// positive and negative values are kept apart.
        /// </summary>
        protected Dictionary<double, double> stackPos = new Dictionary<double, double>();
        protected Dictionary<double, double> stackNeg = new Dictionary<double, double>();

        // ctor
        public BasePlotter(IChart chart, DataInfo dataInfo)
        {
            _chart = chart;
            _dataInfo = dataInfo;
        }

        public IChart Chart
        {
            get { return _chart; }
        }

        // specific for the current series
        protected IChartAxis GetAxisX(IChartSeries series)
        {
            return series.AxisX == null ? _chart.AxisX : series.AxisX;
        }
        protected IChartAxis GetAxisY(IChartSeries series)
        {
            return series.AxisY == null ? _chart.AxisY : series.AxisY;
        }

        // calculate data limits
        public virtual _Rect AdjustLimits(_Rect plotRect)
        {
            return plotRect;
        }

        // plot data using the provided renderer
        public virtual void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
        }

        // clear cached data
        public virtual void Clear()
        {
            // Stacks must be reset before each full pass or values from the previous layout would
            // add up again.
            stackPos.Clear();
            stackNeg.Clear();
        }

        // hit-testing support
        public HitTester HitTester { get; set; }

        // get plotter flags
        public PlotterFlags Flags
        {
            get { return this._flags; }
            set { this._flags = value; }
        }

        // overlapped series would hide each other at full opacity,
        // so a default color fill is made partly transparent (0.7, chosen heuristically)
        protected object AddTransparency(object fill)
        {
            // Only plain color values are made translucent, and only when there are fewer than
            // 1000 points.
            if (fill is int && _dataInfo.NPts < 1000)
            {
                fill = RenderUtils.SetOpacity(fill, 0.7);
            }
            return fill;
        }

        // overridable transformations
        protected virtual Func<double, double, double> GetConvertFuncX(IChartAxis ax, IChartAxis ay)
        {
            // On a radar chart both screen coordinates come from one conversion of the (x, y)
            // pair, so each function ignores which axis it was given.
            var rc = _chart as IRadarChart;
            return rc != null
                ? (x, y) => rc.Convert(new _Point(x, y)).X  // note: radar uses Y as angle!
                : (Func<double, double, double>)((x, y) => ax.Convert(x));
        }
        protected virtual Func<double, double, double> GetConvertFuncY(IChartAxis ax, IChartAxis ay)
        {
            var rc = _chart as IRadarChart;
            return rc != null
                ? (x, y) => rc.Convert(new _Point(x, y)).Y  // note: radar uses Y as angle!
                : (Func<double, double, double>)((x, y) => ay.Convert(y));
        }

        /// <summary>
        /// Returns whether the series is selected.
        /// </summary>
        internal bool IsSelected(IChartSeries series)
        {
            // Only series-level selection restyles the whole series; point selection leaves it
            // alone.
            return this._chart.SelectionMode == ChartSelectionModeType.Series && SeriesIsEqual(this._chart.SelectedSeries, series);
        }

        /// <summary>
        /// Returns the style used to render the chart.
        /// The style is taken from the series Style and altered 
        /// based on its selected state.
        /// </summary>
        /// <param name="series">The series being rendered.</param>
        /// <returns>The style used to render the chart.</returns>
        protected _Style GetStyle(IChartSeries series)
        {
            _Style style = ((IStyleProvider)series).GetStyle(null);
            if (this.IsSelected(series))
            {
                _Style selectedStyle = ((IStyleProvider)_chart).GetStyle("Selected");
                if (selectedStyle != null)
                {
                    style = selectedStyle.Combine(style);
                }
            }
            return style;
        }

        internal bool SeriesIsEqual(IChartSeries s1, IChartSeries s2)
        {
            if (s1 == null || s2 == null)
                return false;

            // Series count as equal when they share a Binding and a SeriesName, so a rebuilt
            // series object still matches the selected one.
            if (s1.Binding == s2.Binding && ((ChartSeries)s1).SeriesName == ((ChartSeries)s2).SeriesName)
                return true;

            return false;
        }

        protected _Style GetSelectedSymStyle(IChartSeries series)
        {
            _Style selectedSymStyle = null;
            if (this.Chart.SelectionMode == ChartSelectionModeType.Point || this.Chart.SelectionMode == ChartSelectionModeType.Series)
            {
                _Style selectedStyle = ((IStyleProvider)_chart).GetStyle("Selected");
                if (selectedStyle != null)
                {
                    _Style st = ((IStyleProvider)series).GetStyle(null);
                    _Style symSt = ((IStyleProvider)series).GetStyle("Symbol").Combine(st);
                    selectedSymStyle = selectedStyle.Combine(symSt);
                }
            }
            return selectedSymStyle;
        }

        /// <summary>
        /// Gets an option from the options dictionary.
        /// </summary>
        /// <typeparam name="T">The type of the option to return.</typeparam>
        /// <param name="name">The option name.</param>
        /// <returns>The option value.</returns>
        protected T GetOption<T>(string name)
        {
            // A direct cast, so a missing option or one of another type throws; the overload below
            // falls back to a default instead.
            return (T)this.Chart.GetOption(name);
        }

        protected T GetOption<T>(string name, T defValue)
        {
            var val = defValue;
            var o = this.Chart.GetOption(name);
            if (o is T)
            {
                val = (T)o;
            }
            return val;
        }

        /// <summary>
        /// NaN entries act as separators; runs shorter than internalListMinCount are dropped, and
        /// consecutive NaNs produce no empty runs.
        /// </summary>
        protected List<List<double>> SplitListByNullDatas(List<double> sourceList, int internalListMinCount)
        {
            List<List<double>> splitLists = new List<List<double>>();
            List<double> internalList = new List<double>();
            foreach (double d in sourceList)
            {
                if (double.IsNaN(d))
                {
                    if (internalList.Count >= internalListMinCount)
                        splitLists.Add(internalList);
                    internalList = new List<double>();
                }
                else
                {
                    internalList.Add(d);
                }
            }
            if (internalList.Count >= internalListMinCount)
                splitLists.Add(internalList);

            return splitLists;
        }

        //for update animation, If it's not animation mode,clear PlotElementList
        protected void UpdatePlotElementList(ChartSeries series)
        {
            var atype = ((FlexChart)this.Chart).animationProcessType;
            // Outside the update animations each pass rebuilds the draw list from scratch; during
            // them the old elements are kept for reuse.
            if (!(atype == AnimationProcessType.Update_Point || atype == AnimationProcessType.Update_Series))
            {
                series.PlotElementToDrawList.Clear();
            }
        }
    }
}
