/*
 * Plots column and bar series as rectangles, either clustered side by side within each X category
 * or stacked on running totals. AdjustLimits runs first: it counts the column/bar series on the
 * chart's main axes into nser, stores the baseline in _origin, and pads the data range so the
 * columns fit. PlotSeries then uses that count and baseline to lay out each point of one series,
 * in the normal or the rotated orientation. It records a ColumnToDraw entry through
 * SaveElementToDraw and registers hit-test areas. Clear has to run between layout passes, because
 * only it resets nser.
 */
using C1.UWP.Chart;
using C1.UWP.Core;
using System;
using Windows.Foundation;

namespace DorviRo.Plotters
{
    /// <summary>
    /// Two virtual hooks, GetSymbolOrigin and GetSymbolStyle, let derived plotters change the
    /// baseline and colors of single points without touching the layout.
    /// </summary>
    internal class ColumnPlotter : BasePlotter
    {
        #region Constants
        private const double DEFAULT_WIDTH = 0.7;
        #endregion

        #region Fields
        /// <summary>
        /// Baseline value in data units, written by AdjustLimits and read by PlotSeries; it is left
        /// unchanged when AdjustLimits finds no column series.
        /// </summary>
        private double _origin;
        /// <summary>
        /// Number of column/bar series on the main axes, which is how many slots each category is
        /// split into. AdjustLimits only adds to it, so a second call without Clear in between
        /// doubles the count.
        /// </summary>
        private int nser;
        #endregion

        #region Constructors
        public ColumnPlotter(IChart chart, DataInfo info) : base(chart, info)
        {
        }
        #endregion

        #region Ctrols & Properties

        public bool IsRelative { get; set; }
        #endregion

        #region Overrides

        public override void Clear()
        {
            base.Clear();
            // Resetting here keeps the count in AdjustLimits from growing across layout passes.
            nser = 0;
        }

        /// <summary>
        /// Returns the data-space rectangle to cover, padded so the outer columns are fully visible
        /// and stretched so the baseline lies inside the value range. Series with a null ChartType
        /// are counted too, while series on a secondary X or Y axis are not.
        /// </summary>
        public override _Rect AdjustLimits(_Rect plotRect)
        {
            IChart ch = Chart;
            for (int i = 0; i < ch.Series.Count; i++)
            {
                IChartSeries ser = ch.Series[i];
                if (ser.ChartType != null && ser.ChartType != ChartType.Column && ser.ChartType != ChartType.Bar)
                    continue;
                if (ser.AxisX != null && ser.AxisX != ch.AxisX)
                    continue;
                if (ser.AxisY != null && ser.AxisY != ch.AxisY)
                    continue;
                nser++;
            }
            // Without column series the incoming rect is returned as is.
            if (nser == 0) // clustered column without series
                return plotRect;

            var xMin = _dataInfo.getMinX(); 
            var yMin = _dataInfo.getMinY();
            var xMax = _dataInfo.getMaxX();
            var yMax = _dataInfo.getMaxY();
            var deltaX = _dataInfo.getDeltaX();
            // A non-positive step falls back to one unit, so the category padding below is never
            // zero.
            if (deltaX <= 0)
                deltaX = 1;

            // Rotated: the first rect component is the value range and the second the category
            // range. The baseline is read from the Y axis here but from the X axis in the normal
            // branch.
            if (ch.IsRotated())
            {
                _origin = double.IsNaN(ch.AxisY.Origin) ? 0 : ch.AxisY.Origin;
                // Only on a linear axis (LogBase NaN) is the value range stretched to reach the
                // baseline. For example, origin 0 with values 3..10 makes the range 0..10, so the
                // columns grow from zero.
                if (double.IsNaN(ch.AxisY.LogBase) && nser > 0)
                {
                    if (_origin > yMax)
                        yMax = _origin;
                    else if (_origin < yMin)
                        yMin = _origin;
                }
                // Categories get half a step of padding on each side: xMin 1, xMax 5 and deltaX 1
                // give a category span starting at 0.5 with width 5.
                return new _Rect(yMin, xMin - 0.5 * deltaX, yMax - yMin, xMax - xMin + deltaX);
            }
            else
            {
                _origin = double.IsNaN(ch.AxisX.Origin) ? 0 : ch.AxisX.Origin;
                if (double.IsNaN(Chart.AxisY.LogBase) && nser > 0)
                {
                    if (_origin > yMax)
                        yMax = _origin;
                    else if (_origin < yMin)
                        yMin = _origin;
                }
                // The same layout unrotated, with the category range first and the value range
                // second.
                return new _Rect(xMin - 0.5 * deltaX, yMin, xMax - xMin + deltaX, yMax - yMin);
            }
        }

