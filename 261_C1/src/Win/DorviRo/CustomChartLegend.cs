/*
 * Builds the legend for a DorviRo chart. It turns the chart groups into an ordered list of legend
 * entries, then paints a small sample image and a label for each entry. GetSeriesInfo falls back
 * to a LegendEntryList built from the chart groups, and every lookup here (FindEntrySource,
 * HitTestSeries, GetEntryBounds, DrawLegendImage) walks that list. A key is resolved back to its
 * source item by label, optionally followed by a NUL and the item's hash code, which is the form
 * GetLabelsUnique produces. Entry rectangles are stored through SetSeriesRect; until then an
 * entry's Bounds is Rectangle.Empty and hit testing cannot find it. The sample image follows the
 * group's chart type, and DrawDataSeries handlers and an optional effects painter can change how
 * it is drawn.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Legend that adds reverse group ordering, per-entry sample images for series, trend lines,
    /// functions and point styles, and a DrawLegendEntry hook for label colors.
    /// </summary>
    [TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    internal class CustomChartLegend : C1.Win.DorviRoBase.baseChartLegend
    {
        /// <summary>
        /// When true, a newly built LegendEntryList walks the chart groups from last to first.
        /// GetSeriesInfo reads it each time it builds a list.
        /// </summary>
        private bool reverseOrder;

        public CustomChartLegend(C1.Win.DorviRoBase.baseChartStyle style, DorviRo chart) : base(style, chart)
        {
        }

        /// <summary>
        /// Uses the base class's series info when it returns one. Otherwise it builds a fresh
        /// LegendEntryList from the owner's chart groups in the current reverseOrder. Every helper
        /// below goes through this method, so when the base has nothing, each call yields a new
        /// list whose entry bounds start empty.
        /// </summary>
        protected override C1.Win.DorviRoBase.IChartSeriesInfo GetSeriesInfo()
        {
            C1.Win.DorviRoBase.IChartSeriesInfo info = base.GetSeriesInfo();
            if (info == null)
            {
                // m_owner is cast to DorviRo here, so this path needs the owner to be that type.
                info = new LegendEntryList(((DorviRo)m_owner).ChartGroups.ChartGroupsCollection, reverseOrder);
            }
            return info;
        }

        /// <summary>
        /// Casts the series info to LegendEntryList. The lookups below need the group index, item
        /// index, source and bounds that each entry carries.
        /// </summary>
        private LegendEntryList GetEntryList()
        {
            return (LegendEntryList)GetSeriesInfo();
        }

        /// <summary>
        /// Resolves a legend key to its source item. The key is split on the NUL character, because
        /// new char[1] holds a single '\0'. The first part must equal the item's label, and a
        /// second part, when present, must equal the item's hash code as text. For key "Sales",
        /// NUL, "123", an entry labelled Sales whose hash is 456 is skipped and the search goes on.
        /// A key with no NUL returns the first entry labelled Sales, and null comes back when
        /// nothing matches.
        /// </summary>
        private ChartSeriesItem FindEntrySource(string key)
        {
            LegendEntryList entries = GetEntryList();
            string[] parts = key.Split(new char[1]);
            foreach (LegendEntryList.LegendEntry entry in entries)
            {
                if (entry.Source.Label == parts[0])
                {
                    if (parts.Length != 1 && parts[1] != entry.Source.GetHashCode().ToString())
                    {
                        continue;
                    }
                    return entry.Source;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same matching rules as the one-argument overload, but also reports the matched
        /// entry's group and item indices through the ref parameters. When no entry matches, they
        /// keep the values the caller passed in.
        /// </summary>
        private ChartSeriesItem FindEntrySource(string key, ref int groupIndex, ref int itemIndex)
        {
            LegendEntryList entries = GetEntryList();
            string[] parts = key.Split(new char[1]);
            foreach (LegendEntryList.LegendEntry entry in entries)
            {
                if (entry.Source.Label == parts[0])
                {
                    if (parts.Length != 1 && parts[1] != entry.Source.GetHashCode().ToString())
                    {
                        continue;
                    }
                    groupIndex = entry.GroupIndex;
                    itemIndex = entry.ItemIndex;
                    return entry.Source;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first entry in list order whose stored bounds contain the point and whose
        /// source is a data series. Trend lines, functions and point-style entries are never
        /// reported. Both indices are reset to -1 first, so a false result comes with -1, -1.
        /// </summary>
        public bool HitTestSeries(int x, int y, ref int groupIndex, ref int seriesIndex)
        {
            bool found = false;
            groupIndex = -1;
            seriesIndex = -1;
            foreach (LegendEntryList.LegendEntry entry in GetEntryList())
            {
                if (entry.Bounds.Contains(x, y) && entry.Source is ChartDataSeries)
                {
                    groupIndex = entry.GroupIndex;
                    seriesIndex = entry.ItemIndex;
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Returns the stored bounds of the first entry whose group and item indices both match, or
        /// Rectangle.Empty when none does. The entry's kind is not checked, so a trend line or
        /// point style holding the same pair is returned if it comes earlier in list order.
        /// </summary>
        public Rectangle GetEntryBounds(int groupIndex, int itemIndex)
        {
            Rectangle bounds = Rectangle.Empty;
            foreach (LegendEntryList.LegendEntry entry in GetEntryList())
            {
                if (groupIndex == entry.GroupIndex && itemIndex == entry.ItemIndex)
                {
                    bounds = entry.Bounds;
                    break;
                }
            }
            return bounds;
        }

        /// <summary>
        /// Paints the sample image for one legend entry into rect. Anything that is not a data
        /// series goes to DrawNonSeriesImage, including a null from an unmatched key. For a series,
        /// the remapped chart type picks one of four layouts: line plus symbol, filled box, HiLo
        /// box or candle body. A DrawDataSeries event is raised first so handlers can supply a pen
        /// or brush, and when effects are on the painter replaces the plain GDI drawing.
        /// </summary>
        public override void DrawLegendImage(Graphics graphics, Rectangle rect, string key, int index)
        {
            int groupIndex = 0;
            int seriesIndex = 0;
            // Both indices start at 0 and are only read on the series path, after a match has set
            // them.
            ChartSeriesItem item = FindEntrySource(key, ref groupIndex, ref seriesIndex);
            ChartDataSeries series = item as ChartDataSeries;
            if (series == null)
            {
                DrawNonSeriesImage(graphics, rect, item);
                return;
            }
            series.y = rect;
            // The painter comes from the series' chart. When there is none, useEffects stays false
            // and every branch draws with plain Graphics calls.
            Ui.Util.VisualEffects.ColorHelper painter = series._group._chart.SmartPainterEngine;
            bool useEffects = false;
            string effectGroupName = null;
            Chart2DTypeEnum chartType;
            bool solidFill;
            DrawDataSeriesEventArgs args;
            // Effects are looked up per group under the name "Group" plus the group index, for
            // example "Group2" for group 2. The name is kept only when the lookup returns a group
            // and that group's c check passes. Without it, useEffects takes the painter's t result
            // instead.
            if (painter != null)
            {
                string groupName = "Group" + groupIndex.ToString();
                Ui.Util.VisualEffects.EffectGroup effectGroup = painter.c(groupName);
                if (effectGroup != null && effectGroup.c())
                {
                    effectGroupName = groupName;
                }
                useEffects = effectGroupName == null ? painter.t() : true;
            }
            chartType = series._group.ChartType;
            // solidFill starts true only for XYPlot and Step groups, and only the filled-box
            // branch reads it.
            solidFill = chartType == Chart2DTypeEnum.XYPlot || chartType == Chart2DTypeEnum.Step;
            // Remaps the type used for drawing. A filled radar draws as an area box, and so does a
            // Histogram. An XYPlot or Step group that is 3D and passes the chart-area check also
            // draws as an area box, with solidFill cleared. Other types keep their own branch.
            switch (chartType)
            {
                case Chart2DTypeEnum.Radar:
                    if (series._group.Radar.Filled)
                    {
                        chartType = Chart2DTypeEnum.Area;
                    }
                    break;
                case Chart2DTypeEnum.XYPlot:
                case Chart2DTypeEnum.Step:
                    if (series._group.Is3DPlot && series._group._chart._chartarea.i().c())
                    {
                        chartType = Chart2DTypeEnum.Area;
                        solidFill = false;
                    }
                    break;
                case Chart2DTypeEnum.Histogram:
                    chartType = Chart2DTypeEnum.Area;
                    break;
            }
            args = null;
            // Dispatches on the remapped type. A type with no case draws nothing, and args stays
            // null, so the handler-brush cleanup at the end is skipped.
            switch (chartType)
            {
                case Chart2DTypeEnum.XYPlot:
                case Chart2DTypeEnum.Polar:
                case Chart2DTypeEnum.Radar:
                case Chart2DTypeEnum.Bubble:
                case Chart2DTypeEnum.Step:
                    {
                        // Line-and-symbol branch. The handler sees the whole rect and may set Pen
                        // or Brush on args before anything is drawn.
                        args = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), true);
                        series._group._chart.OnDrawDataSeries(series, args);
                        int margin = 3;
                        Pen pen = null;
                        PointStyle pointStyle = series._group.ChartData.PointStylesList.GetActiveSeriesStyle(seriesIndex);
                        // Pens are chosen in this order: the handler's pen; a new pen from the
                        // handler's brush at the series line thickness; the line style of this
                        // series' point style; the series line style.
                        if (args.Pen != null)
                        {
                            pen = args.Pen;
                        }
                        else if (args.Brush != null)
                        {
                            pen = new Pen(args.Brush, series.LineStyle.Thickness);
                        }
                        else if (pen == null)
                        {
                            if (pointStyle != null)
                            {
                                pen = pointStyle.LineStyle._createPen();
                            }
                            else
                            {
                                pen = series.LineStyle._createPen();
                            }
                            // Thin pens are widened to 3 only when min equals max over the list's
                            // included series. With mixed thicknesses, the drawn widths keep their
                            // differences. A handler's pen is never widened here.
                            if (pen != null && pen.Width < 3f && args.Pen == null)
                            {
                                LegendEntryList entries = GetEntryList();
                                if (entries.minThickness == entries.maxThickness)
                                {
                                    pen.Width = 3f;
                                }
                            }
                        }
                        if (pen != null)
                        {
                            Point start = Point.Empty;
                            Point end = Point.Empty;
                            // The sample line runs across the rect when VerticalText differs from
                            // unrotated, and down the rect otherwise. For example, VerticalText
                            // false at Rotate0 gives a horizontal line, while VerticalText false
                            // at Rotate90 gives a vertical one.
                            bool unrotated = Style.Rotation == C1.Util.Styles.RotationEnum.Rotate0 || Style.Rotation == C1.Util.Styles.RotationEnum.Rotate180;
                            if (Style.VerticalText != unrotated)
                            {
                                start = new Point(rect.X + margin, rect.Y + rect.Height / 2);
                                end = new Point(rect.X + rect.Width - margin, rect.Y + rect.Height / 2);
                                // The pen is capped at two pixels less than the rect's height; a
                                // rect 10 high limits the line to width 8.
                                if (pen.Width > rect.Height - 2)
                                {
                                    pen.Width = rect.Height - 2;
                                }
                            }
                            else
                            {
                                start = new Point(rect.X + rect.Width / 2, rect.Y + margin);
                                end = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height - margin);
                                // For a vertical line, the cap uses the width instead: a rect 12
                                // wide limits the pen to 10.
                                if (pen.Width > rect.Width - 2)
                                {
                                    pen.Width = rect.Width - 2;
                                }
                            }
                            // With effects, the line is drawn as a band at least 3 thick, centred
                            // at mid-height and inset by the margin at both ends. The band is laid
                            // out horizontally whichever orientation was chosen above.
                            if (useEffects)
                            {
                                float lineWidth = pen.Width;
                                if (lineWidth < 3f)
                                {
                                    lineWidth = 3f;
                                }
                                RectangleF lineRect = new RectangleF(rect.X + margin, rect.Y + 0.5f * rect.Height - lineWidth * 0.5f, rect.Width - 2 * margin, lineWidth);
                                if (effectGroupName != null)
                                {
                                    painter.a(graphics, pen.Color, lineRect, effectGroupName);
                                }
                                else
                                {
                                    painter.a(graphics, pen.Color, lineRect, 0f, 0.1f, false);
                                }
                            }
                            else
                            {
                                graphics.DrawLine(pen, start, end);
                            }
                        }
                        // The symbol size is 0.6 times the legend font height, passed through l. A
                        // 20-pixel font gives about 12 before that call.
                        int symbolSize = l(Style.Font.GetHeight() * 0.6);
                        // A point style for this series takes precedence over the series' own
                        // symbol style.
                        ChartSymbolStyle symbolStyle = pointStyle != null ? pointStyle.SymbolStyle : series.SymbolStyle;
                        C1.Win.DorviRoBase.SymbolRenderer symbol = new C1.Win.DorviRoBase.SymbolRenderer((C1.Win.DorviRoBase.SymbolShape)symbolStyle.Shape, symbolStyle.Color, symbolSize);
                        // With an outline color set, the value passed is OutlineWidth scaled by
                        // symbolSize / Size. For example, outline 2 on a size-5 symbol drawn at 10
                        // gives 2 * 10 / 5 = 4. A Size of 0 or less passes 1, which also avoids
                        // dividing by zero.
                        if (!symbolStyle.OutlineColor.IsEmpty)
                        {
                            symbol.a(symbolStyle.OutlineColor);
                            if (symbolStyle.Size > 0)
                            {
                                symbol.a(symbolStyle.OutlineWidth * symbolSize / symbolStyle.Size);
                            }
                            else
                            {
                                symbol.a(1);
                            }
                        }
                        // With effects, the marker goes through a MarkerEffectItem centred in
                        // rect, and nothing is drawn when its ub is null. Without effects, the
                        // symbol renderer draws at the rect centre.
                        if (useEffects)
                        {
                            MarkerEffectItem marker = new MarkerEffectItem(symbolStyle.Color, new PointF(rect.X + 0.5f * rect.Width, rect.Y + 0.5f * rect.Height), symbolStyle.Shape, symbolSize);
                            if (marker.ub != null)
                            {
                                if (effectGroupName != null)
                                {
                                    painter.a(graphics, ((Ui.Util.VisualEffects.ShapeStyleBase)marker).b, marker.ub, effectGroupName);
                                }
                                else
                                {
                                    painter.a(graphics, ((Ui.Util.VisualEffects.ShapeStyleBase)marker).b, marker.ub, 0.1f, false);
                                }
                            }
                        }
                        else
                        {
                            symbol.b(graphics, new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
                        }
                        symbol.g();
                        // A pen built here is disposed, including one made from a handler's brush.
                        // A handler's own pen is disposed only when the handler set DisposePen.
                        if (pen != null)
                        {
                            if (args.Pen == null || args.Pen != null && args.DisposePen)
                            {
                                pen.Dispose();
                            }
                        }
                        break;
                    }
                case Chart2DTypeEnum.Pie:
                case Chart2DTypeEnum.Bar:
                case Chart2DTypeEnum.Area:
                case Chart2DTypeEnum.Gantt:
                case Chart2DTypeEnum.Histogram:
                    {
                        // Filled-box branch. The box shrinks by a fifth of each dimension on every
                        // side, so a 20x15 rect at (0,0) becomes 12x9 at (4,3). The event, the
                        // fill and the outline all use this smaller box.
                        rect.Inflate(-rect.Width / 5, -rect.Height / 5);
                        RectangleF fillRect = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
                        args = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, fillRect, true);
                        series._group._chart.OnDrawDataSeries(series, args);
                        // This branch never strokes with the handler's pen. If the handler asked
                        // for disposal, the pen is released and cleared at once.
                        if (args.Pen != null && args.DisposePen)
                        {
                            args.Pen.Dispose();
                            args.Pen = null;
                        }
                        // With effects, the fill color is Color1 of the point style's or series'
                        // fill style, and no outline is drawn. The handler's brush is not used on
                        // this path.
                        if (useEffects)
                        {
                            PointStyle pointStyle = series._group.ChartData.PointStylesList.GetActiveSeriesStyle(seriesIndex);
                            Color color = pointStyle != null ? pointStyle.FillStyle.Color1 : series.FillStyle.Color1;
                            if (effectGroupName != null)
                            {
                                painter.a(graphics, color, fillRect, effectGroupName);
                            }
                            else
                            {
                                painter.a(graphics, color, fillRect, 1f, 1f, false);
                            }
                        }
                        else
                        {
                            Brush brush = null;
                            FillStyle fillStyle = null;
                            // Brushes are chosen in this order: the handler's brush; a solid brush
                            // in the line color when solidFill is set; a brush from the point
                            // style's or series' fill style, sized to fillRect.
                            if (args.Brush != null)
                            {
                                brush = args.Brush;
                                solidFill = false;
                            }
                            else
                            {
                                PointStyle pointStyle = series._group.ChartData.PointStylesList.GetActiveSeriesStyle(seriesIndex);
                                if (solidFill)
                                {
                                    brush = new SolidBrush(pointStyle != null ? pointStyle.LineStyle.Color : series.LineStyle.Color);
                                }
                                else
                                {
                                    if (pointStyle != null)
                                    {
                                        fillStyle = pointStyle.FillStyle;
                                    }
                                    else
                                    {
                                        fillStyle = series.FillStyle;
                                    }
                                    brush = fillStyle.CreateFillBrush(fillRect);
                                }
                            }
                            Pen outline = null;
                            // With ShowOutline, the outline color is the group's t color. When t
                            // is empty, it is the ForeColor of the style reached through the chart
                            // area. The color goes through SeriesRenderer.ApplyFillStyleColor, and
                            // the resulting pen is capped at width 1.
                            if (series._group.ShowOutline)
                            {
                                Color outlineColor = series._group.t;
                                if (outlineColor.IsEmpty)
                                {
                                    outlineColor = series._group._chart._chartarea.i().Style.ForeColor;
                                }
                                SeriesRenderer.ApplyFillStyleColor(ref outline, fillStyle, outlineColor);
                                if (outline != null && outline.Width > 1f)
                                {
                                    outline.Width = 1f;
                                }
                            }
                            // When outlines are off or no pen came back, the legend's fore color
                            // is used for a 1-pixel outline.
                            if (outline == null)
                            {
                                outline = new Pen(m_ChartStyle.ForeColor);
                            }
                            if (brush != null)
                            {
                                graphics.FillRectangle(brush, rect);
                            }
                            graphics.DrawRectangle(outline, rect);
                            if (solidFill)
                            {
                                brush.Dispose();
                            }
                            outline.Dispose();
                        }
                        break;
                    }
                case Chart2DTypeEnum.HiLo:
                case Chart2DTypeEnum.HiLoOpenClose:
                    {
                        // HiLo branch. It uses the same one-fifth inset as the filled box. The box
                        // is filled in the line color, or with the handler's brush, and outlined
                        // with the handler's pen or the legend fore color.
                        rect.Inflate(-rect.Width / 5, -rect.Height / 5);
                        args = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), true);
                        series._group._chart.OnDrawDataSeries(series, args);
                        Brush brush = null;
                        SolidBrush ownBrush = null;
                        PointStyle pointStyle = series._group.ChartData.PointStylesList.GetActiveSeriesStyle(seriesIndex);
                        if (useEffects)
                        {
                            Color color = pointStyle != null ? pointStyle.FillStyle.Color1 : series.FillStyle.Color1;
                            if (effectGroupName != null)
                            {
                                painter.a(graphics, color, (RectangleF)rect, effectGroupName);
                            }
                            else
                            {
                                painter.a(graphics, color, (RectangleF)rect, 1f, 1f, false);
                            }
                        }
                        else
                        {
                            if (args.Brush != null)
                            {
                                // A handler's brush is used as is. Only ownBrush, which is created
                                // below, is disposed by this branch.
                                brush = args.Brush;
                            }
                            else if (pointStyle != null)
                            {
                                ownBrush = new SolidBrush(pointStyle.LineStyle.Color);
                                brush = ownBrush;
                            }
                            else
                            {
                                ownBrush = new SolidBrush(series.LineStyle.Color);
                                brush = ownBrush;
                            }
                            Pen outline = null;
                            if (args.Pen != null)
                            {
                                outline = args.Pen;
                            }
                            else
                            {
                                outline = new Pen(m_ChartStyle.ForeColor);
                            }
                            if (brush != null)
                            {
                                graphics.FillRectangle(brush, rect);
                            }
                            graphics.DrawRectangle(outline, rect);
                            if (args.Pen == null || args.Pen != null && args.DisposePen)
                            {
                                outline.Dispose();
                            }
                            if (ownBrush != null)
                            {
                                brush.Dispose();
                            }
                        }
                        break;
                    }
                case Chart2DTypeEnum.Candle:
                    {
                        args = new DrawDataSeriesEventArgs(groupIndex, seriesIndex, new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), true);
                        series._group._chart.OnDrawDataSeries(series, args);
                        // Candle branch. A 3-pixel horizontal line crosses the rect at mid-height,
                        // inset 3 pixels at each end, and a body box is then drawn over it.
                        int lineWidth = 3;
                        Pen pen = null;
                        PointStyle pointStyle = series._group.ChartData.PointStylesList.GetActiveSeriesStyle(seriesIndex);
                        // The brush check runs after the pen assignment, so a handler brush takes
                        // precedence over a handler pen here.
                        if (args.Pen != null)
                        {
                            pen = args.Pen;
                        }
                        if (args.Brush != null)
                        {
                            pen = new Pen(args.Brush, lineWidth);
                        }
                        else if (pen == null)
                        {
                            if (pointStyle != null)
                            {
                                pen = new Pen(pointStyle.LineStyle.Color, lineWidth);
                            }
                            else
                            {
                                pen = new Pen(series.LineStyle.Color, lineWidth);
                            }
                        }
                        Point start = new Point(rect.X + lineWidth, rect.Y + rect.Height / 2);
                        Point end = new Point(rect.X + rect.Width - lineWidth, rect.Y + rect.Height / 2);
                        // With effects, the line is not stroked here; it is painted later from
                        // lineRect.
                        if (!useEffects)
                        {
                            graphics.DrawLine(pen, start, end);
                        }
                        // fillColor starts as the plot area's back color when FillTransparent is
                        // set, and as the symbol color otherwise. The point-style check below then
                        // assigns the point style's symbol color whenever one exists.
                        Color fillColor;
                        if (series._group.HiLoData.FillTransparent)
                        {
                            fillColor = series._group._chart.ChartArea.PlotArea._plotarea.Style.BackColor;
                        }
                        else if (pointStyle != null)
                        {
                            fillColor = pointStyle.SymbolStyle.Color;
                        }
                        else
                        {
                            fillColor = series.SymbolStyle.Color;
                        }
                        Color lineColor = series.LineStyle.Color;
                        if (pointStyle != null)
                        {
                            fillColor = pointStyle.SymbolStyle.Color;
                        }
                        // Unless FillFalling is set, the two colors swap. The left half of the
                        // body then shows the line color and the right half the symbol color.
                        if (!series._group.HiLoData.FillFalling)
                        {
                            Color swap = fillColor;
                            fillColor = lineColor;
                            lineColor = swap;
                        }
                        // The body is inset by a quarter of each dimension on every side, so 20x16
                        // at (0,0) becomes 10x8 at (5,4). The right half then starts at x 10 with
                        // width 5.
                        rect.Inflate(-rect.Width / 4, -rect.Height / 4);
                        Brush brush = null;
                        SolidBrush solidBrush = new SolidBrush(fillColor);
                        brush = solidBrush;
                        if (useEffects)
                        {
                            RectangleF lineRect = new RectangleF(start.X, start.Y - 0.5f * lineWidth, end.X - start.X, lineWidth);
                            // bodyRect keeps the full body because rect is narrowed in place to
                            // its right half. The effects calls paint the crossing line, the whole
                            // body in fillColor, and the right half in lineColor.
                            Rectangle bodyRect = rect;
                            rect.X += rect.Width / 2;
                            rect.Width /= 2;
                            if (effectGroupName != null)
                            {
                                painter.a(graphics, lineColor, lineRect, effectGroupName);
                                painter.a(graphics, fillColor, (RectangleF)bodyRect, effectGroupName);
                                painter.a(graphics, lineColor, (RectangleF)rect, effectGroupName);
                            }
                            else
                            {
                                painter.a(graphics, lineColor, lineRect, 0f, 1f, false);
                                painter.a(graphics, fillColor, (RectangleF)bodyRect, 0f, 1f, false);
                                painter.a(graphics, lineColor, (RectangleF)rect, 0f, 1f, false);
                            }
                        }
                        else
                        {
                            // Plain drawing reuses one SolidBrush and changes its color for the
                            // right half. Both halves are outlined with the line pen.
                            graphics.FillRectangle(brush, rect);
                            graphics.DrawRectangle(pen, rect);
                            rect.X += rect.Width / 2;
                            rect.Width /= 2;
                            solidBrush.Color = lineColor;
                            graphics.FillRectangle(brush, rect);
                            graphics.DrawRectangle(pen, rect);
                        }
                        solidBrush.Dispose();
                        if (args.Pen == null || args.Pen != null && args.DisposePen)
                        {
                            pen.Dispose();
                        }
                        break;
                    }
            }
            // A handler's brush is released only when the handler set DisposeBrush. Brushes
            // created here are handled in their own branches.
            if (args != null && args.Brush != null && args.DisposeBrush)
            {
                args.Brush.Dispose();
            }
        }

        /// <summary>
        /// Read by GetSeriesInfo whenever it builds a new entry list.
        /// </summary>
        public bool ReverseOrder()
        {
            return reverseOrder;
        }

        /// <summary>
        /// Stores the flag and calls NotifyChanges. The new order appears in the next list that
        /// GetSeriesInfo builds.
        /// </summary>
        public void SetReverseOrder(bool value)
        {
            reverseOrder = value;
            NotifyChanges();
        }

        /// <summary>
        /// Calls base.a with the source first, then copies the reverse-order flag.
        /// </summary>
        internal void CopyFrom(CustomChartLegend source)
        {
            base.a(source);
            reverseOrder = source.reverseOrder;
        }

        /// <summary>
        /// Draws samples for entries that are not data series. Trend lines and functions get a
        /// horizontal line in their own line style, inset 3 pixels at each end. A point style goes
        /// to DrawPointStyleImage with the chart group that owns it. Any other item, null included,
        /// draws nothing.
        /// </summary>
        private void DrawNonSeriesImage(Graphics graphics, Rectangle rect, ChartSeriesItem item)
        {
            int margin = 3;
            Pen pen = null;
            if (item is TrendLine)
            {
                pen = ((TrendLine)item).LineStyle._createPen();
            }
            else if (item is FunctionBase)
            {
                pen = ((FunctionBase)item).LineStyle._createPen();
            }
            else if (item is PointStyle)
            {
                PointStyle pointStyle = (PointStyle)item;
                DrawPointStyleImage(graphics, rect, pointStyle.PointStyles.ChartData._group, pointStyle.LineStyle, pointStyle.SymbolStyle);
                return;
            }
            if (pen != null)
            {
                Point start = new Point(rect.X + margin, rect.Y + rect.Height / 2);
                Point end = new Point(rect.X + rect.Width - margin, rect.Y + rect.Height / 2);
                // The pen was created from the item's line style just above, so it is disposed
                // right after use.
                graphics.DrawLine(pen, start, end);
                pen.Dispose();
            }
        }

        /// <summary>
        /// Draws a point style's sample from its own line and symbol styles, following the group's
        /// chart type much as DrawLegendImage does, but with no DrawDataSeries event and no
        /// effects. A filled radar, or a 3D XYPlot that passes the chart-area check, draws as an
        /// area box. A type with no case returns without drawing.
        /// </summary>
        private void DrawPointStyleImage(Graphics graphics, Rectangle rect, ChartGroup group, ChartLineStyle lineStyle, ChartSymbolStyle symbolStyle)
        {
            Chart2DTypeEnum chartType = group.ChartType;
            switch (chartType)
            {
                case Chart2DTypeEnum.Radar:
                    if (group.Radar.Filled)
                    {
                        chartType = Chart2DTypeEnum.Area;
                    }
                    break;
                case Chart2DTypeEnum.XYPlot:
                    if (group.Is3DPlot && group._chart._chartarea.i().c())
                    {
                        chartType = Chart2DTypeEnum.Area;
                    }
                    break;
            }
            switch (chartType)
            {
                default:
                    return;
                case Chart2DTypeEnum.XYPlot:
                case Chart2DTypeEnum.Polar:
                case Chart2DTypeEnum.Radar:
                case Chart2DTypeEnum.Bubble:
                case Chart2DTypeEnum.Step:
                    {
                        int margin = 3;
                        // The line is drawn only when a pen is created; the symbol is drawn either
                        // way, sized and outlined as in DrawLegendImage.
                        Pen pen = lineStyle._createPen();
                        if (pen != null)
                        {
                            Point start = new Point(rect.X + margin, rect.Y + rect.Height / 2);
                            Point end = new Point(rect.X + rect.Width - margin, rect.Y + rect.Height / 2);
                            graphics.DrawLine(pen, start, end);
                        }
                        int symbolSize = l(Style.Font.GetHeight() * 0.6);
                        C1.Win.DorviRoBase.SymbolRenderer symbol = new C1.Win.DorviRoBase.SymbolRenderer((C1.Win.DorviRoBase.SymbolShape)symbolStyle.Shape, symbolStyle.Color, symbolSize);
                        if (!symbolStyle.OutlineColor.IsEmpty)
                        {
                            symbol.a(symbolStyle.OutlineColor);
                            if (symbolStyle.Size > 0)
                            {
                                symbol.a(symbolStyle.OutlineWidth * symbolSize / symbolStyle.Size);
                            }
                            else
                            {
                                symbol.a(1);
                            }
                        }
                        symbol.b(graphics, new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
                        symbol.g();
                        if (pen != null)
                        {
                            pen.Dispose();
                        }
                        break;
                    }
                case Chart2DTypeEnum.Pie:
                case Chart2DTypeEnum.Bar:
                case Chart2DTypeEnum.Area:
                case Chart2DTypeEnum.HiLo:
                case Chart2DTypeEnum.HiLoOpenClose:
                case Chart2DTypeEnum.Gantt:
                case Chart2DTypeEnum.Histogram:
                    {
                        // HiLo and HiLoOpenClose share the filled box here. It is filled in the
                        // line color with a fore-color outline, after the same one-fifth inset.
                        rect.Inflate(-rect.Width / 5, -rect.Height / 5);
                        Brush brush = new SolidBrush(lineStyle.Color);
                        Pen outline = new Pen(m_ChartStyle.ForeColor);
                        graphics.FillRectangle(brush, rect);
                        graphics.DrawRectangle(outline, rect);
                        outline.Dispose();
                        brush.Dispose();
                        return;
                    }
                // Uses the same candle layout as DrawLegendImage: a 3-pixel crossing line, a
                // quarter-inset body, the right half in lineColor, and the colors swapped unless
                // FillFalling is set.
                case Chart2DTypeEnum.Candle:
                    {
                        int lineWidth = 3;
                        Pen pen = new Pen(lineStyle.Color, lineWidth);
                        Point start = new Point(rect.X + lineWidth, rect.Y + rect.Height / 2);
                        Point end = new Point(rect.X + rect.Width - lineWidth, rect.Y + rect.Height / 2);
                        graphics.DrawLine(pen, start, end);
                        Color fillColor;
                        if (group.HiLoData.FillTransparent)
                        {
                            // FillTransparent makes the body take the plot area's back color;
                            // otherwise it takes the symbol color.
                            fillColor = group._chart.ChartArea.PlotArea._plotarea.Style.BackColor;
                        }
                        else
                        {
                            fillColor = symbolStyle.Color;
                        }
                        Color lineColor = lineStyle.Color;
                        if (!group.HiLoData.FillFalling)
                        {
                            Color swap = fillColor;
                            fillColor = lineColor;
                            lineColor = swap;
                        }
                        rect.Inflate(-rect.Width / 4, -rect.Height / 4);
                        SolidBrush brush = new SolidBrush(fillColor);
                        graphics.FillRectangle(brush, rect);
                        graphics.DrawRectangle(pen, rect);
                        rect.X += rect.Width / 2;
                        rect.Width /= 2;
                        brush.Color = lineColor;
                        graphics.FillRectangle(brush, rect);
                        graphics.DrawRectangle(pen, rect);
                        brush.Dispose();
                        pen.Dispose();
                        break;
                    }
            }
        }

        /// <summary>
        /// When the owning chart has a DrawLegendEntry handler, the handler receives the entry's
        /// source item and the current fore color, and may return a different text color. The
        /// source is null when the key matches no entry. That color is written into the shared
        /// m_ChartStyle only for the base label draw, then b is called on the style. Without a
        /// handler, the base draws unchanged.
        /// </summary>
        protected override void DrawEntryLabel(Graphics graphics, Rectangle rect, string text, string key)
        {
            DorviRo chart = m_owner as DorviRo;
            if (chart != null && chart.HasDrawLegendEntry)
            {
                Color foreColor = m_ChartStyle.ForeColor;
                DrawLegendEntryEventArgs e = new DrawLegendEntryEventArgs(FindEntrySource(key), foreColor);
                chart.OnDrawLegendEntry(this, e);
                m_ChartStyle.ForeColor = e.TextColor;
                base.DrawEntryLabel(graphics, rect, text, key);
                m_ChartStyle.b();
                return;
            }
            base.DrawEntryLabel(graphics, rect, text, key);
        }

        /// <summary>
        /// Ordered legend entries exposed as IChartSeriesInfo. A position in this list is the index
        /// SetSeriesRect takes. The list also tracks the smallest and largest line thickness among
        /// included series.
        /// </summary>
        internal class LegendEntryList : ArrayList, C1.Win.DorviRoBase.IChartSeriesInfo
        {
            /// <summary>
            /// Both start at the opposite extremes so the first included series sets them. With no
            /// series entries they stay unequal, so DrawLegendImage never widens pens.
            /// </summary>
            internal int minThickness = int.MaxValue;
            internal int maxThickness = int.MinValue;

            /// <summary>
            /// Builds entries group by group. Within a group, each series is added in order,
            /// followed by its visible trend lines and by the point styles tied to its index.
            /// Visible functions come after all series, then point styles whose SeriesIndex lies
            /// outside 0..seriesCount-1.
            /// </summary>
            public LegendEntryList(ChartGroupsCollection groups, bool reversed)
            {
                for (int groupCount = groups.Count, i = 0; i < groupCount; i++)
                {
                    int groupIndex = i;
                    if (reversed)
                    {
                        // Reversed walks start at the last group; with 3 groups, i = 0 reads group
                        // 2.
                        groupIndex = groupCount - i - 1;
                    }
                    ChartDataSeriesCollection seriesList = groups[groupIndex].ChartData.SeriesList;
                    PointStylesCollection pointStyles = groups[groupIndex].ChartData.PointStylesList;
                    int seriesCount = seriesList.Count;
                    FunctionsCollection functions;
                    for (int j = 0; j < seriesCount; j++)
                    {
                        int seriesIndex = j;
                        if (groups[groupIndex].LegendReversed)
                        {
                            // The group's own LegendReversed flips the series order independently
                            // of the group order; with 4 series, j = 0 reads series 3.
                            seriesIndex = seriesCount - j - 1;
                        }
                        ChartDataSeries series = seriesList[seriesIndex];
                        TrendLinesCollection trends;
                        // Series that are excluded or have LegendEntry off get no entry and do not
                        // count toward the thickness range. Their trend lines and point styles
                        // below are still considered.
                        if (series.Display != SeriesDisplayEnum.Exclude && series.LegendEntry)
                        {
                            LegendEntry seriesEntry = new LegendEntry(groupIndex, seriesIndex, series);
                            Add(seriesEntry);
                            int thickness = series.LineStyle.Thickness;
                            if (thickness > maxThickness)
                            {
                                maxThickness = thickness;
                            }
                            if (thickness < minThickness)
                            {
                                minThickness = thickness;
                            }
                        }
                        // Trend lines are filtered by SeriesIndex, so each appears right after the
                        // series it belongs to.
                        trends = groups[groupIndex].ChartData.TrendsList;
                        for (int k = 0; k < trends.Count; k++)
                        {
                            if (trends[k].LegendEntry && trends[k].Visible && trends[k].SeriesIndex == seriesIndex)
                            {
                                // Non-series entries store their position in their own collection
                                // as ItemIndex, not a series index.
                                LegendEntry trendEntry = new LegendEntry(groupIndex, k, trends[k]);
                                Add(trendEntry);
                            }
                        }
                        for (int k = 0; k < pointStyles.Count; k++)
                        {
                            if (pointStyles[k].LegendEntry && pointStyles[k].SeriesIndex == seriesIndex)
                            {
                                LegendEntry styleEntry = new LegendEntry(groupIndex, k, pointStyles[k]);
                                Add(styleEntry);
                            }
                        }
                    }
                    // Functions have no series link, so visible ones are added once per group
                    // after all series.
                    functions = groups[groupIndex].ChartData.FunctionsList;
                    for (int k = 0; k < functions.Count; k++)
                    {
                        if (functions[k].LegendEntry && functions[k].Visible)
                        {
                            LegendEntry functionEntry = new LegendEntry(groupIndex, k, functions[k]);
                            Add(functionEntry);
                        }
                    }
                    pointStyles = groups[groupIndex].ChartData.PointStylesList;
                    for (int k = 0; k < pointStyles.Count; k++)
                    {
                        if (pointStyles[k].LegendEntry)
                        {
                            // Catches point styles not attached to any series of this group, such
                            // as SeriesIndex -1, or 5 when the group has 2 series. In-range point
                            // styles were already added after their series.
                            if (pointStyles[k].SeriesIndex < 0 || pointStyles[k].SeriesIndex >= seriesCount)
                            {
                                LegendEntry styleEntry = new LegendEntry(groupIndex, k, pointStyles[k]);
                                Add(styleEntry);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Returns labels in list order, one per entry. Items that share a label give duplicate
            /// strings.
            /// </summary>
            public string[] GetLabels()
            {
                int count = Count;
                string[] labels = (string[])Array.CreateInstance(typeof(string), count);
                for (int i = 0; i < count; i++)
                {
                    ChartSeriesItem item = ((LegendEntry)this[i]).Source;
                    labels[i] = item.Label;
                }
                return labels;
            }

            /// <summary>
            /// Like GetLabels, but each label is followed by a NUL and the item's hash code, for
            /// example "Sales", NUL, "123". FindEntrySource splits on that NUL to tell apart items
            /// with equal labels.
            /// </summary>
            public string[] GetLabelsUnique()
            {
                int count = Count;
                string[] labels = (string[])Array.CreateInstance(typeof(string), count);
                for (int i = 0; i < count; i++)
                {
                    ChartSeriesItem item = ((LegendEntry)this[i]).Source;
                    labels[i] = item.Label + "\0" + item.GetHashCode().ToString();
                }
                return labels;
            }

            /// <summary>
            /// Stores the drawn rectangle for the entry at a list position; HitTestSeries and
            /// GetEntryBounds read it back. An index outside the list makes the ArrayList indexer
            /// throw.
            /// </summary>
            public void SetSeriesRect(int index, Rectangle bounds)
            {
                LegendEntry entry = (LegendEntry)this[index];
                if (entry != null)
                {
                    entry.Bounds = bounds;
                }
            }

            public override int Count
            {
                get { return base.Count; }
            }

            /// <summary>
            /// One legend row: the group it came from, the item's index within its own collection,
            /// the item itself and its last stored bounds.
            /// </summary>
            internal class LegendEntry
            {
                internal int GroupIndex;
                internal int ItemIndex;
                internal ChartSeriesItem Source;
                /// <summary>
                /// Empty until SetSeriesRect runs. An empty rectangle contains no point, so
                /// HitTestSeries skips the entry.
                /// </summary>
                internal Rectangle Bounds = Rectangle.Empty;

                internal LegendEntry(int groupIndex, int itemIndex, ChartSeriesItem source)
                {
                    GroupIndex = groupIndex;
                    ItemIndex = itemIndex;
                    Source = source;
                }
            }
        }
    }
}
