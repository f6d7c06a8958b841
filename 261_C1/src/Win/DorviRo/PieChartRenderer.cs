/*
 * Lays out and draws pie charts for one chart group. Each point index is a layer whose slices are
 * the series values at that index. Layers are drawn as a grid of separate pies, or, when stacked,
 * as concentric rings around one center. DrawContent first asks CalcPieDiameter, which uses
 * TextSize for value-label extents, for the largest square cell and the grid shape. For each layer
 * it then sums the values, sizes a rectangle and draws the slices in 2D with GDI+, through the
 * painter engine, or as 3D PieSlice objects that are projected and painted once the layer is
 * collected. Layer sums, radii, centers and per-slice angles go into a PieSeriesContext stored as
 * the group's plot cache.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.DorviRoBase;
using System.ComponentModel;
using System.Drawing.Design;
using Ui.Util.VisualEffects;

namespace C1.Win.DorviRo
{
	#region PieChartRenderer
    /// <summary>
    /// Renderer for pie charts of a chart group; DrawContent does the drawing and the private
    /// members serve it.
    /// </summary>
    [TypeConverter(typeof(dorviRoTypeConverter))]
	internal class PieChartRenderer : SeriesRenderer
	{
        /// <summary>
        /// Passed to ApplyMargins when the clip rectangle for the pies and their labels is derived
        /// from the item rectangle.
        /// </summary>
        private const int maxPieLabelGap = 5;

		public PieChartRenderer(ChartControl layoutBase, ChartGroup chartGroup):base(layoutBase, chartGroup)
		{
		}

        /// <summary>
        /// Pie settings read from the group: the start angle subtracted from every slice start, the
        /// default explode offset in percent, and the hole size as a percent of the diameter.
        /// </summary>
        private int PieStart { get { return chartGroup.Pie.Start; } }
        private int PieOtherOffset { get { return chartGroup.Pie.OtherOffset; } }
        private int PieInnerRadius { get { return chartGroup.Pie.InnerRadius; } }

        /// <summary>
        /// Finds the largest pie diameter for itemCount cells by trying every column count from 1
        /// to itemCount, with the row count derived through ToPixelPair. The winning grid is
        /// reported as maxLevel columns by maxItemCount rows. labelRect carries the value-label
        /// size and its offset from a pie's top-left corner, and margins carries the spare space
        /// per gap. Returns 0 when there are no items or the rectangle is empty, which DrawContent
        /// treats as nothing to draw.
        /// </summary>
        private int CalcPieDiameter(Graphics g, int itemCount, Rectangle rect, int gap, out Rectangle labelRect, out int maxItemCount, out int maxLevel, out Size margins)
        {
            // Outputs are set before the early returns, so callers always get defined values.
            labelRect = Rectangle.Empty;
            margins = Size.Empty;
            maxLevel = itemCount;
            maxItemCount = 1;
            if (itemCount < 1)
                return 0;
            if (rect.Height <= 0 || rect.Width <= 0)
                return 0;

            bool isVertical = GetPlotContext().GetAnnotationAxis().IsVerticalAxis;
            bool isStacked = chartGroup._isStacked;
            int ret = 0;
            for (int level = 1; level <= itemCount; level++)
            {
                int standardItemCount = ToPixelPair(itemCount + (level - 1), level);
                int w1 = ToPixelPair(rect.Width, level);
                int h1 = ToPixelPair(rect.Height, standardItemCount);
                // Stacked pies draw no per-pie value labels, so no label space is reserved for
                // them.
                Size size = isStacked? Size.Empty: TextSize(g, new Size(w1, h1));
                if (!size.IsEmpty)
                {
                    // With a vertical annotation axis the labels sit beside each pie and take
                    // width; otherwise they sit above or below and take height.
                    if (isVertical)
                        w1 -= size.Width + gap;
                    else
                        h1 -= size.Height + gap;
                }
                // A pie needs a square, so the smaller side limits the diameter; only a strictly
                // larger diameter replaces the best so far, so ties keep the layout with fewer
                // columns.
                if (h1 < w1)
                    w1 = h1;
                if (w1 > ret)
                {
                    ret = w1;
                    maxLevel = level;
                    maxItemCount = standardItemCount;
                    labelRect.Size = size;
                }
            }
            // The diameter is recomputed from the raw cell size without the label deduction; label
            // space is taken back out of the margins below.
            var cellSize = new Size(ToPixelPair(rect.Width, maxLevel), ToPixelPair(rect.Height, maxItemCount));
            ret = (cellSize.Width < cellSize.Height ? cellSize.Width : cellSize.Height);

            // margins starts as the space left over after maxLevel pies across and maxItemCount
            // pies down.
            margins = rect.Size;
            margins.Width -= maxLevel * ret;
            margins.Height -= maxItemCount * ret;
            if (!labelRect.Size.IsEmpty)
            {
                if (isVertical)
                {
                    margins.Width -= maxLevel * (labelRect.Width + gap);
                    // When labels do not fit, the overflow is split over the columns and taken off
                    // the diameter, and the height freed by the smaller pies goes back into the
                    // height margin. Example: width 300, 3 columns, diameter 90, label width 20,
                    // gap 10 leave 30, minus 3 times 30 gives -60, so adjust is -20 and the
                    // diameter 70; 3 times 70 plus 3 times 30 fills the 300 exactly.
                    if (margins.Width < 0)
                    {
                        int adjust = margins.Width / maxLevel;
                        ret += adjust;
                        margins.Height -= adjust * maxItemCount;
                        margins.Width = 0;
                    }
                }
                else
                {
                    // Same as the vertical case, with rows and heights in place of columns and
                    // widths.
                    margins.Height -= maxItemCount * (labelRect.Height + gap);
                    if (margins.Height < 0)
                    {
                        int adjust = margins.Height / maxItemCount;
                        ret += adjust;
                        margins.Width -= adjust * maxLevel;
                        margins.Height = 0;
                    }
                }
                // The label position is relative to the pie's top-left corner: north and west put
                // it before the pie at a negative offset, south and east after it, and any other
                // compass leaves both offsets zero. DrawContent reads a nonzero X as a side label
                // and a nonzero Y as a label above or below.
                switch (GetPlotContext().GetAnnotationAxis().AxisCompass)
                {
                    case CompassEnum.North:
                        labelRect.Y = -labelRect.Height - gap / 2;
                        break;
                    case CompassEnum.South:
                        labelRect.Y = ret + gap / 2;
                        break;
                    case CompassEnum.East:
                        labelRect.X = ret + gap / 2;
                        break;
                    case CompassEnum.West:
                        labelRect.X = -labelRect.Width - gap / 2;
                        break;
                }
            }

            // Leftover space is spread over the gaps around and between cells; n cells have n plus
            // one gaps.
            margins.Width /= (maxLevel + 1);
            margins.Height /= (maxItemCount + 1);
            return ret;
        }

        /// <summary>
        /// Measures the largest width and the largest height among the non-empty value-label texts
        /// of the annotation axis, each limited to maxSize. Returns Size.Empty unless the axis is
        /// visible, uses value labels and has at least one. When g is null, a temporary Graphics is
        /// created from the chart and disposed on both the normal and the exception path; any
        /// exception yields Size.Empty.
        /// </summary>
        private Size TextSize(Graphics g, Size maxSize)
        {
            Size ret = Size.Empty;
            Axis2 annotation = GetPlotContext().GetAnnotationAxis();
            if (annotation.Visible && annotation.AnnotationMethod == AnnotationMethodEnum.ValueLabels && annotation.ValueLabels.Count > 0)
            {
                Graphics tempGraphics = null;
                try
                {
                    tempGraphics = (g == null) ? GetChart().CreateGraphics() : g;
                    Size size = ret;
                    foreach (ValueLabel valueLabel in annotation.ValueLabels)
                    {
                        string text = valueLabel.Text;
                        if (text != null && text.Length > 0)
                        {
                            Size s = annotation.m_ChartStyle.GetContentSize(tempGraphics, maxSize, text, (Image)null);
                            if (s.Width > size.Width)
                                size.Width = s.Width;
                            if (s.Height > size.Height)
                                size.Height = s.Height;
                        }
                    }
                    // A zero in either dimension is reported as empty, so callers reserve no label
                    // space at all.
                    if (size.Width <= 0 || size.Height <= 0)
                        size = Size.Empty;
                    ret = size;
                    if (g == null && tempGraphics != null)
                    {
                        tempGraphics.Dispose();
                        tempGraphics = null;
                    }
                }
                catch
                {
                    if (g == null && tempGraphics != null)
                    {
                        tempGraphics.Dispose();
                        tempGraphics = null;
                    }
                    ret = Size.Empty;
                }
            }
            return ret;
        }

        /// <summary>
        /// Keeps degrees as degrees and only sets the direction: the angle is negated for clockwise
        /// pies. Slices pass their sweep in as -y, so pies that are not clockwise get negative
        /// sweeps and clockwise ones get positive sweeps.
        /// </summary>
        private double AngleToRadian(double angle)
        {
            if (chartGroup.Pie.Clockwise)
                return -angle;
            else
                return angle;
        }

        /// <summary>
        /// Moves a slice rectangle outward along the middle of its arc: angle2 is the sweep, so
        /// angle1 plus half the sweep is the bisector in degrees. The distance is a percent of the
        /// radius; width 160 and percent 25 give 25 times 160 times 0.005, a shift of 20.
        /// </summary>
        private Rectangle Offset(Rectangle rect, int percent, double angle1, double angle2)
        {
            double angle = (angle1 + angle2 / 2) * Math.PI/180;
            double distance = percent * rect.Width * 0.005;
            rect.Offset(ToPixelDouble(distance * Math.Cos(angle)), ToPixelDouble(distance * Math.Sin(angle)));
            return rect;
        }

        /// <summary>
        /// Shrinks rect in place to the hole ellipse, innerRadius percent of the original size, and
        /// XORs that ellipse into the current clip so fills skip the hole. Example: width 200 and
        /// innerRadius 40 inflate by -60 per side, leaving an 80-wide hole. Returns the previous
        /// clip for the caller to restore, or null when there is no hole, which tells callers that
        /// nothing needs restoring. The shrunken rect is later used to outline the hole.
        /// </summary>
        private Region SetInnerRadius(Graphics g, ref RectangleF rect, int innerRadius)
        {
            if(innerRadius <= 0) 
                return null;
            Region oldRegion = g.Clip;
            float xr = - rect.Width * 0.005f * (100 - innerRadius),
                yr = - rect.Height * 0.005f * (100 - innerRadius);
            rect = RectangleF.Inflate(rect, xr, yr);
            GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(rect);
            Region region = g.Clip;
            region.Xor(gp);
            g.Clip = region;
            gp.Dispose();
            return oldRegion;
        }

        /// <summary>
        /// Draws all pies of the group and rebuilds the group's plot cache, one layer per point
        /// index; each layer is either a separate pie in its own grid cell or, when stacked, a ring
        /// inside the previous one.
        /// </summary>
        override public void DrawContent(Graphics g, Rectangle chartRect)
        {
            // Cleared first, so a hidden item or an early return leaves no cache from an earlier
            // paint.
            chartGroup._plotCache = null;
            if (chartItem.Visible == false)
                return;

            // The state saved here is restored on both exits below it, undoing the clip set
            // further down.
            GraphicsState gstate = g.Save();
            bool apply3D = false;
            bool isStacked = chartGroup.Stacked;

            EllipseList o3d = null;

            // In 3D the slices of a layer are collected in o3d and painted together once the layer
            // is complete.
            apply3D = chartItem._chartStyle.Is3D && chartGroup.Use3D;
            if (apply3D) 
            {
                o3d = new EllipseList();
                chartItem._chartStyle._SaveVisualState();
            }

            Rectangle clipRect = chartItem._rect;
            chartItem.ApplyMargins(ref clipRect, maxPieLabelGap);
            g.SetClip(clipRect);

            ChartData data = chartGroup.ChartData;
            int itemCount = data.SeriesList.Count;
            int pointCount = 0;
            int pieOffset = PieOtherOffset;
            int innerRadius = PieInnerRadius;

            Rectangle shadowrect = System.Drawing.Rectangle.Empty;
            int maxpoints = 0; 

            // Finds the longest non-excluded series, which sets the number of layers. Also finds
            // the largest explode offset among the group, the series and the point styles, which
            // sets how far each pie is shrunk to make room.
            foreach (ChartDataSeries data1 in data.SeriesList) 
            {
                if ((data1.Display == SeriesDisplayEnum.Exclude))
                    continue;
                maxpoints = data1.PointData.Length;
                if (maxpoints <= 0)
                    continue;
                if (maxpoints > pointCount) pointCount = maxpoints;
                if (data1.Offset > pieOffset) pieOffset = data1.Offset;
            }
            int offset1 = data.PointStylesList.GetMaxOffset();
            if (offset1 > pieOffset) pieOffset = offset1;

            Rectangle labelRect = Rectangle.Empty;
            Size margins = Size.Empty;

            const int itemSpace = 10;

            // Stacked rings share one cell; otherwise each point index gets its own cell.
            int maxLine = isStacked? 1: pointCount;
            int maxItemCount, maxLevel;
            int diameter = CalcPieDiameter(g, maxLine, clipRect, itemSpace, out labelRect, out maxItemCount, out maxLevel, out margins);
            if (diameter <= 0)
            {
                g.Restore(gstate);
                return;
            }
            bool hasLabel = !labelRect.Size.IsEmpty;

            Rectangle rect = new Rectangle(clipRect.X, clipRect.Y, diameter, diameter);
            float lastCenter = 0;// center of last stacked pie ( sum of offsets - add to pie radius)
            PieSeriesContext plotProps = new PieSeriesContext(chartItem, chartGroup, ToRectangleF(clipRect), maxItemCount, maxLevel, itemCount, pointCount);
            chartGroup._plotCache = plotProps;
            bool drawCustomSeries = GetChart().HasDrawDataSeries;
            // When the painter engine is used, shapes are gathered in renderObjects and rendered
            // once at the end instead of drawn directly.
            ObjectList renderObjects = usesEngine? new ObjectList(): null;

            // Draw pies
            // no empty layers (in range [0;pointCount))

            for (int j = 0; j < pointCount; j++) 
            {
                //sum for pie
                double ysum = 0.0, y;
                // The first pass sums the positive, non-hole values of this layer; a series
                // shorter than j contributes data.Hole instead of a value.
                int n = 0;
                foreach ( ChartDataSeries data1 in data.SeriesList) 
                {
                    if ((data1.Display == SeriesDisplayEnum.Exclude))
                        continue;

                    maxpoints = data1.PointData.Length;
                    if(maxpoints > 0)
                    {
                        if (j < maxpoints)
                            y = data1.Y.GetDouble(j);
                        else
                            y = data.Hole;

                        if(!data1.IsHole(y) && y > 0)
                            ysum += y;
                        n++;
                    }
                }

                plotProps.SetLayerSum(j, ysum);
                double start = 0; // start angle of pie
                n = 0;

                // we can have 3 different sizes:
                // every pie is separated
                // the same pie is stacked in radar like rings
                // multiple pies are stacked in bar style

                // we first calculate the allocated space then center the pie
                Rectangle drawRect = rect;

                if (isStacked)
                {
                    // every pie takes a fixed percentage ( plus one fixed amount )
                    int multiple = apply3D ? 0 : innerRadius;
                    // Each ring is inset by an equal step so the innermost ring ends at the hole.
                    // Example: diameter 200, 4 points and innerRadius 20 give a step of 200 times
                    // 0.8 over 8, that is 20 per side, so the rings are 200, 160, 120 and 80 wide
                    // and the hole is 40, the size a fifth ring would have. In 3D the hole is
                    // ignored and the full width is divided.
                    double gp = (double)j * (double)diameter * (1.0 - 0.01 * multiple) / (2 * pointCount);
                    drawRect.Inflate((int)-gp, (int)-gp);
                    drawRect.X += margins.Width;
                    drawRect.Y += margins.Height;
                    // The outermost ring's rectangle is kept because in 2D stacked mode the hole
                    // for every layer is cut from it.
                    if (j == 0)
                        shadowrect = drawRect;
                }
                else
                {
                    // A cell spans the pie, one margin and, when labels sit beside (X nonzero) or
                    // above or below (Y nonzero), the label plus spacing. The pie goes to column j
                    // modulo maxLevel and to the row given by ToPixelPair. It is pushed right or
                    // down past a label placed before it at a negative offset.
                    Size takenSize = new Size(diameter + margins.Width + (labelRect.X != 0 ? labelRect.Width + itemSpace : 0)
                        , diameter + margins.Height + (labelRect.Y != 0 ? labelRect.Height + itemSpace : 0));
                    drawRect.X += ((j % maxLevel) * takenSize.Width + margins.Width - (labelRect.X < 0? labelRect.X -itemSpace: 0));
                    drawRect.Y += (ToPixelPair(j, maxLevel) * takenSize.Height + margins.Height - (labelRect.Y < 0? labelRect.Y -itemSpace: 0));

                    // shrink rectangle by a twentieth of the diameter
                    drawRect.Inflate(ToPixelPair(-diameter, 20), ToPixelPair(-diameter, 20));
                }
                // Layer centers are recorded before the explode shrink, which keeps the center
                // unchanged.
                plotProps.CenterCache[j].X   = drawRect.X + drawRect.Width / 2;
                plotProps.CenterCache[j].Y   = drawRect.Y + drawRect.Height / 2;

                // draw the unstacked textbox now
                if(!isStacked && hasLabel)
                {
                    Rectangle annoRect = drawRect;
                    // The label goes below or above the pie when only Y was set and beside it when
                    // only X was set; value label j belongs to pie j.
                    if(labelRect.X == 0)
                    {
                        annoRect.Y += (labelRect.Y > 0? drawRect.Height + itemSpace / 2: labelRect.Y - itemSpace/2);
                        annoRect.Height = labelRect.Height;
                    }
                    else if(labelRect.Y == 0)
                    {
                        annoRect.X += (labelRect.X > 0? drawRect.Width + itemSpace / 2: labelRect.X - itemSpace/2);
                        annoRect.Width = labelRect.Width;
                    }
                    Axis2 annotation = GetPlotContext().GetAnnotationAxis();
                    if (annotation.ValueLabels.Count > j)
                    {
                        ValueLabel valueLabel = annotation.ValueLabels[j];
                        if (valueLabel != null && !string.IsNullOrEmpty(valueLabel.Text))
                        {
                            annotation.Style.DrawContent(g, annoRect, valueLabel.Text, null);
                        }
                    }
                }

                // pie offset
                if ((pieOffset > 0) && (!isStacked))
                {	//take a narrower rectangle (keeping center) if there is pie offset
                    // Shrinks the pie so an exploded slice still fits in the cell: each side loses
                    // width times 0.5 times p over p plus 100. Example: width 200 and offset 25
                    // lose 20 per side, leaving radius 80, and a 25 percent explode of 80 is 20,
                    // which reaches back to the original radius of 100.
                    int offSetInPixels = ToPixelDouble(drawRect.Width * 0.5 * ((double)pieOffset / (pieOffset + 100)));
                    drawRect.Inflate(-offSetInPixels, -offSetInPixels);
                }
                // data available to PieLabel
                if (isStacked)
                    plotProps.SetLayerRadius(j, ToPixelInt(drawRect.Width));
                else
                    plotProps.SetLayerRadius(ToPixelInt(drawRect.Width));

                // n is advanced for excluded series too, so it stays equal to the SeriesList index
                // used for point styles and plot-cache entries.
                n = 0;
                //draw slices n != -1
                foreach (ChartDataSeries data1 in data.SeriesList) 
                {
                    if ((data1.Display == SeriesDisplayEnum.Exclude))
                    {
                        n++;
                        continue;
                    }
                
                    maxpoints = data1.PointData.Length;
                    if(maxpoints > 0)
                    {
                        if (j < maxpoints)
                            y = data1.Y.GetDouble(j);
                        else
                            y = data.Hole;
                            
                        if ((!data.IsHole(y)) && (y > 0) && (ysum != 0))
                        {
                            // Sweeps are in degrees. The last series instead takes what is left of
                            // 360, worked out from the accumulated start, so rounding leaves no
                            // gap. Example: values 1, 1 and 1 give 120 and 120, and then 360 minus
                            // 240.
                            if (n < (itemCount - 1))
                                y = (360.0 * y) / ysum;
                            else // last slice -> make pie the seemingly from 2*M_PI;
                                y = 360 + AngleToRadian(start);
                            Brush brush = null;
                            Pen pen = null;
                            // The slice start angle is taken relative to the configured pie start.
                            double angle1 = start - PieStart;
                            Rectangle dr = drawRect;
                            PointStyle fillCode = data.PointStylesList.GetStyle(n, j);
                            // A point style's offset wins over the series offset, and explode is
                            // applied only to separate pies.
                            int multiple = fillCode != null ? fillCode.Offset : data1.Offset;
                            if (multiple > 0 && (!isStacked))
                            {
                                dr = Offset(drawRect, multiple, angle1, AngleToRadian(-y));
                                if (apply3D)
                                {
                                    // In 3D the vertical part of the explode shift is
                                    // foreshortened by the sine of the elevation; at 30 degrees a
                                    // 20-pixel shift becomes 10.
                                    float diff = drawRect.Y - dr.Y;
                                    diff = (float)(Math.Sin(chartItem._chartStyle.Elevation * Math.PI / 180) * diff);
                                    dr.Y = (int)(drawRect.Y - diff);
                                }
                                else
                                    plotProps.SetCenterOffset(n, j, dr.X + ToPixelInt(dr.Width), dr.Y + ToPixelInt(dr.Height), angle1, AngleToRadian(-y));
                            }
                            else if (!apply3D)
                                plotProps.SetCenterOffset(n, j, drawRect.X + ToPixelInt(drawRect.Width), drawRect.Y + ToPixelInt(drawRect.Height), angle1, AngleToRadian(-y));

                            RectangleF rf = new RectangleF(dr.X, dr.Y, dr.Width, dr.Height);
                            DrawDataSeriesEventArgs args = null;
                            // Event args are built only when a DrawDataSeries handler exists; a
                            // brush set by the handler takes priority over the point style and the
                            // series fill.
                            if (drawCustomSeries)
                                args = new DrawDataSeriesEventArgs(groupIndex, n, rf);
                            // Only Include and ExcludeHoles series get a brush and a pen. For
                            // other display settings both stay null, so in direct drawing the
                            // slice keeps its angle but nothing is filled or outlined.
                            if (data1.Display == SeriesDisplayEnum.Include || data1.Display == SeriesDisplayEnum.ExcludeHoles)
                            {
                                // In 3D the event is raised later, when the slice tops are drawn,
                                // so it is skipped here to avoid raising it twice.
                                if (!apply3D && drawCustomSeries)
                                    GetChart().OnDrawDataSeries(data1, args);
                                if (args != null && args.Brush != null)
                                    brush = args.Brush;
                                else if (fillCode != null)
                                    brush = fillCode.FillStyle.ToBrush(rf);
                                else
                                    brush = data1.FillStyle.ToBrush(rf);
                                
                                if (IsGroupEnabled())
                                    ApplyFillStyle(ref pen, data1.FillStyle);
                                else
                                    pen = new Pen(brush);
                            }
                            // There are three routes: 3D slices are deferred to o3d, the engine
                            // path turns the slice into a render object, and otherwise the slice
                            // is drawn directly with GDI+.
                            if(apply3D)
                                o3d.Add(new PieSlice(n, j, pen, brush, dr, (float)angle1, (float)AngleToRadian(-y), innerRadius));
                            else if(renderObjects != null)
                            {
                                var color = GetBrushColor(brush);
                                if(innerRadius > 0 && !isStacked)
                                {
                                    // The inner ellipse uses the same percentages as
                                    // SetInnerRadius.
                                    float xr = -dr.Width * 0.005f * (100 - innerRadius),
                                        yr = -dr.Height * 0.005f * (100 - innerRadius);
                                    RectangleF inert = RectangleF.Inflate(dr, xr, yr);
                                    renderObjects.Add(new PartialPie(color, dr, inert, (float)angle1, (float)AngleToRadian(-y)));
                                }
                                else
                                    renderObjects.Add(new FullPie(color, dr, (float)angle1, (float)AngleToRadian(-y)));
                            }
                            else
                            {
                                Region oldRegion = null;
                                RectangleF rectf = dr;
                                if (innerRadius > 0)
                                {
                                    // Stacked rings cut the hole from the outer ring's rectangle,
                                    // so all layers share one hole.
                                    if (isStacked)
                                        rectf = shadowrect;
                                    oldRegion = SetInnerRadius(g, ref rectf, innerRadius);
                                }
                                if (brush != null)
                                    g.FillPie(brush, dr, (float)angle1, (float)(AngleToRadian(-y)));
                                if (pen != null)
                                    g.DrawPie(pen, dr, (float)angle1, (float)(AngleToRadian(-y)));
                                // After the fill, the clip is restored and the edge of the hole is
                                // outlined with the shrunken rectangle.
                                if (oldRegion != null)
                                {
                                    Region preRegion = g.Clip;
                                    g.Clip = oldRegion;
                                    preRegion.Dispose();
                                    if (pen != null)
                                        g.DrawArc(pen, rectf, (float)angle1, (float)(AngleToRadian(-y)));
                                }
                            }
                            // start accumulates the signed sweeps, so the next slice begins where
                            // this one ended and the last slice can close the circle.
                            start += AngleToRadian(-y);

                            // post drawing job
                            if (o3d == null)
                            {
                                // In 3D the pen belongs to the PieSlice and is disposed after the
                                // slice is painted, so it is kept here.
                                if (pen != null) pen.Dispose();
                                if (brush != null && args != null)
                                    args.DisposeBrush();
                            }
                        }
                        else
                        {
                            // A hole, a non-positive value or a zero layer sum records data.Hole
                            // as the center with zero angles, marking the slice as absent.
                            plotProps.SetCenterOffset(n, j, data.Hole, data.Hole, 0, 0);
                        }
                    }
                    n++;
                }
                // Draw in 3D mode
                if (o3d != null)
                {
                    // The side-wall thickness is Depth percent of the width times the cosine of
                    // the elevation. The ellipse's projected height is the sine of the elevation
                    // times the rectangle height. When both together exceed the rectangle,
                    // everything is scaled down to fit, and dzz centers the result vertically.
                    // Example: a 100-pixel square, Depth 50 and elevation 60 give 25 and about
                    // 86.6, about 111.6 in total, so hScale is about 0.896 and dzz is 0.
                    float height = (float)(chartItem._chartStyle.Depth * drawRect.Width / 100
                        * Math.Cos(chartItem._chartStyle.Elevation * Math.PI / 180));
                    float dz0 = (float)(Math.Sin(chartItem._chartStyle.Elevation * Math.PI / 180) * drawRect.Height);
                    float dz = dz0 + height;

                    float hScale = 1f;
                    if (dz > drawRect.Height)
                    {
                        hScale = drawRect.Height / dz;
                        height *= hScale;
                        dz *= hScale;
                    }
                    float dzz = (drawRect.Height - dz) / 2;

                    if (isStacked)
                        plotProps.SetLayerRadius(j, drawRect.Width * hScale / 2d, dz0 * hScale / 2);
                    else
                        plotProps.SetMaxRadius(drawRect.Width * hScale / 2d, dz0 * hScale / 2);

                    // The vertical offset of the drawing is stored in the plot cache.
                    plotProps.m_offsetZ = (int)dzz;

                    ShapeList hp = new ShapeList();
                    foreach (PieSlice o35 in o3d)
                    {
                        // Each slice becomes a flattened ellipse of height dz0, shifted down by
                        // dzz.
                        RectangleF rr = new RectangleF(o35.Bounds.X, o35.Bounds.Y, o35.Bounds.Width, dz0);
                        rr.Y += dzz;

                        // Scaling shrinks the width as well, and X moves by half the lost width so
                        // the pie stays centered.
                        if (hScale != 1)
                        {
                            // determine pie location and size after scaling
                            rr.X += drawRect.Width * (1 - hScale) / 2;
                            rr.Height *= hScale;
                            rr.Width *= hScale;
                        }

                        if (isStacked)
                        {	// save the ellipse center
                            // Stacked rings are aligned on the first layer's vertical center so
                            // the flattened rings stay concentric.
                            if (j == 0)
                                lastCenter = rr.Y + rr.Height / 2;
                            else
                            {	// align top y with its center
                                rr.Y = lastCenter - rr.Height / 2;
                            }
                        }
                        
                        // this will be set to plot property later
                        double a0 = plotProps.GetProjectedAngle(j, o35.StartAngle * (Math.PI / 180), true);
                        double a1 = plotProps.GetProjectedAngle(j, (o35.StartAngle + o35.SweepAngle) * (Math.PI / 180), true);
                        if (a1 < a0) a1 += 2 * Math.PI;

                        //if angle == 360 make sure last pt - first pt= 360;
                        if (o35.SweepAngle == 360) a1 = a0 + 2 * Math.PI;

                        //image angles in degrees
                        float angle1 = (float)(a0 * 180 / Math.PI);
                        float angle2 = (float)((a1 - a0) * 180 / Math.PI);

                        // The projected center and angles overwrite the 2D values recorded
                        // earlier, and the slice keeps them for drawing its top.
                        plotProps.SetCenterOffset(o35.SeriesIndex, o35.PointIndex, rr.X + rr.Width / 2, rr.Y + rr.Height / 2, angle1, angle2);
                        o35.StartAngle = angle1;
                        o35.SweepAngle = angle2;
                        o35.ProjectedBounds = rr;
                        // Walls are built for every separate pie, but for a stack only on the
                        // first, outermost layer.
                        if (!isStacked || j <= 0)
                        {
                            // For direct drawing, the slice colors are darkened before the wall
                            // shape is created from them. Without group styling the outline takes
                            // the darkened color, or goes transparent for blends.
                            if (renderObjects == null && (!o35.FillColor.IsEmpty || o35.Blend != null))
                            {
                                if (o35.Blend != null)
                                {
                                    Color[] colors = o35.GetColors();
                                    for (int ii = 0; ii < colors.Length; ii++)
                                        colors[ii] = chartItem._chartStyle.Get3DColor(colors[ii], ShadingMode.Dark);
                                    o35.SetColors(colors);
                                    if (!IsGroupEnabled())
                                        if (o35.OutlinePen != null) o35.OutlinePen.Color = System.Drawing.Color.Transparent;
                                }
                                else
                                {
                                    Color c = chartItem._chartStyle.Get3DColor(o35.FillColor, ShadingMode.Dark);
                                    o35.SetColor(c);
                                    if (!IsGroupEnabled())
                                        if (o35.OutlinePen != null) o35.OutlinePen.Color = c;
                                }
                            }
                            hp.AddShape(o35.CreateShape(rr, angle1, angle2, height));

                        }
                    }//foreach(slice)

                    // For stacks only arc-shaped walls, the curved outer side, are kept; other
                    // wall shapes are removed.
                    if (isStacked)
                    {	// make sure that every bubble has bubble data available in order to group bubbles
                        for (int i = hp.Count - 1; i >= 0; i--)
                        {
                            if (!(hp.GetShape(i) is ArcShape))
                                hp.RemoveAt(i);
                        }
                    }

                    // Painting order decides which wall covers another, so the shapes are sorted
                    // before they are painted or exported.
                    hp.Sort();

                    foreach (SliceRenderer b in hp)
                    {
                        if (renderObjects != null)
                        {
                            var path = b.BuildPath();
                            if(path != null)
                            {
                                var color = GetBrushColor(b.fillbrush);
                                if (!color.IsEmpty)
                                {
                                    var rendobj = new PathShape(color, path);
                                    RectangleF rf = path.GetBounds();
                                    // The engine bounds are extended downward by the scaled depth
                                    // so they cover the extruded wall.
                                    rf.Height += painterEngine.ScaleDepth(painterEngine.GetDepth());
                                    rendobj.Bounds = rf;
                                    renderObjects.Add(rendobj);
                                }
                            }
                        }
                        else
                            b.Paint(g);
                    }

                    // The remaining walls, in reversed order, are stored per layer in the plot
                    // cache.
                    hp.RemoveHidden();

                    hp.Reverse();
                    plotProps.SetLayerObjectList(j, hp);

                    // Slice tops are drawn after the walls so they cover the wall edges.
                    foreach (PieSlice o35 in o3d)
                    {
                        if (renderObjects != null)
                        {
                            var color = GetBrushColor(o35.FillBrush);
                            if(!color.IsEmpty)
                            {
                                if(innerRadius > 0 && !isStacked)
                                {
                                    float xr = -o35.ProjectedBounds.Width * 0.005f * (100 - innerRadius),
                                        yr = -o35.ProjectedBounds.Height * 0.005f * (100 - innerRadius);
                                    RectangleF inert = RectangleF.Inflate(o35.ProjectedBounds, xr, yr);
                                    renderObjects.Add(new PartialPie(color, o35.ProjectedBounds, inert, o35.StartAngle, o35.SweepAngle));
                                }
                                else
                                    renderObjects.Add(new FullPie(color, o35.ProjectedBounds, o35.StartAngle, o35.SweepAngle));
                            }
                        }
                        else
                        {
                            Region oldRegion = null;
                            RectangleF rectf = RectangleF.Empty;
                            if (o35.FillBrush != null)
                            {
                                DrawDataSeriesEventArgs args = null;
                                // The custom-draw event for 3D slices is raised here, with the
                                // projected bounds.
                                if (drawCustomSeries)
                                {
                                    args = new DrawDataSeriesEventArgs(groupIndex, o35.SeriesIndex, o35.ProjectedBounds);
                                    GetChart().OnDrawDataSeries(chartGroup.ChartData.SeriesList[o35.SeriesIndex], args);
                                }
                                if (innerRadius > 0 && !isStacked)
                                {
                                    rectf = o35.ProjectedBounds;
                                    oldRegion = SetInnerRadius(g, ref rectf, innerRadius);
                                }
                                Brush brush = null;
                                if (args != null && args.Brush != null)
                                    brush = args.Brush;
                                else
                                {
                                    o35.UpdateBrush();
                                    brush = o35.FillBrush;
                                }
                                g.FillPie(brush, o35.ProjectedBounds.X, o35.ProjectedBounds.Y, o35.ProjectedBounds.Width, o35.ProjectedBounds.Height, o35.StartAngle, o35.SweepAngle);
                                if (args != null)
                                    args.DisposeBrush();
                            }
                            if (o35.OutlinePen != null)
                            {
                                // Without group styling, the outline takes the slice's fill color.
                                if (!IsGroupEnabled())
                                {
                                    if (!o35.FillColor.IsEmpty)
                                        o35.OutlinePen.Color = o35.FillColor;
                                }
                                g.DrawPie(o35.OutlinePen, o35.ProjectedBounds, o35.StartAngle, o35.SweepAngle);
                            }
                            if (oldRegion != null)
                            {
                                Region preRegion = g.Clip;
                                g.Clip = oldRegion;
                                preRegion.Dispose();
                                oldRegion = null;
                                if (o35.OutlinePen != null)
                                    g.DrawArc(o35.OutlinePen, rectf, o35.StartAngle, o35.SweepAngle);
                            }
                        }
                        // The outline pen is owned by the slice and is disposed once its top is
                        // drawn; o3d is then cleared so the next layer starts empty.
                        if (o35.OutlinePen != null)
                            o35.OutlinePen.Dispose();
                    }//foreach(o35)
                    o3d.Clear();
                }
            }//for j
            // Apply 3D
            if (renderObjects != null)
            {
                // Engine output for all layers is rendered in one call, with lighting in 3D.
                if (apply3D)
                    painterEngine.Apply3D(g, renderObjects, painterEngine.GetCamera(), LightingMode.Slide);
                else
                    painterEngine.Apply(g, renderObjects);
                renderObjects.Dispose();
            }

            // Undoes the clip and any other state changes made while drawing.
            g.Restore(gstate);
        }

        /// <summary>
        /// Pie charts draw no alarm zones; this override does nothing.
        /// </summary>
        override public void DrawAlarmZones(Graphics g, Rectangle chartRect)
        {
        }
	}
	#endregion

}
