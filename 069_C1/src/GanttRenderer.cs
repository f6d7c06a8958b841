/*
 * Draws a chart group's series as bars that run between the second and third values of each point,
 * placed at the series' position or at the point's own X value. Draw clears the group's plot
 * cache, builds a GanttPlotCache with the axis transform, then for each series gathers the points
 * that are not holes and sorts them with SeriesItemComparer. Each bar goes through axis scaling
 * and an affine transform, then it is filled and outlined and its bounds are stored in the cache.
 * In 3D mode extruded surfaces are built and collected as well, and series draw events can skip a
 * series or supply the brush.
 */
#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.DorviRoBase;
using C1.Win.DorviRo;
#endregion

/// <summary>
/// Renderer used for a chart group drawn as Gantt bars; it reads the group's Gantt settings and its
/// X and primary or secondary Y axis.
/// </summary>
[TypeConverter(typeof(dorviRoTypeConverter))]
internal class GanttRenderer : SeriesRenderer
{
    public GanttRenderer(ChartPanel proxy, ChartGroup group) : base(proxy, group)
    {
    }

    /// <summary>
    /// Turns the percentage width into axis units: a Width of 60 gives 0.6, so a bar at series
    /// index 2 spans 1.7 to 2.3.
    /// </summary>
    private float _get__ganttWidth()
    {
        return Group.Gantt.Width / 100f;
    }