        /// <summary>
        /// Hook for the baseline of point i of len, and the default keeps the shared origin.
        /// PlotSeries converts the result to screen units for each point, so an override can start
        /// each column at a different value.
        /// </summary>
        public virtual double GetSymbolOrigin(IChartSeries ser, double origin, int i, int len)
        {
            return origin;
        }

        /// <summary>
        /// Hook for a per-point style, where null keeps the series colors. A non-null result
        /// replaces fill and stroke for this point. PlotSeries does not restore them, so they also
        /// carry over to later points that return null.
        /// </summary>
        public virtual _Style GetSymbolStyle(IChartSeries ser, int i, int len)
        {
            return null;
        }

        /// <summary>
        /// Lays out one series: finds its slot in the cluster, derives the widths in data units,
        /// then converts each point to a screen rectangle, picks a style and saves the rect and a
        /// hit area. Value index 0 holds the column heights and index 1 the X positions, despite
        /// the local names x and y.
        /// </summary>
        public override void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
            ((ChartSeries)series).PlotElementToDrawList.Clear();
            ((ChartSeries)series).AnimationPlotElementToDrawList.Clear();
            int numSeries = Chart.Series.IndexOf(series);

            // Turns the series index into a slot among column/bar series by subtracting each
            // earlier series whose own or inherited type is something else. For example, series
            // column, line, column gives the third one slot 1.
            for (int i = numSeries; i-- > 0;)
            {
                var chartType = Chart.Series[i].ChartType ?? Chart.ChartType;
                if (chartType != ChartType.Column && chartType != ChartType.Bar)
                    numSeries--;
            }

            int num = nser;
            bool forceClustering = false;
            // When the chart's own type is not column/bar, or the series uses a secondary axis
            // (below), the series is drawn alone: slot 0 of a one-slot cluster and never stacked.
            if (Chart.ChartType != ChartType.Column && Chart.ChartType != ChartType.Bar)
            {
                numSeries = 0;
                num = 1;
                forceClustering = true;
            }
            if (series.AxisX != null && series.AxisX != Chart.AxisX || series.AxisY != null && series.AxisY != Chart.AxisY)
            {
                numSeries = 0;
                num = 1;
                forceClustering = true;
            }
            // Guards the division by num below when AdjustLimits counted nothing.
            if (num == 0)
                num = 1;

            var indexSeries = Chart.Series.IndexOf(series);
            double width = DEFAULT_WIDTH;
            double gap = 0;
            var axisX = GetAxisX(series);
            var axisY = GetAxisY(series);

            // A percentage ClusterSize sets the cluster width as a fraction of one X step, so 70
            // gives 0.7. Any other size type becomes an absolute gap applied later to screen
            // widths, with the cluster first spanning the whole step.
            var clusterSize = this.GetOption<ElementSize>("ClusterSize");
            if (clusterSize.SizeType == ElementSizeType.Percentage)
            {
                gap = 0;
                width = clusterSize.Value / 100.0;
            }
            else
            {
                gap = clusterSize.Value;
                width = 1;
            }
            if (IsRelative)
            {
                gap = 0;
                width = 1;
            }

            // Width of one slot: 0.7 shared by 2 series gives 0.35 each.
            var wseries = width / num;

