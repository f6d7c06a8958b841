using System;
using System.Collections.Generic;
using System.Linq;

namespace DorviRo
{
    /// <summary>
    /// What the chart renderer learns from its series before it lays out the axes: the X and Y ranges, the smallest
    /// gap between X values, the data types, the number of points and the absolute column sums that percent
    /// stacking divides by (per X value, and per stacking group when series stack in several groups). Written from
    /// its callers (ChartRenderer, the plotters).
    /// </summary>
    internal class DataInfo
    {
        private double minY, maxY, minX, maxX, minXp, minYp;
        private double dx;
        private int npts;
        private DataType? dataTypeX, dataTypeY;
        private List<double> _xvals;
        private Dictionary<double, double> stackAbs = new Dictionary<double, double>();
        private Dictionary<int, Dictionary<double, double>> groupStackAbs = new Dictionary<int, Dictionary<double, double>>();
        private Dictionary<int, int> groupData = new Dictionary<int, int>();

        /// <summary>
        /// The stacking group of each series, by series index.
        /// </summary>
        public Dictionary<int, int> GroupData
        {
            get { return groupData; }
        }

        /// <summary>
        /// The number of distinct stacking groups.
        /// </summary>
        public int GroupLength
        {
            get { return groupData.Values.Distinct().Count(); }
        }

        public int NPts
        {
            get { return npts; }
        }

        public void InitGroupData(IList<ISeries> seriesList)
        {
            groupData = new Dictionary<int, int>();
            for (int i = 0; i < seriesList.Count; i++)
                groupData[i] = seriesList[i].StackingGroup;
        }

        public void Analyse(IList<ISeries> seriesList, bool isRotated, Stacking stacking, List<double> xvals, bool logx, bool logy)
        {
            minY = maxY = minX = maxX = minXp = minYp = double.NaN;
            dx = 0;
            npts = 0;
            dataTypeX = dataTypeY = null;
            _xvals = xvals;
            var stackPos = new Dictionary<double, double>();
            var stackNeg = new Dictionary<double, double>();
            var groupPos = new Dictionary<int, Dictionary<double, double>>();
            var groupNeg = new Dictionary<int, Dictionary<double, double>>();
            stackAbs = new Dictionary<double, double>();
            groupStackAbs = new Dictionary<int, Dictionary<double, double>>();

            int nseries = seriesList.Count;
            for (int i = 0; i < nseries; i++)
            {
                var vals = seriesList[i].GetValues(0);
                if (vals != null)
                    npts += vals.Length;
            }

            if (xvals != null)
            {
                for (int i = 0; i < xvals.Count; i++)
                {
                    double v = xvals[i];
                    UpdateX(v);
                    if (i > 0)
                        UpdateDelta(Math.Abs(v - xvals[i - 1]));
                }
            }

            double minxp = double.NaN, maxxp = double.NaN;
            for (int j = 0; j < nseries; j++)
            {
                ISeries ser = seriesList[j];
                if (ser.Visibility == SeriesVisibility.Hidden || ser.Visibility == SeriesVisibility.Legend)
                    continue;
                // a series with a chart type of its own is drawn apart and does not stack
                bool stacks = ser.ChartType == null && stacking != Stacking.None;
                int group;
                if (!groupData.TryGetValue(j, out group))
                    group = 0;

                double[] xs = ser.AxisX == null ? ser.GetValues(1) : null;
                if (xs != null)
                {
                    if (!dataTypeX.HasValue)
                        dataTypeX = ser.GetDataType(1);
                    for (int i = 0; i < xs.Length; i++)
                    {
                        double v = xs[i];
                        if (!IsValid(v))
                            continue;
                        UpdateX(v);
                        if (i > 0)
                            UpdateDelta(Math.Abs(v - xs[i - 1]));
                    }
                }

                double[] ys = ser.GetValues(0);
                if (ys == null)
                    continue;
                // with no X values the point index is the X value
                if (xs == null)
                {
                    if (double.IsNaN(minX) || minX > 0)
                        minX = 0;
                    if (double.IsNaN(maxX) || maxX < ys.Length - 1)
                        maxX = ys.Length - 1;
                }
                minxp = double.IsNaN(minxp) ? 0 : Math.Min(minxp, 0);
                maxxp = double.IsNaN(maxxp) ? ys.Length - 1 : Math.Max(maxxp, ys.Length - 1);
                // a series on an axis of its own keeps its values out of the chart's Y range
                if (ser.AxisY != null)
                    continue;
                if (!dataTypeY.HasValue)
                    dataTypeY = ser.GetDataType(0);
                // a series may reach beyond its values (error bars): it widens its own extent
                var extent = DataUtils.GetDataRect(ser);
                if (extent != _Rect.Empty)
                {
                    if (double.IsNaN(minY) || extent.Top < minY)
                        minY = extent.Top;
                    if (double.IsNaN(maxY) || extent.Bottom > maxY)
                        maxY = extent.Bottom;
                }
                for (int i = 0; i < ys.Length; i++)
                {
                    double v = ys[i];
                    if (!IsValid(v))
                        continue;
                    if (double.IsNaN(minY) || minY > v)
                        minY = v;
                    if (double.IsNaN(maxY) || maxY < v)
                        maxY = v;
                    if (v > 0 && (double.IsNaN(minYp) || minYp > v))
                        minYp = v;
                    if (stacks)
                    {
                        double key = xs != null && i < xs.Length ? xs[i] : xvals != null && i < xvals.Count ? xvals[i] : i;
                        Add(v > 0 ? stackPos : stackNeg, key, v);
                        Add(stackAbs, key, Math.Abs(v));
                        Add(Group(v > 0 ? groupPos : groupNeg, group), key, v);
                        Add(Group(groupStackAbs, group), key, Math.Abs(v));
                    }
                }
            }
            if (double.IsNaN(minX))
                minX = minxp;
            if (double.IsNaN(maxX))
                maxX = maxxp;

            if (stacking == Stacking.Stacked)
            {
                // the Y range covers the tallest column of each sign, in every group
                foreach (var sums in new[] { stackPos }.Concat(groupPos.Values))
                    foreach (var s in sums.Values)
                        if (double.IsNaN(maxY) || s > maxY)
                            maxY = s;
                foreach (var sums in new[] { stackNeg }.Concat(groupNeg.Values))
                    foreach (var s in sums.Values)
                        if (double.IsNaN(minY) || s < minY)
                            minY = s;
            }
            else if (stacking == Stacking.Stacked100pc)
            {
                minY = stackNeg.Count > 0 ? -1 : 0;
                maxY = 1;
            }

            // a log axis shows no zero or negative values: its minimum is the smallest positive value
            if (logx)
            {
                if (isRotated)
                    minY = double.IsNaN(minYp) ? 1 : minYp;
                else
                    minX = double.IsNaN(minXp) ? 1 : minXp;
            }
            if (logy)
            {
                if (isRotated)
                    minX = double.IsNaN(minXp) ? 1 : minXp;
                else
                    minY = double.IsNaN(minYp) ? 1 : minYp;
            }
        }

