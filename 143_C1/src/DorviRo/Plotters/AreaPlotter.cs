/*
 * Draws an area series. PlotSeries reads the series' Y values and optional X values, orders them
 * by X and converts each valid point to screen coordinates, adding it to running stack totals when
 * the chart stacks. It records hit-test circles along the way, fills a polygon closed either to
 * the origin baseline or to the previous series' stacked top, and then strokes the data line.
 * Missing points split the area into separate segments, are skipped, or are left out of a stack,
 * depending on stacking and the InterpolateNulls option. The Splines and Step flags reshape the
 * point lists before drawing, and AdjustLimits widens the value range for splines. Stack totals
 * live in the inherited stackPos and stackNeg dictionaries, so each series stacks on those plotted
 * before it since the last Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DorviRo.Plotters
{
    internal class AreaPlotter : BasePlotter
    {
        public AreaPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
        {
        }

        /// <summary>
        /// With the Splines flag set, the value axis range is widened by 10% of its span at each
        /// end unless that axis is logarithmic (LogBase not NaN). For example, a vertical range
        /// from 0 to 100 becomes Top -10 and Height 120. In a rotated chart the value axis runs
        /// horizontally, so Left and Width change instead.
        /// </summary>
        public override _Rect AdjustLimits(_Rect plotRect)
        {
            // if spline and not Log, limits are extended...
            if ((Flags & PlotterFlags.Splines) != 0)
            {
                if (_chart.IsRotated())
                {
                    if (double.IsNaN(_chart.AxisX.LogBase))
                    {
                        double x0 = plotRect.Left, x1 = plotRect.Right;
                        double delta = 0.1 * (x1 - x0);
                        x0 -= delta;
                        x1 += delta;
                        plotRect.Left = x0;
                        plotRect.Width = x1 - x0;
                    }
                }
                else
                {
                    if (double.IsNaN(_chart.AxisY.LogBase))
                    {
                        double y0 = plotRect.Top, y1 = plotRect.Bottom;
                        double delta = 0.1 * (y1 - y0);
                        y0 -= delta;
                        y1 += delta;
                        plotRect.Top = y0;
                        plotRect.Height = y1 - y0;
                    }
                }
            }

            return base.AdjustLimits(plotRect);
        }

        /// <summary>
        /// Gives the data value at which a non-stacked area is closed. A rotated chart reads
        /// AxisY.Origin and clamps it into AxisX's range, and an unrotated chart does the reverse.
        /// A NaN origin counts as 0. For example, AxisX.Origin NaN with a Y range of 5 to 20 gives
        /// 0, clamped to 5, so the fill closes at the bottom of the visible range.
        /// </summary>
        private double CalcOrigin()
        {
            double origin = 0;
            IChart chart = _chart;

            if (chart.IsRotated())
            {
                origin = double.IsNaN(chart.AxisY.Origin) ? 0 : chart.AxisY.Origin;

                // trunk into source X axis limits... (fix for bug #12065)
                if (origin > chart.AxisX.GetMax())
                    origin = chart.AxisX.GetMax();
                else if (origin < chart.AxisX.GetMin())
                    origin = chart.AxisX.GetMin();
            }
            else
            {
                origin = double.IsNaN(chart.AxisX.Origin) ? 0 : chart.AxisX.Origin;

                // trunk into source Y axis limits... (fix for bug #12065)
                if (origin > chart.AxisY.GetMax())
                    origin = chart.AxisY.GetMax();
                else if (origin < chart.AxisY.GetMin())
                    origin = chart.AxisY.GetMin();
            }

            return origin;
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var ax = GetAxisX(series);
            var ay = GetAxisY(series);
            // Both functions take (x, y) so that a radar chart can map the pair to a screen point.
            // For Cartesian charts each one converts only its own coordinate.
            var tfx = GetConvertFuncX(ax, ay);
            var tfy = GetConvertFuncY(ax, ay);
            var prect = GetClipRect(ax, ay);

            // si is the series' position in the chart, used as the series id in hit-test entries
            // and to tell the first radar stack from later ones.
            int si = Chart.Series.IndexOf(series);
            var ser = series;

            // Dimension 0 holds Y and dimension 1 holds X. Without Y nothing is drawn.
            double[] values = series.GetValues(0);
            double[] valuesX = series.GetValues(1);
            if (values == null)
                return;
            int index;
            int len = values.Length;

            // get arrays drawn: X and Y, discarding missing values if any:
            bool hasX = true;
            if (valuesX == null)
            {
                hasX = false;
            }
            else
            {
                // Only as many points as the shorter array are used, so 10 Y values with 8 X
                // values give 8 points.
                if (valuesX.Length < len)
                    len = valuesX.Length; // make sure we don't go over array size
            }

            if (len == 0)
                return;

            // Sorting by X happens on copies, so the series keeps its own order and order maps a
            // sorted position back to its point index; without X the points stay as they are.
            int[] order = Enumerable.Range(0, len).ToArray();
            if (hasX)
            {
                valuesX = valuesX.Take(len).ToArray();
                Array.Sort(valuesX, order);
                double[] srcValues = values;
                values = order.Select(k => srcValues[k]).ToArray();
            }

            // numbers to draw take into account stacking...
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();
            List<double> xst = new List<double>();
            List<double> yst = new List<double>();
            List<double> sxs = new List<double>();
            List<double> sys = new List<double>();

            var stack = Chart.Stacking;
            bool isStacked = stack != Stacking.None;
            bool isStacked100pc = stack == Stacking.Stacked100pc;
            // A series with its own ChartType is never stacked, even when the chart is.
            if (ser.ChartType != null)
            {
                isStacked = isStacked100pc = false;
            }

            // translate
            bool rotated = _chart.IsRotated();
            bool isRadar = _chart is IRadarChart;

            bool hasMissingValue = false;
            var interpolateNulls = GetOption<bool>("InterpolateNulls");

            // for clipping
            double xmax = double.NaN, xmin = double.NaN;
            // xmin and xmax span every X value, including those whose Y is invalid. Together with
            // originVal they close the polygon when the area is not stacked.
            double originVal = CalcOrigin(); // fix for bug #9776
            for (index = 0; index < len; index++)
            {
                // Without X values the point index serves as X.
                double xVal = hasX ? valuesX[index] : (double)index;
                double yVal = values[index];

                if (double.IsNaN(xmax) || xVal > xmax)
                    xmax = xVal;
                if (double.IsNaN(xmin) || xVal < xmin)
                    xmin = xVal;

                if (DataUtils.IsValid(xVal, yVal))
                {
                    // calc plot coordinate
                    double x1 = rotated ? tfy(yVal, xVal) : tfx(xVal, yVal);

                    if (isStacked)
                    {
                        // calculate
                        if (isStacked100pc)
                        {
                            // 100% stacking divides each value by the sum getStackedAbsSum reports
                            // for its X, so 3 out of 12 becomes 0.25.
                            var sum = _dataInfo.getStackedAbsSum(xVal);
                            yVal /= sum;
                        }
                        // pos is the running total at this X before this series, 0 for the first
                        // series there. Positive and negative values stack separately. For
                        // example, series A with 3 and then B with 2 at the same X give tops of 3
                        // and 5, and B's baseline is 3.
                        var pos = 0.0;
                        if (yVal >= 0)
                        {
                            stackPos.TryGetValue(xVal, out pos);
                            yVal = stackPos[xVal] = pos + yVal;
                        }
                        else
                        {
                            stackNeg.TryGetValue(xVal, out pos);
                            yVal = stackNeg[xVal] = pos + yVal;
                        }

                        // The baseline is clamped to the axis minimum so the bottom edge of a
                        // stack never falls below the visible range. In a rotated chart the
                        // baseline lies on the horizontal axis and the X position is x1.
                        if (rotated)
                        {
                            if (pos < ax.GetMin())
                                pos = ax.GetMin();
                            xst.Add(ax.Convert(pos));
                            yst.Add(x1);
                        }
                        else
                        {
                            xst.Add(tfx(xVal, pos));
                            if (pos < ay.GetMin())
                                pos = ay.GetMin();
                            yst.Add(tfy(xVal, pos));
                        }
                    }

                    // calc layout coordinate
                    if (rotated)
                    {
                        // yVal is now the stacked top when stacking applies, and it is converted
                        // on the horizontal axis.
                        var x2 = ax.Convert(yVal);
                        if (!double.IsNaN(x1) && !double.IsNaN(x2))
                        {
                            xs.Add(x2);
                            ys.Add(x1);

                            // add clipping test
                            if (prect.Contains(x2, x1))
                            {
                                // Hit-test circles are made only for points inside the clip
                                // rectangle. The tag carries the series index and, through order,
                                // the point's index in the series; this rotated branch passes yVal
                                // before xVal.
                                var csym = new CircleArea(new _Point(x2, x1), DEFAULT_SYM_SIZE);
                                csym.Tag = new DataPoint(si, order[index], yVal, xVal);
                                this.HitTester.Add(csym, si);
                            }
                        }
                        else
                        {
                            // A conversion that yields NaN is handled like a missing value.
                            hasMissingValue = true;
                            if (!isStacked && !interpolateNulls)
                            {
                                xs.Add(double.NaN);
                                ys.Add(double.NaN);
                            }
                        }
                    }
                    else
                    {
                        var y2 = tfy(xVal, yVal);
                        // x1 is recomputed from the possibly stacked yVal because a radar
                        // conversion depends on both coordinates.
                        x1 = tfx(xVal, yVal);
                        if (!double.IsNaN(x1) && !double.IsNaN(y2))
                        {
                            xs.Add(x1);
                            ys.Add(y2);

                            // add clipping test
                            if (prect.Contains(x1, y2))
                            {
                                var csym = new CircleArea(new _Point(x1, y2), DEFAULT_SYM_SIZE);
                                csym.Tag = new DataPoint(si, order[index], xVal, yVal);
                                this.HitTester.Add(csym, si);
                            }
                        }
                        else
                        {
                            hasMissingValue = true;
                            if (!isStacked && !interpolateNulls)
                            {
                                xs.Add(double.NaN);
                                ys.Add(double.NaN);
                            }
                        }
                    }
                }
                else
                {
                    // The NaN placeholder is added only in segment mode. When stacking or
                    // interpolating, the point is simply left out, so its neighbours join.
                    hasMissingValue = true;
                    if (!isStacked && !interpolateNulls)
                    {
                        xs.Add(double.NaN);
                        ys.Add(double.NaN);
                    }
                }
            }

            // If both stroke and fill are unset, the palette colour for the series is used for
            // both, and the fill is made partly transparent. If only the fill is unset and the
            // series is selected, the fill gets the transparent palette colour.
            var sst = GetStyle(ser);
            int ipt = _chart.Series.IndexOf(series);
            var acol = sst.Stroke;
            var foc = sst.Fill;
            if (acol == null && foc == null)
            {
                acol = foc = _chart.GetColor(ipt);
                foc = AddTransparency(foc);
            }
            else if (foc == null && IsSelected(series))
            {
                foc = _chart.GetColor(ipt);
                foc = AddTransparency(foc);
            }

            double lth = sst.StrokeThickness;
            bool spline = (Flags & PlotterFlags.Splines) != 0;
            bool step = (Flags & PlotterFlags.Step) != 0;

            // All drawing below is clipped to the plot area, and the clip is cleared at the end.
            engine.SetClipRect(prect);

            // Snapshot of the converted points before any reshaping, used later to place symbols.
            sxs.AddRange(xs);
            sys.AddRange(ys);
            // check for empty points
            if (!isStacked && !interpolateNulls && hasMissingValue)
            {
                // In this mode every loop pass added exactly one entry to xs and ys, so both hold
                // len entries and i can walk them.
                var tmpx = new List<double>();
                var tmpy = new List<double>();
                for (int i = 0; i < len; i++)
                {
                    // A NaN ends the current segment. A segment with fewer than two points is
                    // dropped without being drawn.
                    if (double.IsNaN(xs[i]))
                    {
                        if (tmpx.Count > 1)
                        {
                            // spline
                            if (spline)
                            {
                                var res = Spline.ConvertToSpline(tmpx, tmpy);
                                tmpx.Clear();
                                tmpx.AddRange(res.Xs);
                                tmpy.Clear();
                                tmpy.AddRange(res.Ys);
                            } // step
                            else if (step)
                            {
                                // CalculateStepPoints inserts corner points into the lists in
                                // place.
                                CalculateStepPoints(tmpx, tmpy);
                            }

                            // area
                            engine.SetStroke(acol);
                            engine.SetStrokeThickness(lth);
                            engine.SetFill(null);
                            engine.DrawLines(tmpx.ToArray(), tmpy.ToArray());
                            // The outline and its hit-test area are taken from the segment before
                            // the closing points are added.
                            this.HitTester.Add(new LinesArea(tmpx, tmpy), si);

                            // Outside radar charts, each segment is closed down to the origin by
                            // adding its last and first positions at the origin's screen
                            // coordinate. For example, an unrotated segment from x 10 to 50, with
                            // the origin at screen y 200, gains (50, 200) and (10, 200).
                            if (!isRadar)
                            {
                                if (rotated)
                                {
                                    tmpy.Add(tmpy[tmpy.Count - 1]);
                                    tmpy.Add(tmpy[0]);
                                    tmpx.Add(ax.Convert((double)originVal));
                                    tmpx.Add(ax.Convert((double)originVal));
                                }
                                else
                                {
                                    tmpx.Add(tmpx[tmpx.Count - 1]);
                                    tmpx.Add(tmpx[0]);
                                    tmpy.Add(ay.Convert((double)originVal));
                                    tmpy.Add(ay.Convert((double)originVal));
                                }
                            }
                            engine.SetFill(foc);
                            engine.SetStroke(null);
                            engine.DrawPolygon(tmpx.ToArray(), tmpy.ToArray());
                        }
                        tmpx.Clear();
                        tmpy.Clear();
                    }
                    else
                    {
                        tmpx.Add(xs[i]);
                        tmpy.Add(ys[i]);
                    }
                }
                // The last segment has no trailing NaN, so it is drawn here in the same way.
                if (tmpx.Count > 1)
                {
                    // spline
                    if (spline)
                    {
                        var res = Spline.ConvertToSpline(tmpx, tmpy);
                        tmpx.Clear();
                        tmpx.AddRange(res.Xs);
                        tmpy.Clear();
                        tmpy.AddRange(res.Ys);
                    } // step
                    else if (step)
                    {
                        CalculateStepPoints(tmpx, tmpy);
                    }

                    // area
                    engine.SetStroke(acol);
                    engine.SetStrokeThickness(lth);
                    engine.SetFill(null);
                    engine.DrawLines(tmpx.ToArray(), tmpy.ToArray());
                    this.HitTester.Add(new LinesArea(tmpx, tmpy), si);

                    if (!isRadar)
                    {
                        if (rotated)
                        {
                            tmpy.Add(tmpy[tmpy.Count - 1]);
                            tmpy.Add(tmpy[0]);
                            tmpx.Add(ax.Convert((double)originVal));
                            tmpx.Add(ax.Convert((double)originVal));
                        }
                        else
                        {
                            tmpx.Add(tmpx[tmpx.Count - 1]);
                            tmpx.Add(tmpx[0]);
                            tmpy.Add(ay.Convert((double)originVal));
                            tmpy.Add(ay.Convert((double)originVal));
                        }
                    }
                    engine.SetFill(foc);
                    engine.SetStroke(acol);
                    engine.DrawPolygon(tmpx.ToArray(), tmpy.ToArray());
                }
            }
            else
            {
                // spline
                if (spline)
                {
                    // Here spline or step shaping applies to the whole line at once.
                    var res = Spline.ConvertToSpline(xs, ys);
                    xs.Clear();
                    xs.AddRange(res.Xs);
                    ys.Clear();
                    ys.AddRange(res.Ys);
                } // step
                else if (step)
                {
                    CalculateStepPoints(xs, ys);
                }
                // The stacked baseline gets the same shaping and is then reversed and appended.
                // The polygon therefore runs forward along this series' tops and back along the
                // previous ones: tops a, b, c with baseline a', b', c' give a, b, c, c', b', a'.
                if (isStacked)
                {
                    // spline
                    if (spline)
                    {
                        var res = Spline.ConvertToSpline(xst, yst);
                        xst.Clear();
                        xst.AddRange(res.Xs);
                        yst.Clear();
                        yst.AddRange(res.Ys);
                    } // step
                    else if (step)
                    {
                        CalculateStepPoints(xst, yst);
                    }
                    // In a radar chart the first series (si 0) is filled as its own ring. Later
                    // series close both rings by repeating their first points and then append the
                    // inner ring reversed.
                    if (isRadar)
                    {
                        if (si > 0)
                        {
                            xs.Add(xs[0]);
                            ys.Add(ys[0]);
                            xst.Add(xst[0]);
                            yst.Add(yst[0]);
                            xst.Reverse();
                            yst.Reverse();
                            xs.AddRange(xst);
                            ys.AddRange(yst);
                        }
                    }
                    else
                    {
                        xst.Reverse();
                        yst.Reverse();
                        xs.AddRange(xst);
                        ys.AddRange(yst);
                    }
                }
                else
                {
                    // A non-stacked area is closed at originVal using the X extremes of the data
                    // rather than the first and last drawn points.
                    if (!isRadar)
                    {
                        if (rotated)
                        {
                            ys.Add(ay.Convert((double)xmax));
                            ys.Add(ay.Convert((double)xmin));
                            xs.Add(ax.Convert((double)originVal));
                            xs.Add(ax.Convert((double)originVal));
                        }
                        else
                        {
                            xs.Add(ax.Convert((double)xmax));
                            xs.Add(ax.Convert((double)xmin));
                            ys.Add(ay.Convert((double)originVal));
                            ys.Add(ay.Convert((double)originVal));
                        }
                    }
                }

                // fill area
                engine.SetFill(foc);
                engine.SetStroke(null);
                engine.DrawPolygon(xs.ToArray(), ys.ToArray());

                // get back cropped points:
                if (!isRadar)
                {
                    if (isStacked)
                    {
                        xs.RemoveRange(xs.Count - xst.Count, xst.Count);
                        ys.RemoveRange(ys.Count - yst.Count, yst.Count);
                    }
                    else
                    {
                        xs.RemoveRange(xs.Count - 2, 2);
                        ys.RemoveRange(ys.Count - 2, 2);
                    }
                }

                // draw stroke last
                engine.SetStroke(acol);
                engine.SetStrokeThickness(lth);
                engine.SetFill(null);
                engine.DrawLines(xs.ToArray(), ys.ToArray());
                this.HitTester.Add(new LinesArea(xs, ys), si);
            }

            // draw points
            if (series.HasCustomSymbol && !isStacked && !isRadar)
            {
                len = Math.Min(sxs.Count, sys.Count);
                for (index = 0; index < len; index++)
                {
                    double x = sxs[index];
                    double y = sys[index];

                    // check if point (x, y) is within cliprect...
                    if (!IsValid(x, y, prect))
                        continue;

                    series.OnSymbolRendering(engine, index, x, y);
                    series.OnSymbolRendered(engine, index, x, y);
                }
            }

            engine.SetClipRect(null);
        }
        /// <summary>
        /// Turns a polyline into steps by inserting one corner point between each pair, so n points
        /// become 2n-1. Unrotated, the corner is (x[i+1], y[i]): xs {0,10,20} with ys {5,8,3}
        /// become {0,10,10,20,20} and {5,5,8,8,3}. Lists of different lengths, or with fewer than
        /// two points, are left unchanged.
        /// </summary>
        private void CalculateStepPoints(List<double> xs, List<double> ys)
        {
            var lenX = xs.Count;
            var lenY = ys.Count;
            if (lenX != lenY || lenX < 2)
            {
                return;
            }
            // The loop walks backwards so that each insert leaves the indices not yet processed
            // unchanged.
            for (var i = lenX - 2; i >= 0; i--)
            {
                // rotated flips x and y back again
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
        /// True when both coordinates pass DataUtils.IsValid and the point lies inside prect, edges
        /// included.
        /// </summary>
        private bool IsValid(double x, double y, _Rect prect)
        {
            return DataUtils.IsValid(x) && DataUtils.IsValid(y) &&
                prect.Left <= x && prect.Right >= x && prect.Top <= y && prect.Bottom >= y;
        }
    }
}
