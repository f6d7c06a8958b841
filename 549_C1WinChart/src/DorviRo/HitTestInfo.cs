using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace DorviRo
{
    /// <summary>
    /// What lies under a point of a chart: the chart element, the series and data point hit (with their values
    /// and data item), the axis and the distance to the nearest data point. Written from its callers (the chart
    /// renderers' and the controls' HitTest, the tooltip and line marker content).
    /// </summary>
    public class HitTestInfo
    {
        private readonly IChartBase _chart;
        private object _item;

        internal HitTestInfo(IChartBase chart, _Point pt, ChartElement element)
        {
            _chart = chart;
            Point = pt;
            ChartElement = element;
            PointIndex = -1;
            Distance = double.NaN;
        }

        internal IChartBase Chart
        {
            get { return _chart; }
        }

        /// <summary>The point that was tested.</summary>
        public _Point Point { get; private set; }

        /// <summary>The chart element under the point.</summary>
        public ChartElement ChartElement { get; internal set; }

        /// <summary>The series hit (null for none, and for a pie's slices).</summary>
        public ISeries Series { get; internal set; }

        /// <summary>The index of the data point hit (-1 for none).</summary>
        public int PointIndex { get; internal set; }

        /// <summary>The distance from the point to the nearest data point (0 inside it).</summary>
        public double Distance { get; internal set; }

        /// <summary>The axis under the point, when one is.</summary>
        public IAxis Axis { get; internal set; }

        /// <summary>The group of the hit slice in a chart with several pies.</summary>
        public int GroupIndex { get; internal set; }

        /// <summary>The data item of the point hit.</summary>
        public object Item
        {
            get
            {
                if (_item == null && PointIndex >= 0)
                {
                    if (Series != null)
                        _item = Series.GetItem(PointIndex);
                    else if (_chart is IPieChart)
                        _item = ((IPieChart)_chart).GetItem(PointIndex);
                }
                return _item;
            }
            internal set { _item = value; }
        }

        /// <summary>The X value of the point hit (a date for date values).</summary>
        public object X
        {
            get { return GetValue(1); }
        }

        /// <summary>The Y value of the point hit (a pie's slice value).</summary>
        public object Y
        {
            get { return GetValue(0); }
        }

        internal void SetData(ISeries series, int pointIndex)
        {
            Series = series;
            PointIndex = pointIndex;
            _item = null;
        }

        internal void SetDataPoint(DataPoint dataPoint)
        {
            if (dataPoint == null)
                return;
            PointIndex = dataPoint.PointIndex;
            _item = null;
            var chart = _chart as IChart;
            if (chart != null && dataPoint.SeriesIndex >= 0 && dataPoint.SeriesIndex < chart.Series.Count)
                Series = chart.Series[dataPoint.SeriesIndex];
        }

        /// <summary>
        /// The text with its keywords ({seriesName}, {x}, {y}, {value}, {name}, {pointIndex}, or a property of the
        /// data item; each with an optional format: {y:0.0}) replaced by this hit's values.
        /// </summary>
        public string Format(string s)
        {
            return new Keywords(this).Replace(s);
        }

        private object GetValue(int dim)
        {
            if (PointIndex < 0)
                return null;
            var pie = _chart as IPieChart;
            if (pie != null)
            {
                var pv = pie.GetValues();
                return pv != null && PointIndex < pv.Length ? (object)pv[PointIndex] : null;
            }
            if (Series == null)
                return null;
            double[] values = Series.GetValues(dim);
            if (values == null || PointIndex >= values.Length)
            {
                // X with no values of its own: the category, else the index
                if (dim == 1)
                {
                    var items = (_chart as IChart)?.GetXItems();
                    if (items != null && PointIndex < items.Count)
                        return items[PointIndex];
                    return PointIndex;
                }
                return null;
            }
            double v = values[PointIndex];
            return Series.GetDataType(dim) == DataType.Date ? (object)DateTime.FromOADate(v) : v;
        }
    }

    /// <summary>
    /// Replaces the keywords of a tooltip or label template with a hit's values (see HitTestInfo.Format).
    /// </summary>
    internal class Keywords
    {
        private static readonly Regex s_word = new Regex(@"\{(.*?)(:(.*?))?\}");
        private readonly HitTestInfo _ht;

        public Keywords(HitTestInfo ht)
        {
            _ht = ht;
        }

        public string Replace(string s)
        {
            return s == null ? null : s_word.Replace(s, m => GetVar(m.Groups[1].Value, m.Groups[3].Value));
        }

        private string GetVar(string name, string fmt)
        {
            object v = null;
            switch (name)
            {
                case "x":
                    v = _ht.X;
                    break;
                case "y":
                case "value":
                    v = _ht.Y;
                    break;
                case "pointIndex":
                    if (_ht.PointIndex >= 0)
                        v = _ht.PointIndex;
                    break;
                case "seriesName":
                    v = _ht.Series?.Name;
                    break;
                case "name":
                    var pie = _ht.Chart as IPieChart;
                    var names = pie?.GetNames();
                    if (names != null)
                        v = _ht.PointIndex >= 0 && _ht.PointIndex < names.Length ? names[_ht.PointIndex] : null;
                    else
                        v = _ht.X;
                    break;
                default:
                    v = GetProperty(_ht.Item, name);
                    break;
            }
            if (v == null)
                return "";
            if (string.IsNullOrEmpty(fmt) && (v is double || v is float))
                fmt = "###.##";
            return string.IsNullOrEmpty(fmt) ? v.ToString() : string.Format("{0:" + fmt + "}", v);
        }

        private static object GetProperty(object item, string name)
        {
            if (item == null || string.IsNullOrEmpty(name))
                return null;
            var pi = item.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            return pi != null ? pi.GetValue(item, null) : null;
        }
    }
}