    public override void Draw(Graphics gr, Rectangle rect)
    {

        // The cache is cleared before the visibility check, so a hidden view leaves no stale bar
        // bounds from an earlier paint.
        Group._plotCache = null;
        if (!(View.Visible))
        {
            return ;
        }
        ChartData cd = Group.ChartData;
        ChartAxis hf = GetPlotArea().GetAxisX();
        ChartAxis jf;
        // A DrawingOrder of zero binds the values to the primary Y axis; any other value uses the
        // second Y axis.
        if (Group.DrawingOrder == 0)
        {
            jf = GetPlotArea().GetAxisY();
        }
        else
        {
            jf = GetPlotArea().GetAxisY2();
        }

        GanttPlotCache c = new GanttPlotCache(View, Group);
        c.ChartLabelsStyles = new BoundsList();

        Group._plotCache = c;
        int cnt = cd.SeriesList.Count;
        double hfScale = hf.ScaleFactor();
        double jfScale = jf.ScaleFactor();
        double hfOffset = hf.ScreenOffset();
        double jfOffset = jf.ScreenOffset();

        // The cache gets the same scale factors and offsets that feed the affine transform below,
        // so its stored bounds line up with what is painted.
        c.SetTransform(IsHorizontal(), hfScale, jfScale, hfOffset, jfOffset);
        // Function output is drawn in two passes, with false here before the bars and with true
        // after them at the end of Draw.
        cd.FunctionsList.DrawFiltered(gr, false);

        if (cnt > 0)
        {
            // When set, each bar's position comes from the point's first value instead of the
            // series index.
            bool xvalues = Group.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues;
            AffineTransform mm = CreateTransform(hfScale, jfScale, hfOffset, jfOffset);
            Pen pen = new Pen(GetForeColor());
            Brush brush = null;
            double width = _get__ganttWidth();
            bool m3D = (View.view3D.Is3D && Group.Use3D);
            // objHide1 and objHide0 hold the log-scale flags of the X and Y axes; if either is
            // set, corners and symbol points also pass through ApplyAxisScale.
            bool objHide1 = hf.IsLogScale();
            bool objHide0 = jf.IsLogScale();
            bool hxm = false;
            bool series_reverse_order = false;
            // The 3D surface list is reused across paints and emptied here, and the series order
            // and sort direction follow the 3D view settings.
            if (m3D)
            {
                if (c.r3d == null)
                    c.r3d = new ElementList();
                else
                    c.r3d.Clear();
                series_reverse_order = View.view3D.IsReverseOrder;
                hxm = View.view3D.IsReverseFor(jf);
            }

            ChartDataSeries cds = null;

            ArrayList al = new ArrayList();
            IComparer icomparer = new SeriesItemComparer(hxm);
            int cnt_cds = cd.SeriesList.Count;
            int j = 0;
            int j_cds = cd.SeriesList.CountNonExcluded;
            for (int i = 0; i < cnt_cds; i++)
            {
                // With reverse order, 3 series are visited as 2, 1, 0, and the position index
                // counts down the same way.
                int i_cds = series_reverse_order ? cnt_cds - i - 1 : i;
                // j counts only series that got past the draw event and the exclude check, so an
                // excluded series leaves no gap. With 3 such series in reverse order, j=0 gives
                // position 2.
                double tmp = series_reverse_order ? j_cds - 1 - j : j;    // series index

                cds = cd.SeriesList[i_cds];
                if (cds.HasDraw)
                {
                    // A handler that returns true takes over the series completely, so it gets no
                    // position slot and no post-draw event.
                    if (cds.RaiseDraw(new DrawSeriesEventArgs(cds, gr)))
                        continue;
                }
                if (cds.Display == SeriesDisplayEnum.Exclude)
                {
                    continue;
                }
                // Hidden series still use a position slot, because j is incremented below, but
                // nothing is painted for them.
                if (cds.Display != SeriesDisplayEnum.Hide)
                {
                    SymbolRenderer ss = null;
                    if (!(cds.SymbolStyle.Shape == C1.Win.DorviRo.SymbolShapeEnum.None))
                    {
                        ss = new SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)cds.SymbolStyle.Shape, cds.SymbolStyle.Color, cds.SymbolStyle.Size, null);
                        if (!cds.SymbolStyle.OutlineColor.IsEmpty)
                        {
                            ss.BorderColor(cds.SymbolStyle.OutlineColor);
                            ss.BorderWidth(cds.SymbolStyle.OutlineWidth);
                        }
                    }

                    al.Clear();
                    int cnt_li;
                    for (cnt_li = 0; cnt_li < cds.SeriesPoints.GetLength(); cnt_li++)
                    {
                        double[] coord = cds.SeriesPoints.GetPointValues(cnt_li);
                        // Only the two bar ends are checked for holes; the first value is used
                        // unchecked when positions come from X values.
                        if (cd.IsHole(coord[1]) || cd.IsHole(coord[2]))
                            continue;   // skip point that has null value
                        al.Add(new IndexedValues(cnt_li, coord));
                    }
                    // Sorting sets the paint order, so later bars overlap earlier ones; Index
                    // keeps the point's original number for styles and bounds.
                    al.Sort(icomparer);
                    for (int cnt_al = 0; cnt_al < al.Count; cnt_al++)
                    {
                        IndexedValues hl = (IndexedValues)al[cnt_al];
                        int j_li = hl.Index;
                        if (xvalues)
                        {
                            tmp = hl.Values[0];
                        }

                        RectangleD rc1;
                        // The bar runs from the smaller of the two values to the larger, so (5, 2)
                        // and (2, 5) give the same rectangle from 2 with height 3.
                        if (hl.Values[1] < hl.Values[2])
                            rc1 = new RectangleD(tmp - width/2, hl.Values[1], width, hl.Values[2] - hl.Values[1]);
                        else
                            rc1 = new RectangleD(tmp - width/2, hl.Values[2], width, hl.Values[1] - hl.Values[2]);

                        PointD[] p2Ds = new PointD[] {new PointD(rc1.X, rc1.Y), new PointD(rc1.X+rc1.Width, rc1.Y+rc1.Height)};
                        // Each corner goes through ScaleUtil.LogCalc against its own axis's
                        // minimum and maximum before any transform is applied.
                        p2Ds[0].X = ScaleUtil.LogCalc(p2Ds[0].X, hf.Minimum(), hf.Maximum());
                        p2Ds[0].Y = ScaleUtil.LogCalc(p2Ds[0].Y, jf.Minimum(), jf.Maximum());
                        p2Ds[1].X = ScaleUtil.LogCalc(p2Ds[1].X, hf.Minimum(), hf.Maximum());
                        p2Ds[1].Y = ScaleUtil.LogCalc(p2Ds[1].Y, jf.Minimum(), jf.Maximum());

                        if (objHide1 || objHide0)
                            p2Ds = ApplyAxisScale(p2Ds, cd.Hole, hf, jf);

                        p2Ds = mm.Transform(p2Ds);

                        double tempp;
                        // A reversed axis can map the left corner to a larger screen coordinate,
                        // so the corners are swapped. Screen X values 300 and 120 become a
                        // rectangle at 120 with width 180.
                        if (p2Ds[0].X > p2Ds[1].X)      // some inverted X axis
                        {
                            tempp = p2Ds[0].X;
                            p2Ds[0].X = p2Ds[1].X;
                            p2Ds[1].X = tempp;
                        }
                        if (p2Ds[0].Y > p2Ds[1].Y)      // some inverted Y axis
                        {
                            tempp = p2Ds[0].Y;
                            p2Ds[0].Y = p2Ds[1].Y;
                            p2Ds[1].Y = tempp;
                        }

                        RectangleD rcf = new RectangleD(p2Ds[0].X, p2Ds[0].Y, p2Ds[1].X-p2Ds[0].X, p2Ds[1].Y-p2Ds[0].Y);
                        RectangleF rc = rcf.ToRectangleF();

                        // color processing
                        FillStyle fs = null;
                        // A point style selected for this series and point overrides the series
                        // fill.
                        PointStyle s = cd.PointStylesList.FindSelectedStyle(i_cds, j_li);
                        if (s!=null)
                            fs = s.FillStyle;
                        else
                            fs = cds.FillStyle;

                        DrawDataSeriesEventArgs z = new DrawDataSeriesEventArgs(GroupIndex, i_cds, rc);
                        // Handlers of the chart event may supply their own brush through z.Brush,
                        // which then wins over the fill style.
                        GetChart().OnDrawDataSeries(cds, z);
                        if (z.Brush != null)
                        {
                            brush = z.Brush;
                        }
                        else
                            brush = fs.GetBrush(rc);

                        // Unless the pen is synced, the outline pen is rebuilt from the current
                        // bar's brush each time and the previous one is disposed.
                        if (!ShouldSyncPen())
                        {
                            if (pen != null)
                                pen.Dispose();
                            pen = new Pen(brush);
                        }
                        // Empty rectangles get no 3D surfaces; each group is shifted by its depth
                        // step, so with 3 groups and depth3DCount 0 the offset is twice DeltaXG
                        // and DeltaYG.
                        if (m3D && rc.Width > 0 && rc.Height > 0)
                        {
                            SolidBrush sb = new SolidBrush(fs.AlphaColor1);
                            int group = View.depth3DCount;
                            int nmrg = View.view3D.Num3DGroups;
                            int groupz = nmrg - group - 1;
                            rc.Offset(groupz * View.view3D.DeltaXG, groupz * View.view3D.DeltaYG);
                            PolygonElement[] r3d = View.view3D.BuildSurfaces(gr, pen, sb, rc, true, 1f);
                            sb.Dispose();

                            // The surfaces are tagged with the series and point index;
                            // BuildSurfaces can return one or two elements here.
                            r3d[0].anchorX = i_cds;
                            r3d[0].anchorY = j_li;
                            if (r3d.Length == 2)
                            {
                                r3d[1].anchorX = i_cds;
                                r3d[1].anchorY = j_li;
                            }
                            c.r3d.AddRange(r3d);
                        }
                        if (brush != null)
                            gr.FillRectangle(brush, rc);
                        gr.DrawRectangle(pen, rc.X, rc.Y, rc.Width, rc.Height);

                        // Rounded screen bounds are stored per series and point in the cache's
                        // ChartLabelsStyles list.
                        c.ChartLabelsStyles.Add(new IndexedBounds(i_cds, j_li, Rectangle.Round(rc)));

                        // A handler's brush is disposed here only when the event asks for it,
                        // after both the fill and the 3D surfaces have used it.
                        if (z.DisposeBrush)
                            if (z.Brush != null)
                                z.Brush.Dispose();

                        if (Group.Gantt.ShowSymbols)
                        {
                            if (ss != null || s != null)
                            {
                                // Symbols are drawn only at bar ends that fall inside both axis
                                // ranges, checked on the unscaled data values.
                                if ((tmp >= hf.Minimum()) && (tmp <= hf.Maximum()))
                                {
                                    if ((hl.Values[1] >= jf.Minimum()) && (hl.Values[1] <= jf.Maximum()))
                                    {
                                        PointD src = new PointD(tmp, hl.Values[1]);
                                        if (objHide1 || objHide0)
                                            src = ApplyAxisScale(src, cd.Hole, hf, jf);
                                        PointF dst = mm.TransformToPointF(src);
                                        // A selected point style draws its own symbol; otherwise
                                        // the series symbol renderer built above is used.
                                        if (s != null)
                                            s.Draw(gr, dst);
                                        else
                                            ss.Render(gr, dst);
                                    }
                                    if ((hl.Values[2] >= jf.Minimum()) && (hl.Values[2] <= jf.Maximum()))
                                    {
                                        PointD src = new PointD(tmp, hl.Values[2]);
                                        if (objHide1 || objHide0)
                                            src = ApplyAxisScale(src, cd.Hole, hf, jf);
                                        PointF dst = mm.TransformToPointF(src);
                                        if (s != null)
                                            s.Draw(gr, dst);
                                        else
                                            ss.Render(gr, dst);
                                    }
                                }
                            }
                        }
                    }
                    // The series symbol renderer is created per series and its resources are
                    // released once all of that series' bars are done.
                    if (ss != null)
                        ss.ReleaseResources();
                }

                j++;

                if (cds.HasPostDraw)
                {
                    cds.RaisePostDraw(new DrawSeriesEventArgs(cds, gr));
                }
            }
            if (m3D)
            {
                // The surface list is reversed after all series are added, which flips the order
                // it had while painting.
                c.r3d.Reverse();
            }
            pen.Dispose();
            // Commit is called on the transform after all bars and symbols have been drawn with
            // it.
            mm.Commit();
        }
        else
        {
            // With no series nothing is painted, and only the cache transform is set from the
            // axes.
            c.SetTransform(IsHorizontal(), hf.ScaleFactor(), jf.ScaleFactor(), hf.ScreenOffset(), jf.ScreenOffset());
        }
        cd.FunctionsList.DrawFiltered(gr, true);
    }

    private class IndexedValues
    {
        public double[] Values;
        public int Index = -1;

        /// <summary>
        /// Values is the array from GetPointValues: index 0 is the X value and indices 1 and 2 are
        /// the bar ends.
        /// </summary>
        public IndexedValues(int index, double[] values)
        {
            Index = index;
            Values = values;
        }
    }

    /// <summary>
    /// Orders points for painting: forward by the larger end ascending, reversed by the smaller end
    /// descending.
    /// </summary>
    private class SeriesItemComparer : IComparer
    {
        private int direction = 1;

        public SeriesItemComparer(bool reverse)
        {
            direction = reverse ? -1 : 1;
        }

        int IComparer.Compare(object x, object y)
        {
            IndexedValues first = x as IndexedValues;
            IndexedValues second = y as IndexedValues;
            // Non-IndexedValues items and arrays shorter than three values compare equal, so they
            // keep no defined order.
            if (first == null || second == null)
                return 0;

            double[] v1 = first.Values;
            double[] v2 = second.Values;
            if (v1.Length < 3 || v2.Length < 3)
                return 0;

            double key1;
            double key2;
            // Forward, bars (2,5) and (3,4) have keys 5 and 4, so (3,4) comes first. Reversed,
            // their keys are 2 and 3 and the result is negated, so (3,4) still comes first.
            if (direction == 1)
            {
                key1 = Math.Max(v1[1], v1[2]);
                key2 = Math.Max(v2[1], v2[2]);
            }
            else
            {
                key1 = Math.Min(v1[1], v1[2]);
                key2 = Math.Min(v2[1], v2[2]);
            }

            if (key1 < key2)
                return -direction;
            if (key1 > key2)
                return direction;
            return 0;
        }
    }
}
