/*
 * Lays out and draws column and bar series as rectangles in screen coordinates. AdjustLimits
 * counts the column/bar series on the main axes and returns a data rectangle widened by half a
 * category step and stretched to include the origin. PlotSeries finds this series' slot in the
 * cluster and works out bar widths. For each point it then builds either a stacked rectangle,
 * using the shared stackPos/stackNeg totals, or a side-by-side clustered one. Each drawn point is
 * recorded as a ColumnToDraw element with a symbol decorator, a symbol-parameter entry and a
 * hit-test region. In a rotated chart (bars) the roles of the two axes swap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.Android.Chart;
using C1.Android.Core;

namespace DorviRo.Plotters
{
    internal class ColumnPlotter : BasePlotter
    {
        /// <summary>
        /// Default bar width as a fraction of the category spacing.
        /// </summary>
        const double DEFAULT_WIDTH = .7;
        /// <summary>
        /// Set by AdjustLimits and read by PlotSeries. It comes from AxisY.Origin when rotated and
        /// AxisX.Origin otherwise, or 0 when that origin is NaN.
        /// </summary>
        double _origin;

        public ColumnPlotter(IChart chart, DataInfo info) : base(chart, info)
        {
        }
        public bool IsRelative { get; set; }
        /// <summary>
        /// Number of column/bar series on the main axes. It is incremented in AdjustLimits and
        /// reset only by Clear, so Clear must run before each AdjustLimits pass; PlotSeries uses it
        /// as the cluster size.
        /// </summary>
        int nser;

        public override void Clear()
        {
            base.Clear();
            nser = 0;
        }
        public override _Rect AdjustLimits(_Rect plotRect)
        {
            var chart = Chart;
            for (int i = 0; i < chart.Series.Count; i++)
            {
                var ser = chart.Series[i];
                // A null ChartType means the series inherits the chart's type, so it is counted;
                // series on secondary axes are not.
                if (ser.ChartType != null && ser.ChartType != ChartType.Column && ser.ChartType != ChartType.Bar)
                    continue;
                if (ser.AxisX != null && ser.AxisX != chart.AxisX)
                    continue;
                if (ser.AxisY != null && ser.AxisY != chart.AxisY)
                    continue;
                nser++;
            }
            
            if (nser == 0)
                return plotRect;

            double xmin = _dataInfo.getMinX();
            double ymin = _dataInfo.getMinY();
            double xmax = _dataInfo.getMaxX();
            double ymax = _dataInfo.getMaxY();
            double deltaX = _dataInfo.getDeltaX();
            // A non-positive category step falls back to 1, so the half-step margins below never
            // collapse.
            if (deltaX <= 0)
                deltaX = 1;

            if (chart.IsRotated())
            {
                _origin = double.IsNaN(chart.AxisY.Origin) ? 0 : chart.AxisY.Origin;
                // On a linear value axis the range is stretched to include the origin so that bars
                // can start from it. With ymin 5, ymax 20 and origin 0, ymin becomes 0.
                if (double.IsNaN(chart.AxisY.LogBase) && nser > 0)
                {
                    if (_origin > ymax)
                        ymax = _origin;
                    else if (_origin < ymin)
                        ymin = _origin;
                }
                // Rotated layout swaps the axes: values run horizontally and categories
                // vertically.
                return new _Rect(ymin, xmin - 0.5 * deltaX, ymax - ymin, xmax - xmin + deltaX);
            }

            _origin = double.IsNaN(chart.AxisX.Origin) ? 0 : chart.AxisX.Origin;
            if (double.IsNaN(Chart.AxisY.LogBase) && nser > 0)
            {
                if (_origin > ymax)
                    ymax = _origin;
                else if (_origin < ymin)
                    ymin = _origin;
            }
            // With xmin 1, xmax 5 and deltaX 1 the rectangle spans 0.5 to 5.5, leaving half a step
            // on each side for the outer columns.
            return new _Rect(xmin - 0.5 * deltaX, ymin, xmax - xmin + deltaX, ymax - ymin);
        }

        public virtual double GetSymbolOrigin(IChartSeries ser, double origin, int i, int len)
        {
            return origin;
        }

        public virtual _Style GetSymbolStyle(IChartSeries ser, int i, int len)
        {
            return null;
        }

        public override void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
            ((ChartSeries)series).PlotElementToDrawList.Clear(); //Clear the ElementList
            ((ChartSeries)series).AnimationPlotElementToDrawList.Clear();//Clear the Animation list
            // The draw lists and symbol parameters are rebuilt from scratch on each call, so
            // repeated plots do not pile up entries.
            var symbolParameters = ((ChartSeries)series).SymbolParameters;
            symbolParameters.Clear();

            int index = Chart.Series.IndexOf(series);
            // Starts as the series' position in the full list and is reduced once for each earlier
            // series that is not a column or bar. For [Column, Line, Column] the third series ends
            // in slot 1.
            int count = index;
            bool noclusters = false;

            // only count those series that preceed this one
            for (int i = 0; i < count; i++)
            {
                switch (this.Chart.Series[i].ChartType ?? this.Chart.ChartType)
                {
                    case ChartType.Column:
                    case ChartType.Bar:
                        break;
                    default:
                        index-=1;
                        break;
                }
            }

            count = nser;

            // The series gets one full-width slot and no stacking when the chart type is not
            // column or bar, or when the series uses its own axes.
            if (Chart.ChartType != ChartType.Column &&
                Chart.ChartType != ChartType.Bar ||
                (series.AxisX != null && series.AxisX != this.Chart.AxisX) ||
                (series.AxisY != null && series.AxisY != this.Chart.AxisY))
            {
                index = 0;
                count = 1;
                noclusters = true;
            }


            // Guards the division for subWidth when no series was counted.
            if (count == 0) count = 1;

            int iSeries = Chart.Series.IndexOf(series);
            double width = DEFAULT_WIDTH; // fraction
            double clsWidth = 0; // vs pixels
            var ax = GetAxisX(series);
            var ay = GetAxisY(series);

            var clsSz = GetOption<ElementSize>("ClusterSize");
            // A percentage cluster size is a fraction of the category step (70 gives 0.7). A fixed
            // size is a screen width: the full step is used here and each rectangle is shrunk to
            // that width later.
            if (clsSz.SizeType == ElementSizeType.Percentage)
            {
                clsWidth = 0;
                width = clsSz.Value / 100;
            }
            else
            {
                clsWidth = clsSz.Value;
                width = 1f;
            }
            // Relative mode ignores ClusterSize and uses the full step.
            if (IsRelative)
            {
                clsWidth = 0;
                width = 1;
            }

            // Each cluster member's share of the width; a width of 0.7 and 2 series give 0.35.
            double subWidth = width / count;

            // Array 0 holds the bar values and array 1 the category positions, which the loops
            // read as yy and xx.
            double[] x = series.GetValues(0);
            double[] y = series.GetValues(1);
            if (x == null)
                return;

            // we need to adjust the bar width so that clusters
            // and stacks look good on irregular axis
            double xDistValue = 0;
            if (y != null)
            {
                xDistValue = _dataInfo.getDeltaX();
                // Widths scale with the spacing between categories. When DataInfo gives no step,
                // the gap between the first two positions is used: with positions 10 and 20 a
                // width of 0.7 becomes 7.
                if (xDistValue <= 0 && y.Length > 1)
                {
                    xDistValue = Math.Abs(y[1] - y[0]);
                }
                if (xDistValue > 0)
                {
                    width *= xDistValue;
                    subWidth *= xDistValue;
                }
            }

            // draw the columns
            var style = new _Style();
            int iseries = Chart.Series.IndexOf(series);

            _Style istyle = GetStyle(series);
            _Style deststyle = GetSelectedSymStyle(series);
            // A selection style without a fill takes the palette color for this series.
            if (deststyle !=null && deststyle.Fill == null)
                deststyle.Fill = _chart.GetColor(iseries);
            // AltStyle is applied to negative bars further down.
            _Style AltStyle = ((IStyleProvider)series).GetStyle("AltStyle");
            var selidx = 0;

            if (SeriesIsEqual(_chart.SelectedSeries, series))
            {
                selidx = _chart.SelectedIndex;
            }
            else
            {
                // -1 matches no point index, so no bar of an unselected series gets the selection
                // style.
                selidx = -1;
            }

            object defStroke = istyle.Stroke;
            object defFill = istyle.Fill;

            // handle missing stroke/fill
            if (defFill == null)
            {
                defFill = _chart.GetColor(iseries);
            }

            if (defStroke == null)
            {
                // A missing border color is derived from the fill.
                defStroke = _chart.GenerateBorderColor(defFill);
            }
            object serFill = defFill, serStroke = defStroke;

            int len = x.Length;
            // Only points that have both a value and a position are drawn.
            if (y != null)
                len = Math.Min(len, y.Length);

            double origin = _origin;
            var stacking = Chart.Stacking;

            bool isStacked = stacking != ChartStackingType.None;
            bool isStacked100pc = stacking == ChartStackingType.Stacked100pc;
            // Stacking applies only to series that inherit the chart type and take part in
            // clustering.
            if (series.ChartType != null || noclusters)
            {
                isStacked = isStacked100pc = false;
            }
            
            bool isrot = Chart.IsRotated();
            var rect = _chart.GetPlotRect();


            if (!isrot)
            {
                // The origin is clamped to the value axis range so that bars start at the visible
                // edge. On an axis of 10..50 an origin of 0 becomes 10.
                if (origin < ay.GetMin())
                    origin = ay.GetMin();
                else if (origin > ay.GetMax())
                    origin = ay.GetMax();
                double org = ay.Convert(origin);

                double labelLower = ax.GetMin();
                double labelUpper = ax.GetMax();
                for (int i = 0; i < len; i++)
                {
                    // Without position data the point index serves as the category.
                    double xx = y != null ? y[i] : i; // allow special space under an item
                    double yy = x[i];

                    // The per-point style hook overrides fill and stroke. When it returns null,
                    // the series defaults are restored, since defFill and defStroke may have been
                    // changed on an earlier point.
                    var symstyle = GetSymbolStyle(series, i, len);
                    if (symstyle != null)
                    {
                        defFill = symstyle.Fill;
                        defStroke = symstyle.Stroke;
                    }
                    else
                    {
                        defFill = serFill;
                        defStroke = serStroke;
                    }
                    
                    //get the origin if styling per item
                    org = ay.Convert(GetSymbolOrigin(series, origin, i, len));

                    style.Fill = defFill;
                    style.Stroke = defStroke;
                    style.StrokeThickness = istyle.StrokeThickness;
                    style.StrokePattern = istyle.StrokePattern;

                    if (DataUtils.IsValid(xx, yy))
                    {
                        if (isStacked)
                        {
                            // Stacked bars take the whole width and are not split into cluster
                            // slots.
                            double xxt = xx - 0.5 * width;
                            double xxb = xx + 0.5 * width;

                            // do not render any segment that falls inside a gap
                            if ((xxt < labelLower && xxb < labelLower) ||
                                (xxt > labelUpper && xxb > labelUpper))
                            {
                                continue;
                            }

                            xxt = ax.Convert(xxt);
                            xxb = ax.Convert(xxb);
                            if (DataUtils.IsValid(xxt, xxb))
                            {
                                // stacked 100% requires special handling
                                if (isStacked100pc)
                                {
                                    // In 100% stacking each value is divided by the stacked
                                    // absolute sum DataInfo returns for its position.
                                    var sum = _dataInfo.getStackedAbsSum(xx);
                                    yy = yy / sum;
                                }

                                // calculate the bottom/top bar edges
                                double yb, yt;
                                double offset = 0;
                                // Positive and negative values stack separately. If series A has 3
                                // and series B has 2 at x = 1, A spans 0..3 and B spans 3..5,
                                // leaving stackPos[1] = 5; a -4 would span 0..-4 in stackNeg. A
                                // zero value goes to the negative stack.
                                if (yy > 0)
                                {
                                    stackPos.TryGetValue(xx, out offset);
                                    yb = ay.Convert(offset);
                                    yt = ay.Convert(offset + yy);
                                    stackPos[xx] = offset + yy;
                                }
                                else
                                {
                                    stackNeg.TryGetValue(xx, out offset);
                                    yb = ay.Convert(offset);
                                    yt = ay.Convert(offset + yy);
                                    stackNeg[xx] = offset + yy;
                                }

                                // now draw the rectangle
                                var r = new _Rect(
                                    Math.Min(xxt, xxb), // left
                                    Math.Min(yb, yt), // top
                                    Math.Abs(xxb - xxt), // width
                                    Math.Abs(yt - yb)); // height
                                // A fixed cluster width shrinks the bar toward its center. With
                                // Left 100, Width 60 and clsWidth 20: w = 2/3, the center is 130,
                                // Left moves 20 to 120, and Width becomes 20.
                                if (clsWidth > 0)
                                {
                                    // adjust bar
                                    double w = 1 - clsWidth / r.Width; // reduce width
                                    if (w < 0) w = 0;
                                    double mx = r.Left + 0.5 * r.Width; // reduce around center
                                    r.Left += (mx - r.Left) * w;
                                    r.Width = Math.Min(clsWidth, r.Width);
                                }

                                // Save RectArea, it will be used in Animation
                                var rgn = new RectArea(r);

                                // selected point gets the selection style
                                _Style pointStyle = deststyle != null && i == selidx ? deststyle : null;

                                //apply custom style to negative bars
                                if (AltStyle.Stroke != null || AltStyle.Fill != null || AltStyle.StrokePattern != null)
                                {
                                    // AltStyle applies to negative bars when the bar is not
                                    // selected and AltStyle sets a stroke, fill or pattern.
                                    if (pointStyle == null && yy < 0)
                                    {
                                        pointStyle = AltStyle;
                                    }
                                }

                                // or use default style
                                if (pointStyle == null)
                                {
                                    pointStyle = style;
                                }

                                // The screen baseline is stored with the element for animation.
                                var hostElement = SaveElementToDraw(r, pointStyle, series, i, org);

                                // handle symbol
                                var parameters = SaveSymbolParameters(symbolParameters, r, true);
                                SaveSymbolToDraw(hostElement, i, r, parameters);

                                // The hit-test tag carries the stacked top (offset + yy), not the
                                // raw value.
                                rgn.Tag = new ChartDataPoint(iSeries, i, xx, offset + yy);

                                HitTester.Add(rgn, iSeries);
                            }
                        }
                        else // clustering but not stacking
                        {
                            // position the bar
                            double xminvis = xx - 0.5 * width + index * subWidth;
                            double xmaxvis = xx - 0.5 * width + (index + 1) * subWidth;
                            double xhalf;
                            
                            // do not render any segment that falls inside a gap
                            if ((xminvis < labelLower && xmaxvis < labelLower) ||
                                (xminvis > labelUpper && xmaxvis > labelUpper))
                            {
                                xminvis = ax.Convert(xminvis);
                                xmaxvis = ax.Convert(xmaxvis);
                                var yyv = ay.Convert(yy);
                                var tr = new _Rect(
                                    Math.Min(xminvis, xmaxvis), // left
                                    Math.Min(yyv, org), // top
                                    Math.Abs(xmaxvis - xminvis), // width
                                    Math.Abs(org - yyv)); // height

                                
                                SaveSymbolParameters(symbolParameters, tr, false);
                            }
                            else
                            {

                                xminvis = ax.Convert(xminvis);
                                xmaxvis = ax.Convert(xmaxvis);

                                if (DataUtils.IsValid(xminvis) && DataUtils.IsValid(xmaxvis))
                                {
                                    xhalf = ay.Convert(yy);
                                    var r = new _Rect(
                                        Math.Min(xminvis, xmaxvis), // left
                                        Math.Min(xhalf, org), // top
                                        Math.Abs(xmaxvis - xminvis), // width
                                        Math.Abs(org - xhalf)); // height
                                    // With a fixed cluster width each bar gets clsWidth / count,
                                    // and it is pulled toward the category center at
                                    // ax.Convert(xx) by the factor h.
                                    if (clsWidth > 0)
                                    {
                                        // adjust bar
                                        double w = clsWidth / count; // width of one bar
                                        double h = 1 - w / r.Width; // reduce width
                                        if (h < 0) h = 0;
                                        double mx = ax.Convert(xx);
                                        r.Left += (mx - r.Left) * h;
                                        r.Width = Math.Min(w, r.Width);
                                    }
                                    
                                    // Save RectArea, it will be used in Animation
                                    var rgn = new RectArea(r);

                                    // selected point gets the selection style
                                    _Style pointStyle = deststyle != null && i == selidx ? deststyle : null;

                                    //apply custom style to negative bars
                                    if (AltStyle.Stroke != null || AltStyle.Fill != null || AltStyle.StrokePattern != null)
                                    {
                                        if (pointStyle == null && yy < 0)
                                        {
                                            pointStyle = AltStyle;
                                        }
                                    }

                                    // or use default style
                                    if (pointStyle == null)
                                    {
                                        pointStyle = style;
                                    }

                                    var hostElement = SaveElementToDraw(r, pointStyle, series, i, org);

                                    // handle symbol
                                    var parameters = SaveSymbolParameters(symbolParameters, r, true);
                                    SaveSymbolToDraw(hostElement, i, r, parameters);

                                    var dataPoint = new ChartDataPoint(iSeries, i, xx, yy);
                                    dataPoint.SeriesName = series.Name;
                                    var xValues = ((ChartAxis)ax).GetXValues();
                                    // The axis' X value is attached only when it holds exactly one
                                    // entry per point.
                                    if (xValues.Count == len)
                                    {
                                        dataPoint.ValueX = xValues[i];
                                    }
                                    rgn.Tag = dataPoint;

                                    HitTester.Add(rgn, iSeries);
                                }
                            }
                        }
                    }
                    else // no points defined
                    {
                        // An invalid point still gets an element, with an empty rectangle and a
                        // null style.
                        SaveElementToDraw(_Rect.Empty, null, series, i, org);
                    }
                }
            }
            else
            {
                // In a rotated chart the value axis is horizontal, so the origin is clamped to and
                // converted on the X axis.
                if (origin < ax.GetMin())
                    origin = ax.GetMin();
                else if (origin > ax.GetMax())
                    origin = ax.GetMax();
                double org = ax.Convert(origin);

                double labelLower = ay.GetMin();
                double labelUpper = ay.GetMax();
                for (int i = 0; i < len; i++)
                {
                    double xx = y != null ? y[i] : i; // allow special space under an item
                    double yy = x[i];

                    org = ax.Convert(GetSymbolOrigin(series, origin, i, len));

                    var symstyle = GetSymbolStyle(series, i, len);
                    if (symstyle != null)
                    {
                        defFill = symstyle.Fill;
                        defStroke = symstyle.Stroke;
                    }
                    else
                    {
                        defFill = serFill;
                        defStroke = serStroke;
                    }

                    style.Fill = defFill;
                    style.Stroke = defStroke;
                    style.StrokeThickness = istyle.StrokeThickness;
                    style.StrokePattern = istyle.StrokePattern;

                    if (DataUtils.IsValid(xx) && DataUtils.IsValid(yy))
                    {
                        if (isStacked)
                        {
                            // Rotated stacking follows the same rules, with the bar's extent along
                            // the category axis measured vertically.
                            double yyl = xx - 0.5 * width;
                            double yyr = xx + 0.5 * width;

                            // do not render any segment that falls inside a gap
                            if ((yyl < labelLower && yyr < labelLower) ||
                                (yyl > labelUpper && yyr > labelUpper))
                            {
                                continue;
                            }

                            yyl = ay.Convert(yyl);
                            yyr = ay.Convert(yyr);

                            // stacked 100% requires special handling
                            if (isStacked100pc)
                            {
                                var sum = _dataInfo.getStackedAbsSum(xx);
                                yy = yy / sum;
                            }

                            // calculate the left/right bar edges
                            double xl, xr;
                            double offset = 0;
                            if (yy > 0)
                            {
                                stackPos.TryGetValue(xx, out offset);
                                xl = ax.Convert(offset);
                                xr = ax.Convert(offset + yy);
                                stackPos[xx] = offset + yy;
                            }
                            else
                            {
                                stackNeg.TryGetValue(xx, out offset);
                                xl = ax.Convert(offset);
                                xr = ax.Convert(offset + yy);
                                stackNeg[xx] = offset + yy;
                            }

                            // now draw the rectangle
                            var r = new _Rect(
                                Math.Min(xl, xr), // left
                                Math.Min(yyl, yyr), // top
                                Math.Abs(xr - xl), // width
                                Math.Abs(yyr - yyl)); // height
                            // The fixed cluster width shrinks the bar's height about its vertical
                            // center.
                            if (clsWidth > 0)
                            {
                                // adjust bar
                                double w = 1 - clsWidth / r.Height; // reduce width
                                if (w < 0) w = 0;
                                double my = r.Top + 0.5 * r.Height; // reduce around center
                                r.Top += (my - r.Top) * w;
                                r.Height = Math.Min(clsWidth, r.Height);
                            }

                            // Save RectArea, it will be used in Animation
                            var rgn = new RectArea(r);

                            // selected point gets the selection style
                            _Style pointStyle = deststyle != null && i == selidx ? deststyle : null;

                            //apply custom style to negative bars
                            if (AltStyle.Stroke != null || AltStyle.Fill != null || AltStyle.StrokePattern != null)
                            {
                                if (pointStyle == null && yy < 0)
                                {
                                    pointStyle = AltStyle;
                                }
                            }

                            // or use default style
                            if (pointStyle == null)
                            {
                                pointStyle = style;
                            }

                            var hostElement = SaveElementToDraw(r, pointStyle, series, i, org);

                            // handle symbol
                            var parameters = SaveSymbolParameters(symbolParameters, r, true);
                            SaveSymbolToDraw(hostElement, i, r, parameters);

                            // Value and position trade places in the tag because the value is
                            // horizontal here.
                            rgn.Tag = new ChartDataPoint(iSeries, i, offset + yy, xx);

                            HitTester.Add(rgn, iSeries);
                        }
                        else // clustering but not stacking
                        {
                            // position the bar
                            double yminvis = xx - 0.5 * width + index * subWidth;
                            // Same slot arithmetic as the unrotated case, laid out along the
                            // vertical axis.
                            double ymaxvis = xx - 0.5 * width + (index + 1) * subWidth;
                            
                            // do not render any segment that falls inside a gap
                            if ((yminvis < labelLower && ymaxvis < labelLower) ||
                                (yminvis > labelUpper && ymaxvis > labelUpper))
                            {
                                yminvis = ay.Convert(yminvis);
                                ymaxvis = ay.Convert(ymaxvis);
                                var xv = ax.Convert(yy);
                                var rl = new _Rect(
                                    Math.Min(xv, org), // left
                                    Math.Min(yminvis, ymaxvis), // top
                                    Math.Abs(org - xv), // width
                                    Math.Abs(ymaxvis - yminvis)); // height

                                SaveSymbolParameters(symbolParameters, rl, false);
                            }
                            else
                            {
                                yminvis = ay.Convert(yminvis);
                                ymaxvis = ay.Convert(ymaxvis);

                                double xv = ax.Convert(yy);
                                var r = new _Rect(
                                    Math.Min(xv, org), // left
                                    Math.Min(yminvis, ymaxvis), // top
                                    Math.Abs(org - xv), // width
                                    Math.Abs(ymaxvis - yminvis)); // height
                                if (clsWidth > 0)
                                {
                                    // adjust bar
                                    double w = clsWidth / count; // height of one bar
                                    // Each bar's height is clsWidth / count, pulled toward the
                                    // category center at ay.Convert(xx).
                                    double h = 1 - w / r.Height; // reduce height
                                    if (h < 0) h = 0;
                                    double my = ay.Convert(xx);
                                    r.Top += (my - r.Top) * h;
                                    r.Height = Math.Min(w, r.Height);
                                }
                               
                                // Save RectArea, it will be used in Animation
                                var rgn = new RectArea(r);

                                // selected point gets the selection style
                                _Style pointStyle = deststyle != null && i == selidx ? deststyle : null;

                                //apply custom style to negative bars
                                if (AltStyle.Stroke != null || AltStyle.Fill != null || AltStyle.StrokePattern != null)
                                {
                                    if (pointStyle == null && yy < 0)
                                    {
                                        pointStyle = AltStyle;
                                    }
                                }

                                // or use default style
                                if (pointStyle == null)
                                {
                                    pointStyle = style;
                                }

                                var hostElement = SaveElementToDraw(r, pointStyle, series, i, org);

                                // handle symbol
                                var parameters = SaveSymbolParameters(symbolParameters, r, true);
                                SaveSymbolToDraw(hostElement, i, r, parameters);

                                rgn.Tag = new ChartDataPoint(iSeries, i, yy, xx);

                                HitTester.Add(rgn, iSeries);
                            }
                        }
                    }
                    else // no points defined
                    {
                        SaveElementToDraw(_Rect.Empty, null, series, i, org);
                    }
                }
            }


            // Series with a custom symbol get their symbol event arguments set up once all points
            // are recorded.
            if (series.HasCustomSymbol)
            {
                ((ChartSeries)series).ConfigureRealSymbolEventArgs();
            }
        }

        private static void SaveSymbolToDraw(PlotElementToDraw host, int i, _Rect rect, object[] parameters)
        {
            // Attaches a symbol covering the bar's rectangle, placed at its top-left corner and
            // sized to it, to the bar element, together with the same parameter array stored in
            // symbolParameters.
            host.Decorators.Add(
                new PlotElementDecorator(
                    new SymbolToDraw(rect.Left, rect.Top, new _Style(), i, true)
                    {
                        pointSize = new C1Size(rect.Width, rect.Height)
                    },
                    parameters)
                );
        }

        private ColumnToDraw SaveElementToDraw(_Rect rect, _Style style, IChartSeries series, int pointIndex, double originScreen)
        {
            // Appends the element to the series' draw list and returns it so that a symbol
            // decorator can be attached.
            var list = ((ChartSeries)series).PlotElementToDrawList;
            var ele = new ColumnToDraw(style, rect, pointIndex) { baseLine = originScreen };
            list.Add(ele);

            return ele;
        }

        private object[] SaveSymbolParameters(List<object[]> symbolParameters, _Rect rect,  bool needsDisplay)
        {
            // The entry's layout is left, top, width, height, needsDisplay. It is added to the
            // series list that PlotSeries cleared at its start.
            var parameter = new object[]
            {
                rect.Left,
                rect.Top,
                rect.Width,
                rect.Height,
                needsDisplay
            };
            symbolParameters.Add(parameter);
            return parameter;
        }
    }
}