        public double getMinX() { return minX; }

        public double getMaxX() { return maxX; }

        public double getMinY() { return minY; }

        public double getMaxY() { return maxY; }

        /// <summary>
        /// The smallest non-zero gap between neighbouring X values (0 when there is none).
        /// </summary>
        public double getDeltaX() { return dx; }

        public DataType? GetDataTypeX() { return dataTypeX; }

        public DataType? GetDataTypeY() { return dataTypeY; }

        public List<double> getXVals() { return _xvals; }

        /// <summary>
        /// The sum of the absolute values that stack at an X value (0 when none).
        /// </summary>
        public double getStackedAbsSum(double key)
        {
            double sum;
            return stackAbs.TryGetValue(key, out sum) ? sum : 0;
        }

        /// <summary>
        /// The sum of the absolute values of one stacking group at an X value (0 when none).
        /// </summary>
        public double getStackedAbsSum(int group, double key)
        {
            Dictionary<double, double> sums;
            double sum;
            return groupStackAbs.TryGetValue(group, out sums) && sums.TryGetValue(key, out sum) ? sum : 0;
        }

        private void UpdateX(double v)
        {
            if (double.IsNaN(minX) || minX > v)
                minX = v;
            if (double.IsNaN(maxX) || maxX < v)
                maxX = v;
            if (v > 0 && (double.IsNaN(minXp) || minXp > v))
                minXp = v;
        }

        private void UpdateDelta(double d)
        {
            if (!double.IsNaN(d) && d > 0 && (d < dx || dx == 0))
                dx = d;
        }

        private static bool IsValid(double v)
        {
            return !double.IsNaN(v) && !double.IsInfinity(v);
        }

        private static void Add(Dictionary<double, double> sums, double key, double v)
        {
            double s;
            sums[key] = sums.TryGetValue(key, out s) ? s + v : v;
        }

        private static Dictionary<double, double> Group(Dictionary<int, Dictionary<double, double>> groups, int group)
        {
            Dictionary<double, double> sums;
            if (!groups.TryGetValue(group, out sums))
                groups[group] = sums = new Dictionary<double, double>();
            return sums;
        }
    }
}
