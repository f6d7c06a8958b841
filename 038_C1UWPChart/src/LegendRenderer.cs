/*
 * Lays out, draws and hit-tests the legend of a chart, and supplies numeric helpers for geometry,
 * angles and true-range series. The legend items come from one of three sources: the chart's
 * series, a single waterfall series that supplies its own items, or the labels of a pie-style
 * chart. GetDesiredSize and Render run the same wrapping layout over those items; the first only
 * sums sizes, the second also draws each item. Render stores one rectangle (or null) per item
 * index in _areas, which HitTest then searches, so hit tests reflect the most recent Render.
 * MathUtils is stateless.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.UWP.Core;
using UW = Windows.UI.Xaml;
using UWC = Windows.UI.Xaml.Controls;
using Windows.Foundation;
using Path = Windows.UI.Xaml.Shapes.Path;

namespace C1.UWP.Chart
{
    internal class LegendRenderer
    {
        /// <summary>
        /// Supplies the legend's title, orientation, position and the styles looked up by key
        /// (null, "Title", "Item").
        /// </summary>
        private IChartLegend _legend;
        /// <summary>
        /// Either a series chart or a pie-style chart; the Chart and PieChart properties cast it,
        /// and every item query branches on which cast succeeds.
        /// </summary>
        private IChartBase _chart;
        /// <summary>
        /// One entry per legend item index, filled by Render. Null marks an item that was skipped,
        /// which keeps the list index equal to the item index that HitTest returns.
        /// </summary>
        private List<_Rect?> _areas = new List<_Rect?>();

        //Default legend item size
        private double defaultLegendItemWidth = 10;
        /// <summary>
        /// The symbol slot on the left of every item is this width by this height, before margins
        /// are added.
        /// </summary>
        private double defaultLegendItemHeight = 10;

        //Margin for legend item
        private double defaultLegendItemMargin = 4;

        /// <summary>
        /// Neither argument is checked. Because the item queries fall back to PieChart when Chart
        /// is null, the chart must implement IChart or IPieChart.
        /// </summary>
        public LegendRenderer(IChartBase chart, IChartLegend legend)
        {
            _chart = chart;
            _legend = legend;
        }

        /// <summary>
        /// Returns the size the legend needs within a w by h area. Items are stacked into columns
        /// when the layout runs top to bottom, and into rows otherwise. A new column or row starts
        /// when the next item would exceed h or w. The title height is added on top, and the width
        /// is widened to fit the title.
        /// </summary>
        public _Size GetDesiredSize(IRenderEngine engine, double w, double h)
        {
            _Style style = ((IStyleProvider)_legend).GetStyle(null);

            _Size legendSize = new _Size();

            //Get title size
            _Size titleSize = new _Size();
            if (!string.IsNullOrEmpty(_legend.Title))
            {
                _Style titleStyle = ((IStyleProvider)_legend).GetStyle("Title");
                engine.SetFont(titleStyle.Font as C1Font);
                Size sz = engine.MeasureString(_legend.Title);
                titleSize = new _Size(sz.Width, sz.Height);
                // For example, a title measured 14 high reserves 15.4.
                titleSize.Height = titleSize.Height * 1.1; //Title margin
            }

            //base positions
            _Size size = new _Size();
            var count = GetItemsCount();
            double col_h = 0;
            double col_w = 0;

            // The position decides the Auto orientation. With an Auto position it follows the w to
            // h ratio, so this result matches the position Render is given only if the caller
            // passes the same one.
            var pos = GetPosition(w, h);
            var orientation = _legend.Orientation;
            bool toptobottom = orientation == Orientation.Vertical || (orientation == Orientation.Auto && (pos == ChartPositionType.Left || pos == ChartPositionType.Right));

            // Uses the same skip rules as Render so that the measured size matches the drawn
            // layout.
            for (int i = 0; i < count; i++)
            {
                var vis = GetItemVisibility(i);
                var name = GetItemName(i);

                //Don't count invisible values. Only count values with the Legend flag
                if (string.IsNullOrEmpty(name) || vis == ChartSeriesVisibilityType.Hidden || vis == ChartSeriesVisibilityType.Plot)
                {
                    continue;
                }

                //Get defaults, set font
                _Style itemStyle = ((IStyleProvider)_legend).GetStyle("Item");
                engine.SetFont(itemStyle.Font as C1Font);

                _Size groupSize = MeasureLegendItem(engine, i);

                //Resize
                if (toptobottom)
                {
                    // Example with h = 50 and items 22 high: column heights run 22, then 44. The
                    // third item would make 66, so the finished column's width is added, the
                    // tallest column height so far (44) is kept, and a new column starts at 22.
                    if (col_h + groupSize.Height > h)
                    {
                        //Wrap to next column
                        size.Width += col_w;
                        col_w = 0;
                        if (size.Height < col_h)
                            size.Height = col_h;
                        col_h = groupSize.Height;
                    }
                    else
                    {
                        col_h += groupSize.Height;
                    }

                    // The column is as wide as its widest item.
                    if (col_w < groupSize.Width)
                        col_w = groupSize.Width;
                }
                else
                { //LEFT TO RIGHT
                    // Mirrors the vertical case with the axes swapped: rows fill up to width w,
                    // their heights add up, and the widest row sets the width.
                    if (col_w + groupSize.Width > w)
                    {
                        //Wrap to next column
                        size.Height += col_h;
                        col_h = 0;
                        if (size.Width < col_w)
                            size.Width = col_w;
                        col_w = groupSize.Width;
                    }
                    else
                    {
                        col_w += groupSize.Width;
                    }

                    if (col_h < groupSize.Height)
                        col_h = groupSize.Height;
                }
            }

            // Closes the last column or row, which the loop has not yet added to the totals.
            if (toptobottom)
            {
                if (size.Height < col_h)
                    size.Height = col_h;
                size.Width += col_w;
            }
            else
            {
                if (size.Width < col_w)
                    size.Width = col_w;
                size.Height += col_h;
            }

            size.Height += titleSize.Height;
            // Width is the larger of the content and the title, never their sum.
            size.Width = Math.Max(size.Width, titleSize.Width);

            return size;
        }

        /// <summary>
        /// Draws the optional border, then the title, then every item, placing items with the same
        /// wrapping rule as GetDesiredSize. Each item's rectangle is recorded for HitTest. The pos
        /// argument is used only to resolve an Auto orientation.
        /// </summary>
        public void Render(IRenderEngine engine, ChartPositionType pos, _Rect rect)
        {
            // Rebuilt from scratch on every render, so stale rectangles from an earlier layout are
            // never hit-tested.
            _areas.Clear();

            //Border only in Legend.Style.Fill and Stroke. Don't use ChartStyle.Fill and Stroke.
            _Style style = ((IStyleProvider)_legend).GetStyle(null);
            // The border is drawn only when the legend style has a fill or a stroke of its own.
            if (style != null && (style.Fill != null || style.Stroke != null))
            {
                engine.SetFill(style.Fill);
                engine.SetStroke(style.Stroke);
                engine.SetStrokeThickness(style.StrokeThickness);
                engine.SetStrokePattern(style.StrokePattern);
                engine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);
            }

            // The insertion point for the next item. It starts at the rectangle's top-left corner
            // and moves below the title if there is one.
            _Point point = new _Point(rect.Left, rect.Top);

            //Render title
            if (!string.IsNullOrEmpty(_legend.Title))
            {
                _Style titleStyle = ((IStyleProvider)_legend).GetStyle("Title");
                engine.SetFont(titleStyle.Font as C1Font);
                engine.SetFill(titleStyle.Stroke);
                Size sz = engine.MeasureString(_legend.Title);
                // The title is passed the horizontal midpoint of the rectangle at its top edge.
                RenderUtils.RenderText(engine, _legend.Title, new _Point(rect.Left + 0.5 * rect.Width, rect.Top), 1, 0, null, null, null);
                point.Y += sz.Height * 1.1; //0.1 for margin
            }

            //Base positions
            int count = GetItemsCount();
            // Remembers where the first column or row starts, so a wrap can return to it.
            _Point origin_point = point.Clone();
            double col_h = 0;
            double col_w = 0;

            var orientation = _legend.Orientation;
            bool toptobottom = orientation == Orientation.Vertical || (orientation == Orientation.Auto && (pos == ChartPositionType.Left || pos == ChartPositionType.Right));

            for (int i = 0; i < count; i++)
            {
                var vis = GetItemVisibility(i);
                var name = GetItemName(i);

                //Don't count invisible values and Plots. Only count values with the Legend flag. Legend option is a default option for all items.
                if (string.IsNullOrEmpty(name) || vis == ChartSeriesVisibilityType.Hidden || vis == ChartSeriesVisibilityType.Plot)
                {
                    // Keeps _areas aligned with the item index even though nothing is drawn.
                    _areas.Add(null);
                    continue;
                }

                //Get defaults, set font
                _Style itemStyle = ((IStyleProvider)_legend).GetStyle("Item");
                engine.SetFont(itemStyle.Font as C1Font);

                _Size groupSize = MeasureLegendItem(engine, i);
                if (toptobottom)
                {
                    // Wraps only when the item overshoots the bottom by more than one unit, so a
                    // layout rectangle that is a fraction smaller than the measured size does not
                    // force an extra column. The limit is the rectangle's bottom, below the title.
                    if (point.Y + groupSize.Height - (rect.Top + rect.Height) > 1)
                    {
                        point.Y = origin_point.Y;
                        point.X += col_w;
                        col_w = 0;
                    }
                }
                else
                {
                    // Horizontal counterpart of the check above: a new row starts only when the
                    // item passes the right edge by more than one unit. The row then moves down by
                    // the tallest item in the previous row.
                    if (point.X + groupSize.Width - (origin_point.X + rect.Width) > 1)
                    {
                        point.X = origin_point.X;
                        point.Y += col_h;
                        col_h = 0;
                    }
                }

                // Each item's rectangle has its measured size at the current insertion point.
                _Rect item_rect = new _Rect(point.X, point.Y, groupSize.Width, groupSize.Height);
                // Only Legend and Visible items are drawn here. Any other visibility that reaches
                // this point still gets a hit area.
                if (vis == ChartSeriesVisibilityType.Legend || vis == ChartSeriesVisibilityType.Visible)
                {
                    DrawLegendItem(engine, i, item_rect);
                }

                _areas.Add(item_rect);

                // Advances within the current column or row and tracks its largest extent, which
                // the next wrap uses as the step.
                if (toptobottom)
                {
                    point.Y += groupSize.Height;
                    if (col_w < groupSize.Width)
                        col_w = groupSize.Width;
                }
                else
                {
                    point.X += groupSize.Width;
                    if (col_h < groupSize.Height)
                        col_h = groupSize.Height;
                }
            }

            // Clears the fill left over from the last item or title so it does not leak into later
            // drawing.
            engine.SetFill(null); //Reset
        }

        /// <summary>
        /// An Auto position becomes Right when the area is at least as wide as it is tall, and
        /// Bottom otherwise. For example, 400 by 300 gives Right and 300 by 400 gives Bottom. Any
        /// explicit position is returned unchanged.
        /// </summary>
        public ChartPositionType GetPosition(double w, double h)
        {
            if (_legend.Position == ChartPositionType.Auto)
            {
                if (w >= h)
                {
                    return ChartPositionType.Right;
                }
                else
                {
                    return ChartPositionType.Bottom;
                }
            }

            return _legend.Position;
        }

        /// <summary>
        /// Returns the index of the first stored rectangle containing the point, or -1. Before any
        /// Render the list is empty, so the result is -1.
        /// </summary>
        public int HitTest(_Point pt)
        {
            for (int i = 0; i < _areas.Count; i++)
            {
                _Rect? r = _areas[i];
                if (r != null)
                    if (r.Value.Contains(pt.X, pt.Y))
                        return i;
            }

            return -1;
        }

        //Chart
        protected IChart Chart
        {
            get
            {
                // Null when the chart is not a series chart. The methods below treat that as the
                // pie-chart case.
                return _chart as IChart;
            }
        }

        //PieChart
        private IPieChart PieChart
        {
            get
            {
                return _chart as IPieChart;
            }
        }

        //Waterfall
        private IWaterfall Waterfall
        {
            get
            {
                if (Chart == null) return null;
                // Only the first series that implements IWaterfall counts. While one exists, every
                // item query answers from it instead of from the individual series.
                return Chart.Series.Where(s => s is IWaterfall).FirstOrDefault() as IWaterfall;
            }
        }

        /// <summary>
        /// A waterfall decides its own number of legend items. Otherwise the count is one item per
        /// series, or one per pie label, with null labels giving 0.
        /// </summary>
        private int GetItemsCount()
        {
            if (Chart != null)
            {
                if (Waterfall != null) return Waterfall.GetLegendItemsCount();
                return Chart.Series.Count;
            }
            else
            {
                var labels = PieChart.GetLegendLabels();
                return labels == null ? 0 : labels.Length;
            }
        }

        /// <summary>
        /// The name is both the item's label and its inclusion test: an empty name drops the item
        /// from layout and drawing.
        /// </summary>
        private string GetItemName(int i)
        {
            if (Chart != null)
            {
                if (Waterfall != null) return Waterfall.GetLegendItemName(i);
                return Chart.Series[i].Name;
            }
            else
            {
                return PieChart.GetLegendLabels()[i];
            }
        }

        /// <summary>
        /// Picks the symbol shape for an item. The series' own type wins, then the chart's type. A
        /// symbol type whose series has symbol size 0 is shown as a plain line, since it would draw
        /// no markers. Pie-style charts always get the column symbol.
        /// </summary>
        protected virtual ChartType GetItemChartType(int i)
        {
            IChart chart = this.Chart;
            if (chart != null)
            {
                ChartType? t1;
                // A waterfall's type applies to all of its items, regardless of index.
                if (Waterfall != null) return Waterfall.ChartType.Value;
                var series = chart.Series[i];
                t1 = series.ChartType;
                if (t1 == null) t1 = chart.ChartType;
                if (series.SymbolSize == 0 && (t1 == ChartType.LineSymbols || t1 == ChartType.SplineSymbols))
                {
                    t1 = ChartType.Line;
                }
                return t1.Value;
            }

            return ChartType.Column;
        }

        /// <summary>
        /// Builds the item's drawing style. A selected series or a selected pie slice takes the
        /// "Selected" style, combined with the series style in the series case and replacing it in
        /// the pie case. Any missing fill, or a missing fill and stroke, is taken from the chart's
        /// palette color for the index.
        /// </summary>
        private _Style GetItemStyle(int i)
        {
            _Style style = null;
            if (Chart != null)
            {
                if (Waterfall != null)
                {
                    style = Waterfall.GetLegendStyles(i);
                }
                else
                {
                    style = ((IStyleProvider)Chart.Series[i]).GetStyle(null);
                    if (Chart.SelectionMode == ChartSelectionModeType.Series && Waterfall == null)
                    {
                        // A series counts as selected only when both its binding and its series
                        // name match the selected series.
                        if (Chart.SelectedSeries != null &&
                            Chart.Series[i].Binding == Chart.SelectedSeries.Binding &&
                            ((ChartSeries)Chart.Series[i]).SeriesName == ((ChartSeries)Chart.SelectedSeries).SeriesName)
                        {
                            var style1 = ((IStyleProvider)_chart).GetStyle("Selected");
                            if (style1 != null) style = style1.Combine(style);
                        }
                    }
                }
            }
            else
            {
                var pc = _chart as IPieChart;
                if (pc != null)
                {
                    int index = pc.SelectedIndex;
                    // For a sunburst the selected index refers to a nested item, so it is mapped
                    // to its root index. That way the legend highlights the top-level entry, and
                    // no item matches when the lookup returns null (-1).
                    var sb = pc as ISunburst;
                    if (sb != null)
                    {
                        var item = sb.GetSunburstItem(index);
                        index = item != null ? item.RootIndex : -1;
                    }
                    if (pc.SelectionMode == ChartSelectionModeType.Point && i == index)
                    {
                        var style1 = ((IStyleProvider)_chart).GetStyle("Selected");
                        if (style1 != null)
                        {
                            style = style1;
                        }
                    }
                }
            }

            if (style == null) style = new _Style();
            // With neither a fill nor a stroke, both get the palette color. With only a stroke,
            // the fill gets the palette color and the stroke is kept.
            if (style.Stroke == null && style.Fill == null)
            {
                //Default color
                style.Fill = style.Stroke = _chart.GetColor(i);
            }
            else if (style.Fill == null)
            {
                style.Fill = _chart.GetColor(i);
            }

            return style;
        }

        private ChartSeriesVisibilityType GetItemVisibility(int i)
        {
            if (Chart != null)
            {
                // One visibility applies to every waterfall item.
                if (Waterfall != null) return Waterfall.Visibility;
                return Chart.Series[i].Visibility;
            }
            else
            {
                // Pie labels have no visibility of their own, so every labelled slice is listed
                // and drawn.
                return ChartSeriesVisibilityType.Visible;
            }
        }

        /// <summary>
        /// Pie-style charts always use the box marker.
        /// </summary>
        private ChartMarkerType GetItemMarker(int i)
        {
            var chart = Chart;
            if (chart != null)
            {
                return chart.Series[i].SymbolMarker;
            }
            else
            {
                return ChartMarkerType.Box;
            }
        }

        /// <summary>
        /// Item size is the symbol slot plus the text, plus three margins across (left of the
        /// symbol, between symbol and text, and at the end) and two down. For example, text
        /// measuring 40 by 14 gives a width of 10 + 40 + 12 = 62 and a height of max(10, 14) + 8 =
        /// 22.
        /// </summary>
        private _Size MeasureLegendItem(IRenderEngine engine, int i)
        {
            var ret = new _Size();

            ret.Width = defaultLegendItemWidth;
            ret.Height = defaultLegendItemHeight;

            string text = GetItemName(i);
            if (!string.IsNullOrEmpty(text))
            {
                Size sz = engine.MeasureString(text);
                ret.Width += sz.Width;
                if (ret.Height < sz.Height) ret.Height = sz.Height;
            }

            ret.Width += 3 * defaultLegendItemMargin;
            ret.Height += 2 * defaultLegendItemMargin;

            return ret;
        }

        /// <summary>
        /// Draws the symbol in a 10 by 10 slot, one margin in from the item's left edge and centred
        /// vertically, then the name to its right. The symbol shape depends on the item's chart
        /// type, and types not listed in the switch draw only the name.
        /// </summary>
        private void DrawLegendItem(IRenderEngine engine, int i, _Rect rect)
        {
            var type = GetItemChartType(i);

            engine.SetStrokeThickness(1);

            double margin = defaultLegendItemMargin;
            _Style labelStyle = ((IStyleProvider)_legend).GetStyle("Item");
            _Style style = GetItemStyle(i);
            // Area symbols use the fill at 0.7 opacity.
            if (type == ChartType.Area || type == ChartType.SplineArea)
            {
                style.Fill = RenderUtils.SetOpacity(style.Fill, 0.7);
            }
            object fillBrush = style.Fill;
            object strokeBrush = style.Stroke;
            object labelBrush = labelStyle.Stroke;
            ChartSeriesVisibilityType vis = GetItemVisibility(i);

            // Items shown only in the legend are drawn at half opacity: symbol, outline and label
            // alike.
            if (vis == ChartSeriesVisibilityType.Legend)
            {
                fillBrush = engine.SetOpacity(fillBrush, 0.5);
                strokeBrush = engine.SetOpacity(strokeBrush, 0.5);
                labelBrush = engine.SetOpacity(labelBrush, 0.5);
            }

            engine.SetFill(fillBrush);
            engine.SetStroke(strokeBrush);
            engine.SetStrokeThickness(1);
            engine.SetStrokePattern(style.StrokePattern);
            double cy = rect.Top + 0.5 * rect.Height;
            double w = defaultLegendItemWidth;
            double h = defaultLegendItemHeight;
            switch (type)
            {
                case ChartType.Area:
                case ChartType.SplineArea:
                    engine.DrawRect(rect.Left + margin, cy - 0.5 * h, w, h);
                    break;

                case ChartType.Column:
                case ChartType.Bar:
                    engine.DrawRect(rect.Left + margin, cy - 0.5 * h, w, h);
                    break;

                case ChartType.Scatter:
                case ChartType.Bubble:
                    // The marker spans 0.3 of the slot on each side of its centre. For the 10 by
                    // 10 slot the box is 6 by 6, centred in the slot. Markers other than Ellipse
                    // and Box draw nothing.
                    double smw = 0.3 * w;
                    double smh = 0.3 * h;
                    var marker = GetItemMarker(i);
                    if (marker == ChartMarkerType.Ellipse)
                    {
                        engine.DrawEllipse(rect.Left + 0.5 * w + margin, cy, smw, smh);
                    }
                    else if (marker == ChartMarkerType.Box)
                    {
                        engine.DrawRect(rect.Left + margin + 0.5 * w - smw, cy - smh, 2 * smw, 2 * smh);
                    }
                    break;

                case ChartType.Line:
                case ChartType.Spline:
                    // Line thickness comes from the series style but is capped at 10, so a thick
                    // series line does not overflow the slot.
                    engine.SetStrokeThickness(style.StrokeThickness < 10 ? style.StrokeThickness : 10);
                    engine.DrawLine(rect.Left + margin, cy, rect.Left + w + margin, cy);
                    break;

                case ChartType.LineSymbols:
                case ChartType.SplineSymbols:
                    double smw1 = 0.3 * w;
                    double smh1 = 0.3 * h;
                    // Unlike the scatter case, every marker other than Box falls back to an
                    // ellipse. The line is drawn over the marker.
                    if (GetItemMarker(i) == ChartMarkerType.Box)
                    {
                        engine.DrawRect(rect.Left + margin + 0.5 * w - smw1, cy - smh1, 2 * smw1, 2 * smh1);
                    }
                    else
                    {
                        engine.DrawEllipse(rect.Left + 0.5 * w + margin, cy, smw1, smh1);
                    }
                    engine.SetStrokeThickness(style.StrokeThickness < 10 ? style.StrokeThickness : 10);
                    engine.DrawLine(rect.Left + margin, cy, rect.Left + w + margin, cy);
                    break;

                case ChartType.Candlestick:
                    engine.DrawRect(rect.Left + margin, cy - 0.5 * h, w, h);
                    break;

                case ChartType.HighLowOpenClose:
                    engine.SetStrokeThickness(style.StrokeThickness < 10 ? style.StrokeThickness : 10);
                    engine.DrawLine(rect.Left + margin, cy, rect.Left + w + margin, cy);
                    break;
            }

            //item text
            var text = GetItemName(i);
            if (!string.IsNullOrEmpty(text))
            {
                engine.SetFill(labelBrush);
                engine.SetFont((C1Font)labelStyle.Font);
                // The text starts after the slot and two margins, at the vertical centre of the
                // item.
                RenderUtils.RenderText(engine, text, new _Point(rect.Left + h + 2 * margin, cy), 0, 1, null, null, null);
            }

            // Resets the three brushes to full opacity after the dimmed item has been drawn.
            if (vis == ChartSeriesVisibilityType.Legend)
            {
                fillBrush = engine.SetOpacity(fillBrush, 1);
                strokeBrush = engine.SetOpacity(strokeBrush, 1);
                labelBrush = engine.SetOpacity(labelBrush, 1);
            }
        }
    }

    /// <summary>
    /// Stateless numeric helpers for geometry, angles, small fixed-arity min, max and average, and
    /// true-range series.
    /// </summary>
    internal static class MathUtils
    {
        /// <summary>
        /// Multiplying a degree value by ToRadians gives radians, as RotateAt does before calling
        /// Math.Sin; ToDegrees is its reciprocal.
        /// </summary>
        public const double ToDegrees = 57.29577951308232;
        public const double ToRadians = 0.017453292519943295;

        /// <summary>
        /// Euclidean distance from point (x, y) to the closed segment from (x1, y1) to (x2, y2). It
        /// takes the square root of the squared distance computed below.
        /// </summary>
        public static double DistanceToSegement(double x, double y, double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt(DistanceToSegement2(x, y, x1, y1, x2, y2));
        }

        static private double Distance2(double x1, double y1, double x2, double y2)
        {
            double dx = (x1 - x2);
            double dy = (y1 - y2);
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// Projects the point onto the segment's line, clamps the projection to the segment, and
        /// returns the squared distance to that nearest point.
        /// </summary>
        static private double DistanceToSegement2(double x, double y, double x1, double y1, double x2, double y2)
        {
            double lenSquare = Distance2(x1, y1, x2, y2);
            // A segment of zero length is a point, and this return also avoids dividing by zero
            // below.
            if (0 == lenSquare)
                return Distance2(x, y, x1, y1);

            // t is the projection parameter: 0 at the first endpoint, 1 at the second. For
            // example, point (5, 5) with segment (0, 0) to (10, 0) gives t = 50 / 100 = 0.5, so
            // the nearest point is (5, 0), the squared distance is 25, and the distance is 5.
            double t = ((x - x1) * (x2 - x1) + (y - y1) * (y2 - y1)) / lenSquare;
            // Projections before or after the segment snap to the nearer endpoint.
            if (t < 0)
                return Distance2(x, y, x1, y1);
            if (t > 1)
                return Distance2(x, y, x2, y2);

            return Distance2(
                x, y,
                x1 + t * (x2 - x1),
                y1 + t * (y2 - y1));
        }

        /// <summary>
        /// Wraps an angle in degrees into [-180, 180). For example, 190 gives 370 % 360 - 180 =
        /// -170, and 180 gives -180. The correction below is needed because C# % keeps the sign of
        /// the dividend. For example, -200 first gives -20 - 180 = -200, and adding 360 gives 160.
        /// </summary>
        public static double ClampAngle(double angle)
        {
            double cAngle = (angle + 180) % 360 - 180;
            if (cAngle < -180) cAngle += 360;
            return cAngle;
        }

        /// <summary>
        /// Builds a matrix that rotates by angle degrees about (centerX, centerY), leaving the
        /// centre fixed. For example, 90 degrees about (10, 0) gives c = 0, s = 1, dx = 10 and dy =
        /// -10, and (10, 0) maps back to itself.
        /// </summary>
        public static UW.Media.Matrix RotateAt(double centerX, double centerY, double angle)
        {
            angle %= 360;
            angle *= ToRadians;
            var s = Math.Sin(angle);
            var c = Math.Cos(angle);
            // These offsets translate the centre to the origin, rotate, and translate back, folded
            // into one matrix.
            var dx = centerX * (1 - c) + centerY * s;
            var dy = centerY * (1 - c) - centerX * s;
            return new UW.Media.Matrix(c, s, -s, c, dx, dy);
        }

        public static double Average(double x1, double x2)
        {
            return 0.5 * (x1 + x2);
        }

        public static double Average(double x1, double x2, double x3)
        {
            return (x1 + x2 + x3) / 3.0;
        }

        public static double Average(double x1, double x2, double x3, double x4)
        {
            return 0.25 * (x1 + x2 + x3 + x4);
        }

        public static double Min(double x1, double x2, double x3)
        {
            return Math.Min(x1, Math.Min(x2, x3));
        }

        public static double Max(double x1, double x2, double x3)
        {
            return Math.Max(x1, Math.Max(x2, x3));
        }

        public static double Min(double x1, double x2, double x3, double x4)
        {
            return Math.Min(x1, Math.Min(x2, Math.Min(x3, x4)));
        }

        /// <summary>
        /// Shortest length among four arrays, where a null array counts as length 0.
        /// </summary>
        public static int MinLen(double[] x1, double[] x2, double[] x3, double[] x4)
        {
            int l1 = x1 != null ? x1.Length : 0;
            int l2 = x2 != null ? x2.Length : 0;
            int l3 = x3 != null ? x3.Length : 0;
            int l4 = x4 != null ? x4.Length : 0;
            return (int)Min(l1, l2, l3, l4);
        }

        /// <summary>
        /// Smoothed average of the true ranges. The first output is the plain mean of the first
        /// period values; each later output is ((period - 1) * previous + current) / period. For
        /// example, period 3 with ranges 2, 4, 6, 8 gives 4 and then (2 * 4 + 8) / 3 ≈ 5.33. The
        /// output therefore has len - period + 1 entries.
        /// </summary>
        public static double[] AvgTrueRng(double[] highs, double[] lows, double[] closes, int period = 14)
        {
            double[] trueranges = TrueRng(highs, lows, closes, period);
            int len = (int)Min(highs.Length, lows.Length, closes.Length, trueranges.Length);
            List<double> atr = new List<double>();

            // The result is empty unless there are more values than period and period is at least
            // 2.
            if (len > period && period > 1)
            {
                for (int i = 0; i < len; i++)
                {
                    if (i + 1 == period)
                    {
                        atr.Add(trueranges.Take(period).Average());
                    }
                    else if (i + 1 > period)
                    {
                        atr.Add(((period - 1) * atr[atr.Count - 1] + trueranges[i]) / period);
                    }
                }
            }

            return atr.ToArray();
        }

        /// <summary>
        /// True range per bar over the shortest of the three arrays. The first bar has no previous
        /// close, so only high minus low is used there.
        /// </summary>
        public static double[] TrueRng(double[] highs, double[] lows, double[] closes, int period = 14)
        {
            int len = (int)Min(highs.Length, lows.Length, closes.Length);
            List<double> ret = new List<double>();
            for (int i = 0; i < len; i++)
            {
                if (i == 0)
                {
                    ret.Add(highs[i] - lows[i]);
                }
                else
                {
                    // The largest of high - low and the gaps from the previous close. For example,
                    // high 12, low 9 and previous close 8 give max(3, 4, 1) = 4.
                    ret.Add(Math.Max(Math.Max(highs[i] - lows[i], Math.Abs(highs[i] - closes[i - 1])), Math.Abs(lows[i] - closes[i - 1])));
                }
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Integers from begin up to and including end in steps of step, returned as doubles. For
        /// example, Range(0, 6, 2) gives 0, 2, 4, 6, and begin greater than end gives an empty
        /// array.
        /// </summary>
        public static double[] Range(int begin, int end, int step = 1)
        {
            List<double> list = new List<double>();
            for (int i = begin; i <= end; i += step)
            {
                list.Add(i);
            }
            return list.ToArray();
        }
    }
}
