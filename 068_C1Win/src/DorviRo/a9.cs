/*
 * Builds the ordered list of chart legend entries from the owner's chart groups and paints a small
 * sample image for each entry that matches its group's chart type. GetSeriesInfo takes the base
 * class's list when there is one and otherwise builds a SeriesInfoList, and every lookup in the
 * class casts that result to SeriesInfoList. An entry is identified by a unique label that joins
 * the item label and the item's hash code with a NUL character, and FindEntry splits that label to
 * find the item and its indices. DrawLegendImage maps the chart type, raises the chart's
 * DrawDataSeries event so a handler can supply a brush, and then draws with either the
 * SmartPainter effects engine or plain GDI+. DrawEntryLabel raises DrawLegendEntry so a handler
 * can change the text color of a single entry's label, and then restores the shared color.
 */
using System;
using System.Drawing;
using Util.VisualEffects;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Represents the legend for a chart object. Encompasses all visual aspects of the legend.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    internal class ChartSeriesLegend : C1.Win.DorviRoBase.baseChartLegend
    {
        /// <summary>
        /// Controls group order: when true, SeriesInfoList walks the chart groups from last to
        /// first. It is read only when GetSeriesInfo builds a new SeriesInfoList.
        /// </summary>
        private bool reversed;

        /// <exclude/>
        protected override C1.Win.DorviRoBase.IChartSeriesInfo GetSeriesInfo()
        {
            // The base class's result takes precedence, and a list is built from the owner's
            // ChartGroups only when the base returns null. The cast requires m_owner to be a
            // DorviRo; any other owner causes an InvalidCastException.
            C1.Win.DorviRoBase.IChartSeriesInfo info = base.GetSeriesInfo();

            if (info == null)
                info = new SeriesInfoList(((C1.Win.DorviRo.DorviRo)m_owner).ChartGroups.ChartGroupsCollection, reversed);

            return info;
        }


        private SeriesInfoList GetSeriesInfoList()
        {
            // Every lookup in this class goes through this cast, so it throws InvalidCastException
            // if the base class returned some other IChartSeriesInfo implementation.
            return (SeriesInfoList)GetSeriesInfo();
        }


        /// <exclude/>
        private ChartItem FindEntry(string uniqueLabel)
        {
            // Resolves a unique label in the form produced by GetLabelsUnique. For example, label
            // "Sales" with hash code 1234 gives "Sales\01234", which splits into ["Sales",
            // "1234"], and an entry matches only if both parts agree. A label with no NUL splits
            // into one part, and the first entry with that label wins. Returns null when nothing
            // matches; uniqueLabel must not be null because Split is called on it.
            SeriesInfoList list = this.GetSeriesInfoList();

            string text = uniqueLabel;

            char[] separators;

            string[] parts;

            separators = new char[] { '\0' };

            parts = text.Split(separators);

            foreach (SeriesInfoList.SeriesInfoEntry entry in list)
            {
                if (entry.Item.Label == parts[0])
                {
                    // With two or more parts, the second part must equal the item's hash code as a
                    // decimal string, and any further parts are ignored.
                    if (parts.Length != 1)
                    {
                        if (parts.Length <= 1)
                        {
                            continue;
                        }
                        if (!(parts[1] == entry.Item.GetHashCode().ToString()))
                        {
                            continue;
                        }
                    }

                    return entry.Item;
                }
            }

            return null;
        }

        /// <exclude/>
        private ChartItem FindEntry(string uniqueLabel, ref int groupIndex, ref int itemIndex)
        {
            // Uses the same matching as the single-argument overload and also reports the matched
            // entry's group and item indices. The ref arguments are left untouched when no entry
            // matches.
            SeriesInfoList list = this.GetSeriesInfoList();

            string text = uniqueLabel;

            char[] separators;

            string[] parts;

            separators = new char[] { '\0' };

            parts = text.Split(separators);

            foreach (SeriesInfoList.SeriesInfoEntry entry in list)
            {
                if (entry.Item.Label == parts[0])
                {
                    if (parts.Length != 1)
                    {
                        if (parts.Length <= 1)
                        {
                            continue;
                        }
                        if (!(parts[1] == entry.Item.GetHashCode().ToString()))
                        {
                            continue;
                        }
                    }

                    // ItemIndex is the index within the item's own collection: the series index
                    // for a series, but the trend, function or point-style index for those kinds
                    // of entry.
                    groupIndex = entry.GroupIndex;
                    itemIndex = entry.ItemIndex;
                    return entry.Item;
                }
            }

            return null;
        }



        public bool HitTest(int x, int y, ref int groupIndex, ref int seriesIndex)
        {
            bool found = false;

            // Both indices are reset before the search, so a miss reports -1, -1 no matter what
            // the caller passed in.
            groupIndex = -1;
            seriesIndex = -1;

            // get collection
            SeriesInfoList list = this.GetSeriesInfoList();

            // Returns the first entry whose recorded Bounds contain the point and whose item is a
            // ChartDataSeries; trend lines, functions and point styles are skipped even when hit.
            // An entry whose bounds were never set keeps Rectangle.Empty, which contains no point.
            foreach (SeriesInfoList.SeriesInfoEntry entry in list)
            {
                if ((entry.Bounds.Contains(x, y) && entry.Item is ChartDataSeries))
                {
                    groupIndex = entry.GroupIndex;
                    seriesIndex = entry.ItemIndex;
                    found = true;
                    break;
                }
            }

            return found;
        }



        public Rectangle GetSeriesRect(int groupIndex, int seriesIndex)
        {
            Rectangle rect = Rectangle.Empty;

            // get collection
            SeriesInfoList list = this.GetSeriesInfoList();

            // Matches on group and item index only, without checking the item type, so the first
            // entry of any kind with those indices supplies the rectangle. Rectangle.Empty is
            // returned when nothing matches.
            foreach (SeriesInfoList.SeriesInfoEntry entry in list)
            {
                if (groupIndex == entry.GroupIndex && seriesIndex == entry.ItemIndex)
                {
                    rect = entry.Bounds;
                    break;
                }
            }

            return rect;
        }



        /// <exclude/>
        public override void DrawLegendImage(Graphics g, Rectangle rect, string uniqueLabel,
          int index)
        {
            // Both indices stay 0 if FindEntry finds nothing; the item is then null, series is
            // null, and control goes to DrawEntry, which draws nothing for null.
            int groupIndex = 0;
            int seriesIndex = 0;


            ChartItem item = this.FindEntry(uniqueLabel, ref groupIndex, ref seriesIndex);

            ChartDataSeries series = item as ChartDataSeries;

            if (series != null)
            {
                // The series receives the legend image rectangle before the type mapping and the
                // event, so it is set even when no branch below draws anything.
                series.bounds = rect;

                SmartPainter2 painter = series._group._chart.SmartPainterEngine;

                // This flag decides, in every branch below, between SmartPainter calls and plain
                // GDI+ drawing.
                bool useEffects = painter.GetEnabled();

                Chart2DTypeEnum chartType = series._group.ChartType;

                // Maps the group's chart type to the type whose sample is drawn. A filled Radar
                // and any Histogram become Area. Step and XYPlot become Area only when the group
                // is 3D and the chart area's c().c() returns true. All other types keep their own
                // type.
                switch (chartType)
                {
                    case Chart2DTypeEnum.Radar:
                        if (series._group.Radar.Filled)
                        {
                            chartType = Chart2DTypeEnum.Area;
                        }
                        break;
                    case Chart2DTypeEnum.Polar:
                    case Chart2DTypeEnum.Bubble:
                    case Chart2DTypeEnum.Gantt:
                    case Chart2DTypeEnum.HiLo:
                    case Chart2DTypeEnum.HiLoOpenClose:
                    case Chart2DTypeEnum.Pie:
                    case Chart2DTypeEnum.Bar:
                        break;
                    case Chart2DTypeEnum.Step:
                        if (series._group.Is3DPlot && series._group._chart._chartarea.c().c())
                        {
                            chartType = Chart2DTypeEnum.Area;
                        }
                        break;
                    case Chart2DTypeEnum.Area:
                        break;
                    case Chart2DTypeEnum.XYPlot:
                        if (series._group.Is3DPlot && series._group._chart._chartarea.c().c())
                        {
                            chartType = Chart2DTypeEnum.Area;
                        }
                        break;
                    case Chart2DTypeEnum.Candle:
                        break;
                    case Chart2DTypeEnum.Histogram:
                        chartType = Chart2DTypeEnum.Area;
                        break;
                }

                // args stays null for a type that has no case in the next switch; nothing is then
                // drawn and the brush disposal at the end is skipped.
                DrawDataSeriesEventArgs args = null;

                switch (chartType)
                {
                    // Line-type sample: a horizontal line through the middle of rect, inset by the
                    // margin on both sides, with a symbol centered on it.
                    case Chart2DTypeEnum.XYPlot:
                    case Chart2DTypeEnum.Polar:
                    case Chart2DTypeEnum.Radar:
                    case Chart2DTypeEnum.Bubble:
                    case Chart2DTypeEnum.Step:

                        args = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, new RectangleF(rect.X,
                          rect.Y, rect.Width, rect.Height), true);

                        // The handler runs before the pen is chosen, so a brush it sets in args
                        // overrides both the point style and the series line style.
                        series._group._chart.OnDrawDataSeries(series, args);

                        // draw line
                        int margin = 3;

                        Pen pen = null;

                        // A point style that is active for this series supplies the line and
                        // symbol style in place of the series' own styles.
                        PointStyle pointStyle = series._group.ChartData.PointStylesList.GetActiveStyleForSeries(seriesIndex);

                        if (args.Brush != null)
                        {
                            // A pen built from the handler's brush still takes its width from the
                            // series line thickness.
                            pen = new Pen(args.Brush, (float)series.LineStyle.Thickness);
                        }
                        else if (pointStyle != null)
                        {
                            pen = pointStyle.LineStyle._createPen();
                        }
                        else
                        {
                            pen = series.LineStyle._createPen();
                        }

                        if (pen != null)
                        {
                            // Example: rect at (10,20) with size 40x16 gives a start of (13,28)
                            // and an end of (47,28).
                            var start = new Point(rect.X + margin, rect.Y + rect.Height / 2);

                            var end = new Point(rect.X + rect.Width - margin, rect.Y + rect.Height / 2);

                            // With effects, the line becomes a rounded rectangle at least 3 px
                            // tall, centered vertically. With the same 40x16 rect and a 1 px pen,
                            // lineWidth becomes 3, and lineRect starts at X 13, Y 20+8-1.5=26.5,
                            // with width 34 and height 3.
                            if (useEffects)
                            {
                                float lineWidth = pen.Width;

                                if (lineWidth < 3)
                                    lineWidth = 3;

                                var lineRect = new RectangleF(rect.X + margin, rect.Y + 0.5f * rect.Height - lineWidth * 0.5f, rect.Width - 2 * margin, lineWidth);

                                painter.DrawRoundedRect(g, pen.Color, lineRect, 0.0f, 0.1f, false);
                            }
                            else
                            {
                                g.DrawLine(pen, start, end);
                            }
                        }

                        // draw symbol
                        int symbolSize = l(Style.Font.GetHeight() * 0.6);

                        ChartSymbolStyle symbolStyle = pointStyle != null ? pointStyle.SymbolStyle : series.SymbolStyle;

                        C1.Win.DorviRoBase.SymbolRenderer symbol = new C1.Win.DorviRoBase.SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)symbolStyle.Shape, symbolStyle.Color, symbolSize);

                        if (!symbolStyle.OutlineColor.IsEmpty)
                        {
                            symbol.BorderColor = symbolStyle.OutlineColor;

                            // The outline width is scaled by the same ratio as the symbol. For
                            // example, OutlineWidth 2, symbolSize 6 and Size 12 give 2*6/12 = 1. A
                            // Size of 0 or less falls back to 1, which avoids division by zero.
                            if (symbolStyle.Size > 0)
                            {
                                symbol.BorderWidth = symbolStyle.OutlineWidth * symbolSize / symbolStyle.Size;
                            }
                            else
                            {
                                symbol.BorderWidth = 1;
                            }
                        }

                        // The effects path is built at the center of rect from the same shape and
                        // size, and nothing is drawn when no path comes back. The SymbolRenderer
                        // created above is used only in the plain branch.
                        if (useEffects)
                        {
                            var symbolPath = new SymbolPathBuilder(symbolStyle.Color, new PointF(rect.X + 0.5f * rect.Width, rect.Y + 0.5f * rect.Height), symbolStyle.Shape, symbolSize);

                            if (symbolPath.Path != null)
                            {
                                painter.DrawPathSized(g, symbolPath.Color, symbolPath.Path, 0.1f, false);
                            }
                        }
                        else
                        {
                            symbol.Draw(g, new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
                        }
                        // The renderer is released after either branch, including the one that
                        // never drew with it.
                        symbol.ReleaseResources();

                        if (pen != null)
                        {
                            pen.Dispose();
                        }
                        break;
                    case Chart2DTypeEnum.Pie:
                    case Chart2DTypeEnum.Bar:
                    case Chart2DTypeEnum.Area:
                    case Chart2DTypeEnum.Gantt:
                    case Chart2DTypeEnum.Histogram:
                        // Fill-type sample: rect shrinks by a fifth of its width and height on
                        // each side. Example: 40x16 at (10,20) becomes Inflate(-8,-3), giving
                        // 24x10 at (18,23); integer division makes 16/5 equal 3.
                        rect.Inflate(-rect.Width / 5, -rect.Height / 5);

                        var fillRect = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);

                        args = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, fillRect, true);

                        series._group._chart.OnDrawDataSeries(series, args);

                        // The effects branch ignores any brush from the handler and uses Color1 of
                        // the point style's fill, or of the series fill when no point style
                        // applies.
                        if (useEffects)
                        {
                            var fillStyle = series._group.ChartData.PointStylesList.GetActiveStyleForSeries(seriesIndex);

                            Color fillColor = fillStyle != null ? fillStyle.FillStyle.Color1 : series.FillStyle.Color1;

                            painter.DrawRoundedRect(g, fillColor, fillRect, 1, 1, false);
                        }
                        else
                        {
                            Brush brush = null;

                            // The handler's brush wins. Otherwise the brush comes from the point
                            // style's or the series' FillStyle through a(fillRect).
                            if (args.Brush != null)
                            {
                                brush = args.Brush;
                            }
                            else
                            {
                                var style = series._group.ChartData.PointStylesList.GetActiveStyleForSeries(seriesIndex);

                                if (style != null)
                                {
                                    brush = style.FillStyle.a(fillRect);
                                }
                                else
                                {
                                    brush = series.FillStyle.a(fillRect);
                                }
                            }

                            // The border is drawn in the chart style's fore color after the fill,
                            // so it sits on top.
                            var borderPen = new Pen(m_ChartStyle.ForeColor);

                            if (brush != null)
                            {
                                g.FillRectangle(brush, rect);
                            }

                            g.DrawRectangle(borderPen, rect);

                            borderPen.Dispose();
                        }
                        break;
                    case Chart2DTypeEnum.HiLo:
                    case Chart2DTypeEnum.HiLoOpenClose:

                        // HiLo sample: shrinks the rect by a fifth like the fill types. The plain
                        // branch fills with the line style color, while the effects branch uses
                        // the fill style's Color1.
                        rect.Inflate(-rect.Width / 5, -rect.Height / 5);

                        args = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), true);

                        series._group._chart.OnDrawDataSeries(series, args);

                        Brush hiloBrush = null;

                        SolidBrush hiloSolidBrush = null;

                        var hiloStyle = series._group.ChartData.PointStylesList.GetActiveStyleForSeries(seriesIndex);

                        if (useEffects)
                        {
                            Color hiloColor = hiloStyle != null ? hiloStyle.FillStyle.Color1 : series.FillStyle.Color1;

                            painter.DrawRoundedRect(g, hiloColor, rect, 1, 1, false);
                        }
                        else
                        {
                            if (args.Brush != null)
                            {
                                hiloBrush = args.Brush;
                            }
                            else if (hiloStyle != null)
                            {
                                hiloSolidBrush = new SolidBrush(hiloStyle.LineStyle.Color);

                                hiloBrush = hiloSolidBrush;
                            }
                            else
                            {
                                hiloSolidBrush = new SolidBrush(series.LineStyle.Color);

                                hiloBrush = hiloSolidBrush;
                            }

                            var hiloPen = new Pen(m_ChartStyle.ForeColor);

                            if (hiloBrush != null)
                            {
                                g.FillRectangle(hiloBrush, rect);
                            }

                            g.DrawRectangle(hiloPen, rect);

                            hiloPen.Dispose();

                            // Only a brush created in this branch is disposed here. A brush from
                            // the handler is left to the DisposeBrush check after the switch.
                            if (hiloSolidBrush != null)
                            {
                                hiloBrush.Dispose();
                            }
                        }
                        break;
                    case Chart2DTypeEnum.Candle:

                        // The candle sample uses the full rect for the event and the line, and
                        // shrinks it only before drawing the body.
                        args = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), true);

                        series._group._chart.OnDrawDataSeries(series, args);

                        // draw line
                        int candleMargin = 3;

                        Pen candlePen = null;

                        var candleStyle = series._group.ChartData.PointStylesList.GetActiveStyleForSeries(seriesIndex);

                        // The pen is always 3 px wide; its color comes from the handler's brush,
                        // then the point style's line color, then the series line color.
                        if (args.Brush != null)
                        {
                            candlePen = new Pen(args.Brush, (float)candleMargin);
                        }
                        else if (candleStyle != null)
                        {
                            candlePen = new Pen(candleStyle.LineStyle.Color, (float)candleMargin);
                        }
                        else
                        {
                            candlePen = new Pen(series.LineStyle.Color, (float)candleMargin);
                        }

                        var candleStart = new Point(rect.X + candleMargin, rect.Y + rect.Height / 2);

                        var candleEnd = new Point(rect.X + rect.Width - candleMargin, rect.Y + rect.Height / 2);

                        if (!useEffects)
                        {
                            g.DrawLine(candlePen, candleStart, candleEnd);
                        }

                        //compute colors
                        Color risingColor;

                        // FillTransparent makes the rising half use the plot area's back color;
                        // otherwise the symbol color of the point style or of the series is used.
                        if (series._group.HiLoData.FillTransparent)
                        {
                            risingColor = series._group._chart.ChartArea.PlotArea._plotarea.Style.BackColor;
                        }
                        else if (candleStyle != null)
                        {
                            risingColor = candleStyle.SymbolStyle.Color;
                        }
                        else
                            risingColor = series.SymbolStyle.Color;

                        Color fallingColor = series.LineStyle.Color;

                        // When a point style exists, its symbol color replaces risingColor here
                        // whatever FillTransparent is set to.
                        if (candleStyle != null)
                        {
                            risingColor = candleStyle.SymbolStyle.Color;
                        }

                        // With FillFalling false the two colors swap, so the series line color
                        // goes to the left half.
                        if (!series._group.HiLoData.FillFalling)
                        {
                            Color swap = risingColor;
                            risingColor = fallingColor;
                            fallingColor = swap;
                        }

                        // Shrinks the body by a quarter on each side. Example: 40x16 at (10,20)
                        // becomes 20x8 at (20,24). The next steps then set X to 30 and width to
                        // 10, so the left half keeps risingColor and the right half is overdrawn
                        // with fallingColor.
                        rect.Inflate(-rect.Width / 4, -rect.Height / 4);

                        Brush candleBrush = null;

                        var candleSolidBrush = new SolidBrush(risingColor);

                        candleBrush = candleSolidBrush;

                        // With effects, a 3 px tall bar in fallingColor stands in for the line,
                        // and then the body halves are drawn over it.
                        if (useEffects)
                        {
                            painter.DrawRoundedRect(g, fallingColor, new RectangleF(candleStart.X, candleStart.Y - 0.5f * candleMargin, candleEnd.X - candleStart.X, (float)candleMargin), 0.0f, 1, false);
                            painter.DrawRoundedRect(g, risingColor, rect, 0.0f, 1, false);

                            rect.X += rect.Width / 2;
                            rect.Width /= 2;

                            painter.DrawRoundedRect(g, fallingColor, rect, 0.0f, 1, false);
                        }
                        else
                        {
                            g.FillRectangle(candleBrush, rect);
                            g.DrawRectangle(candlePen, rect);

                            rect.X += rect.Width / 2;
                            rect.Width /= 2;

                            // The same brush is recolored and reused for the right half, and is
                            // disposed once afterwards.
                            candleSolidBrush.Color = fallingColor;

                            g.FillRectangle(candleBrush, rect);
                            g.DrawRectangle(candlePen, rect);
                        }

                        candleSolidBrush.Dispose();

                        candlePen.Dispose();

                        break;
                }

                // A handler's brush is disposed only when the handler set DisposeBrush; otherwise
                // it still belongs to the handler.
                if (args != null && (args.Brush != null) && args.DisposeBrush)
                {
                    args.Brush.Dispose();
                }
            }
            else
            {
                // Trend lines, functions, point styles and a null item that is not a series go
                // here.
                DrawEntry(g, rect, item);
            }
        }



        /// <summary>
        /// Gets a value indicating whether chart groups appear in reverse order in legend.
        /// </summary>
        public bool GetShowEntries()
        {
            // Returns the flag that decides whether SeriesInfoList walks the groups in reverse.
            return reversed;
        }

        /// <summary>
        /// Sets a value indicating whether chart groups appear in reverse order in legend.
        /// </summary>
        public void SetShowEntries(bool value)
        {
            this.reversed = value;
            NotifyChanges();
        }


        internal void CopyFrom(ChartSeriesLegend source)
        {
            // Copies the base state through a(source) first, then the reverse flag.
            base.a(source);
            reversed = source.reversed;
        }

        private void DrawEntry(Graphics g, Rectangle rect, ChartItem item)
        {
            // Trend lines and functions get only a centered line with the same 3 px inset as
            // series samples, and no symbol. Point styles go to DrawStyleEntry with their owning
            // group, and any other item draws nothing.
            int margin = 3;

            Pen pen = null;

            if (item is TrendLine)
            {
                TrendLine trendLine = (TrendLine)item;

                pen = trendLine.LineStyle._createPen();
            }
            else if (item is FunctionBase)
            {
                FunctionBase function = (FunctionBase)item;

                pen = function.LineStyle._createPen();
            }
            else if (item is PointStyle)
            {
                PointStyle pointStyle = (PointStyle)item;

                DrawStyleEntry(g, rect, pointStyle.PointStyles.ChartData._group, pointStyle.LineStyle, pointStyle.SymbolStyle);

                return;
            }

            if (pen != null)
            {
                var start = new Point(rect.X + margin, rect.Y + rect.Height / 2);

                var end = new Point(rect.X + rect.Width - margin, rect.Y + rect.Height / 2);

                g.DrawLine(pen, start, end);

                pen.Dispose();
            }
        }

        /// <summary>
        /// Draws a point style's sample using only the given line and symbol styles. Unlike
        /// DrawLegendImage, it raises no event and never uses the effects engine.
        /// </summary>
        private void DrawStyleEntry(Graphics g, Rectangle rect, ChartGroup group, ChartLineStyle lineStyle, ChartSymbolStyle symbolStyle)
        {
            // draw fake data
            Chart2DTypeEnum chartType = group.ChartType;

            // Only a filled Radar and a 3D XYPlot with c().c() true become Area here; Step and
            // Histogram keep their own types and reach their own cases below.
            switch (chartType)
            {
                case Chart2DTypeEnum.Radar:
                    if (group.Radar.Filled)
                    {
                        chartType = Chart2DTypeEnum.Area;
                    }
                    break;
                case Chart2DTypeEnum.XYPlot:
                    if (group.Is3DPlot && group._chart._chartarea.c().c())
                    {
                        chartType = Chart2DTypeEnum.Area;
                    }
                    break;
            }

            switch (chartType)
            {
                case Chart2DTypeEnum.Pie:
                case Chart2DTypeEnum.Bar:
                case Chart2DTypeEnum.Area:
                case Chart2DTypeEnum.HiLo:
                case Chart2DTypeEnum.HiLoOpenClose:
                case Chart2DTypeEnum.Gantt:
                case Chart2DTypeEnum.Histogram:

                    // Fill types shrink by a fifth on each side, as in DrawLegendImage, but they
                    // fill with the line style's color.
                    rect.Inflate(-rect.Width / 5, -rect.Height / 5);

                    var fillBrush = new SolidBrush(lineStyle.Color);

                    var borderPen = new Pen(m_ChartStyle.ForeColor);

                    g.FillRectangle(fillBrush, rect);

                    g.DrawRectangle(borderPen, rect);

                    borderPen.Dispose();

                    fillBrush.Dispose();

                    break;
                case Chart2DTypeEnum.XYPlot:
                case Chart2DTypeEnum.Polar:
                case Chart2DTypeEnum.Radar:
                case Chart2DTypeEnum.Bubble:
                case Chart2DTypeEnum.Step:
                    int margin = 3;

                    // The line is skipped when no pen comes back, but the symbol is still drawn.
                    var linePen = lineStyle._createPen();

                    if (linePen != null)
                    {
                        var start = new Point(rect.X + margin, rect.Y + rect.Height / 2);

                        var end = new Point(rect.X + rect.Width - margin, rect.Y + rect.Height / 2);

                        g.DrawLine(linePen, start, end);
                    }

                    // The symbol size and outline scaling follow the same rules as the series
                    // sample.
                    int symbolSize = l(Style.Font.GetHeight() * 0.6);

                    var symbol = new C1.Win.DorviRoBase.SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)symbolStyle.Shape, symbolStyle.Color, symbolSize);

                    if (!symbolStyle.OutlineColor.IsEmpty)
                    {
                        symbol.BorderColor = symbolStyle.OutlineColor;

                        if (symbolStyle.Size > 0)
                        {
                            symbol.BorderWidth = symbolStyle.OutlineWidth * symbolSize / symbolStyle.Size;
                        }
                        else
                        {
                            symbol.BorderWidth = 1;
                        }
                    }

                    symbol.Draw(g, new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));

                    symbol.ReleaseResources();

                    if (linePen != null)
                    {
                        linePen.Dispose();
                    }
                    break;
                // Same candle layout as the series sample: a 3 px line, then a body shrunk by a
                // quarter, with the rising color on the whole body and the falling color on its
                // right half.
                case Chart2DTypeEnum.Candle:

                    int candleMargin = 3;

                    var candlePen = new Pen(lineStyle.Color, (float)candleMargin);

                    var candleStart = new Point(rect.X + candleMargin, rect.Y + rect.Height / 2);

                    var candleEnd = new Point(rect.X + rect.Width - candleMargin, rect.Y + rect.Height / 2);

                    g.DrawLine(candlePen, candleStart, candleEnd);

                    //compute colors
                    Color risingColor;

                    // The rising color is the plot back color when FillTransparent is set, and
                    // otherwise the symbol color; the two colors swap when FillFalling is false.
                    if (group.HiLoData.FillTransparent)
                    {
                        risingColor = group._chart.ChartArea.PlotArea._plotarea.Style.BackColor;
                    }
                    else
                    {
                        risingColor = symbolStyle.Color;
                    }

                    Color fallingColor = lineStyle.Color;

                    if (!group.HiLoData.FillFalling)
                    {
                        Color swap = risingColor;
                        risingColor = fallingColor;
                        fallingColor = swap;
                    }

                    rect.Inflate(-rect.Width / 4, -rect.Height / 4);

                    var candleBrush = new SolidBrush(risingColor);

                    g.FillRectangle(candleBrush, rect);
                    g.DrawRectangle(candlePen, rect);

                    rect.X += rect.Width / 2;
                    rect.Width /= 2;

                    candleBrush.Color = fallingColor;

                    g.FillRectangle(candleBrush, rect);
                    g.DrawRectangle(candlePen, rect);

                    candleBrush.Dispose();

                    candlePen.Dispose();

                    break;
            }
        }

        /// <exclude/>
        protected override void DrawEntryLabel(Graphics g, Rectangle rect, string label,
            string uniqueLabel)
        {
            // chart is null when the owner is not a DorviRo, and then the label is drawn with no
            // event.
            DorviRo chart = m_owner as DorviRo;

            if ((chart != null) && chart.HasDrawLegendEntry)
            {
                // The shared style color is saved so that a handler's change applies only to this
                // entry's label.
                Color foreColor = m_ChartStyle.ForeColor;

                // The entry passed to the handler is null when the unique label matches no item.
                DrawLegendEntryEventArgs args = new DrawLegendEntryEventArgs(FindEntry(uniqueLabel), foreColor);

                chart.OnDrawLegendEntry(this, args);

                m_ChartStyle.ForeColor = args.TextColor;

                base.DrawEntryLabel(g, rect, label, uniqueLabel);

                // Restoring the color keeps a handler's choice from spreading to the entries drawn
                // after this one.
                m_ChartStyle.ForeColor = foreColor;
            }
            else
            {
                base.DrawEntryLabel(g, rect, label, uniqueLabel);
            }
        }

        /// <exclude/>
        internal class SeriesInfoList : System.Collections.ArrayList, C1.Win.DorviRoBase.IChartSeriesInfo
        {
            /// <exclude/>
            public SeriesInfoList(ChartGroupsCollection groups, bool reverse)
            {
                // Builds the entry order group by group. Each series is followed by its visible
                // trend lines and then the point styles bound to it. After the series come the
                // group's visible functions, and last come point styles whose SeriesIndex lies
                // outside the group's series range.
                int groupCount = groups.Count;

                for (int i = 0; i < groupCount; i++)
                {
                    int groupIndex = i;

                    if (reverse)
                    {
                        // Example with 3 groups and reverse set: i=0 maps to group 2, i=1 to group
                        // 1, and i=2 to group 0.
                        groupIndex = groupCount - i - 1;
                    }

                    ChartDataSeriesCollection seriesList = groups[groupIndex].ChartData.SeriesList;

                    PointStylesCollection pointStyles = groups[groupIndex].ChartData.PointStylesList;

                    int seriesCount = seriesList.Count;

                    for (int j = 0; j < seriesCount; j++)
                    {
                        int seriesIndex = j;

                        // Each group's own LegendReversed flag reverses its series order
                        // independently of the group order.
                        if (groups[groupIndex].LegendReversed)
                        {
                            seriesIndex = seriesCount - j - 1;
                        }

                        ChartDataSeries series = seriesList[seriesIndex];

                        // A series is listed only if it is not excluded from display and has
                        // LegendEntry set.
                        if (series.Display != SeriesDisplayEnum.Exclude && series.LegendEntry)
                        {
                            var seriesEntry = new SeriesInfoList.SeriesInfoEntry(groupIndex, seriesIndex, series);

                            Add(seriesEntry);
                        }

                        // This loop runs outside the series check, so trend lines bound to an
                        // excluded series or a series with no legend entry are still listed.
                        TrendLinesCollection trends = groups[groupIndex].ChartData.TrendsList;

                        for (int t = 0; t < trends.Count; t++)
                        {
                            if (trends[t].LegendEntry && trends[t].Visible &&
                            trends[t].SeriesIndex == seriesIndex)
                            {
                                var trendEntry = new SeriesInfoList.SeriesInfoEntry(groupIndex, t, trends[t]);

                                Add(trendEntry);
                            }
                        }

                        // Point styles bound to this series are listed right after its trend
                        // lines.
                        for (int p = 0; p < pointStyles.Count; p++)
                        {
                            if (pointStyles[p].LegendEntry && pointStyles[p].SeriesIndex == seriesIndex)
                            {
                                var styleEntry = new SeriesInfoList.SeriesInfoEntry(groupIndex, p, pointStyles[p]);
                                Add(styleEntry);
                            }
                        }
                    }

                    FunctionsCollection functions = groups[groupIndex].ChartData.FunctionsList;

                    for (int f = 0; f < functions.Count; f++)
                    {
                        if (functions[f].LegendEntry && functions[f].Visible)
                        {
                            var functionEntry = new SeriesInfoList.SeriesInfoEntry(groupIndex, f, functions[f]);

                            Add(functionEntry);
                        }
                    }

                    // pointstyles -- locked to group
                    pointStyles = groups[groupIndex].ChartData.PointStylesList;

                    // Point styles with SeriesIndex below 0 or at seriesCount or above belong to
                    // the whole group; each is added once after the functions.
                    for (int s = 0; s < pointStyles.Count; s++)
                    {
                        if (pointStyles[s].LegendEntry)
                        {
                            // point styles lie outside series range
                            if (pointStyles[s].SeriesIndex < 0 || pointStyles[s].SeriesIndex >= seriesCount)
                            {
                                var groupStyleEntry = new SeriesInfoList.SeriesInfoEntry(groupIndex, s, pointStyles[s]);
                                Add(groupStyleEntry);
                            }
                        }
                    }
                }
            }

            /// <exclude/>
            public string[] GetLabels()
            {
                // Returns the plain labels in list order; duplicates are possible because they are
                // not made unique.
                int count = Count;

                string[] labels = (string[])Array.CreateInstance(typeof(string), count);

                for (int i = 0; i < count; i++)
                {
                    ChartItem item = ((SeriesInfoList.SeriesInfoEntry)(this[i])).Item;

                    labels[i] = item.Label;
                }

                return labels;
            }

            /// <exclude/>
            public string[] GetLabelsUnique()
            {
                // Returns labels in the form label, NUL, hash code, which FindEntry splits back
                // into its two parts.
                int count = Count;

                string[] labels = (string[])Array.CreateInstance(typeof(string), count);

                for (int i = 0; i < count; i++)
                {
                    ChartItem item = ((SeriesInfoList.SeriesInfoEntry)(this[i])).Item;

                    labels[i] = item.Label + '\0' + item.GetHashCode();
                }

                return labels;
            }

            /// <exclude/>
            public void SetSeriesRect(int index, System.Drawing.Rectangle rect)
            {
                // An index outside the list makes ArrayList throw; the null check covers only null
                // elements.
                SeriesInfoList.SeriesInfoEntry entry = (SeriesInfoList.SeriesInfoEntry)(this[index]);

                if (entry != null)
                {
                    entry.Bounds = rect;
                }
            }

            /// <exclude/>
            public override int Count
            {
                get
                {
                    return base.Count;
                }
            }

            /// <summary>
            /// One legend row: the group index, the item's index within its own collection, the
            /// bounds recorded through SetSeriesRect (Rectangle.Empty until set), and the item.
            /// </summary>
            internal class SeriesInfoEntry
            {
                /// <exclude/>
                internal int GroupIndex = 0;
                /// <exclude/>
                internal int ItemIndex = 0;
                /// <exclude/>
                internal System.Drawing.Rectangle Bounds = System.Drawing.Rectangle.Empty;
                /// <exclude/>
                internal C1.Win.DorviRo.ChartItem Item = null;

                /// <exclude/>
                internal SeriesInfoEntry(int groupIndex, int itemIndex, C1.Win.DorviRo.ChartItem item)
                {
                    // Bounds is not set here; it stays Rectangle.Empty until SetSeriesRect records
                    // the drawn rectangle.
                    this.GroupIndex = groupIndex;
                    this.ItemIndex = itemIndex;
                    this.Item = item;
                }
            }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="DorviRo.DrawLegendEntry"/> event.
    /// </summary>
    public class DrawLegendEntryEventArgs : System.EventArgs
    {
        /// <exclude/>
        private object entry;
        /// <exclude/>
        private System.Drawing.Color textColor;

        /// <exclude/>
        internal DrawLegendEntryEventArgs(object entry, System.Drawing.Color textColor)
        {
            // entry is whatever FindEntry returned and can be null; textColor starts as the chart
            // style's current fore color.
            this.entry = entry;
            this.textColor = textColor;
        }

        /// <summary>
        /// Gets object which is the legend entry. 
        /// </summary>
        [C1.Util.Localization.Localized("Gets object which is the legend entry.")]
        public object Entry
        {
            get
            {
                return this.entry;
            }
        }

        /// <summary>
        /// Gets or sets a color of text for the legend entry.
        /// </summary>
        [C1.Util.Localization.Localized("Gets or sets a color of text for the legend entry.")]
        public System.Drawing.Color TextColor
        {
            get
            {
                return this.textColor;
            }

            set
            {
                // The value set here becomes the label color for this one entry, and
                // DrawEntryLabel restores the shared color afterwards.
                this.textColor = value;
            }
        }
    }
}
