/*
 * Scans a chart's series to find the X and Y data ranges, the smallest positive X and Y (used for
 * log axes), the smallest step between neighbouring X values, the X and Y data types, and per-X
 * sums for stacked charts. Analyse does all the work and resets every field first, so the getters
 * only reflect the most recent call. X values come from the explicit xvals list, from value set 1
 * of a series that has no AxisX, or else from point indices 0..n-1. Y values come from value set
 * 0. When stacking or log axes are on, the Y range, and for log axes the X range too, is adjusted
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.UWP.Chart
{
    internal class DataInfo
    {
        /// <summary>
        /// Y Min
        /// </summary>
        private double minY;
        /// <summary>
        /// Y Max
        /// </summary>
        private double maxY;
        /// <summary>
        /// X Min
        /// </summary>
        private double minX;
        /// <summary>
        /// X Max
        /// </summary>
        private double maxX;
        /// <summary>
        /// Smallest positive X value for LogScale
        /// </summary>
        private double minXp;
        /// <summary>
        /// Smallest positive Y value for LogScale
        /// </summary>
        private double minYp;
        /// <summary>
        /// 데이터 원점
        /// </summary>
        private double origin;
        /// <summary>
        /// Sum of absolute Y values per X key from the last Analyse, read by getStackedAbsSum.
        /// Analyse builds a local dictionary and swaps it in at the end, so a stale table is never
        /// half-filled.
        /// </summary>
        private Dictionary<double, double> stackAbs = new Dictionary<double, double>();
        /// <summary>
        /// count of data
        /// </summary>
        private double count;

        /// <summary>
        /// Data type of the first visible series that supplies its own X values; null when none
        /// does.
        /// </summary>
        private DataType? dataTypeX;

        private DataType? dataTypeY;

        private List<double> _xvals;

        /// <summary>
        /// Smallest gap between consecutive X values; 0 means no gap has been recorded yet.
        /// </summary>
        private double dx;

        /// <summary>
        /// Total length of value set 0 over all series, hidden ones included.
        /// </summary>
        private int npts;

        public void Analyse(IList<IChartSeries> seriesList, bool isRotated, ChartStackingType stacking, List<double> xvals,
            bool logx, bool logy)
        {
            // NaN marks "nothing seen yet", so the first value always wins the min/max tests
            // below.
            minY = maxY = minX = maxX = minXp = minYp = double.NaN;
            count = origin = 0;
            dx = 0;
            Dictionary<double, double> stackPos, stackNeg;
            stackPos = new Dictionary<double, double>();
            stackNeg = new Dictionary<double, double>();
            var stackAbs = new Dictionary<double, double>();
            dataTypeX = dataTypeY = null;
            _xvals = xvals;
            npts = 0;
            // npts is counted before the visibility check, so it also includes hidden and
            // legend-only series.
            var nseries = seriesList.Count;
            for (int i = 0; i < nseries; i++)
            {
                var src = seriesList[i].GetValues(0);
                if (src != null)
                    npts += src.Length;
            }
            // Explicit X values set the X range and step first. For example, xvals 1, 4, 6 give
            // minX 1, maxX 6, minXp 1 and dx 2 (the gaps are 3 and 2).
            if (_xvals != null)
            {
                count = xvals.Count;
                for (int i = 0, nxvals = xvals.Count; i < nxvals; i++)
                {
                    double v = xvals[i];
                    if (double.IsNaN(minX) || minX > v)
                        minX = v;
                    if (double.IsNaN(maxX) || maxX < v)
                        maxX = v;
                    if (v > 0)
                    {
                        if (double.IsNaN(minXp) || minXp > v)
                            minXp = v;
                    }
                    if (i > 0)
                    {
                        var d = Math.Abs(v - xvals[i - 1]);
                        if (!double.IsNaN(d))
                            if (d < dx || dx == 0)
                                dx = d;
                    }
                }
            }
            double minxp = double.NaN, maxxp = double.NaN;
            for (int j = 0; j < nseries; j++)
            {
                IChartSeries pts = seriesList[j];
                // A series with its own ChartType counts as a bar series here and is left out of
                // the stacking sums below.
                bool isBarChart = pts.ChartType != null;
                var visible = pts.Visibility;
                // Hidden and legend-only series add nothing to ranges, data types or stack sums.
                if (visible != ChartSeriesVisibilityType.Hidden
                    && visible != ChartSeriesVisibilityType.Legend)
                {
                    double[] d = null;

                    if (isRotated)
                    {
                        if (pts.AxisX == null)
                            d = pts.GetValues(1);
                    }
                    else
                    {
                        if (pts.AxisX == null)
                            d = pts.GetValues(1);
                    }
                    var dindex = d != null;
                    if (dindex)
                    {
                        if (!dataTypeX.HasValue)
                            dataTypeX = pts.GetDataType(1);
                        for (int i = 0; i < d.Length; i++)
                        {
                            // count ends up as the X array length of the last visible series that
                            // has X values, which in turn drives getEnd.
                            count = d.Count();
                            double v = d[i];
                            // Values rejected by DataUtils.IsValid are skipped for ranges and for
                            // the step calculation.
                            if (DataUtils.IsValid(v))
                            {
                                if (double.IsNaN(minX) || minX > v)
                                    minX = v;
                                if (double.IsNaN(maxX) || maxX < v)
                                    maxX = v;
                                if (v > 0)
                                {
                                    if (double.IsNaN(minXp) || minXp > v)
                                        minXp = v;
                                }
                                if (i > 0)
                                {
                                    var del = Math.Abs(v - d[i - 1]);
                                    if (!double.IsNaN(del))
                                        if (del < dx || dx == 0)
                                            dx = del;
                                }
                            }

                        }
                    }

                    double[] p = null;
                    bool isAxisX = false;
                    if (isRotated)
                    {
                        isAxisX = pts.AxisX != null;
                        p = pts.GetValues(0);
                    }
                    else
                    {
                        isAxisX = pts.AxisY != null;
                        p = pts.GetValues(0);
                    }
                    bool vindex = p != null;

                    // x축 데이터가 없고, y 축 데이터만 있을 경우 default val 적용
                    if (vindex)
                    {
                        // A series without its own X values is plotted against its indices, so the
                        // X range is widened to cover 0..p.Length-1. For example, 5 Y values make
                        // minX at most 0 and maxX at least 4.
                        if (dindex == false)
                        {
                            if (double.IsNaN(minX) || minX > 0)
                                minX = 0;
                            if (double.IsNaN(maxX) || maxX < p.Length - 1)
                                maxX = p.Length - 1;
                        }

                        if (!dataTypeY.HasValue && isAxisX == false)
                            dataTypeY = pts.GetDataType(0);

                        // minxp and maxxp track an index-based fallback range. They are used only
                        // if minX or maxX is still NaN after every series has been scanned.
                        if (double.IsNaN(minxp))
                            minxp = 0;
                        else if (dindex == false && _xvals == null)
                            minxp = Math.Min(minxp, 0);
                        if (double.IsNaN(maxxp))
                            maxxp = p.Length - 1;
                        else if (dindex == false && _xvals == null)
                            maxxp = Math.Max(maxxp, p.Length - 1);

                        // isAxisX is set when the series has its own AxisY (or its own AxisX when
                        // rotated). Such a series is excluded from the shared Y range, the Y data
                        // type and the stack sums.
                        if(isAxisX == false)
                        {
                            for (int i = 0; i < p.Length; i++)
                            {
                                double v = p[i];
                                // Key under which this point stacks: the series' own X value, else
                                // the matching xvals entry, else the point index.
                                double dv = dindex ? d[i] : _xvals != null && i < _xvals.Count ? _xvals[i] : i;

                                if (DataUtils.IsValid(v))
                                {
                                    if (double.IsNaN(minY) || minY > v)
                                        minY = v;
                                    if (double.IsNaN(maxY) || maxY < v)
                                        maxY = v;
                                    if (v > 0)
                                    {
                                        if (double.IsNaN(minYp) || minYp > v)
                                            minYp = v;
                                    }
                                    // Positive values add to stackPos, while zero and negative
                                    // values add to stackNeg. Both add their magnitude to
                                    // stackAbs. For example, values 3 and -1 at X=2 give
                                    // stackPos[2]=3, stackNeg[2]=-1 and stackAbs[2]=4.
                                    if (!isBarChart && stacking != ChartStackingType.None)
                                    {

                                        if (v > 0)
                                        {
                                            if (!stackPos.ContainsKey(dv))
                                                stackPos[dv] = v;
                                            else
                                                stackPos[dv] += v;
                                        }
                                        else
                                        {
                                            if (!stackNeg.ContainsKey(dv))
                                                stackNeg[dv] = v;
                                            else
                                                stackNeg[dv] += v;
                                        }
                                        if (!stackAbs.ContainsKey(dv))
                                            stackAbs[dv] = Math.Abs(v);
                                        else
                                            stackAbs[dv] += Math.Abs(v);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (double.IsNaN(minX))
                minX = minxp;
            if (double.IsNaN(maxX))
                maxX = maxxp;

            // For plain stacking, maxY is raised to the largest positive total and minY is lowered
            // to the most negative total at any X.
            if (stacking == ChartStackingType.Stacked)
            {
                foreach (double key in stackPos.Keys)
                {
                    if (stackPos[key] > maxY)
                        maxY = stackPos[key];
                }
                foreach (double key in stackNeg.Keys)
                {
                    if (stackNeg[key] < minY)
                        minY = stackNeg[key];
                }
            }
            else if (stacking == ChartStackingType.Stacked100pc)
            {
                // 100% stacking always plots fractions, so the Y range is fixed at 0..1 whatever
                // the data.
                minY = 0;
                maxY = 1;
                // 상대적 값을 산출함.
                foreach (double key in stackAbs.Keys)
                {
                    double sum = stackAbs[key];
                    if (!double.IsInfinity(sum) && sum != 0)
                    {
                        double s1 = double.NaN, s2 = double.NaN;
                        stackPos.TryGetValue(key, out s1);
                        stackNeg.TryGetValue(key, out s2);
                        if (!double.IsNaN(s1))
                            s1 = Math.Min(s1 / sum, maxY);
                        if (!double.IsNaN(s2))
                            s2 = Math.Max(s2 / sum, minY);
                    }
                }
            }
            this.stackAbs = stackAbs;

            // On a rotated chart the X log setting applies to the Y range, and vice versa. The
            // lower bound becomes the smallest positive value, or 1 when no positive value exists,
            // so the log of zero or a negative number is never taken.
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
        public double getMinY()
        {
            return minY;
        }

        public double getMaxY()
        {
            return maxY;
        }

        public double getMinX()
        {
            return minX;
        }

        public double getMaxX()
        {
            return maxX;
        }

        public double getMinXp()
        {
            return minXp;
        }

        public double getMinYp()
        {
            return minYp;
        }

        public double getDeltaX()
        {
            return dx;
        }

        public DataType? GetDataTypeX()
        {
            return dataTypeX;
        }

        public DataType? GetDataTypeY()
        {
            return dataTypeY;
        }
        internal double getOrigin()
        {
            return origin;
        }

        /// <summary>
        /// origin stays 0 in Analyse, so this is count-1. For example, 10 X values give an end of
        /// 9.
        /// </summary>
        internal double getEnd()
        {
            return origin - 1 + count;
        }
        /// <summary>
        /// A key that was never stacked yields 0 rather than an error.
        /// </summary>
        public double getStackedAbsSum(double key)
        {
            var sum = double.NaN;
            this.stackAbs.TryGetValue(key, out sum);
            if (double.IsNaN(sum))
                return 0;
            return sum;
        }
        public List<double> getXVals()
        {
            return this._xvals;
        }
        /// <summary>
        /// Total point count computed by the last Analyse.
        /// </summary>
        public int NPts { get { return npts; } }
    }
}
