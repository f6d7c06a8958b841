/*
 * Shared base for the chart plotters. It keeps the chart and its DataInfo, and offers helpers that
 * subclasses call while laying out and drawing a series. AdjustLimits, PlotSeries and Clear are
 * the overridable steps; here they pass the rectangle through, draw nothing, and empty the two
 * stacking tables. Those tables carry running totals from one series to the next, so Clear has to
 * run between plot passes. The other helpers pick a series' axes, build selection-aware styles,
 * read chart options, turn data into screen coordinates (with a radar-chart path) and split value
 * lists at NaN gaps.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Android.Chart;
using C1.Android.Core;

namespace DorviRo.Plotters
{
    internal class BasePlotter : IPlotter
    {
        protected IChart _chart;
        protected DataInfo _dataInfo;
        protected double DEFAULT_SYM_SIZE = 10.0;
        /// <summary>
        /// Running positive stacked totals keyed by x position, shared by every series this plotter
        /// draws; stackNeg holds the negative totals the same way. Only Clear empties them.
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
            get
            {
                return _chart;
            }
        }
        public HitTester HitTester { get; set; }

        public virtual _Rect AdjustLimits(_Rect plotRect)
        {
            return plotRect;
        }

        public virtual void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
        }

        public virtual void Clear()
        {
            stackPos.Clear();
            stackNeg.Clear();
        }

        private PlotterFlags _flags;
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

        protected IChartAxis GetAxisX(IChartSeries series)
        {
            // A series without its own axis falls back to the chart's main X axis; GetAxisY does
            // the same for Y.
            return series.AxisX != null ? series.AxisX : _chart.AxisX;
        }

        protected IChartAxis GetAxisY(IChartSeries series)
        {
            return series.AxisY != null ? series.AxisY : _chart.AxisY;
        }

        internal bool IsSelected(IChartSeries series)
        {
            // True only in Series selection mode; in Point mode no series counts as selected here.
            return _chart.SelectionMode == ChartSelectionModeType.Series && SeriesIsEqual(_chart.SelectedSeries, series);
        }

        protected _Style GetStyle(IChartSeries series)
        {
            _Style style = ((IStyleProvider)series).GetStyle(null);
            // The chart's "Selected" style is merged in only when the series is selected and that
            // style exists; otherwise the series style is returned unchanged.
            if (IsSelected(series))
            {
                _Style selStyle = ((IStyleProvider)_chart).GetStyle("Selected");
                if (selStyle != null)
                {
                    style = selStyle.Combine(style);
                }
            }
            return style;
        }

        internal bool SeriesIsEqual(IChartSeries s1, IChartSeries s2)
        {
            // Series are matched by Binding and SeriesName rather than by reference. Either being
            // null gives false, and both must be ChartSeries or the cast throws.
            if (s1 == null || s2 == null)
            {
                return false;
            }
            return s1.Binding == s2.Binding && ((ChartSeries)s1).SeriesName == ((ChartSeries)s2).SeriesName;
        }

        protected _Style GetSelectedSymStyle(IChartSeries series)
        {
            _Style style = null;
            // Returns null unless the chart is in Point or Series selection mode and defines a
            // "Selected" style. In that case the series' symbol style is merged with its base
            // style, and the result is merged into the selection style.
            if (Chart.SelectionMode == ChartSelectionModeType.Point || Chart.SelectionMode == ChartSelectionModeType.Series)
            {
                _Style selStyle = ((IStyleProvider)_chart).GetStyle("Selected");
                if (selStyle != null)
                {
                    _Style serStyle = ((IStyleProvider)series).GetStyle(null);
                    _Style symStyle = ((IStyleProvider)series).GetStyle("Symbol");
                    symStyle = symStyle.Combine(serStyle);
                    style = selStyle.Combine(symStyle);
                }
            }
            return style;
        }

        protected T GetOption<T>(string name)
        {
            // The raw option is cast directly, so unlike the overload below there is no default
            // for a missing or wrongly typed option.
            return (T)Chart.GetOption(name);
        }

        protected T GetOption<T>(string name, T defValue)
        {
            T result = defValue;
            object value = Chart.GetOption(name);
            // A value of another type fails the check and defValue is returned. For example, a
            // boxed int 5 read with T as double returns the default.
            if (value is T)
            {
                result = (T)value;
            }
            return result;
        }

        protected virtual Func<double, double, double> GetConvertFuncX(IChartAxis ax, IChartAxis ay)
        {
            //for radar chart
            IRadarChart rc = _chart as IRadarChart;
            // A radar chart converts the (x, y) pair together, since both values place the polar
            // point; other charts convert x through the X axis alone. GetConvertFuncY mirrors this
            // for Y.
            if (rc != null)
            {
                return (x, y) => rc.Convert(new _Point(x,y)).X;
            }

            return (x, y) => ax.Convert(x);
        }

        protected virtual Func<double, double, double> GetConvertFuncY(IChartAxis ax, IChartAxis ay)
        {
            //for radar chart
            IRadarChart rc = _chart as IRadarChart;
            if (rc != null)
            {
                return (x, y) => rc.Convert(new _Point(x,y)).Y;
            }

            return (x, y) => ay.Convert(y);
        }

        protected object AddTransparency(object fill)
        {
            fill = RenderUtils.SetOpacity(fill, 0.7);
            return fill;
        }

        protected List<List<double>> SplitListByNullDatas(List<double> sourceList, int internalListMinCount)
        {
            List<List<double>> rslt = new List<List<double>>();
            List<double> curList = new List<double>();

            // Each NaN ends the current run. For [1, 2, NaN, 3, NaN, 4, 5, 6] with a minimum of 2
            // the result is [[1, 2], [4, 5, 6]]. The lone [3] is dropped, and so are the empty
            // runs from adjacent NaNs unless the minimum is 0.
            foreach(double data in sourceList)
            {
                if(!double.IsNaN(data))
                {
                    curList.Add(data);
                }
                else
                {
                    if (curList.Count >= internalListMinCount)
                        rslt.Add(curList);
                    curList = new List<double>();
                }
            }
            // The run after the last NaN is kept under the same minimum count.
            if (curList.Count >= internalListMinCount)
                rslt.Add(curList);

            return rslt;
        }

        /// <summary>
        /// Update the PlotElementList to draw.
        /// In Animation processing, will not update PlotElementList
        /// In Normal situation, clear the PlotElementList 
        /// </summary>
        protected void UpdatePlotElementList(ChartSeries series)
        {
            AnimationProcessType currentAnimationType = ((FlexChart)Chart).animationProcessType;
            // During a point or series update animation the existing elements are kept; otherwise
            // the list is emptied before new ones are added. The cast requires Chart to be a
            // FlexChart.
            bool isAnimationProcessing = (currentAnimationType == AnimationProcessType.Update_Point || currentAnimationType == AnimationProcessType.Update_Series);

            if (!isAnimationProcessing)
            {
                series.PlotElementToDrawList.Clear();
            }
        }

        protected _Rect GetClipRect(IChartAxis ax, IChartAxis ay)
        {
            // The axes are not used; the clip is always the chart's whole plot rectangle.
            return _chart.GetPlotRect();
        }
    }
}
