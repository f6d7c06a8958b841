/*
 * Plots a line, spline or symbol series, and stores the result in the series' draw lists instead
 * of painting it directly. PlotSeries reads the series values, applies stacking, converts them to
 * plot coordinates, registers hit-test areas, and then saves the line and its symbols. The Flags
 * bits choose lines, splines and symbols, and AdjustLimits widens the value range first when
 * splines are on. Symbols are attached to the saved line element when lines are drawn, so the line
 * must be saved before its symbols. Running stack sums are kept in stackPos and stackNeg, which
 * this code only adds to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.iOS.Chart;
using C1.iOS.Core;
namespace DorviRo.Plotters
{
    internal class LinePlotter:BasePlotter
    {
        public LinePlotter(IChart chart, DataInfo info) : base(chart, info)
        {
        }

        /// <summary>
        /// Widens the value-axis range by 10% on each side, so spline curves that bend past the
        /// highest and lowest points still have room. The value axis is AxisX on a rotated chart
        /// and AxisY otherwise. A logarithmic axis (LogBase not NaN) is left as it is. Example: Top
        /// 0 and Bottom 100 give d = 10, so Top becomes -10 and Height becomes 120.
        /// </summary>
        public _Rect AdjustSplineLimits(_Rect plotRect)
        {
            if (_chart.IsRotated())
            {
                if (double.IsNaN(_chart.AxisX.LogBase))
                {
                    var left = plotRect.Left;
                    var right = plotRect.Right;
                    var d = 0.1 * (right - left);
                    left -= d;
                    right += d;

                    plotRect.Left = left;
                    plotRect.Width = right - left;
                }
            }
            else
            {
                if (double.IsNaN(_chart.AxisY.LogBase))
                {
                    var top = plotRect.Top;
                    var bottom = plotRect.Bottom;
                    var d = 0.1 * (bottom - top);
                    top -= d;
                    bottom += d;

                    plotRect.Top = top;
                    plotRect.Height = bottom - top;
                }
            }

            return plotRect;
        }

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            // The spline widening runs first, so the base adjustment works on the already enlarged
            // rectangle.
            if ((Flags & PlotterFlags.Splines) != 0)
            {
                plotRect = AdjustSplineLimits(plotRect);
            }

            return base.AdjustLimits(plotRect);
        }

        public override void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
            // With lines on, the base refreshes the series' draw lists. Otherwise both lists are
            // emptied, and symbols are later stored as standalone elements.
            var drawLines = (Flags & PlotterFlags.Lines) != 0;
            if (drawLines)
            {
                base.UpdatePlotElementList((ChartSeries)series);
            }
            else
            {
                ((ChartSeries)series).PlotElementToDrawList.Clear();
                ((ChartSeries)series).AnimationPlotElementToDrawList.Clear();
            }

            // get axes
            var axisX = GetAxisX(series);
            var axisY = GetAxisY(series);
            var convX = GetConvertFuncX(axisX, axisY);
            var convY = GetConvertFuncY(axisX, axisY);

            // get index
            var index = this.Chart.Series.IndexOf(series);

            // get plot rectangle
            var r = this.Chart.GetPlotRect();

            // get data
            var X = series.GetValues(0);
            // Slot-0 values give each point's y, and slot-1 values, when present, give its x.
            // Without slot-0 values nothing is plotted.
            var Y = series.GetValues(1);
            if (X == null)
                return;

            // get styles
            var styleNormal = GetStyle(series);
            var styleSym = series.GetStyle("Symbol");
            // The AltStyle style is applied only to symbols of points whose slot-0 value is
            // negative.
            var styleNeg = series.GetStyle("AltStyle");
            var selectedIndex = -1;
            // A point can be shown as selected only when this series is the chart's selected
            // series. Otherwise -1 matches no point.
            if (SeriesIsEqual(this.Chart.SelectedSeries, series))
            {
                selectedIndex = this.Chart.SelectedIndex;
            }
            else
            {
                selectedIndex = -1;
            }
            var styleSelSym = GetSelectedSymStyle(series);
            // A selected-symbol style without a fill takes the series' palette color.
            if (styleSelSym != null && styleSelSym.Fill == null)
                styleSelSym.Fill = _chart.GetColor(index);

            // clip, adjust and draw lines
            int cnt = X.Length;
            bool hasY = true;
            // Without slot-1 values, Y becomes an array of zeros and hasY is false, so each
            // point's x is its index. Otherwise only indices present in both arrays are plotted;
            // for example, lengths 5 and 3 give cnt = 3.
            if (Y == null)
            {
                hasY = false;
                Y = new double[cnt];
            }
            else
            {
                cnt = Math.Min(cnt, Y.Length);
            }
            if (cnt == 0)
                return;

            // get current symbol size
            double symbolSize = series.SymbolSize;
            var markSymbols = (Flags & PlotterFlags.Symbols) != 0;

            object stroke = styleNormal.Stroke;
            object fill = styleNormal.Fill;
            // Missing colors fall back in a chain. The fill comes from the palette by series
            // index, the stroke is derived from that fill, and the symbol stroke and fill default
            // to the line's.
            if (fill == null)
            {
                fill = _chart.GetColor(index);
            }
            if (stroke == null)
            {
                stroke = this._chart.GenerateBorderColor(fill);
            }
            object symStroke = styleSym.Stroke;
            if (symStroke == null)
            {
                symStroke = stroke;
            }
            object symFill = styleSym.Fill;
            if (symFill == null)
            {
                symFill = fill;
            }
            var tmpStyle = new _Style
            {
                Stroke = stroke,
                StrokeThickness = styleNormal.StrokeThickness,
                StrokePattern = styleNormal.StrokePattern
            };

            engine.SetStroke(stroke);
            engine.SetStrokeThickness(styleNormal.StrokeThickness);
            engine.SetStrokePattern(styleNormal.StrokePattern);

            // render line series
            var xs = new List<double>();
            var ys = new List<double>();
            // isNegs is created only when AltStyle defines a stroke, fill or pattern and symbols
            // are drawn. When it is null, no symbol uses the negative style.
            List<bool> isNegs = (styleNeg.Stroke != null || styleNeg.Fill != null || styleNeg.StrokePattern != null) && markSymbols ? new List<bool>() : null;
            var swap = this.Chart.IsRotated();
            var isPolar = this.Chart is IRadarChart;
            var stacking = this.Chart.Stacking;
            var stacked = stacking != ChartStackingType.None;
            var stacked100 = stacking == C1.iOS.Chart.ChartStackingType.Stacked100pc;
            // A series with its own ChartType is never stacked, even when the chart stacks.
            if (series.ChartType != null)
                stacked = stacked100 = false;
            // When InterpolateNulls is false, an invalid point leaves NaN in xs and ys, and false
            // in isNegs, which breaks the line there. When it is true, the point is dropped and
            // its neighbours are joined.
            var interpNulls = GetOption<bool>("InterpolateNulls");
            var hasNaN = false;

            for (int i = 0; i < cnt; i++)
            {
                // get point
                double x = hasY ? Y[i] : i, y = X[i];
                if (!DataUtils.IsValid(x, y))
                {
                    hasNaN = true;
                    if (!interpNulls)
                    {
                        xs.Add(double.NaN);
                        ys.Add(double.NaN);                        
                        if (isNegs != null) isNegs.Add(false);
                    }
                    continue;
                }                

                // handle stacking
                if (stacked)
                {
                    if (stacked100)
                    {
                        var sum = this._dataInfo.getStackedAbsSum(x);
                        y /= sum;
                    }
                    if (y >= 0)
                    {
                        double sy = 0;
                        stackPos.TryGetValue(x, out sy);
                        y = stackPos[x] = sy + y;
                    }
                    else
                    {
                        var sy = 0.0;
                        stackNeg.TryGetValue(x, out sy);
                        y = stackNeg[x] = sy + y;
                    }
                }

                // transform
                ChartDataPoint cdp;
                // On a rotated chart, y is passed as the first coordinate to both converters, so
                // values run horizontally. The data point records the values before conversion in
                // that swapped order.
                if (swap)
                {
                    cdp = new ChartDataPoint(index, i, y, x);
                    var v = convX(y, x);
                    y = convY(y, x);
                    x = v;
                }
                else
                {
                    cdp = new ChartDataPoint(index, i, x, y);
                    var v = x;
                    x = convX(v, y);
                    y = convY(v, y);
                }

                // A point can become invalid after conversion, and it is then handled exactly like
                // invalid input.
                if (!DataUtils.IsValid(x, y))
                {
                    hasNaN = true;
                    if (!interpNulls)
                    {
                        xs.Add(double.NaN);
                        ys.Add(double.NaN);
                        if (isNegs != null) isNegs.Add(false);
                    }
                    continue;
                }

                // add point        
                xs.Add(x);
                ys.Add(y);
                if (isNegs != null)
                {
                    // The negative flag comes from the original slot-0 value, before stacking and
                    // conversion.
                    isNegs.Add(X[i] < 0); 
                }

                // handle symbols
                var addSymbol = true;
                // Only when Flags is exactly Symbols is the size taken per point. A point whose
                // size is zero or less then gets no hit area.
                if (this.Flags == PlotterFlags.Symbols)
                {
                    symbolSize = GetSymbolSize(series, i);
                    addSymbol = symbolSize > 0;
                }
                if (addSymbol)
                {
                    // add symbol and set tooltip for hit testing
                    var sym = new CircleArea(new _Point(x, y), 0.5 * symbolSize);
                    sym.Tag = cdp;
                    HitTester.Add(sym, index);
                }
            }
            // The baseline is the bottom edge of the plot area, or the left edge on a rotated
            // chart.
            var baseLine = r.Bottom;
            if (swap)
                baseLine = r.Left;

            // draw line
            if (drawLines)
            {
                // draw line animation
                engine.SetClipRect(new CoreGraphics.CGRect(r.Left, r.Top, r.Width, r.Height));

                // xs has one entry per data index here, because every invalid point left a NaN.
                // The loop collects each NaN-free run of two or more points as its own hit area
                // and also gathers all points into one overall hit area.
                if (hasNaN && !interpNulls)
                {
                    var totalXS = new List<double>();
                    var totalYS = new List<double>();
                    var lineXS = new List<double>();
                    var lineYS = new List<double>();
                    for (int i = 0; i < cnt; i++)
                    {
                        if (double.IsNaN(xs[i]))
                        {
                            if (lineXS.Count > 1)
                                HitTester.Add(new LinesArea(lineXS, lineYS), index);
                            lineXS.Clear();
                            lineYS.Clear();
                        }
                        else
                        {
                            lineXS.Add(xs[i]);
                            lineYS.Add(ys[i]);
                        }
                        totalXS.Add(xs[i]);
                        totalYS.Add(ys[i]);
                    }
                    if (totalXS.Count > 1)
                    {
                        // Add first point for radar
                        if (isPolar)
                        {
                            xs.Add(xs[0]);
                            ys.Add(ys[0]);
                        }
                        HitTester.Add(new LinesArea(totalXS, totalYS), index);
                    }
                }
                else
                {
                    // Add first point for radar
                    if (isPolar && xs.Count > 0)
                    {
                        xs.Add(xs[0]);
                        ys.Add(ys[0]);
                    }
                    HitTester.Add(new LinesArea(xs, ys), index);
                }

                
                // The line is stored while the clip is set to the plot area, and the clip is
                // removed afterwards.
                SaveElementToDraw(engine, xs, ys, series, tmpStyle, baseLine);
                engine.SetClipRect(null);
            }

            // render symbols
            engine.SetStrokePattern((double[])null);
            if (markSymbols && symbolSize > 0.0)
            {
                var symStyleTmp = new _Style();
                engine.SetFill(symFill);
                symStyleTmp.Fill = symFill;
                if ((fill == stroke) && (symStroke == null)) // draw symbol target&dot combined
                {
                    engine.SetStroke(0);
                    symStyleTmp.Stroke = 0;
                }
                else
                {
                    engine.SetStroke(symStroke);
                    symStyleTmp.Stroke = symStroke;
                }
                engine.SetStrokeThickness(styleSym.StrokeThickness);
                symStyleTmp.StrokeThickness = styleSym.StrokeThickness;
                // Selected and negative points write into these copies, so symStyleTmp keeps the
                // normal symbol style for later points.
                var altStyle = symStyleTmp.Clone();
                var negStyle = symStyleTmp.Clone();

                // loop through symbols, draw selected ones
                cnt = Math.Min(xs.Count, ys.Count);
                // The plot rectangle is widened by 0.001 on every side, so a point lying on its
                // edge still passes the inside test despite rounding.
                r.Left -= 0.001;
                r.Width += 0.002;
                r.Top -= 0.001;
                r.Height += 0.002;
                for (var i = 0; i < cnt; i++)
                {
                    var x = xs[i];
                    var y = ys[i];

                    if (IsValid(x, y, r))
                    {
                        // prepare style
                        var sel = styleSelSym != null && selectedIndex == i;
                        // In series selection mode, every symbol of the selected series is shown
                        // as selected, and no symbol of any other series is.
                        if (this.Chart.SelectionMode == ChartSelectionModeType.Series)
                        {
                            if (SeriesIsEqual(this.Chart.SelectedSeries, series))
                            {
                                sel = styleSelSym != null;
                            }
                            else
                            {
                                sel = false;
                            }
                        }
                        // When xs has more entries than isNegs, as with the radar closing point,
                        // the first point's flag is reused.
                        var isNeg = isNegs != null && (i < isNegs.Count ? isNegs[i] : isNegs[0]);
                        if (sel)
                        {
                            engine.SetFill(styleSelSym.Fill);
                            engine.SetStroke(styleSelSym.Stroke);
                            engine.SetStrokeThickness(styleSelSym.StrokeThickness);
                            engine.SetStrokePattern(styleSelSym.StrokePattern);

                            altStyle.Fill = styleSelSym.Fill;
                            altStyle.Stroke = styleSelSym.Stroke;
                            altStyle.StrokeThickness = styleSelSym.StrokeThickness;
                            altStyle.StrokePattern = styleSelSym.StrokePattern;
                        }
                        else if (isNeg)
                        {
                            engine.SetFill(styleNeg.Fill);
                            engine.SetStroke(styleNeg.Stroke);
                            engine.SetStrokeThickness(styleNeg.StrokeThickness);
                            engine.SetStrokePattern(styleNeg.StrokePattern);

                            // The negative style is written into a style of its own, so later
                            // points keep the normal symbol style.
                            negStyle.Fill = styleNeg.Fill;
                            negStyle.Stroke = styleNeg.Stroke;
                            negStyle.StrokeThickness = styleNeg.StrokeThickness;
                            negStyle.StrokePattern = styleNeg.StrokePattern;
                        }

                        // draw symbol in current location
                        this.SaveSymbolToDraw(engine, x, y, GetSymbolSize(series, i), series.SymbolMarker, series, i, sel ? altStyle : (isNeg ? negStyle : symStyleTmp), drawLines);

                        // After a selected or negative symbol, the engine is returned to the
                        // normal symbol settings for the next point.
                        if (sel || isNeg)
                        {
                            engine.SetFill(symFill);
                            engine.SetStroke((fill == stroke) && (symStroke == null) ? 0 : symStroke);
                            engine.SetStrokeThickness(styleSym.StrokeThickness);
                            engine.SetStrokePattern(styleSym.StrokePattern);
                        }
                    }
                    else
                    {
                        // Points that are NaN or outside the plot area are still stored, with the
                        // normal symbol style.
                        this.SaveSymbolToDraw(engine, x, y, GetSymbolSize(series, i), series.SymbolMarker, series, i, symStyleTmp, drawLines);
                    }
                }
            }
            engine.SetStrokePattern((double[])null);
        }

        /// <summary>
        /// Returns one size for every point. Subclasses can override it to size points
        /// individually.
        /// </summary>
        protected virtual double GetSymbolSize(IChartSeries series, int i)
        {
            return series.SymbolSize;
        }

        /// <summary>
        /// With isSymbolOnLine set, the symbol is stored in the first draw-list element, which must
        /// be a LineToDraw, at pointIndex in an array sized to that line's point count. If the list
        /// is empty, the symbol is dropped. Otherwise the symbol is appended to the list as its own
        /// element.
        /// </summary>
        private void SaveSymbolToDraw(IRenderEngine engine, double x, double y, double sz, ChartMarkerType marker, IChartSeries series, int pointIndex, _Style style, bool isSymbolOnLine)
        {
            var toDraw = new SymbolToDraw(x, y, style);
            toDraw.symbolSize = sz;
            toDraw.marker = marker;


            var toDrawList = ((ChartSeries)series).PlotElementToDrawList;

            if (isSymbolOnLine)
            {
                if (toDrawList.Count < 1)
                    return;
                var lineToDraw = toDrawList[0] as LineToDraw;
                // The symbol array is recreated whenever it is missing or its length no longer
                // matches the line's point count.
                if (lineToDraw.symbolsToDraw == null || lineToDraw.symbolsToDraw.Length != lineToDraw.xs.Length)
                    lineToDraw.symbolsToDraw = new SymbolToDraw[lineToDraw.xs.Length];
                lineToDraw.symbolsToDraw[pointIndex] = toDraw;
            }
            else
                toDrawList.Add(toDraw);
        }

        /// <summary>
        /// Requires both coordinates to be valid numbers and to lie inside the rectangle, edges
        /// included.
        /// </summary>
        private bool IsValid(double x, double y, _Rect prect)
        {
            return DataUtils.IsValid(x) && DataUtils.IsValid(y)
                && prect.Left <= x && prect.Right >= x && prect.Top <= y && prect.Bottom >= y;
        }

        private void SaveElementToDraw(IRenderEngine engine, IList<double> xs, IList<double> ys, IChartSeries series, _Style style, double baseLine)
        {
            // An empty point list stores nothing.
            if (xs.Count < 1)
                return;
            // During a point or series update animation, an existing first element is reused: only
            // its coordinate arrays are replaced, and its style, baseline and axis direction are
            // kept.
            var needUpdateAnimation = ((FlexChart)this.Chart).animationProcessType == AnimationProcessType.Update_Point || ((FlexChart)this.Chart).animationProcessType == AnimationProcessType.Update_Series;
            LineToDraw lineToDraw = null;
            var isSpline = (Flags & PlotterFlags.Splines) != 0;
            List<double> splineXS = null;
            List<double> splineYS = null;
            if (isSpline)
            {
                this.ConvertToSplinesArray(xs as List<double>, ys as List<double>, out splineXS, out splineYS);
            }

            var toDrawList = ((ChartSeries)series).PlotElementToDrawList;

            if (needUpdateAnimation && toDrawList.Count > 0)
            {
                lineToDraw = toDrawList[0] as LineToDraw;
                lineToDraw.xs = xs.ToArray();
                lineToDraw.ys = ys.ToArray();
                if (isSpline)
                {
                    var spline = lineToDraw as SplineToDraw;
                    spline.splineXS = splineXS.ToArray();
                    spline.splineYS = splineYS.ToArray();
                }
            }
            else
            {
                if (isSpline)
                {
                    // A new element records the baseline and whether the X axis is reversed, then
                    // is appended to the series' draw list.
                    lineToDraw = new SplineToDraw(xs.ToArray(), ys.ToArray(), splineXS.ToArray(), splineYS.ToArray(), style);
                }
                else
                {
                    lineToDraw = new LineToDraw(xs.ToArray(), ys.ToArray(), style);
                }
                lineToDraw.baseLine = baseLine;
                lineToDraw.isAxisXReverted = this.Chart.AxisX.Reversed;
                toDrawList.Add(lineToDraw);
            }

        }

        /// <summary>
        /// Splits the points into groups, turns each group into spline points, and joins the groups
        /// again with a NaN between neighbours so gaps survive. A group for which the spline
        /// returns null keeps its original points. Example: groups [a, b] and [c, d, e] yield
        /// spline(a, b), NaN, spline(c, d, e). The x and y lists must split into the same number of
        /// groups.
        /// </summary>
        private void ConvertToSplinesArray(List<double> xs, List<double> ys, out List<double> newXS, out List<double> newYS)
        {
            var gXS = this.SplitListByNullDatas(xs, 1);
            var gYS = this.SplitListByNullDatas(ys, 1);
            newXS = new List<double>();
            newYS = new List<double>();
            for (var i = 0; i < gXS.Count; i++)
            {
                var sr = Spline.ConvertToSpline(gXS[i], gYS[i]);
                if (sr == null)
                {
                    newXS.AddRange(gXS[i]);
                    newYS.AddRange(gYS[i]);
                }
                else
                {
                    newXS.AddRange(sr.Xs);
                    newYS.AddRange(sr.Ys);
                }
                if (i != gXS.Count - 1)
                {
                    newXS.Add(double.NaN);
                    newYS.Add(double.NaN);
                }
            }
        }

    }
}