            var x = series.GetValues(0);
            var y = series.GetValues(1);
            // Without values the method returns before any entry is saved, so the draw lists stay
            // empty for this series.
            if (x == null)
            {
                return;
            }

            // With explicit X positions, the widths are scaled from step units into data units. If
            // the data info has no step, the distance between the first two X values is used, so X
            // values 0, 10, 20 turn width 0.7 into 7.
            if (y != null) // data series
            {
                var deltaX = _dataInfo.getDeltaX();
                if (deltaX <= 0 && y.Length > 1)
                {
                    deltaX = Math.Abs(y[1] - y[0]);
                }

                if (deltaX > 0)
                {
                    width *= deltaX;
                    wseries *= deltaX;
                }
            }

            var d2 = new _Style();
            var colind = Chart.Series.IndexOf(series);
            var mainStyle = GetStyle(series);
            var selStyle = GetSelectedSymStyle(series);
            if (selStyle != null && selStyle.Fill == null)
                selStyle.Fill = _chart.GetColor(colind);

            var altStyle = ((IStyleProvider)series).GetStyle("AltStyle");

            // Index of the selected point when this series is the selected one, otherwise -1 so
            // that no point matches.
            int seri = -1;
            if (SeriesIsEqual(Chart.SelectedSeries, series))
                seri = Chart.SelectedIndex;
            else
                seri = -1;

            var strokeColor = mainStyle.Stroke;
            var fillColor = mainStyle.Fill;
            // Missing colors fall back to the palette entry for the series index and a border
            // color derived from that fill.
            if (fillColor == null)
                fillColor = _chart.GetColor(colind);
            if (strokeColor == null)
                strokeColor = _chart.GenerateBorderColor(fillColor);

            // Only points present in both arrays are drawn.
            int len = x.Length;
            if (y != null)
                len = Math.Min(len, y.Length);

            var origin = _origin;
            var stacking = Chart.Stacking;
            var stacked = stacking != ChartStackingType.None;
            var stacked100pc = (stacking == ChartStackingType.Stacked100pc);
            // A series with its own ChartType, or one forced into a one-slot cluster, is clustered
            // even when the chart is stacked.
            if (series.ChartType != null || forceClustering)
                stacked = stacked100pc = false;

            bool rot = Chart.IsRotated();

            var r = Chart.GetPlotRect();
            // Drawing is clipped to the plot area. Points skipped with continue still reach the
            // clip reset at the end.
            engine.SetClipRect(new Rect(r.Left, r.Top, r.Width, r.Height));

