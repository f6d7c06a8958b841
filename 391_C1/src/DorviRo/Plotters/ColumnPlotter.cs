/*
 * Lays out column and bar series as rectangles, either side by side in a cluster per category or
 * stacked on running totals, and registers each drawn rectangle with the hit tester tagged with a
 * DataPoint. AdjustLimits runs first: it pads the category range by half a category width on each
 * side, stretches the value range to cover range-start values and the origin, and stores that
 * origin in _origin for PlotSeries. PlotSeries is then called once per series and reads the
 * per-axis cluster counts in seriesPerAxis. After drawing, it advances that axis's slot counter,
 * so the next column series on the same axis takes the next slot. Stack totals build up across
 * calls in the inherited stackPos/stackNeg maps or, with several stack groups, in
 * stackGroupPos/stackGroupNeg. Clear must run before a new drawing pass so that slots and stacks
 * start again from zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorviRo.Plotters
{
    internal class ColumnPlotter : BasePlotter
    {
        private const double DEFAULT_WIDTH = 0.7;
        /// <summary>
        /// Baseline value from the axis Origin, or 0 when Origin is NaN; AdjustLimits sets it and
        /// PlotSeries clamps a copy of it to the value axis.
        /// </summary>
        private double _origin;
        /// <summary>
        /// Row 0 holds the cluster size for each axis index and row 1 holds the next free slot
        /// within the cluster; PlotSeries increments row 1 after each series it draws.
        /// </summary>
        private int[,] seriesPerAxis;
        /// <summary>
        /// Running stack total per x value and then per group id, used only when more than one
        /// stack group exists; positive and negative values accumulate separately.
        /// </summary>
        protected Dictionary<double, Dictionary<int, double>> stackGroupPos = new Dictionary<double, Dictionary<int, double>>();
        protected Dictionary<double, Dictionary<int, double>> stackGroupNeg = new Dictionary<double, Dictionary<int, double>>();

        public ColumnPlotter(IChart chart, DataInfo info)
            : base(chart, info)
        {
        }

        /// <summary>
        /// When set, ranged drawing is turned off and columns take the whole category width with no
        /// fixed pixel size.
        /// </summary>
        public bool IsRelative { get; set; }

        /// <summary>
        /// Dropping seriesPerAxis makes the next AdjustLimits or PlotSeries call recompute it,
        /// which also resets the slot counters; the group stacks are emptied so totals do not carry
        /// over into the next pass.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            seriesPerAxis = null;
            stackGroupPos.Clear();
            stackGroupNeg.Clear();
        }

        /// <summary>
        /// Works in data units on a plotRect whose Left/Right span the x data and whose Top/Bottom
        /// span the y data, swapping the two roles when the chart is rotated; returns a rectangle
        /// padded for column widths and the origin.
        /// </summary>
        public override _Rect AdjustLimits(_Rect plotRect)
        {
            double ymin, ymax;

            var ch = Chart;

            // Computed lazily and kept until Clear, so PlotSeries can reuse the same counts and
            // slot counters.
            if (seriesPerAxis == null)
                seriesPerAxis = SeriesPerAxisCalc(new ChartType[] { ChartType.Column, ChartType.Bar });

            // With no column or bar series counted at the checked entry, the limits stay
            // unchanged.
            if ((ch.IsRotated() ? seriesPerAxis[0, 1] : seriesPerAxis[0, 0]) == 0)
                return plotRect; // there is no series

            double xmin, xmax;
            // Rotated charts put categories on the vertical axis, so the x span comes from
            // Top/Bottom and the value span from Left/Right.
            if (ch.IsRotated())
            {
                xmin = plotRect.Top;
                ymin = plotRect.Left;
                xmax = plotRect.Bottom;
                ymax = plotRect.Right;
            }
            else
            {
                xmin = plotRect.Left;
                ymin = plotRect.Top;
                xmax = plotRect.Right;
                ymax = plotRect.Bottom;
            }

            // pad deltaX as size of categories
            var deltaX = _dataInfo.getDeltaX();
            // When there is no global step, the largest per-series step is used; if that is also
            // non-positive, one unit per category is assumed.
            if (deltaX <= 0) // datetime or categories
            {
                for (int i = 0; i < Chart.Series.Count; i++)
                    deltaX = Math.Max(deltaX, _dataInfo.getDeltaX(i));
                if (deltaX <= 0)
                    deltaX = 1;
            }

            // take each series in account
            for (var i = 0; i < Chart.Series.Count; i++)
            {
                var ser = ch.Series[i];
                var sct = ser.ChartType ?? ch.ChartType;
                if (sct != ChartType.Column && sct != ChartType.Bar)
                    continue;

                // For ranged series, the range-start values (index 2) can lie outside the plotted
                // values, so they widen the value limits.
                if (IsRanged(ser))
                {
                    var ys = ser.GetValues(2).ToList();
                    ys.ForEach(v =>
                    {
                        if (v < ymin) ymin = v;
                        else if (v > ymax) ymax = v;
                    });
                }
            }

            // take origin in account
            if (ch.IsRotated()) // transposed
            {
                _origin = double.IsNaN(ch.AxisY.Origin) ? 0 : ch.AxisY.Origin;
                // On a linear axis (LogBase NaN), the value range is stretched so that the bars'
                // baseline is visible; on a log axis the origin is left out.
                if (double.IsNaN(ch.AxisY.LogBase))
                {
                    if (_origin > ymax)
                        ymax = _origin;
                    else if (_origin < ymin)
                        ymin = _origin;
                }
                // Values run horizontally here, so the value range becomes the rectangle's
                // horizontal span and the padded category range its vertical span.
                return new _Rect(ymin, xmin - 0.5 * deltaX, ymax - ymin, xmax - xmin + deltaX);
            }
            else
            {
                _origin = double.IsNaN(ch.AxisX.Origin) ? 0 : ch.AxisX.Origin;
                if (double.IsNaN(Chart.AxisY.LogBase))
                {
                    if (_origin > ymax)
                        ymax = _origin;
                    else if (_origin < ymin)
                        ymin = _origin;
                }
                // Example: x from 0 to 4 with deltaX 1 gives left -0.5 and width 5, so the first
                // and last columns are not cut in half.
                return new _Rect(xmin - 0.5 * deltaX, ymin, xmax - xmin + deltaX, ymax - ymin);
            }
        }

        /// <summary>
        /// Hook for a per-point baseline; this base version returns the series origin unchanged,
        /// and PlotSeries converts the result for every point.
        /// </summary>
        public virtual double GetSymbolOrigin(ISeries ser, double origin, int i, int len)
        {
            return origin;
        }

        /// <summary>
        /// Hook for a per-point fill and stroke; returning null keeps the current series colours.
        /// </summary>
        public virtual _Style GetSymbolStyle(ISeries ser, int i, int len)
        {
            return null;
        }

        /// <summary>
        /// A series counts as ranged when it has range-start values in data index 2, except in
        /// relative mode.
        /// </summary>
        private bool IsRanged(ISeries series)
        {
            if (IsRelative)
                return false;            
            var ys = series.GetValues(2);
            return ys != null && ys.Length > 0;
        }

        /// <summary>
        /// Draws one series. Its slot in the cluster comes from seriesPerAxis, and stacked values
        /// are added to totals shared with earlier series, so series must be drawn in list order
        /// after AdjustLimits.
        /// </summary>
        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            int ncols = 0;
            int nrow = 0;
            bool isForced = false;

            var slist = GetSeries();
            int si = slist.IndexOf(series);

            double width = DEFAULT_WIDTH;
            double fixedSize = 0;

            IAxis axisx = GetAxisX(series);
            IAxis axisy = GetAxisY(series);

            int axidx;
            // When the chart's own type is neither column nor bar, the series draws as a lone
            // column per category: a one-wide cluster, no stacking, and no slot counter to
            // advance.
            if (Chart.ChartType != ChartType.Column && Chart.ChartType != ChartType.Bar)
            {
                nrow = 0; // column number in cluster
                ncols = 1; // cluster size
                isForced = true;
                axidx = -1;
            }
            else
            {
                if (seriesPerAxis == null)
                    seriesPerAxis = SeriesPerAxisCalc(new ChartType[] { ChartType.Column, ChartType.Bar });
                if (_chart.IsRotated())
                {
                    // The slot counters are kept per axis: the series' x axis when rotated,
                    // defaulting to index 0, or its y axis otherwise, defaulting to index 1;
                    // IndexOf gives -1 for an axis that is not in the chart's list.
                    axidx = series.AxisX == null ? 0 : _chart.GetAxes().IndexOf(series.AxisX);
                }
                else
                {
                    axidx = series.AxisY == null ? 1 : _chart.GetAxes().IndexOf(series.AxisY);
                }
                if (axidx >= 0)
                {
                    ncols = seriesPerAxis[0, axidx]; // cluster size
                    nrow = seriesPerAxis[1, axidx]; // column number in cluster
                }
            }
            // With several stack groups, the count keeps only groups whose series all use the
            // chart's own column or bar type; example: GroupLength 3 with one group holding a
            // series with its own type gives 2, and 0 falls back to 1.
            int groupCount = _dataInfo.GroupLength;
            if (groupCount > 1)
            {
                var groupSeriesCount = 0;
                foreach (var group in _dataInfo.GroupData.Select(p => p.Value).Distinct())
                {
                    if (_dataInfo.GroupData.Where(p => p.Value == group).Select(p => p.Key).All(p => slist[p].ChartType == null && (Chart.ChartType == ChartType.Column || Chart.ChartType == ChartType.Bar)))
                        groupSeriesCount++;
                }
                groupCount = groupSeriesCount > 0 ? groupSeriesCount : 1;
            }
            // A percentage option sets the cluster's share of a category, so 70 becomes 0.7; an
            // absolute option keeps the full category and later shrinks rectangles to that fixed
            // size.
            var option = GetOption<ElementSize>("ClusterSize");
            if (option.SizeType == SizeType.Percentage)
            {
                fixedSize = 0;
                width = option.Value / 100;
            }
            else
            {
                fixedSize = option.Value;
                width = 1.0f;
            }
            if (IsRelative)
            {
                fixedSize = 0;
                width = 1;
            }
            // Width of one column slot; example: width 0.7 and ncols 2 give dx 0.35 in category
            // units, before scaling by the data step.
            var dx = width / ncols;

            // Index 0 holds the plotted values and index 1 the x positions, so xs carries values
            // and ys carries categories; without x positions the point index is used as the
            // category.
            var xs = series.GetValues(0);
            var ys = series.GetValues(1);
            var ranged = IsRanged(series);
            double[] ybegs = null;
            if (ranged)
                ybegs = series.GetValues(2);
            // A series with no values draws nothing and does not advance the slot counter.
            if (xs == null) return;

            xs = TransformValues(xs, AxisType.Y, series); // yes, swap axis to plot vertical points
            ys = TransformValues(ys, AxisType.X, series);

            if (ys != null)
            {
                // A series alone in its cluster uses its own x step, and a shared cluster uses the
                // global step; without either, the gap between the first two x values is used,
                // e.g. x 10,20 makes width 0.7 into 7.
                var deltax = ncols == 1 ? _dataInfo.getDeltaX(si) : _dataInfo.getDeltaX();
                if (deltax <= 0 && ys.Length > 1)
                    deltax = Math.Abs(ys[1] - ys[0]);
                if (deltax > 0)
                {
                    width *= deltax;
                    dx *= deltax;
                }
            }

            var seridx = slist.IndexOf(series);
            var style = GetStyle(series);
            var seriesSelectionStyle = GetSelectedSymStyle(series);
            if (seriesSelectionStyle != null && seriesSelectionStyle.Fill == null)
                seriesSelectionStyle.Fill = _chart.GetColor(seridx);
            var altStyle = series.GetStyle("AltStyle");
            var selIdx = Chart.SelectedSeries == series ? Chart.SelectedIndex : -1;

            // With neither stroke nor fill set, the palette colour is used for both and the fill
            // gets transparency; a selected series with only a stroke also gets a palette fill.
            object stroke = style.Stroke, fill = style.Fill;
            if (stroke == null && fill == null)
            {
                stroke = fill = _chart.GetColor(seridx);
                fill = AddTransparency(fill);
            }
            else if (fill == null && IsSelected(series))
            {
                fill = _chart.GetColor(seridx);
                fill = AddTransparency(fill);
            }

            // Only points present in both the value and x arrays are drawn.
            int plen = xs.Length;
            if (ys != null)
                plen = Math.Min(plen, ys.Length);
            var origin = _origin;

            var stck = Chart.Stacking;
            var stacked = stck != Stacking.None;
            var stacked100 = stck == Stacking.Stacked100pc;
            // Series with their own chart type, and forced single columns, ignore the chart's
            // stacking setting and draw as plain columns.
            if (IsCustomChartType(series) || isForced)
                stacked = stacked100 = false;

            var hasCustomSymbols = series.HasCustomSymbol;

            bool isTransposed = Chart.IsRotated();

            var clipRect = GetClipRect(axisx, axisy);
            // During animation no clip is set, so bars can grow outside the plot area.
            if (!IsAnimating)
                engine.SetClipRect(clipRect);

            // start plotting
            if (!isTransposed) // normal orientation
            {
                // The baseline is clamped to the visible value range so bars start at the plot
                // edge when the origin is off-axis.
                if (origin < axisy.GetMin())
                    origin = axisy.GetMin();
                else if (origin > axisy.GetMax())
                    origin = axisy.GetMax();
                var py0 = axisy.Convert(origin);

                var xmin = axisx.GetMin();
                var xmax = axisx.GetMax();

                for (var j = 0; j < plen; j++)
                {
                    var xi = ys != null ? ys[j] : j;
                    var yi = xs[j];

                    var symStyle = GetSymbolStyle(series, j, plen);
                    if (symStyle != null)
                    {
                        fill = symStyle.Fill;
                        stroke = symStyle.Stroke;
                    }

                    // The baseline is recomputed for each point through the hook, and for ranged
                    // points with a valid start value it is replaced by that start.
                    py0 = axisy.Convert(GetSymbolOrigin(series, origin, j, plen));
                    if (ranged)
                    {
                        var ybeg = ybegs[j];
                        if (DataUtils.IsValid(ybeg))
                            py0 = axisy.Convert(ybeg);
                    }

                    engine.SetFill(fill);
                    engine.SetStroke(stroke);
                    engine.SetStrokeThickness(style.StrokeThickness);
                    engine.SetStrokePattern(style.StrokePattern);

                    // Points with an invalid x or value are skipped and get no hit area.
                    if (DataUtils.IsValid(xi, yi))
                    {
                        if (stacked)
                        {
                            // Stacked columns take the full cluster width, since every series in
                            // the stack shares the same position.
                            var xmn = xi - 0.5 * width;
                            var xmx = xi + 0.5 * width;
                            // The bar is skipped only when both edges lie on the same side outside
                            // the axis, so partly visible bars still draw and get clipped.
                            if (xmn < xmin && xmx < xmin || xmn > xmax && xmx > xmax)
                                continue;

                            xmn = axisx.Convert(xmn);
                            xmx = axisx.Convert(xmx);
                            if (!DataUtils.IsValid(xmn, xmx))
                                continue;

                            var stackpy = 0.0;
                            var stackny = 0.0;
                            // 100% stacking divides each value by the sum of absolute values at
                            // that x (per group when grouped); example: 3 with a sum of 12 becomes
                            // 0.25, and a NaN or zero sum gives 0.
                            if (stacked100)
                            {
                                if (groupCount > 1)
                                {
                                    int g = -1;
                                    _dataInfo.GroupData.TryGetValue(si, out g);
                                    var sum = _dataInfo.getStackedAbsSum(g, xi);
                                    yi = double.IsNaN(sum) || sum == 0 ? 0 : yi / sum;
                                }
                                else
                                {
                                    var sum = _dataInfo.getStackedAbsSum(xi);
                                    yi = double.IsNaN(sum) || sum == 0 ? 0 : yi / sum;
                                }
                            }

                            double y0 = 0;
                            _Rect rect = _Rect.Empty;

                            if (groupCount > 1)
                            {
                                var groupCol = new Dictionary<int, double>();
                                int g = 0;
                                _dataInfo.GroupData?.TryGetValue(si, out g);
                                // The group's earlier total is read here before GetStackedItemRect
                                // adds this value to it, so y0 is the bar's bottom and y0 + yi its
                                // top.
                                if (yi > 0)
                                {
                                    stackGroupPos.TryGetValue(xi, out groupCol);
                                    groupCol?.TryGetValue(g, out y0);
                                }
                                else
                                {
                                    stackGroupNeg.TryGetValue(xi, out groupCol);
                                    groupCol?.TryGetValue(g, out y0);
                                }

                                rect = GetStackedItemRect(axisy, xi, yi, xmn, xmx, si, groupCount);
                                stackny = axisy.Convert(y0 + yi);
                            }
                            else
                            {
                                // Positive values stack upward on stackPos and the rest, including
                                // zero, go onto stackNeg; example: a total of 5 and a value of 3
                                // draw from 5 to 8 and store 8 for the next series.
                                if (yi > 0)
                                {
                                    stackPos.TryGetValue(xi, out y0);
                                    stackpy = axisy.Convert(y0);
                                    stackny = axisy.Convert(y0 + yi);
                                    stackPos[xi] = y0 + yi;
                                }
                                else
                                {
                                    stackNeg.TryGetValue(xi, out y0);
                                    stackpy = axisy.Convert(y0);
                                    stackny = axisy.Convert(y0 + yi);
                                    stackNeg[xi] = y0 + yi;
                                }

                                rect = new _Rect(Math.Min(xmn, xmx), Math.Min(stackpy, stackny), Math.Abs(xmx - xmn), Math.Abs(stackny - stackpy));
                            }


                            // Shrinks the rectangle to fixedSize around its own centre; example:
                            // width 40 and fixedSize 10 give val 0.75, so Left moves by 15 and the
                            // width becomes 10.
                            if (fixedSize > 0)
                            {
                                var val = 1 - fixedSize / rect.Width;
                                if (val < 0)
                                    val = 0;
                                var xClustCenter = rect.Left + 0.5 * rect.Width;
                                rect.Left += (xClustCenter - rect.Left) * val;
                                rect.Width = Math.Min(fixedSize, rect.Width);
                            }

                            var ra = new RectArea(rect);
                            // The selected point takes the selection style; otherwise negative
                            // values take AltStyle when the series has one.
                            var style2 = seriesSelectionStyle != null && j == selIdx ? seriesSelectionStyle : null;
                            if (altStyle != null && style2 == null && yi < 0) // mco-42722
                                style2 = altStyle;
                            if (hasCustomSymbols)
                                DrawCustomSymbol(engine, series, j, 0.5 * (xmn + xmx), stackny, rect, style2);
                            else
                                DrawSymbol(engine, rect, style2);
                            // The hit tag records the stacked top value (already a fraction under
                            // 100% stacking), not the raw point value.
                            ra.Tag = new DataPoint(si, j, xi, y0 + yi);
                            HitTester.Add(ra, si);
                        }
                        else
                        {
                            // Each series takes its slot within the cluster; example: xi 5, width
                            // 0.7 and dx 0.35 put slot 0 at 4.65 to 5.0 and slot 1 at 5.0 to 5.35.
                            var xmn = xi - 0.5 * width + nrow * dx;
                            var xmx = xi - 0.5 * width + (nrow + 1) * dx;
                            if (xmn < xmin && xmx < xmin || xmn > xmax && xmx > xmax)
                                continue;

                            // convert to 0..1 domain
                            xmn = axisx.Convert(xmn);
                            xmx = axisx.Convert(xmx);
                            if (!DataUtils.IsValid(xmn) || !DataUtils.IsValid(xmx))
                                continue;

                            var py = axisy.Convert(yi);
                            var rect = new _Rect(Math.Min(xmn, xmx), Math.Min(py, py0), Math.Abs(xmx - xmn), Math.Abs(py0 - py));

                            // Each slot gets fixedSize / ncols and is moved toward the category
                            // centre; example: size 10, slot 0 from 60 to 100 with centre 100
                            // moves to 90 to 100, and slot 1 from 100 to 140 stays at 100 to 110,
                            // so the slots touch.
                            if (fixedSize > 0)
                            {
                                double size = fixedSize / ncols;
                                double val = 1 - size / rect.Width;
                                if (val < 0)
                                    val = 0;
                                var xClustCenter = axisx.Convert(xi);
                                rect.Left += (xClustCenter - rect.Left) * val;
                                rect.Width = Math.Min(size, rect.Width);
                            }

                            var ra = new RectArea(rect);
                            var style2 = seriesSelectionStyle != null && j == selIdx ? seriesSelectionStyle : null;
                            if (altStyle != null && style2 == null && yi < 0) // mco-42722
                                style2 = altStyle;
                            if (hasCustomSymbols)
                                DrawCustomSymbol(engine, series, j, 0.5 * (xmn + xmx), py, rect, style2);
                            else
                                DrawSymbol(engine, rect, style2);
                            // A ranged bar reports the value at the rectangle's top edge,
                            // converted back from screen position.
                            if (ranged)
                                ra.Tag = new DataPoint(si, j, xi, axisy.ConvertBack(rect.Top));
                            else
                                ra.Tag = new DataPoint(si, j, xi, yi);
                            HitTester.Add(ra, si);
                        }
                    }
                }
            }
            else // transposed axis, horizontal bars
            {
                // Mirrors the vertical case, with values on the horizontal axis and categories on
                // the vertical axis.
                if (origin < axisx.GetMin())
                    origin = axisx.GetMin();
                else if (origin > axisx.GetMax())
                    origin = axisx.GetMax();
                var px0 = axisx.Convert(origin);

                var ymin = axisy.GetMin();
                var ymax = axisy.GetMax();

                for (var j = 0; j < plen; j++)
                {
                    var xi = ys != null ? ys[j] : j;
                    var yi = xs[j];

                    px0 = axisx.Convert(GetSymbolOrigin(series, origin, j, plen));
                    if (ranged)
                    {
                        var xbeg = ybegs[j];
                        if (DataUtils.IsValid(xbeg))
                            px0 = axisx.Convert(xbeg);
                    }

                    var symStyle = GetSymbolStyle(series, j, plen);
                    if (symStyle != null)
                    {
                        fill = symStyle.Fill;
                        stroke = symStyle.Stroke;
                    }

                    engine.SetFill(fill);
                    engine.SetStroke(stroke);
                    engine.SetStrokeThickness(style.StrokeThickness);
                    engine.SetStrokePattern(style.StrokePattern);

                    if (DataUtils.IsValid(xi, yi))
                    {
                        if (stacked)
                        {
                            // Stacked bars span the full cluster height at the category, as in the
                            // vertical case.
                            var ymn = xi - 0.5 * width;
                            var ymx = xi + 0.5 * width;
                            if (ymn < ymin && ymx < ymin || ymn > ymax && ymx > ymax)
                                continue;

                            ymn = axisy.Convert(ymn);
                            ymx = axisy.Convert(ymx);

                            var stackpy = 0.0;
                            var stackny = 0.0;
                            if (stacked100)
                            {
                                if (groupCount > 1)
                                {
                                    int g = -1;
                                    _dataInfo.GroupData.TryGetValue(si, out g);
                                    var sum = _dataInfo.getStackedAbsSum(g, xi);
                                    yi = double.IsNaN(sum) || sum == 0 ? 0 : yi / sum;
                                }
                                else
                                {
                                    var sum = _dataInfo.getStackedAbsSum(xi);
                                    yi = double.IsNaN(sum) || sum == 0 ? 0 : yi / sum;
                                }
                            }

                            double px = 0;
                            _Rect rect = _Rect.Empty;

                            if (groupCount > 1)
                            {
                                var groupCol = new Dictionary<int, double>();
                                int g = 0;
                                _dataInfo.GroupData?.TryGetValue(si, out g);
                                if (yi > 0)
                                {
                                    stackGroupPos.TryGetValue(xi, out groupCol);
                                    groupCol?.TryGetValue(g, out px);
                                }
                                else
                                {
                                    stackGroupNeg.TryGetValue(xi, out groupCol);
                                    groupCol?.TryGetValue(g, out px);
                                }
                                // The rotated flag makes the group slots divide the bar height
                                // instead of its width.
                                rect = GetStackedItemRect(axisx, xi, yi, ymn, ymx, si, groupCount, isTransposed);
                                stackny = axisx.Convert(px + yi);
                            }
                            else
                            {
                                if (yi > 0)
                                {
                                    stackPos.TryGetValue(xi, out px);
                                    stackpy = axisx.Convert(px);
                                    stackny = axisx.Convert(px + yi);
                                    stackPos[xi] = px + yi;
                                }
                                else
                                {
                                    stackNeg.TryGetValue(xi, out px);
                                    stackpy = axisx.Convert(px);
                                    stackny = axisx.Convert(px + yi);
                                    stackNeg[xi] = px + yi;
                                }
                                
                                // Horizontal span runs from the old total to the new total, and
                                // the vertical span covers the category band.
                                rect = new _Rect(Math.Min(stackpy, stackny), Math.Min(ymn, ymx), Math.Abs(stackny - stackpy), Math.Abs(ymx - ymn));
                            }

                            // Same centring as the vertical case but along the height, since bars
                            // are horizontal here.
                            if (fixedSize > 0)
                            {
                                var val = 1 - fixedSize / rect.Height;
                                if (val < 0)
                                    val = 0;
                                var yClustCenter = rect.Top + 0.5 * rect.Height;
                                rect.Top += (yClustCenter - rect.Top) * val;
                                rect.Height = Math.Min(fixedSize, rect.Height);
                            }

                            var ra = new RectArea(rect);
                            var style2 = seriesSelectionStyle != null && j == selIdx ? seriesSelectionStyle : null;
                            if (altStyle != null && style2 == null && yi < 0) // mco-42722
                                style2 = altStyle;
                            if (hasCustomSymbols)
                                DrawCustomSymbol(engine, series, j, stackny, 0.5 * (ymn + ymx), rect, style2);
                            else
                                DrawSymbol(engine, rect, style2);
                            // Arguments are swapped compared with the vertical case: the stacked
                            // value comes first and the category second.
                            ra.Tag = new DataPoint(si, j, px + yi, xi);
                            HitTester.Add(ra, si);
                        }
                        else
                        {
                            var ymn = xi - 0.5 * width + nrow * dx;
                            var ymx = xi - 0.5 * width + (nrow + 1) * dx;
                            if (ymn < ymin && ymx < ymin || ymn > ymax && ymx > ymax)
                                continue;
                            ymn = axisy.Convert(ymn);
                            ymx = axisy.Convert(ymx);
                            var px = axisx.Convert(yi);
                            var rect = new _Rect(Math.Min(px, px0), Math.Min(ymn, ymx), Math.Abs(px0 - px), Math.Abs(ymx - ymn));

                            if (fixedSize > 0)
                            {
                                var size = fixedSize / ncols;
                                var val = 1 - size / rect.Height;
                                if (val < 0)
                                    val = 0;
                                var yClustCenter = axisy.Convert(xi);
                                rect.Top += (yClustCenter - rect.Top) * val;
                                rect.Height = Math.Min(size, rect.Height);
                            }

                            var ra = new RectArea(rect);
                            var style2 = seriesSelectionStyle != null && j == selIdx ? seriesSelectionStyle : null;
                            if (altStyle != null && style2 == null && yi < 0) // mco-42722
                                style2 = altStyle;
                            if (hasCustomSymbols)
                                DrawCustomSymbol(engine, series, j, px, 0.5 * (ymn + ymx), rect, style2);
                            else
                                DrawSymbol(engine, rect, style2);
                            // A ranged horizontal bar reports the value at its right edge,
                            // converted back.
                            if (ranged)
                                ra.Tag = new DataPoint(si, j, axisx.ConvertBack(rect.Right), xi);
                            else
                                ra.Tag = new DataPoint(si, j, yi, xi);
                            HitTester.Add(ra, si);
                        }
                    }
                }
            }

            // The clip is cleared after drawing so later drawing is not limited to this axis pair.
            engine.SetClipRect(null);

            // Moving to the next slot gives the next column series on this axis the neighbouring
            // position in each cluster.
            if (!isForced && axidx >= 0)
                seriesPerAxis[1, axidx]++;
        }

        private void Stackplotter()
        {
            
        }

        /// <summary>
        /// Adds datay to the running total for this series' group at datax and returns a rectangle
        /// spanning the old and new totals on the value axis; on the category axis, the band from
        /// stableValue0 to stableValue1 is split into groupLen equal slots and the group's slot is
        /// used.
        /// </summary>
        private _Rect GetStackedItemRect(IAxis axis, double datax, double datay, double stableValue0, double stableValue1, int si
            , int groupLen, bool isRotated = false)
        {
            var rect = _Rect.Empty;
            double stackpy = 0;
            double stackny = 0;
            double prevDataY = 0;
            var group = _dataInfo.GroupData;
            var gi = 0;
            group.TryGetValue(si, out gi);
            // The slot is the position of this series' group id among the distinct group ids, in
            // the dictionary's enumeration order.
            int distinctGroup = group.Values.Distinct().ToList().IndexOf(gi);
            Dictionary<int, double> temp = null;
            if (datay > 0)
            {
                stackGroupPos.TryGetValue(datax, out temp);
                temp?.TryGetValue(gi, out prevDataY);
                stackpy = axis.Convert(prevDataY);
                stackny = axis.Convert(prevDataY + datay);
                // The first series of any group at a new x creates that x entry; later series add
                // to the per-group total.
                if (!stackGroupPos.Keys.Contains(datax))
                    stackGroupPos.Add(datax, new Dictionary<int, double>());
                stackGroupPos[datax][gi] = prevDataY + datay;
            }
            else
            {
                stackGroupNeg.TryGetValue(datax, out temp);
                temp?.TryGetValue(gi, out prevDataY);
                stackpy = axis.Convert(prevDataY);
                stackny = axis.Convert(prevDataY + datay);
                if (!stackGroupNeg.Keys.Contains(datax))
                    stackGroupNeg.Add(datax, new Dictionary<int, double>());
                stackGroupNeg[datax][gi] = prevDataY + datay;
            }
            // Slots are taken from the larger band edge downward; example: band 100 to 140,
            // groupLen 2, slot 0 covers 120 to 140.
            if (isRotated)
            {
                rect = new _Rect(Math.Min(stackpy, stackny), 
                    Math.Max(stableValue0, stableValue1) - Math.Abs(stableValue1 - stableValue0) / groupLen * (distinctGroup + 1), 
                    Math.Abs(stackny - stackpy), Math.Abs(stableValue1 - stableValue0)/ groupLen);
            }
            else
            {
                // Slots run from the smaller edge upward; example: band 100 to 140, groupLen 2,
                // slot 1 starts at 120 and is 20 wide.
                rect = new _Rect( Math.Min(stableValue0, stableValue1) + Math.Abs(stableValue1 - stableValue0) / groupLen * distinctGroup,  Math.Min(stackpy, stackny), 
                    Math.Abs(stableValue1 - stableValue0) / groupLen, Math.Abs(stackny - stackpy));
            }
            return rect;
        }

        /// <summary>
        /// An override style replaces fill and stroke for this rectangle only; otherwise the engine
        /// keeps the colours set in the point loop.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine, _Rect rect, _Style style)
        {
            if (style != null)
            {
                engine.SetFill(style.Fill);
                style.SetStroke(engine);
            }
            DrawRect(engine, rect);
        }

        /// <summary>
        /// The series' rendering callback decides whether the default rectangle is drawn; the
        /// rendered callback runs in either case.
        /// </summary>
        private void DrawCustomSymbol(IRenderEngine engine, ISeries series, int i, double x, double y, _Rect rect, _Style style)
        {
            if (style != null)
            {
                engine.SetFill(style.Fill);
                style.SetStroke(engine);
            }
            if (series.OnSymbolRendering(engine, i, x, y))
            {
                DrawRect(engine, rect);
            }
            series.OnSymbolRendered(engine, i, x, y);
        }

        /// <summary>
        /// The rectangle must already be in converted coordinates; it is passed through unchanged.
        /// </summary>
        private void DrawRect(IRenderEngine engine, _Rect rect)
        {
            engine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);
        }
    }
}
