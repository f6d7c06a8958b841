/*
 * Draws one area-chart series. PlotSeries reads the series' two value arrays and orders the points
 * by position. It turns each point into screen coordinates and, when the chart stacks, adds it to
 * running totals that also give the area's lower edge. Missing points either become NaN breaks or
 * are skipped, following the InterpolateNulls option, and ConvertToSplineVals reshapes each run
 * into a spline or steps. Hit-test circles and outline areas are registered along the way.
 * SaveElementToDraw then stores the arrays as an AreaToDraw on the series, reusing the existing
 * one during point or series update animations.
 */
namespace DorviRo.Plotters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using C1.Android.Chart;
    using C1.Android.Core;

    /// <summary>
    /// The stacking totals stackPos and stackNeg, the hit tester and the axis helpers are not
    /// declared here and come from BasePlotter. This class only builds the area coordinates.
    /// </summary>
    class AreaPlotter : BasePlotter
    {
        public AreaPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
        {
        }

       
        #region ** rendering

        /// <summary>
        /// Area charts keep the base limits unchanged and add no room around the data range.
        /// </summary>
        public override _Rect AdjustLimits(_Rect plotRect)
        {
            return base.AdjustLimits(plotRect);
        }


        /// <summary>
        /// Plot the specific series item.
        /// </summary>
        /// <param name="series">reference the series for IChartSeries</param>
        /// <param name="engine">reference the engine for C1.Android.Core.IRenderEngine</param>
        public override void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
            UpdatePlotElementList((ChartSeries)series);
            IChartAxis axisX = GetAxisX(series);
            IChartAxis axisY = GetAxisY(series);

            Func<double, double, double> convertX = GetConvertFuncX(axisX, axisY);
            Func<double, double, double> convertY = GetConvertFuncY(axisX, axisY);

            _Rect plotRect = Chart.GetPlotRect();
            // This series index is written into every hit-test area and ChartDataPoint tag, so
            // hits can be traced back to this series.
            int dataSeriesIndex = Chart.Series.IndexOf(series);
            // item
            IChartSeries item = series;
            // data : reference some reference from original 
            double[] xvalsOriginal = series.GetValues(0);
            // As the loop below reads them, GetValues(0) gives each point's value and GetValues(1)
            // its position along the category axis.
            double[] yvalsOriginal = series.GetValues(1);

            // With no values there is nothing to draw. The count is cut to the shorter array so
            // both arrays are read within bounds.
            if (xvalsOriginal == null) return;
            int num = xvalsOriginal.Length;

            bool hasYs = true,
                 sorted = true;
            if (yvalsOriginal == null)
            {
                hasYs = false;
                // Without positions a zero-filled array keeps later code free of null checks, and
                // sorting is turned off because the loop then uses the point index as the
                // position.
                yvalsOriginal = new double[num];
                sorted = false;
            }
            else if (yvalsOriginal.Length < num)
            {
                num = yvalsOriginal.Length;
            }

            // Empty input, or a position array of length zero, ends here before any list or hit
            // area is created.
            if (num == 0) return;

            // order maps a drawn position back to the point's index in the series. Without sorting
            // it stays the identity, so tags get the plain index.
            int[] order = Enumerable.Range(0, num).ToArray();
            if (yvalsOriginal != null && sorted)
            {
                // Both arrays are sorted by category on copies, so the series' own arrays keep their
                // order and order maps a sorted position back to its point index in the tags.
                yvalsOriginal = yvalsOriginal.Take(num).ToArray();
                // Sorting the positions applies the same permutation to order. For example,
                // positions [3,1,2] become [1,2,3] and order becomes [1,2,0], so the values are
                // picked as srcVals[1], srcVals[2], srcVals[0]. Array.Sort is not stable, so
                // points sharing a position may change their relative order.
                Array.Sort(yvalsOriginal, order);
                double[] srcVals = xvalsOriginal;
                xvalsOriginal = order.Select(k => srcVals[k]).ToArray();
            }

            List<double> xvals = new List<double>();
            List<double> yvals = new List<double>();
            List<double> baseLineXS = new List<double>();
            List<double> baseLineYS = new List<double>();


            // CALCULATE CHART OPTIONS
            ChartStackingType stkOpt = Chart.Stacking;
            bool stacked = (ChartStackingType.None != stkOpt);
            bool stacked100 = (ChartStackingType.Stacked100pc == stkOpt);
            // A series that sets its own chart type is drawn unstacked even when the chart stacks,
            // so it neither reads nor adds to the stacking totals.
            if (item.ChartType != null)
                stacked = stacked100 = false;


            bool rotated = Chart.IsRotated();
            bool isRadar = Chart is IRadarChart;
            bool hasMissing = false;

            // With InterpolateNulls set, bad points are simply left out so their neighbours join.
            // Otherwise each bad point adds a NaN to all four lists, and that NaN later splits the
            // area into separate runs.
            bool interpolateNulls = this.GetOption<bool>("InterpolateNulls");
            double valueTo = double.NaN;
            double valueFrom = double.NaN;

            for (int index = 0; index < num; ++index)
            {
                // xVal is the point's position (sorted value or index) and y its value. valueFrom
                // and valueTo track the smallest and largest position seen.
                double xVal = hasYs ? yvalsOriginal[index] : index;
                double y = xvalsOriginal[index];

                if (double.IsNaN(valueTo) || xVal > valueTo)
                {
                    valueTo = xVal;
                }
                if (double.IsNaN(valueFrom) || xVal < valueFrom)
                {
                    valueFrom = xVal;
                }

                if (DataUtils.IsValid(xVal, y))
                {

                    // x value
                    double x = rotated ? convertY(y, xVal) : convertX(xVal, y);

                    if (stacked)
                    {
                        // y temp : y value
                        //////////////////////////////////////////////////////////////////////                         
                        if (stacked100)
                        {
                            // Stacked100% requires having different values
                            //
                            // y / (sum of y)

                            var absSum = this._dataInfo.getStackedAbsSum(xVal);
                            // Stacked100pc turns each value into its share of the absolute sum at
                            // that position. For example, values 2 and 6 at one position give 0.25
                            // and 0.75, so the stack tops out at 1.
                            y = y / absSum;
                        }

                        ////////////////////////////////////////////////////////////////////// find posBaseline
                        double baseLine = 0;
                        // Positive and negative values stack on separate totals keyed by position.
                        // The total before adding becomes this point's lower edge, and a missing
                        // key yields 0. For example, a stored total of 5 and y = 3 give baseLine 5
                        // and a top of 8, which is stored for the next series.
                        if (y >= 0)
                        {
                            stackPos.TryGetValue(xVal, out baseLine);
                            y = stackPos[xVal] = baseLine + y;
                        }
                        else {
                            //// find negBaseline
                            stackNeg.TryGetValue(xVal, out baseLine);
                            y = stackNeg[xVal] = baseLine + y;
                        }
                        ////////////////////////////////////////////////////////////////////// 

                        if (rotated)
                        {
                            // The lower edge is clamped to the value-axis minimum so it never
                            // falls below the visible axis. For example, a first series on an axis
                            // starting at 10 gets its edge at 10 rather than 0.
                            if (baseLine < axisX.GetMin())
                            {
                                baseLine = axisX.GetMin();
                            }
                            baseLineXS.Add(axisX.Convert(baseLine));
                            baseLineYS.Add(x);

                        }
                        else {
                            // The X of the lower edge is taken before clamping. Only the value
                            // coordinate passed to convertY uses the clamped baseline.
                            baseLineXS.Add(convertX(xVal, baseLine));

                            if (baseLine < axisY.GetMin())
                            {
                                baseLine = axisY.GetMin();
                            }
                            baseLineYS.Add(convertY(xVal, baseLine));

                        }
                    } // If stacked


                    if (rotated)
                    {
                        // y     : x value
                        // xVal  : y value
                        double convY = axisX.Convert(y);
                        if (!double.IsNaN(x) && !double.IsNaN(convY))
                        {
                            xvals.Add(convY);
                            yvals.Add(x);

                            // Only points inside the plot area get a hit circle. The tag uses
                            // order[index] so it names the point's index in the series rather than
                            // its sorted position, and when stacking y is already the cumulative
                            // total.
                            if (plotRect.Contains(convY, x))
                            {

                                CircleArea knownArea = new CircleArea(new _Point(convY, x), DEFAULT_SYM_SIZE);
                                knownArea.Tag = new ChartDataPoint(dataSeriesIndex, order[index], y, xVal);
                                HitTester.Add(knownArea, dataSeriesIndex);
                            }
                        }
                        else { /// How to deal with NaN value
                            // A NaN screen coordinate counts as missing just like invalid data,
                            // which routes the lists through the gap-splitting pass below.
                            hasMissing = true;

                            if (!interpolateNulls)
                            {
                                xvals.Add(double.NaN);
                                yvals.Add(double.NaN);
                                baseLineXS.Add(double.NaN);
                                baseLineYS.Add(double.NaN);
                            }
                        }
                    }
                    else {
                        // x     : x value
                        // y     : y value
                        double convY = convertY(xVal, y);
                        x = convertX(xVal, y);
                        // Same rules as the rotated branch, with the position on the horizontal
                        // axis and the tag holding position first, then value.
                        if (!double.IsNaN(x) && !double.IsNaN(convY))
                        {
                            xvals.Add(x);
                            yvals.Add(convY);

                            if (plotRect.Contains(x, convY))
                            {
                                CircleArea knownArea = new CircleArea(new _Point(x, convY), DEFAULT_SYM_SIZE);
                                knownArea.Tag = new ChartDataPoint(dataSeriesIndex, order[index], xVal, y);
                                HitTester.Add(knownArea, dataSeriesIndex);
                            }
                        }
                        else
                        {
                            // How to deal with NaN value
                            hasMissing = true;
                            if (!interpolateNulls)
                            {
                                xvals.Add(double.NaN);
                                yvals.Add(double.NaN);
                                baseLineXS.Add(double.NaN);
                                baseLineYS.Add(double.NaN);
                            }

                        }
                    }
                } // IsValid 
                else
                {
                    // invalid value occurs
                    hasMissing = true;
                    if (!interpolateNulls)
                    {
                        xvals.Add(double.NaN);
                        yvals.Add(double.NaN);
                        baseLineXS.Add(double.NaN);
                        baseLineYS.Add(double.NaN);
                    }
                }
            } // for( i )

            // STYLE
            _Style style = GetStyle(item);
            int series_index = Chart.Series.IndexOf(series);
            object stroke = style.Stroke;
            object fill = style.Fill;

            // Without an explicit stroke the series' palette colour is used. A default fill uses
            // the same colour made semi-transparent by AddTransparency.
            if (stroke == null)
            {
                stroke = _chart.GetColor(series_index);
            }
            if (fill == null)
            {
                fill = _chart.GetColor(series_index);
                fill = AddTransparency(fill);
            }
            double strokeThickness = style.StrokeThickness;
            bool spline = ((Flags & PlotterFlags.Splines) != 0);
            bool step = ((Flags & PlotterFlags.Step) != 0);
            // CONVERT VALUES WITH SPLINE ALORITHM 
            if ((!interpolateNulls & hasMissing))
            {
                List<double> convx = new List<double>();
                List<double> convy = new List<double>();
                List<double> convbacsex = new List<double>();
                List<double> convbacsey = new List<double>();

                List<double> tmpxs = new List<double>();
                List<double> tmpys = new List<double>();
                List<double> tmpBaseXS = new List<double>();
                List<double> tmpBaseYS = new List<double>();

                for (int index = 0; index < xvals.Count; index++)
                {
                    if (!double.IsNaN(xvals[index]))
                    {
                        tmpxs.Add(xvals[index]);
                        tmpys.Add(yvals[index]);
                        if (stacked)
                        {
                            tmpBaseXS.Add(baseLineXS[index]);
                            tmpBaseYS.Add(baseLineYS[index]);
                        }
                    }

                    // The last index forces the current run to be flushed, since no NaN follows
                    // it.
                    bool isEnd = index == xvals.Count - 1; // refine

                    if (double.IsNaN(xvals[index]) | isEnd)
                    {
                        // ConvertToSplineVals rewrites tmpxs and tmpys in place, so the converted
                        // points are what gets copied into convx. Baseline runs are converted the
                        // same way only when stacking.
                        if (tmpxs.Count > 1)
                        {
                            ConvertToSplineVals(tmpxs, tmpys, spline);
                            HitTester.Add(
                                 new LinesArea(tmpxs, tmpys),
                                dataSeriesIndex);

                            convx.AddRange(tmpxs);
                            convy.AddRange(tmpys);

                            tmpxs.Clear();
                            tmpys.Clear();

                            if (stacked)
                            {
                                ConvertToSplineVals(tmpBaseXS, tmpBaseYS, spline);
                                convbacsex.AddRange(tmpBaseXS);
                                convbacsey.AddRange(tmpBaseYS);

                                tmpBaseXS.Clear();
                                tmpBaseYS.Clear();
                            }
                        }

                        // Skip the invalid region
                        // Then invalid region position is set to be double.NAN
                        if (double.IsNaN(xvals[index]))
                        {
                            tmpxs.Clear();
                            tmpys.Clear();
                            tmpBaseXS.Clear();
                            tmpBaseYS.Clear();
                            convx.Add(double.NaN);
                            convy.Add(double.NaN);

                            if (stacked)
                            {
                                convbacsex.Add(double.NaN);
                                convbacsey.Add(double.NaN);
                            }
                        }
                        else if (isEnd && tmpxs.Count > 0)
                        {
                            convx.Add(tmpxs[0]);
                            convy.Add(tmpys[0]);

                            if (stacked)
                            {
                                convbacsex.Add(tmpBaseXS[0]);
                                convbacsey.Add(tmpBaseYS[0]);
                            }
                        }
                    }
                }


                xvals = convx;
                yvals = convy;

                baseLineXS = convbacsex;
                baseLineYS = convbacsey;
            }
            else
            {

                // Without kept gaps the whole series is one run. When not stacking the baseline
                // lists are empty here, because they only receive entries from missing points,
                // which go to the other branch.
                ConvertToSplineVals(xvals, yvals, spline);
                ConvertToSplineVals(baseLineXS, baseLineYS, spline);
                HitTester.Add(
                    new LinesArea(xvals, yvals),
                    dataSeriesIndex);
            }


            // This is the screen position that unstacked areas close down to: zero on the Y axis
            // upright, or the X-axis minimum when rotated. For radar charts it stays 0.
            double baseLinePos = 0;

            if (!isRadar)
            {
                if (rotated)
                {
                    baseLinePos = axisX.Convert(axisX.GetMin());
                }
                else
                {
                    baseLinePos = axisY.Convert(0);
                }
            }

            _Style strokeFillStyle = new _Style();
            strokeFillStyle.Fill = fill;
            strokeFillStyle.Stroke = stroke;
            strokeFillStyle.StrokeThickness = strokeThickness;
            strokeFillStyle.StrokePattern = style.StrokePattern;

            SaveElementToDraw(series, xvals, yvals, baseLineXS, baseLineYS, isRadar, stacked, strokeFillStyle, baseLinePos, spline);




        }


        /// <summary>
        /// Turns a polyline into steps by inserting one corner between each pair of points, so n
        /// points become 2n - 1. Lists of different lengths or with fewer than two points are left
        /// as they are.
        /// </summary>
        private void CalculateStepPoints(List<double> xs, List<double> ys)
        {
            int len = xs.Count;

            // invalid number
            if (len != ys.Count || len < 2) return;

            // Walking backwards keeps the indices of unprocessed points unchanged. Upright,
            // (0,1),(2,3) gains the corner (2,1): across, then up. Rotated, the corner is (0,3):
            // along the position first.
            for (int i = len - 2; i >= 0; i--)
            {
                if (_chart.IsRotated())
                {
                    xs.Insert(i + 1, xs.ElementAt(i));
                    ys.Insert(i + 1, ys.ElementAt(i + 1));
                }
                else
                {
                    xs.Insert(i + 1, xs.ElementAt(i + 1));
                    ys.Insert(i + 1, ys.ElementAt(i));
                }
            }
        }

        /// <summary>
        /// Changes the given lists in place, and callers rely on that. Splines take priority over
        /// steps, and when neither flag is set the points stay straight segments.
        /// </summary>
        private void ConvertToSplineVals(List<double> xvals, List<double> yvals, bool isSpline)
        {
            bool step = ((Flags & PlotterFlags.Step) != 0);

            if (isSpline)
            {
                // A null spline result leaves the lists as given, and no step conversion is tried
                // in that case.
                Spline.SplineResult splResult = Spline.ConvertToSpline(xvals, yvals);
                if (splResult != null)
                {
                    xvals.Clear();
                    xvals.AddRange(splResult.Xs);

                    yvals.Clear();
                    yvals.AddRange(splResult.Ys);
                    return;
                }
            }
            else if (step)
            {
                CalculateStepPoints(xvals, yvals);
            }
        }

        private void SaveElementToDraw(IChartSeries series,
            List<double> xvals, List<double> yvals,
            List<double> baseLineXS, List<double> baseLineYS,
            bool isRadar, bool stacked,
            _Style engineStyle, double baseLine, bool isSpline
           )
        {
            // This cast needs Chart to be a FlexChart. Point and series update animations move the
            // existing shape to new coordinates instead of adding another.
            bool isAnimationWithPoints = ((FlexChart)Chart).animationProcessType == AnimationProcessType.Update_Point
                || ((FlexChart)Chart).animationProcessType == AnimationProcessType.Update_Series;

            AreaToDraw areaToDraw;
            var plotElementToDrawList = ((ChartSeries)series).PlotElementToDrawList;
            // The reused element keeps its style and its isAxisXReverted flag. Only coordinates
            // and the baseline are replaced.
            if (isAnimationWithPoints && plotElementToDrawList.Count > 0)
            {
                //set new coordinates for the existing object
                areaToDraw = (AreaToDraw)plotElementToDrawList[0];
                areaToDraw.xs = xvals.ToArray();
                areaToDraw.ys = yvals.ToArray();
                areaToDraw.baseLine = baseLine;

                if (baseLineXS != null)
                {
                    // Lower-edge arrays are stored only when they hold at least two points.
                    // Otherwise the element keeps only the single baseLine coordinate, or its
                    // earlier arrays when reused.
                    if (baseLineXS.Count > 1)
                    {
                        areaToDraw.baseLineXS = baseLineXS.ToArray();
                        areaToDraw.baseLineYS = baseLineYS.ToArray();
                    }
                }
            }
            else
            {
                //create a new object
                areaToDraw = new AreaToDraw(xvals.ToArray(), yvals.ToArray(), engineStyle);
                areaToDraw.baseLine = baseLine;
                // A new element records whether the X axis is reversed and is appended to the
                // series' draw list.
                areaToDraw.isAxisXReverted = Chart.AxisX.Reversed;
                if (baseLineXS != null)
                {
                    if (baseLineXS.Count > 1)
                    {
                        areaToDraw.baseLineXS = baseLineXS.ToArray();
                        areaToDraw.baseLineYS = baseLineYS.ToArray();
                    }
                }
                plotElementToDrawList.Add(areaToDraw);
            }
        }
        #endregion ** rendering

    }
}