            if (!rot)
            {
                // The baseline is clamped to the visible value range, so a column whose origin
                // lies off screen starts at the axis edge.
                if (origin < axisY.GetMin())
                    origin = axisY.GetMin();
                else if (origin > axisY.GetMax())
                    origin = axisY.GetMax();

                var y0 = axisY.Convert(origin);

                var xMin = axisX.GetMin();
                var xMax = axisX.GetMax();

                for (int i = 0; i < len; i++)
                {
                    var xx = (y != null) ? y[i] : i;
                    var yy = x[i];

                    _Style rstyle = GetSymbolStyle(series, i, len);
                    if (rstyle != null)
                    {
                        fillColor = rstyle.Fill;
                        strokeColor = rstyle.Stroke;
                    }

                    y0 = axisY.Convert(GetSymbolOrigin(series, origin, i, len));

                    // The engine state and d2 get the same fill, stroke and pattern; d2 is the
                    // default style saved with the element.
                    engine.SetFill(fillColor);
                    engine.SetStroke(strokeColor);
                    engine.SetStrokeThickness(mainStyle.StrokeThickness);
                    engine.SetStrokePattern(mainStyle.StrokePattern);
                    d2.Fill = fillColor;
                    d2.Stroke = strokeColor;
                    d2.StrokeThickness = mainStyle.StrokeThickness;
                    d2.StrokePattern = mainStyle.StrokePattern;

                    if (DataUtils.IsValid(xx, yy))
                    {
                        // Stacked columns take the full cluster width centered on X. Columns with
                        // both edges outside the X axis range are skipped and get no draw entry.
                        if (stacked)
                        {
                            var x1 = xx - 0.5 * width;
                            var x2 = xx + 0.5 * width;
                            if (x1 < xMin && x2 < xMin || x1 > xMax && x2 > xMax)
                                continue;

                            x1 = axisX.Convert(x1);
                            x2 = axisX.Convert(x2);

                            if (!DataUtils.IsValid(x1, x2))
                                continue;

                            // For 100% stacking the value becomes its share of the absolute sum at
                            // this X; for example, 3 out of a sum of 12 becomes 0.25.
                            if (stacked100pc)
                            {
                                var sumAbs = _dataInfo.getStackedAbsSum(xx);
                                yy /= sumAbs;
                            }

                            double st, y1, y2;
                            // Positive values stack upward from the running positive total at this
                            // X; zero and negative values stack downward from the negative total.
                            // stackPos and stackNeg are not reset here, so each series stacks on
                            // those plotted before it: 3 and then 2 at X 1 give spans 0..3 and
                            // 3..5.
                            if (yy > 0)
                            {
                                stackPos.TryGetValue(xx, out st);
                                y1 = axisY.Convert(st);
                                y2 = axisY.Convert(st + yy);
                                stackPos[xx] = st + yy;
                            }
                            else
                            {
                                stackNeg.TryGetValue(xx, out st);
                                y1 = axisY.Convert(st);
                                y2 = axisY.Convert(st + yy);
                                stackNeg[xx] = st + yy;
                            }

                            var r1 = new _Rect(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));

                            // The column shrinks to at most gap pixels around its own center.
                            // Width 40 and gap 10 give p 0.75, which moves the left edge 15 to the
                            // right and leaves width 10. A gap no smaller than the width gives p 0
                            // and no change.
                            if (gap > 0) // relative clustered column - shrink column width around its center
                            {
                                var p = 1 - gap / r1.Width;
                                if (p < 0)
                                    p = 0;
                                var cntr = r1.Left + 0.5 * r1.Width;
                                r1.Left += (cntr - r1.Left) * p;
                                r1.Width = Math.Min(gap, r1.Width);
                            }

                            var r3 = new RectArea(r1);
                            _Style sy = null;
                            // Style priority: the selected point first, then AltStyle for negative
                            // values if it sets any stroke, fill or pattern, then the series style
                            // in d2.
                            if (selStyle != null && i == seri)
                                sy = selStyle;
                            if (altStyle.Stroke != null || altStyle.Fill != null || altStyle.StrokePattern != null)
                            {
                                if (sy == null && yy < 0)
                                    sy = altStyle;
                            }
                            if (sy == null)
                                sy = d2;


                            // The screen baseline y0 is saved with the element.
                            SaveElementToDraw(r1, sy, series, i, y0);

                            // Hit tests report the stack top, which is a fraction under 100%
                            // stacking.
                            r3.Tag = new ChartDataPoint(indexSeries, i, xx, st + yy);
                            HitTester.Add(r3, indexSeries);
                        }
                        else
                        {
                            // Clustered columns occupy slot numSeries of a cluster that starts
                            // half the cluster width left of X. With width 0.7, wseries 0.35 and
                            // slot 1, the column spans X to X+0.35.
                            var xe = xx - 0.5 * width + numSeries * wseries;
                            var xre = xx - 0.5 * width + (numSeries + 1) * wseries;
                            if (xe < xMin && xre < xMin || xe > xMax && xre > xMax)
                                continue;

                            xe = axisX.Convert(xe);
                            xre = axisX.Convert(xre);

                            // Points whose converted edges are not valid numbers get no draw
                            // entry.
                            if (!DataUtils.IsValid(xe) || !DataUtils.IsValid(xre))
                                continue;

                            // Clustered columns run from the baseline y0 to the value, so values
                            // below the baseline extend the other way.
                            var y1 = axisY.Convert(yy);

                            var r1 = new _Rect(Math.Min(xe, xre), Math.Min(y1, y0), Math.Abs(xre - xe), Math.Abs(y0 - y1));

                            if (gap > 0) // absolute clustered column - shrink column width around its center
                            {
                                // The gap is split among num slots, and each column shrinks toward
                                // the category center, not its own. With num 2, gap 20, slot 0 at
                                // 100..150 and slot 1 at 150..200, both use center 150 and end up
                                // as 140..150 and 150..160, side by side.
                                var dxx = gap / num;
                                var p = 1 - dxx / r1.Width;
                                if (p < 0)
                                    p = 0;
                                var cntr = axisX.Convert(xx);
                                r1.Left += (cntr - r1.Left) * p;
                                r1.Width = Math.Min(dxx, r1.Width);
                            }

                            var r3 = new RectArea(r1);
                            _Style sy = null;
                            if (selStyle != null && i == seri)
                                sy = selStyle;
                            if (altStyle.Stroke != null || altStyle.Fill != null || altStyle.StrokePattern != null)
                            {
                                if (sy == null && yy < 0)
                                    sy = altStyle;
                            }
                            if (sy == null)
                                sy = d2;

                            SaveElementToDraw(r1, sy, series, i, y0);

                            // Clustered hit data also carries the series name, plus the axis X
                            // value when the axis has exactly one X value per point.
                            var cdp = new ChartDataPoint(indexSeries, i, xx, yy);
                            cdp.SeriesName = series.Name;
                            var xValues = ((ChartAxis)axisX).GetXValues();
                            if (xValues.Count == len)
                                cdp.ValueX = xValues[i];
                            r3.Tag = cdp;

                            HitTester.Add(r3, indexSeries);
                        }
                    }
                    else
                    {
                        // Invalid points still get an empty placeholder entry with no style.
                        SaveElementToDraw(_Rect.Empty, null, series, i, y0);
                    }
                }
            }
            else // if rotated ---------------------------------------------
            {
                // Rotated: values run along the X axis and categories along the Y axis, so the
                // baseline is clamped to the X axis range and the category limits come from the Y
                // axis.
                if (origin < axisX.GetMin())
                    origin = axisX.GetMin();
                else if (origin > axisX.GetMax())
                    origin = axisX.GetMax();

                var y0 = axisX.Convert(origin);

                var xMin = axisY.GetMin();
                var xMax = axisY.GetMax();

                for (int i = 0; i < len; i++)
                {
                    var xx = (y != null) ? y[i] : i;
                    var yy = x[i];

                    y0 = axisX.Convert(GetSymbolOrigin(series, origin, i, len));

                    _Style rstyle = GetSymbolStyle(series, i, len);
                    if (rstyle != null)
                    {
                        fillColor = rstyle.Fill;
                        strokeColor = rstyle.Stroke;
                    }

                    engine.SetFill(fillColor);
                    engine.SetStroke(strokeColor);
                    engine.SetStrokeThickness(mainStyle.StrokeThickness);
                    engine.SetStrokePattern(mainStyle.StrokePattern);
                    d2.Fill = fillColor;
                    d2.Stroke = strokeColor;
                    d2.StrokeThickness = mainStyle.StrokeThickness;
                    d2.StrokePattern = mainStyle.StrokePattern;

                    if (DataUtils.IsValid(xx) && DataUtils.IsValid(yy))
                    {
                        if (stacked)
                        {
                            var x1 = xx - 0.5 * width;
                            var x2 = xx + 0.5 * width;
                            if (x1 < xMin && x2 < xMin || x1 > xMax && x2 > xMax)
                                continue;

                            x1 = axisY.Convert(x1);
                            x2 = axisY.Convert(x2);

                            if (stacked100pc)
                            {
                                var sumAbs = _dataInfo.getStackedAbsSum(xx);
                                yy /= sumAbs;
                            }

                            double st;
                            double y1, y2;
                            if (yy > 0)
                            {
                                stackPos.TryGetValue(xx, out st);
                                y1 = axisX.Convert(st);
                                y2 = axisX.Convert(st + yy);
                                stackPos[xx] = st + yy;
                            }
                            else
                            {
                                stackNeg.TryGetValue(xx, out st);
                                y1 = axisX.Convert(st);
                                y2 = axisX.Convert(st + yy);
                                stackNeg[xx] = st + yy;
                            }

                            // The value span is horizontal and the column width vertical, so the
                            // gap below shrinks Top and Height instead of Left and Width.
                            var r1 = new _Rect(Math.Min(y1, y2), Math.Min(x1, x2), Math.Abs(y2 - y1), Math.Abs(x2 - x1));

                            if (gap > 0) // relative clustered column - shrink column width around its center
                            {
                                var p = 1 - gap / r1.Height;
                                if (p < 0)
                                    p = 0;
                                var cntr = r1.Top + 0.5 * r1.Height;
                                r1.Top += (cntr - r1.Top) * p;
                                r1.Height = Math.Min(gap, r1.Height);
                            }

                            var r3 = new RectArea(r1);
                            _Style sy = null;
                            if (selStyle != null && i == seri)
                                sy = selStyle;
                            if (altStyle.Stroke != null || altStyle.Fill != null || altStyle.StrokePattern != null)
                            {
                                if (sy == null && yy < 0)
                                    sy = altStyle;
                            }
                            if (sy == null)
                                sy = d2;

                            SaveElementToDraw(r1, sy, series, i, y0);

                            // Rotated hit data swaps the coordinates, putting the value first and
                            // the X position second.
                            r3.Tag = new ChartDataPoint(indexSeries, i, st + yy, xx);
                            HitTester.Add(r3, indexSeries);

                        }
                        else
                        {
                            var xe = xx - 0.5 * width + numSeries * wseries;
                            var xre = xx - 0.5 * width + (numSeries + 1) * wseries;
                            if (xe < xMin && xre < xMin || xe > xMax && xre > xMax)
                                continue;

                            xe = axisY.Convert(xe);
                            xre = axisY.Convert(xre);

                            var y1 = axisX.Convert(yy);

                            var r1 = new _Rect(Math.Min(y1, y0), Math.Min(xe, xre), Math.Abs(y0 - y1), Math.Abs(xre - xe));

                            if (gap > 0) // absolute clustered column - shrink column width around its center
                            {
                                var dxx = gap / num;
                                var p = 1 - dxx / r1.Height;
                                if (p < 0)
                                    p = 0;
                                var cntr = axisY.Convert(xx);
                                r1.Top += (cntr - r1.Top) * p;
                                r1.Height = Math.Min(dxx, r1.Height);
                            }

                            var r3 = new RectArea(r1);
                            _Style sy = null;
                            if (selStyle != null && i == seri)
                                sy = selStyle;
                            if (altStyle.Stroke != null || altStyle.Fill != null || altStyle.StrokePattern != null)
                            {
                                if (sy == null && yy < 0)
                                    sy = altStyle;
                            }
                            if (sy == null)
                                sy = d2;
                            SaveElementToDraw(r1, sy, series, i, y0);

                            r3.Tag = new ChartDataPoint(indexSeries, i, yy, xx);
                            HitTester.Add(r3, indexSeries);
                        }
                    }
                    else
                    {
                        SaveElementToDraw(_Rect.Empty, null, series, i, y0);
                    }
                }
            }

            // Removes the clip set before the loops.
            engine.SetClipRect(null);

        }

        /// <summary>
        /// Wraps the rect, style and screen baseline in a ColumnToDraw and appends it to the
        /// series' PlotElementToDrawList, which PlotSeries cleared at its start.
        /// </summary>
        private void SaveElementToDraw(_Rect rect, _Style style, IChartSeries series, int pointIndex, double originScreen)
        {
            var chartToDrawList = ((FlexChart)Chart).collectionChangedEventArgs;
            var plotElements = ((ChartSeries)series).PlotElementToDrawList;
            var ptd = new ColumnToDraw(style, rect);
            ptd.baseLine = originScreen;
            plotElements.Add(ptd);
        }

        #endregion
    }
}
