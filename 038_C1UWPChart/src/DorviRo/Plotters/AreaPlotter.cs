/*
 * Draws a chart series as a filled area. AdjustLimits can widen the value range for spline curves.
 * PlotSeries reads the series values, sorts them by x, converts them to pixels through the axes,
 * applies stacking, registers hit-test regions and records an AreaToDraw for later rendering.
 * Stacked series also build a list of baseline points from the running totals in the inherited
 * stackPos and stackNeg dictionaries, so those totals carry across every series this plotter draws
 * until Clear resets them. Null values either split the area into pieces or are skipped, depending
 * on the InterpolateNulls option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.UWP.Chart;
using C1.UWP.Core;

namespace DorviRo.Plotters
{
    /// <summary>
    /// Fills the region between a series' points and either a fixed baseline or, when stacked, the
    /// top of the stack beneath it.
    /// </summary>
    internal class AreaPlotter : BasePlotter
    {
        public AreaPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo) { }

        /// <summary>
        /// With the Splines flag set, the data limits on the value axis grow by 10% of their span
        /// on each side. Spline curves can overshoot the data points, and the extra room keeps that
        /// overshoot visible. Log axes (LogBase not NaN) are left as they are.
        /// </summary>
        public override _Rect AdjustLimits(_Rect plotRect)
        {
            if ((Flags & PlotterFlags.Splines) != 0)
            {
                if (_chart.IsRotated())
                {
                    // rotated: X is vertical
                    if (double.IsNaN(_chart.AxisX.LogBase))
                    {
                        // Worked example: Left 0 and Right 50 give delta 5, so Left becomes -5 and
                        // Width becomes 60.
                        var left = plotRect.Left;
                        var right = plotRect.Right;
                        var delta = 0.1 * (right - left);
                        left -= delta;
                        right += delta;

                        plotRect.Left = left;
                        plotRect.Width = right - left;
                    }
                }
                else
                {
                    // pretty lines
                    if (double.IsNaN(_chart.AxisY.LogBase))
                    {
                        // Worked example: Top 0 and Bottom 100 give delta 10, so Top becomes -10
                        // and Height becomes 120.
                        var top = plotRect.Top;
                        var bottom = plotRect.Bottom;
                        var delta = 0.1 * (bottom - top);
                        top -= delta;
                        bottom += delta;

                        plotRect.Top = top;
                        plotRect.Height = bottom - top;
                    }
                }
            }

            return base.AdjustLimits(plotRect);
        }

        public override void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
            // Outside update animations this empties the series' element list, so the
            // SaveElementToDraw call at the end appends a fresh element instead of reusing a stale
            // one.
            UpdatePlotElementList((ChartSeries)series);

            var chart = this._chart;
            var ax = GetAxisX(series);
            var ay = GetAxisY(series);
            var convX = GetConvertFuncX(ax, ay);
            var convY = GetConvertFuncY(ax, ay);
            var clipRect = chart.GetPlotRect();
            // The series' position in the chart is used both to group hit-test areas and to tag
            // each ChartDataPoint.
            int index = this._chart.Series.IndexOf(series);

            // get values
            IChartSeries cs = series;
            // In this method the array from GetValues(1) supplies each point's x position and the
            // array from GetValues(0) supplies its plotted value. A null value array means there
            // is nothing to draw.
            double[] xs = series.GetValues(0);
            double[] ys = series.GetValues(1);
            if (xs == null)
                return;
            var pointCount = xs.Length;
            var xsInPoints = true;
            var actualY = true;
            // Without an x array, x positions are the point indexes 0, 1, 2 and so on, and the
            // zero-filled array only stands in for the missing one.
            if (ys == null)
            {
                xsInPoints = false;
                ys = new double[pointCount];
                actualY = false;
            }
            else if (ys.Length < pointCount)
            {
                // Mismatched lengths are truncated to the shorter array.
                pointCount = ys.Length;
            }

            if (pointCount == 0)
                return;

            // prepare data to draw
            if (ys != null && actualY)
            {
                // sort points by their x values
                Array.Sort(ys, xs, 0, pointCount);
            }
            var xvals = new List<double>();
            var yvals = new List<double>();
            var xValsBL = new List<double>();
            var yValsBL = new List<double>();
            var stacking = chart.Stacking;
            bool stacked = stacking != ChartStackingType.None;
            var isStacked100 = stacking == ChartStackingType.Stacked100pc;
            // A series that sets its own ChartType is never stacked, even when the chart stacks
            // its other series.
            if (cs.ChartType.HasValue) stacked = isStacked100 = false;
            var isRotated = chart.IsRotated();
            bool isRadar = chart is IRadarChart;
            var hasNaNs = false;
            var interpolateNulls = GetOption<bool>("InterpolateNulls");
            double xMax = double.NaN, xMin = double.NaN;
            // Each point becomes one entry in xvals and yvals, or a NaN gap marker. When stacked,
            // it also becomes one entry in the baseline lists.
            for (int i = 0; i < pointCount; i++)
            {
                double x = xsInPoints ? ys[i] : i;
                double y = xs[i];

                if (double.IsNaN(xMax) || x > xMax) xMax = x;
                if (double.IsNaN(xMin) || x < xMin) xMin = x;

                // With InterpolateNulls off, an invalid point leaves a NaN gap in all four lists
                // so the area breaks there. With it on, the point is dropped and its neighbours
                // join directly.
                if (!DataUtils.IsValid(x, y))
                {
                    // preserve null values as NaNs
                    hasNaNs = true;
                    if (!interpolateNulls)
                    {
                        xvals.Add(double.NaN);
                        yvals.Add(double.NaN);
                        xValsBL.Add(double.NaN);
                        yValsBL.Add(double.NaN);
                    }
                    continue;
                }

                // accept valid point
                double cx = isRotated ? convY(y, x) : convX(x, y);
                // Running totals are kept per x value, separately for positive and negative
                // values. Worked example: a first series with y=3 at x=2 sets stackPos[2]=3 on
                // baseline 0. A later series with y=4 at x=2 then draws from baseline 3 up to 7.
                if (stacked)
                {
                    if (isStacked100) // normalize to [0..1] range ==> 100% stacked chart
                    {
                        // Worked example: with an absolute sum of 10 at this x, y=3 becomes 0.3.
                        var sum = _dataInfo.getStackedAbsSum(x);
                        y = y / sum;
                    }

                    double stackingVal = 0;
                    if (y >= 0)
                    {
                        stackPos.TryGetValue(x, out stackingVal);
                        y = (stackPos[x] = stackingVal + y); // update stack position
                    }
                    else
                    {
                        stackNeg.TryGetValue(x, out stackingVal);
                        y = (stackNeg[x] = stackingVal + y);
                    }

                    // The baseline point is the previous stack top, raised to the axis minimum
                    // when it falls below it.
                    if (isRotated)
                    {
                        // checking min, max boundaries
                        if (stackingVal < ax.GetMin())
                            stackingVal = ax.GetMin();
                        xValsBL.Add(ax.Convert(stackingVal));
                        yValsBL.Add(cx);
                    }
                    else
                    {
                        xValsBL.Add(convX(x, stackingVal));

                        // checking min, max boundaries
                        if (stackingVal < ay.GetMin())
                            stackingVal = ay.GetMin();
                        yValsBL.Add(convY(x, stackingVal));
                    }
                }
                // When rotated, the value runs along the horizontal axis and x along the vertical,
                // so the pixel pair is stored swapped as (cy, cx).
                if (isRotated)
                {
                    var cy = ax.Convert(y); // note: convY = ax.convert
                    if (!double.IsNaN(cx) && !double.IsNaN(cy))
                    {
                        xvals.Add(cy);
                        yvals.Add(cx);
                        // Hit areas are registered only for points inside the plot rectangle, each
                        // a circle of DEFAULT_SYM_SIZE around the point.
                        if (clipRect.Contains(cy, cx))
                        {
                            // add HitTester
                            var m = new CircleArea(new _Point(cy, cx), DEFAULT_SYM_SIZE);
                            m.Tag = new ChartDataPoint(index, i, y, x);
                            this.HitTester.Add(m, index);
                        }
                    }
                    else
                    {
                        // deal with NaNs
                        hasNaNs = true;
                        if (!interpolateNulls)
                        {
                            xvals.Add(double.NaN);
                            yvals.Add(double.NaN);
                            xValsBL.Add(double.NaN);
                            yValsBL.Add(double.NaN);
                        }
                    }
                }
                else
                {
                    var cy = convY(x, y);
                    cx = convX(x, y);
                    if (!double.IsNaN(cx) && !double.IsNaN(cy))
                    {
                        xvals.Add(cx);
                        yvals.Add(cy);
                        if (clipRect.Contains(cx, cy))
                        {
                            var m = new CircleArea(new _Point(cx, cy), DEFAULT_SYM_SIZE);
                            m.Tag = new ChartDataPoint(index, i, x, y);
                            this.HitTester.Add(m, index);
                        }
                    }
                    else
                    {
                        // deal with NaNs
                        hasNaNs = true;
                        if (!interpolateNulls)
                        {
                            xvals.Add(double.NaN);
                            yvals.Add(double.NaN);
                            xValsBL.Add(double.NaN);
                            yValsBL.Add(double.NaN);
                        }
                    }
                }
            }

            // convert to style

            var style = GetStyle(cs);
            int s = this.Chart.Series.IndexOf(series);
            var engineStrokeStyle = style.Stroke;
            var engineFillStyle = style.Fill;

            // if there's no fill then set it to series name color so Area knows what color to draw
            if (engineStrokeStyle == null) engineStrokeStyle = _chart.GetColor(s);
            if (engineFillStyle == null)
            {
                engineFillStyle = _chart.GetColor(s);
                engineFillStyle = AddTransparency(engineFillStyle);
            }

            var engineStrokeThickness = style.StrokeThickness;
            bool isSpline = (this.Flags & PlotterFlags.Splines) != 0;

            // set up engine
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetClipRect(new Windows.Foundation.Rect(clipRect.Left, clipRect.Top, clipRect.Width, clipRect.Height));

            // Each run of valid points between NaN markers is smoothed and hit-registered on its
            // own, and runs are rejoined with a single NaN between them. This keeps splines from
            // bridging gaps.
            if (!interpolateNulls && hasNaNs)
            {
                // split the data at null values
                var xvalsTemp = new List<double>();
                var yvalsTemp = new List<double>();
                var baseLineXSTemp = new List<double>();
                var baseLineYSTemp = new List<double>();
                var bufferXs = new List<double>();
                var bufferYs = new List<double>();
                var bufferBSXs = new List<double>();
                var bufferBSYs = new List<double>();
                for (int i = 0; i < xvals.Count; i++)
                {
                    if (!double.IsNaN(xvals[i]))
                    {
                        bufferXs.Add(xvals[i]);
                        bufferYs.Add(yvals[i]);

                        if (stacked)
                        {
                            bufferBSXs.Add(xValsBL[i]);
                            bufferBSYs.Add(yValsBL[i]);
                        }
                    }

                    // The last index closes the final run even when it is not followed by a NaN.
                    bool isLast = i == xvals.Count - 1;
                    if (double.IsNaN(xvals[i]) || isLast)
                    {
                        // Only runs of two or more points are converted and kept. The clearing
                        // below drops a one-point run that is followed by a gap.
                        if (bufferXs.Count > 1)
                        {
                            ConvertToSplineVals(bufferXs, bufferYs, isSpline);
                            HitTester.Add(new LinesArea(bufferXs, bufferYs), index);
                            xvalsTemp.AddRange(bufferXs);
                            yvalsTemp.AddRange(bufferYs);
                            bufferXs.Clear();
                            bufferYs.Clear();

                            if (stacked)
                            {
                                ConvertToSplineVals(bufferBSXs, bufferBSYs, isSpline);
                                baseLineXSTemp.AddRange(bufferBSXs);
                                baseLineYSTemp.AddRange(bufferBSYs);
                                bufferBSXs.Clear();
                                bufferBSYs.Clear();
                            }
                        }

                        if (double.IsNaN(xvals[i]))
                        {
                            bufferXs.Clear();
                            bufferYs.Clear();
                            bufferBSXs.Clear();
                            bufferBSYs.Clear();
                            xvalsTemp.Add(double.NaN);
                            yvalsTemp.Add(double.NaN);
                            if (stacked)
                            {
                                baseLineXSTemp.Add(double.NaN);
                                baseLineYSTemp.Add(double.NaN);
                            }
                        }
                        else if (isLast && bufferXs.Count > 0)
                        {
                            xvalsTemp.Add(bufferXs[0]);
                            yvalsTemp.Add(bufferYs[0]);
                            if (stacked)
                            {
                                baseLineXSTemp.Add(bufferBSXs[0]);
                                baseLineYSTemp.Add(bufferBSYs[0]);
                            }
                        }
                    }
                }
                xvals = xvalsTemp;
                yvals = yvalsTemp;
                xValsBL = baseLineXSTemp;
                yValsBL = baseLineYSTemp;
            }
            else
            {
                // Without gaps the whole line and its baseline are smoothed in one pass. When not
                // stacked, the baseline lists are empty here.
                ConvertToSplineVals(xvals, yvals, isSpline);
                ConvertToSplineVals(xValsBL, yValsBL, isSpline);
                HitTester.Add(new LinesArea(xvals, yvals), index);
            }

            // fill in area
            double baseLine = 0;
            // Radar charts keep a baseline of 0. When rotated, the baseline is the pixel of the X
            // axis minimum. Otherwise it is the pixel of value zero on the Y axis.
            if (!isRadar)
            {
                if (isRotated)
                {
                    baseLine = ax.Convert(ax.GetMin());
                }
                else
                {
                    baseLine = ay.Convert(0);
                }
            }
            engine.SetFill(engineFillStyle);
            engine.SetStroke(null);

            _Style engineStyle = new _Style();
            engineStyle.Fill = engineFillStyle;
            engineStyle.Stroke = engineStrokeStyle;
            engineStyle.StrokeThickness = engineStrokeThickness;
            engineStyle.StrokePattern = style.StrokePattern;

            // Drawing is deferred: the coordinates and style go into the series' element list
            // instead of being rendered through the engine here.
            SaveElementToDraw(series, xvals, yvals, xValsBL, yValsBL, isRadar, stacked, engineStyle, baseLine, isSpline);

            engine.SetClipRect(null);
        }

        /// <summary>
        /// The lists are replaced in place with the spline result. They stay unchanged when splines
        /// are off or Spline.ConvertToSpline returns null.
        /// </summary>
        private void ConvertToSplineVals(List<double> xvals, List<double> yvals, bool isSpline)
        {
            if (isSpline)
            {
                Spline.SplineResult spRes = Spline.ConvertToSpline(xvals, yvals);
                if (spRes != null)
                {
                    xvals.Clear(); xvals.AddRange(spRes.Xs);
                    yvals.Clear(); yvals.AddRange(spRes.Ys);
                }
            }
        }

        /// <summary>
        /// During point or series update animations with an existing element, the first element is
        /// reused. Only its coordinates and baselines change, and its style and axis-reversal flag
        /// stay as they were. In every other case a new element is appended.
        /// </summary>
        private void SaveElementToDraw(IChartSeries series, List<double> xvals, List<double> yvals,List<double> baseLineXS, List<double> baseLineYS, bool isRadar, bool stacked, _Style engineStyle, double baseLine, bool isSpline)
        {
            bool checkupdate = ((FlexChart)this.Chart).animationProcessType == 
                AnimationProcessType.Update_Point || ((FlexChart)this.Chart).animationProcessType ==
                 AnimationProcessType.Update_Series;
            AreaToDraw polylineToDraw;
            List<PlotElementToDraw> ldraws = ((ChartSeries)series).PlotElementToDrawList;
            if (checkupdate && ldraws.Count > 0 )
            {
                polylineToDraw = (AreaToDraw)ldraws[0];
                polylineToDraw.xs = xvals.ToArray();
                polylineToDraw.ys = yvals.ToArray();
                // baseline for area filling
                polylineToDraw.baseLine = baseLine;
                // Baseline arrays of fewer than two points are not stored, so non-stacked areas
                // rely on the scalar baseLine alone.
                if (baseLineXS != null && baseLineXS.Count > 1)
                {
                    polylineToDraw.baseLineXS = baseLineXS.ToArray();
                    polylineToDraw.baseLineYS = baseLineYS.ToArray();
                }
            }else
            {
                polylineToDraw = new AreaToDraw(xvals.ToArray(), yvals.ToArray(), engineStyle);
                // baseline for area filling
                polylineToDraw.baseLine = baseLine;
                polylineToDraw.isAxisXReverted = this.Chart.AxisX.Reversed;
                if (baseLineXS != null && baseLineXS.Count > 1)
                {
                    polylineToDraw.baseLineXS = baseLineXS.ToArray();
                    polylineToDraw.baseLineYS = baseLineYS.ToArray();
                }
                ldraws.Add(polylineToDraw);
            }
        }
    }
}
