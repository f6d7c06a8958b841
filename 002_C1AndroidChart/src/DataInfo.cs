/*
 * Scans the chart's series once per layout pass to find the data ranges the axes need: x and y
 * minimum and maximum, the smallest positive x and y for log scales, the smallest gap between
 * neighbouring x values, and per-x stacking sums. Analyse resets every field and must run before
 * any getter, because the getters only return what the last call stored. X comes from an explicit
 * value list, from each series' own x array, or from the point index when a series has neither. Y
 * comes from index 0 of each series, and stacking and log settings then widen or replace the
 * ranges before Analyse returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Android.Chart
{
    internal class DataInfo
    {
        double minY;
        double maxY;
        double minX;
        double maxX;
        /// <summary>
        /// Smallest strictly positive x and y seen. They stay NaN when no positive value exists and
        /// become the lower bound for a logarithmic axis.
        /// </summary>
        double minXp;
        double minYp;
        double origin = 0;
        /// <summary>
        /// Number of x positions. getEnd reports origin + count - 1, and Analyse resets origin to
        /// 0, so with 12 points the end is 11.
        /// </summary>
        double count = 0;
        DataType? dataTypeX = null;
        DataType? dataTypeY = null;
        List<double> _xvals;
        /// <summary>
        /// Smallest non-zero distance between consecutive x values; 0 means no gap has been found
        /// yet.
        /// </summary>
        double dx = 0;
        /// <summary>
        /// Total point count over every series, hidden ones included, taken from the length of each
        /// series' index-0 values.
        /// </summary>
        int npts;
                
        /// <summary>
        /// isRotated decides which axis counts as a series' own value axis and which range the log
        /// flags adjust. xvals, when not null, supplies shared x values that enter the x range
        /// before any series is read.
        /// </summary>
        public void Analyse(IList<IChartSeries> seriesList, bool isRotated, ChartStackingType stacking,
            List<double> xvals, bool logx, bool logy)
        {
            // init
            minY = Double.NaN;
            maxY = Double.NaN;
            minX = Double.NaN;
            maxX = Double.NaN;
            minXp = Double.NaN;
            minYp = Double.NaN;
            dx = 0;
            count = origin = 0;
            // Keyed by x value: sums of positive values, sums of other values, and sums of
            // absolute values. They are filled only when stacking is on.
            var posStack = new Dictionary<double, double>();
            var negStack = new Dictionary<double, double>();
            var absStack = new Dictionary<double, double>();
            dataTypeX = null;
            dataTypeY = null;

            _xvals = xvals;

            // count data points
            npts = 0;
            var nSeries = seriesList.Count;
            // Counting runs before the visibility check, so hidden and legend-only series still
            // add to NPts.
            for (int i = 0; i < nSeries; i++)
            {
                var xvs = seriesList[i].GetValues(0);
                if (xvs != null)
                {
                    npts += xvs.Length;
                }
            }

            // take user ValuesSource
            if (xvals != null)
            {
                // count starts as the length of the shared x list; a later series with its own x
                // array overwrites it with that array's length.
                count = xvals.Count;
                var len = xvals.Count;
                for (int i = 0; i < len; i++)
                {
                    double v = (double)xvals[i];
                    if (double.IsNaN(minX) || minX > v)
                    {
                        minX = v;
                    }
                    if (double.IsNaN(maxX) || maxX < v)
                    {
                        maxX = v;
                    }
                    // get position axis min
                    if (v > 0)
                    {
                        if (double.IsNaN(minXp) || minXp > v)
                        {
                            minXp = v;
                        }
                    }
                    // calculate minDist
                    if (i > 0)
                    {
                        // dx keeps the smallest non-zero gap: a gap of 0 never replaces a value
                        // already found, and the first non-zero gap always replaces the initial 0.
                        // For x = 1, 3, 4 the gaps are 2 then 1, giving dx = 1.
                        double d = Math.Abs(v - (double)xvals[i - 1]);
                        if (!double.IsNaN(d))
                        {
                            if (d < dx || dx == 0)
                            {
                                dx = d;
                            }
                        }
                    }
                }
            }

            // aggregate data across series
            double orgx = Double.NaN;
            double end = Double.NaN;
            for (int j = 0; j < nSeries; j++)
            {
                var ds = seriesList[j];
                var isCType = ds.ChartType.HasValue;
                // Hidden and legend-only series are skipped for every range and stacking sum
                // below.
                if (ds.Visibility == ChartSeriesVisibilityType.Hidden
                        || ds.Visibility == ChartSeriesVisibilityType.Legend)
                {
                    continue;
                }

                // get x values
                double[] xvs = null;
                // Own x values are read only when the series has no AxisX of its own; otherwise
                // that series adds nothing to the x range here.
                if (isRotated)
                {
                    if (ds.AxisX == null || ds.AxisX == null)
                    {
                        xvs = ds.GetValues(1);
                    }
                }
                else
                {
                    if (ds.AxisX == null)
                    {
                        xvs = ds.GetValues(1);
                    }
                }
                if (xvs != null)
                {
                    if (!dataTypeX.HasValue)
                    {
                        dataTypeX = ds.GetDataType(1);
                    }
                    for (int i = 0; i < xvs.Length; i++)
                    {
                        // Reset on each step to the array length, so after the loop count equals
                        // the length of the last visible series that has its own x values.
                        count = xvs.Count();
                        var v = xvs[i];
                        // Values rejected by DataUtils.IsValid affect neither the x range nor the
                        // gap.
                        if (DataUtils.IsValid(v))
                        {
                            if (double.IsNaN(minX) || minX > v)
                            {
                                minX = v;
                            }
                            if (double.IsNaN(maxX) || maxX < v)
                            {
                                maxX = v;
                            }
                            if (v > 0)
                            {
                                if (double.IsNaN(minXp) || minXp > v)
                                {
                                    minXp = v;
                                }
                            }
                            if (i > 0)
                            {
                                double d = Math.Abs(v - xvs[i - 1]);
                                if (!double.IsNaN(d))
                                {
                                    if (d < dx || dx == 0)
                                    {
                                        dx = d;
                                    }
                                }
                            }
                        }
                    }
                }

                // get y values
                double[] yvs = null;
                // valFromAxis marks a series whose value axis is its own (AxisX when rotated,
                // AxisY otherwise). Its y values stay out of the shared y range and the stacking
                // sums, and its data type is not recorded.
                bool valFromAxis = false;

                if (isRotated)
                {
                    valFromAxis = ds.AxisX != null;
                    yvs = ds.GetValues(0);
                }
                else
                {
                    valFromAxis = ds.AxisY != null;
                    yvs = ds.GetValues(0);
                }

                if (yvs != null)
                {
                    // Without x values the series sits on indices 0..n-1, so 5 values widen the x
                    // range to cover 0 through 4.
                    if (xvs == null)
                    {
                        // x = 0 or xvals
                        if (double.IsNaN(minX) || minX > 0)
                        {
                            minX = 0;
                        }
                        if (double.IsNaN(maxX) || maxX < yvs.Length - 1)
                        {
                            maxX = yvs.Length - 1;
                        }
                    }
                    if (!dataTypeY.HasValue && !valFromAxis)
                    {
                        dataTypeY = ds.GetDataType(0);
                    }

                    // orgx falls back to 0 and end to the first series' last index. Once set, they
                    // change only for index-based series when no shared x list exists, and end
                    // then grows to the longest such series.
                    if (double.IsNaN(orgx))
                    {
                        orgx = 0;
                    }
                    else if (xvs == null && xvals == null)
                    {
                        orgx = Math.Min(orgx, 0);
                    }

                    if (double.IsNaN(end))
                    {
                        end = yvs.Length - 1;
                    }
                    else if (xvs == null && xvals == null)
                    {
                        end = Math.Max(end, yvs.Length - 1);
                    }

                    if (!valFromAxis)
                    {
                        for (int i = 0; i < yvs.Length; i++)
                        {
                            double v = yvs[i];

                            // get v value
                            double dv;
                            // dv is the x key the value is stacked under: the series' own x, else
                            // the shared x at that position, else the index. Values from different
                            // series at the same key are summed.
                            if (xvs != null)
                            {
                                dv = xvs[i];
                            }
                            else if (xvals != null && i < xvals.Count)
                            {
                                dv = (double)xvals[i];
                            }
                            else
                            {
                                dv = i;
                            }

                            if (DataUtils.IsValid(v))
                            {
                                // get v min and max
                                if (double.IsNaN(minY) || minY > v)
                                {
                                    minY = v;
                                }
                                if (double.IsNaN(maxY) || maxY < v)
                                {
                                    maxY = v;
                                }

                                // get position axis min
                                if (v > 0)
                                {
                                    if (double.IsNaN(minYp) || minYp > v)
                                    {
                                        minYp = v;
                                    }
                                }

                                // pct of total positive|negative
                                if (!isCType && stacking != ChartStackingType.None)
                                {
                                    // A value of exactly 0 takes the else branch and is added to
                                    // the negative sum.
                                    if (v > 0)
                                    {
                                        if (!posStack.ContainsKey(dv))
                                        {
                                            posStack[dv] = v;
                                        }
                                        else
                                        {
                                            posStack[dv] += v;
                                        }
                                    }
                                    else
                                    {
                                        if (!negStack.ContainsKey(dv))
                                        {
                                            negStack[dv] = v;
                                        }
                                        else
                                        {
                                            negStack[dv] += v;
                                        }
                                    }
                                    if (!absStack.ContainsKey(dv))
                                    {
                                        absStack[dv] = Math.Abs(v);
                                    }
                                    else
                                    {
                                        absStack[dv] += Math.Abs(v);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // defaults
            if (double.IsNaN(minX))
            {
                minX = orgx;
            }
            if (double.IsNaN(maxX))
            {
                maxX = end;
            }

            // adjust for stacking
            if (stacking == ChartStackingType.Stacked)
            {
                // only subtract neg values in stacked mode
                foreach (double s in posStack.Keys)
                {
                    if (posStack[s] > maxY)
                    {
                        maxY = posStack[s];
                    }
                }
                foreach (double s in negStack.Keys)
                {
                    if (negStack[s] < minY)
                    {
                        minY = negStack[s];
                    }
                }
            }
            else if (stacking == ChartStackingType.Stacked100pc)
            {
                // Percent stacking fixes the value range to 0..1 whatever the data holds.
                minY = 0;
                maxY = 1;
                foreach (double s in absStack.Keys)
                {
                    double abs = absStack[s];
                    if (!double.IsInfinity(abs) && abs != 0)
                    {
                        double posn = double.NaN;
                        double negn = double.NaN;
                        posStack.TryGetValue(s, out posn);
                        negStack.TryGetValue(s, out negn);
                        if (!double.IsNaN(posn))
                        {
                            posn = (double)Math.Min(posn / abs, maxY);
                        }
                        if (!double.IsNaN(negn))
                        {
                            negn = (double)Math.Max(negn / abs, minY);
                        }
                    }
                }
            }
            // The absolute sums are kept for getStackedAbsSum; without stacking the dictionary is
            // empty.
            this.stackAbs = absStack;

            // A log axis needs a positive minimum, so the range start becomes the smallest
            // positive value, or 1 when there is none; for x values -2, 5, 10 the minimum becomes
            // 5. When rotated, the log x flag applies to the y range and the log y flag to the x
            // range.
            if (logx)
            {
                if (isRotated)
                {
                    minY = Double.IsNaN(minYp) ? 1 : minYp;
                }
                else
                {
                    minX = Double.IsNaN(minXp) ? 1 : minXp;
                }
            }
            if (logy)
            {
                if (isRotated)
                {
                    minX = Double.IsNaN(minXp) ? 1 : minXp;
                }
                else
                {
                    minY = Double.IsNaN(minYp) ? 1 : minYp;
                }
            }
        }

        public Double getMinY()
        {
            return minY;
        }

        public Double getMaxY()
        {
            return maxY;
        }

        public Double getMinX()
        {
            return minX;
        }

        public Double getMaxX()
        {
            return maxX;
        }

        public Double getMinXp()
        {
            return minXp;
        }

        public Double getMinYp()
        {
            return minYp;
        }

        public double getDeltaX(){
            return dx;
        }

        public DataType? GetDataTypeX(){
            return dataTypeX;
        }

        public DataType? GetDataTypeY(){
            return dataTypeY;
        }

        #region ** object model

        Dictionary<double, double> stackAbs = new Dictionary<double, double>();

        internal double getOrigin()
        {
            return origin;
        }

        internal double getEnd()
        {
            return origin + count - 1;
        }

        /// <summary>
        /// Returns the summed absolute value at x position key, or 0 when that key has no entry.
        /// </summary>
        public double getStackedAbsSum(double key)
        {
            double val = double.NaN;
            stackAbs.TryGetValue(key, out val);
            if (double.IsNaN(val))
            {
                return 0;
            }
            return val;
        }

        public List<double> getXVals()
        {
            return _xvals;
        }

        public int NPts
        {
            get
            {
                return npts;
            }
        }
        #endregion
    }
}
