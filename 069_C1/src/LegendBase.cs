/*
 * Builds the ordered list of legend entries from the owner's chart groups when the base class
 * supplies none, and uses it for three jobs: finding an entry from its label text, hit-testing and
 * rectangle lookup by index pair, and drawing each entry's swatch. Entry bounds start empty and
 * exist only once SetSeriesRect has stored them, so hit tests and rectangle lookups depend on that
 * having happened. Data-series swatches first let the owner's DrawDataSeries handler supply a
 * brush; other entries take colors from their own line and symbol styles. Label text color can be
 * changed per entry by the owner's DrawLegendEntry handler.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Xml.Serialization;
using C1.Win.DorviRo;

/// <summary>
/// Legend for a DorviRo: draws one swatch per legend entry according to the owning group's chart
/// type, and maps mouse positions back to entries.
/// </summary>
[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
internal class LegendBase : C1.Win.DorviRoBase.baseChartLegend
{
    /// <summary>
    /// Passed to SeriesItemList as its reverse flag, so when true the chart groups are listed last
    /// to first; read and set through Get/SetShowSeriesEntries and copied by CopyFrom.
    /// </summary>
    private bool _multiColumn = false;
    public LegendBase(C1.Win.DorviRoBase.baseChartStyle style, C1.Win.DorviRo.DorviRo owner) : base(style, owner)
    {
    }

    /// <summary>
    /// Uses whatever info the base supplies; only when that is null does it build a new
    /// SeriesItemList from the owner's chart groups, ordered by the current _multiColumn value.
    /// </summary>
    protected override C1.Win.DorviRoBase.IChartSeriesInfo GetSeriesInfo()
    {
        C1.Win.DorviRoBase.IChartSeriesInfo si = base.GetSeriesInfo();
        if (si == null)
        {
            si = new SeriesItemList(((DorviRo)m_owner).ChartGroups.ChartGroupsCollection, _multiColumn);
        }
        return si;
    }

    /// <summary>
    /// The lookup and drawing methods below cast the result to SeriesItemList, so they rely on the
    /// info being of that type.
    /// </summary>
    private SeriesItemList GetLegendSeriesInfo()
    {
        return (SeriesItemList)GetSeriesInfo();
    }

    /// <summary>
    /// Accepts either a plain label or the label, '\0', hash-code form made by GetLabelsUnique. A
    /// plain label returns the first entry in list order whose target label matches; the two-part
    /// form also needs the target's hash code text to match, e.g. "Sales" then '\0' then "42" finds
    /// only a target labelled Sales whose hash code is 42. Returns null when nothing matches.
    /// </summary>
    private ILabeled FindSeries(string label)
    {
        SeriesItemList lsi = GetLegendSeriesInfo();
        string[] labelsunique = label.Split('\0');
        foreach (SeriesItemList.SeriesLegendEntry lsie in lsi)
        {
            if (lsie.Target.Label == labelsunique[0])
            {
                if (labelsunique.Length == 1 || (labelsunique.Length > 1 && labelsunique[1] == lsie.Target.GetHashCode().ToString()))
                {
                    return lsie.Target;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Same matching as the one-argument overload, and also reports the matched entry's SeriesIndex
    /// (its group index) and ItemIndex; both ref values are left unchanged when nothing matches.
    /// </summary>
    private ILabeled FindSeries(string label, ref int seriesindex, ref int legendindex)
    {
        SeriesItemList lsi = GetLegendSeriesInfo();
        string[] labelsunique = label.Split('\0');
        foreach (SeriesItemList.SeriesLegendEntry lsie in lsi)
        {
            if (lsie.Target.Label == labelsunique[0])
            {
                if (labelsunique.Length == 1 || (labelsunique.Length > 1 && labelsunique[1] == lsie.Target.GetHashCode().ToString()))
                {
                    seriesindex = lsie.SeriesIndex;
                    legendindex = lsie.ItemIndex;
                    return lsie.Target;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first entry in list order whose stored bounds contain the point, but only if its
    /// target is a ChartDataSeries; trend, function and point-style entries are passed over. Both
    /// indexes are -1 when nothing is found, and entries whose bounds were never set are
    /// Rectangle.Empty, which contains no point.
    /// </summary>
    public bool HitTestSeries(int mouseX, int mouseY, ref int seriesindex, ref int legendindex)
    {
        bool found = false;
        seriesindex = -1;
        legendindex = -1;
        SeriesItemList lsi = GetLegendSeriesInfo();
        foreach (SeriesItemList.SeriesLegendEntry lsie in lsi)
        {
            if (lsie.Bounds.Contains(mouseX, mouseY))
            {
                if (lsie.Target is ChartDataSeries)
                {
                    seriesindex = lsie.SeriesIndex;
                    legendindex = lsie.ItemIndex;
                    found = true;
                    break;
                }
            }
        }
        return found;
    }

    /// <summary>
    /// Reverse of HitTestSeries: returns the bounds of the first entry with this group index and
    /// item index, or Rectangle.Empty when none matches. Because trend, function and point-style
    /// entries carry their own collection position as ItemIndex, the pair can also match one of
    /// those.
    /// </summary>
    public Rectangle GetSeriesRect(int seriesindex, int legendindex)
    {
        Rectangle rc = Rectangle.Empty;
        SeriesItemList lsi = GetLegendSeriesInfo();
        foreach (SeriesItemList.SeriesLegendEntry lsie in lsi)
        {
            if (seriesindex == lsie.SeriesIndex && legendindex == lsie.ItemIndex)
            {
                rc = lsie.Bounds;
                break;
            }
        }
        return rc;
    }

    public override void DrawLegendImage(Graphics gr, Rectangle rc, string label, int EntryIndex)
    {
        Rectangle r1 = rc;
        int seriesindex = 0;
        int legendindex = 0;
        // If no entry matches, the indexes keep their zeros and ce is null; the non-series path
        // then draws nothing.
        ILabeled ce = FindSeries(label, ref seriesindex, ref legendindex);
        ChartDataSeries cds = ce as ChartDataSeries;
        // Trend lines, functions and point styles raise no DrawDataSeries event and are drawn from
        // their own styles.
        if (cds == null)
        {
            DrawLegendPoint(gr, r1, ce);
            return;
        }
        Chart2DTypeEnum ct = cds._group.ChartType;
        // A 3D XY plot with 3D active, or a filled radar, gets the filled-box swatch used for area
        // charts instead of a line and symbol.
        if (ct == Chart2DTypeEnum.XYPlot && cds._group.Is3DPlot && cds._group._chart._chartarea.GetPlotArea().Is3DActive() || ct == Chart2DTypeEnum.Radar && cds._group.Radar.Filled)
            ct = Chart2DTypeEnum.Area;
        DrawDataSeriesEventArgs e = null;
        switch (ct)
        {
            case Chart2DTypeEnum.XYPlot:
            case Chart2DTypeEnum.Polar:
            case Chart2DTypeEnum.Radar:
            case Chart2DTypeEnum.Bubble:
                // Each branch first raises the owner's DrawDataSeries event with the swatch
                // rectangle so a handler may supply a brush; a brush it sets is disposed after the
                // switch only when it also sets DisposeBrush.
                e = new DrawDataSeriesEventArgs(seriesindex, legendindex, new RectangleF(r1.X, r1.Y, r1.Width, r1.Height), true);
                cds._group._chart.OnDrawDataSeries(cds, e);
                int symbolMargin = 3;
                Pen pen = null;
                // A handler brush becomes a pen of the series line thickness; otherwise the series
                // line style makes the pen, and when that yields null no line is drawn.
                if (e.Brush != null)
                {
                    pen = new Pen(e.Brush, cds.LineStyle.Thickness);
                }
                else
                {
                    pen = cds.LineStyle._createPen();
                }
                if (pen != null)
                {
                    // The line runs across the swatch at its vertical middle, inset 3 pixels at
                    // each end.
                    Point p1 = new Point(r1.X + symbolMargin, r1.Y + r1.Height / 2);
                    Point p2 = new Point(r1.X + r1.Width - symbolMargin, r1.Y + r1.Height / 2);
                    gr.DrawLine(pen, p1, p2);
                }
                // The symbol is sized from the legend font, not from the series symbol size: a
                // font height of 15 gives 15 * 0.6 = 9 before ToInt.
                int symbol_size = ToInt(Style.Font.GetHeight() * 0.6);
                SymbolRenderer symbol = new SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)cds.SymbolStyle.Shape, cds.SymbolStyle.Color, symbol_size);
                if (!cds.SymbolStyle.OutlineColor.IsEmpty)
                {
                    symbol.BorderColor(cds.SymbolStyle.OutlineColor);
                    // The outline width is scaled by the same ratio as the symbol, e.g. outline 2
                    // on a size-6 symbol drawn at 9 becomes 2 * 9 / 6 = 3; a size of 0 or less
                    // would divide by zero, so width 1 is used instead.
                    if (cds.SymbolStyle.Size > 0)
                    {
                        symbol.BorderWidth(cds.SymbolStyle.OutlineWidth * symbol_size / cds.SymbolStyle.Size);
                    }
                    else
                    {
                        symbol.BorderWidth(1);
                    }
                }
                // The symbol is centred on the swatch, over the middle of the line.
                symbol.Render(gr, new PointF(r1.X + r1.Width / 2, r1.Y + r1.Height / 2));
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
                //shrink the rectangle part
                r1.Inflate(-r1.Width / 5, -r1.Height / 5);
                // The Inflate above trims a fifth of the width and height from each side, so a 20
                // x 10 swatch becomes 12 x 6, moved in by 4 and 2.
                RectangleF r2f = new RectangleF(r1.X, r1.Y, r1.Width, r1.Height);
                e = new DrawDataSeriesEventArgs(seriesindex, legendindex, r2f, true);
                cds._group._chart.OnDrawDataSeries(cds, e);
                Brush brush = null;
                if (e.Brush != null)
                {
                    brush = e.Brush;
                }
                else
                {
                    // Without a handler brush the series fill style builds one for the shrunken
                    // rectangle; the box is filled only when a brush results, but is always
                    // outlined in the legend's fore color.
                    brush = cds.FillStyle.GetBrush(r2f);
                }
                Pen linePen = new Pen(m_ChartStyle.ForeColor);
                if (brush != null)
                {
                    gr.FillRectangle(brush, r1);
                }
                gr.DrawRectangle(linePen, r1);
                linePen.Dispose();
                break;
            case Chart2DTypeEnum.HiLo:
            case Chart2DTypeEnum.HiLoOpenClose:
                //shrink the rectangle part
                r1.Inflate(-r1.Width / 5, -r1.Height / 5);
                e = new DrawDataSeriesEventArgs(seriesindex, legendindex, new RectangleF(r1.X, r1.Y, r1.Width, r1.Height), true);
                cds._group._chart.OnDrawDataSeries(cds, e);
                // Only a brush created in this branch is disposed here; a handler brush is left to
                // the DisposeBrush check after the switch.
                Brush inbrush = null, brush_create = null;

                if (e.Brush != null)
                {
                    inbrush = e.Brush;
                }
                else
                {
                    // Without a handler brush the box is filled with the series line color.
                    brush_create = new SolidBrush(cds.LineStyle.Color);
                    inbrush = brush_create;
                }
                Pen boundaryPen = new Pen(m_ChartStyle.ForeColor);
                gr.FillRectangle(inbrush, r1);
                gr.DrawRectangle(boundaryPen, r1);
                boundaryPen.Dispose();
                if (brush_create != null)
                {
                    inbrush.Dispose();
                }
                break;
            case Chart2DTypeEnum.Candle:
                e = new DrawDataSeriesEventArgs(seriesindex, legendindex, new RectangleF(r1.X, r1.Y, r1.Width, r1.Height), true);
                cds._group._chart.OnDrawDataSeries(cds, e);
                // symbolMargin serves twice here: as the 3-pixel end inset of the whisker line and
                // as that pen's width, and the same pen outlines both halves of the box.
                symbolMargin = 3;
                Pen edge_line = null;
                if (e.Brush != null)
                {
                    edge_line = new Pen(e.Brush, symbolMargin);
                }
                else
                {
                    edge_line = new Pen(cds.LineStyle.Color, symbolMargin);
                }
                Point edge1 = new Point(r1.X + symbolMargin, r1.Y + r1.Height / 2);
                Point edge2 = new Point(r1.X + r1.Width - symbolMargin, r1.Y + r1.Height / 2);
                gr.DrawLine(edge_line, edge1, edge2);
                // The left half takes the plot area's back color when the group fills
                // transparently, else the series symbol color; the right half takes the line
                // color; the two swap unless FillFalling is set.
                Color fill_back;
                if (cds._group.HiLoData.FillTransparent)
                {
                    fill_back = cds._group._chart.ChartArea.PlotArea._plotarea.Style.BackColor;
                }
                else
                {
                    fill_back = cds.SymbolStyle.Color;
                }
                Color fill_fore = cds.LineStyle.Color;
                if (!cds._group.HiLoData.FillFalling)
                {
                    Color tmp_color = fill_back;
                    fill_back = fill_fore;
                    fill_fore = tmp_color;
                }
                // The box is a quarter smaller on each side, then split: a 20 x 12 swatch gives a
                // 10 x 6 box drawn whole in fill_back, after which X moves by 5 and the width
                // halves to 5, so only the right half is redrawn in fill_fore.
                r1.Inflate(-r1.Width / 4, -r1.Height / 4);
                Brush boxbrush = null;
                SolidBrush boxbrush_create = new SolidBrush(fill_back);
                boxbrush = boxbrush_create;
                gr.FillRectangle(boxbrush, r1);
                gr.DrawRectangle(edge_line, r1);
                r1.X += r1.Width / 2;
                r1.Width /= 2;
                // Recoloring the same brush draws the right half without creating a second brush.
                boxbrush_create.Color = fill_fore;

                gr.FillRectangle(boxbrush, r1);
                gr.DrawRectangle(edge_line, r1);
                boxbrush_create.Dispose();
                edge_line.Dispose();
                break;
        }
        // Covers every branch that raised the event; e stays null for chart types not listed,
        // which draw nothing.
        if (e != null)
        {
            if (e.Brush != null && e.DisposeBrush)
            {
                e.Brush.Dispose();
            }
        }
    }

    public bool GetShowSeriesEntries()
    {
        return _multiColumn;
    }

    /// <summary>
    /// Changing the flag calls NotifyChanges; its effect on entry order reaches only a
    /// SeriesItemList built after the change.
    /// </summary>
    public void SetShowSeriesEntries(bool value)
    {
        _multiColumn = value;
        NotifyChanges();
    }

    /// <summary>
    /// Copies the base legend settings first, then this class's own flag.
    /// </summary>
    internal void CopyFrom(LegendBase s)
    {
        base.CopyFrom((C1.Win.DorviRoBase.baseChartLegend)s);
        _multiColumn = s._multiColumn;
    }

    /// <summary>
    /// Swatch for entries that are not data series: trend lines and functions get only a horizontal
    /// line from their line style, point styles are drawn according to their group's chart type,
    /// and any other target, including null, draws nothing.
    /// </summary>
    private void DrawLegendPoint(Graphics gr, Rectangle r2, ILabeled ce)
    {
        int symbolMargin = 3;

        Pen pen = null;
        if (ce is TrendLine)
        {
            TrendLine trend = (TrendLine)ce;
            pen = trend.LineStyle._createPen();
        }
        else if (ce is FunctionBase)
        {
            FunctionBase fn = (FunctionBase)ce;
            pen = fn.LineStyle._createPen();
        }
        else if (ce is PointStyle)
        {
            PointStyle ps = (PointStyle)ce;
            // A point style uses its own line and symbol styles with the group of the chart data
            // it belongs to.
            DrawLegendPoint(gr, r2, ps.PointStyles.ChartData._group, ps.LineStyle, ps.SymbolStyle);
            return;
        }
        if (pen != null)
        {
            Point p1 = new Point(r2.X + symbolMargin, r2.Y + r2.Height / 2);
            Point p2 = new Point(r2.X + r2.Width - symbolMargin, r2.Y + r2.Height / 2);
            gr.DrawLine(pen, p1, p2);
            pen.Dispose();
        }
    }

    /// <summary>
    /// Same layout as DrawLegendImage but without raising DrawDataSeries, taking all colors from
    /// the given styles; HiLo and HiLoOpenClose here share the plain box branch.
    /// </summary>
    private void DrawLegendPoint(Graphics gr, Rectangle r2, ChartGroup g, ChartLineStyle lineStyle, ChartSymbolStyle symbolStyle)
    {
        Chart2DTypeEnum ct = g.ChartType;
        // Same mapping of 3D XY plots and filled radars to the area swatch as in DrawLegendImage.
        if (ct == Chart2DTypeEnum.XYPlot && g.Is3DPlot && g._chart._chartarea.GetPlotArea().Is3DActive() || ct == Chart2DTypeEnum.Radar && g.Radar.Filled)
            ct = Chart2DTypeEnum.Area;

        switch (ct)
        {
            case Chart2DTypeEnum.XYPlot:
            case Chart2DTypeEnum.Polar:
            case Chart2DTypeEnum.Radar:
            case Chart2DTypeEnum.Bubble:
                int symbolMargin = 3;
                Pen pen = lineStyle._createPen();
                if (pen != null)
                {
                    Point p1 = new Point(r2.X + symbolMargin, r2.Y + r2.Height / 2);
                    Point p2 = new Point(r2.X + r2.Width - symbolMargin, r2.Y + r2.Height / 2);
                    gr.DrawLine(pen, p1, p2);
                }
                int symbol_size = ToInt(Style.Font.GetHeight() * 0.6);
                SymbolRenderer symbol = new SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)symbolStyle.Shape, symbolStyle.Color, symbol_size);
                if (!symbolStyle.OutlineColor.IsEmpty)
                {
                    symbol.BorderColor(symbolStyle.OutlineColor);
                    if (symbolStyle.Size > 0)
                    {
                        // Same font-based size scaling and zero-size guard as in DrawLegendImage.
                        symbol.BorderWidth(symbolStyle.OutlineWidth * symbol_size / symbolStyle.Size);
                    }
                    else
                    {
                        symbol.BorderWidth(1);
                    }
                }
                symbol.Render(gr, new PointF(r2.X + r2.Width / 2, r2.Y + r2.Height / 2));
                symbol.ReleaseResources();
                if (pen != null)
                {
                    pen.Dispose();
                    pen = null;
                }
                break;
            case Chart2DTypeEnum.Pie:
            case Chart2DTypeEnum.Bar:
            case Chart2DTypeEnum.Area:
            case Chart2DTypeEnum.HiLo:
            case Chart2DTypeEnum.HiLoOpenClose:
            case Chart2DTypeEnum.Gantt:
                //shrink the rectangle part
                r2.Inflate(-r2.Width / 5, -r2.Height / 5);
                // A solid fill of the line color, outlined in the legend fore color, on a box
                // trimmed by a fifth of each dimension on each side.
                Brush brush = new SolidBrush(lineStyle.Color);
                Pen linePen = new Pen(m_ChartStyle.ForeColor);
                gr.FillRectangle(brush, r2);
                gr.DrawRectangle(linePen, r2);
                linePen.Dispose();
                brush.Dispose();
                break;
            case Chart2DTypeEnum.Candle:
                symbolMargin = 3;
                Pen edge_line = new Pen(lineStyle.Color, symbolMargin);
                Point edge1 = new Point(r2.X + symbolMargin, r2.Y + r2.Height / 2);
                Point edge2 = new Point(r2.X + r2.Width - symbolMargin, r2.Y + r2.Height / 2);
                gr.DrawLine(edge_line, edge1, edge2);
                Color fill_back;
                if (g.HiLoData.FillTransparent)
                {
                    fill_back = g._chart.ChartArea.PlotArea._plotarea.Style.BackColor;
                }
                else
                {
                    fill_back = symbolStyle.Color;
                }
                Color fill_fore = lineStyle.Color;
                if (!g.HiLoData.FillFalling)
                {
                    Color tmp_color = fill_back;
                    fill_back = fill_fore;
                    fill_fore = tmp_color;
                }
                // The box is a quarter smaller on each side, filled whole in fill_back, then its
                // right half in fill_fore, as in DrawLegendImage.
                r2.Inflate(-r2.Width / 4, -r2.Height / 4);
                Brush boxbrush = null;
                SolidBrush boxbrush_create = new SolidBrush(fill_back);
                boxbrush = boxbrush_create;
                gr.FillRectangle(boxbrush, r2);
                gr.DrawRectangle(edge_line, r2);
                r2.X += r2.Width / 2;
                r2.Width /= 2;
                boxbrush_create.Color = fill_fore;

                gr.FillRectangle(boxbrush, r2);
                gr.DrawRectangle(edge_line, r2);
                boxbrush_create.Dispose();
                edge_line.Dispose();
                break;
        }
    }
    /// <summary>
    /// When the owner handles DrawLegendEntry, the handler gets the target matched from EntryText
    /// and the current fore color; its TextColor is put into the shared chart style only while the
    /// base draws this label, then the old color is restored so later entries keep it.
    /// </summary>
    protected override void DrawEntryLabel(Graphics gr, Rectangle EntryRect, 
                     string EntryWritten, string EntryText)
    {
        DorviRo dorviro = m_owner as DorviRo;
        if (dorviro != null && dorviro.HasDrawLegendEntry)
        {
            Color oldc = this.m_ChartStyle.ForeColor;
            DrawLegendEntryEventArgs e = new DrawLegendEntryEventArgs(FindSeries(EntryText), this.m_ChartStyle.ForeColor);
            dorviro.OnDrawLegendEntry(this, e);
            this.m_ChartStyle.ForeColor = e.TextColor;
            base.DrawEntryLabel(gr, EntryRect, EntryWritten, EntryText);
            this.m_ChartStyle.ForeColor = oldc;
        }
        else
        {
            base.DrawEntryLabel(gr, EntryRect, EntryWritten, EntryText);
        }
    }

    /// <summary>
    /// Flattens the chart groups into the legend's entry order. Per group (last to first when
    /// reverse is true): each series, reversed if the group's LegendReversed is set, that is not
    /// Excluded and has LegendEntry, followed by the visible trend lines and the point styles tied
    /// to that series index; after all series, the visible functions; last, point styles tied to no
    /// existing series. Trend lines and point styles are listed even when their series has no entry
    /// of its own; e.g. with reverse true and two groups, group 1's entries come before group 0's.
    /// </summary>
    internal class SeriesItemList : ArrayList, C1.Win.DorviRoBase.IChartSeriesInfo
    {
        public SeriesItemList(ChartGroupsCollection gcoll, bool reverse)
        {
            int groupscount = gcoll.Count;
            for (int ci = 0; ci < groupscount; ci++)
            {
                int groupIndex = ci;
                if (reverse)
                {
                    groupIndex = groupscount - ci - 1;
                }
                ChartDataSeriesCollection dscoll = gcoll[groupIndex].ChartData.SeriesList;
                PointStylesCollection psl = gcoll[groupIndex].ChartData.PointStylesList;

                int datacount = dscoll.Count;
                for (int cj = 0; cj < datacount; cj++)
                {
                    int seriesIndex = cj;
                    if (gcoll[groupIndex].LegendReversed)
                    {
                        seriesIndex = datacount - cj - 1;
                    }
                    ChartDataSeries s = dscoll[seriesIndex];

                    if (s.Display != SeriesDisplayEnum.Exclude && s.LegendEntry)
                    {
                        SeriesLegendEntry item = new SeriesLegendEntry(groupIndex, seriesIndex, s);
                        Add(item);
                    }

                    TrendLinesCollection tl = gcoll[groupIndex].ChartData.TrendsList;
                    for (int ct = 0; ct < tl.Count; ct++)
                    {
                        if (tl[ct].LegendEntry &&  tl[ct].Visible && tl[ct].SeriesIndex == seriesIndex)
                        {
                            SeriesLegendEntry item = new SeriesLegendEntry(groupIndex, ct, tl[ct]);
                            Add(item);
                        }
                    }
                    for (int ct = 0; ct < psl.Count; ct++)
                    {
                        if (psl[ct].LegendEntry && psl[ct].SeriesIndex == seriesIndex)
                        {
                            SeriesLegendEntry item = new SeriesLegendEntry(groupIndex, ct, psl[ct]);
                            Add(item);
                        }
                    }
                }
                FunctionsCollection fl = gcoll[groupIndex].ChartData.FunctionsList;
                for (int ct = 0; ct < fl.Count; ct++)
                {
                    if (fl[ct].LegendEntry && fl[ct].Visible)
                    {
                        SeriesLegendEntry item = new SeriesLegendEntry(groupIndex, ct, fl[ct]);
                        Add(item);
                    }
                }
                psl = gcoll[groupIndex].ChartData.PointStylesList;
                for (int ct = 0; ct < psl.Count; ct++)
                {
                    if (psl[ct].LegendEntry)
                    {
                        // Point styles with an in-range index were already listed under their
                        // series; this pass takes only those whose index is below 0 or at least
                        // the series count.
                        if (psl[ct].SeriesIndex < 0 || psl[ct].SeriesIndex >= datacount)
                        {
                            SeriesLegendEntry item = new SeriesLegendEntry(groupIndex, ct, psl[ct]);
                            Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Labels in list order, so index i here matches entry i and the index given to
        /// SetSeriesRect.
        /// </summary>
        public string[] GetLabels()
        {
            int n = Count;
            string[] result = (string[])Array.CreateInstance(typeof(string), n);
            for (int i = 0; i < n; i++)
            {
                ILabeled el = ((SeriesLegendEntry)this[i]).Target;
                result[i] = el.Label;
            }
            return result;
        }

        /// <summary>
        /// Appends '\0' and the target's hash code text to each label so FindSeries can tell apart
        /// entries that share a label.
        /// </summary>
        public string[] GetLabelsUnique()
        {
            int n = Count;
            string[] result = (string[])Array.CreateInstance(typeof(string), n);
            for (int i = 0; i < n; i++)
            {
                ILabeled el = ((SeriesLegendEntry)this[i]).Target;
                result[i] = el.Label + '\0' + el.GetHashCode().ToString();
            }
            return result;
        }

        /// <summary>
        /// Stores the drawn bounds for entry i, which HitTestSeries and GetSeriesRect later read; i
        /// must be a valid list index.
        /// </summary>
        public void SetSeriesRect(int i, Rectangle rect)
        {
            SeriesLegendEntry item = (SeriesLegendEntry)this[i];
            if (item != null)
            {
                item.Bounds = rect;
            }
        }
        public override int Count
        {
            get
            {
                return base.Count;
            }
        }

        /// <summary>
        /// SeriesIndex holds the group index given to the constructor, and ItemIndex holds the
        /// series index for a series or the item's position in its own trend, function or
        /// point-style collection; Bounds stays Rectangle.Empty until SetSeriesRect sets it.
        /// </summary>
        internal class SeriesLegendEntry
        {
            internal int SeriesIndex;
            internal int ItemIndex;
            internal Rectangle Bounds = Rectangle.Empty;
            internal ILabeled Target;

            internal SeriesLegendEntry(int groupIndex, int legendIndex, ILabeled ce)
            {
                SeriesIndex = groupIndex;
                ItemIndex = legendIndex;
                Target = ce;                
            }
        }
    }
}
