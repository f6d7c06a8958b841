/*
 * Renders two-dimensional area-style series for one chart group onto a clipped Graphics. It
 * handles plain, stacked, 100% stacked, histogram and an extruded 3D form, and records each drawn
 * segment's numbers in a PointHitTester cached on the group for hit testing. Render is the public
 * entry point: it picks the axes and the fill baseline, turns each series' points into
 * DataPointList segments, then either paints each segment's closed fill path at once or keeps the
 * lists for a reverse-order 100% pass and/or a 3D pass. The _FillToZeroLine overloads close an
 * outline down to the baseline or back along the previous stacked series, while GetXIntersections
 * and _PaintSeriesWedgeCell build 3D floor quads. Fills meant for effects are gathered into one
 * EffectCollection and painted at the end, and the Graphics state saved on entry is restored on
 * exit.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Util.VisualEffects;
using ChartPainter = C1.Win.DorviRoBase.ChartPainter;

namespace C1.Win.DorviRo
{
	[System.ComponentModel.TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
    internal partial class Chart2DRenderer2 : SeriesRenderer
	{
        /// <summary>
        ///  Initialize a new instance of the Chart2DRenderer2 class.
        /// </summary>
		public Chart2DRenderer2(ChartLayer chartBase, ChartGroup group): base(chartBase, group)
		{}

        #region Internal Members
        /// <summary>
        /// Returns type of this chart.
        /// </summary>
		internal Chart2DTypeEnum GetChartType()
		{
			// The chart type is read from the group given to the constructor on every call rather
			// than cached, so a change to the group's ChartType is seen by the next Render.
			return group.ChartType;
		}

        /// <summary>
        /// Indicates is chart is histogram.
        /// </summary>
        internal bool IsHistogram()
        {
            // Render checks this repeatedly: a histogram group gets no stacking state (firstAux
            // stays null), is never treated as 100% stacked, and has each series' data run through
            // PrepareHistogramData.
            return GetChartType() == Chart2DTypeEnum.Histogram;
        }
        #endregion

        /// <summary>
        /// Adds one straight drop line per distinct category position, from the data point to the
        /// baseline, each as its own closed figure; Render uses it for histogram displays. The
        /// baseline pixel comes from transforming (fillOffset, fillOffset), and for each point only
        /// the component across the category axis is copied from the point. Consecutive points
        /// sharing a category coordinate get one line, from the first of them: vertical points
        /// (10,50),(10,30),(20,30) give lines at x=10 from (10,50) and at x=20 from (20,30).
        /// </summary>
        private void _FillToZeroLine(
            GraphicsPath path, PointTransform trans, PointF[] points, double fillOffset)
        {
            PointF point2 = trans.GetPoint(new PointD(fillOffset, fillOffset));
            // float.MinValue stands for "no previous point", so the first point normally gets a
            // line; only the immediately preceding coordinate is compared, so a value seen earlier
            // but not just before is drawn again.
            float previousValue = float.MinValue;

            foreach (PointF point1 in points)
            {
                // In a horizontal chart the categories run along Y, so duplicates are detected on
                // Y and the drop line keeps the point's Y while taking X from the baseline pixel;
                // the vertical case mirrors this with X.
                if (IsHorizontal)
                {
                    if (point1.Y != previousValue)
                    {
                        previousValue = point1.Y;
                        point2.Y = point1.Y;
                        path.AddLine(point1, point2);
                        // Closing after each line keeps every separator an independent figure
                        // rather than chaining it onto the previous line or the area outline.
                        path.CloseFigure();
                    }
                }
                else
                {
                    if (point1.X != previousValue)
                    {
                        previousValue = point1.X;
                        point2.X = point1.X;
                        path.AddLine(point1, point2);
                        path.CloseFigure();
                    }
                }
            }
        }

        /// <summary>
        /// Draws, for the 3D histogram display, two edges per distinct category position: from a
        /// point on a fixed plot edge, level with the data point, to that same point shifted by
        /// (xOffs, yOffs), and from there to the shifted data point. The fixed-edge coordinate is
        /// chosen from minX/maxX or minY/maxY by the reverse flags; the other coordinate follows
        /// each point, and consecutive duplicates are skipped as in the pixel overload of
        /// _FillToZeroLine.
        /// </summary>
        private void _DrawStacked100Lines(
            Graphics g, Pen pen, PointF[] points, bool reverse1, bool reverse2, float xOffs, float yOffs)
        {
            bool fUseY = false;
            // Horizontal charts swap roles: reverse1 takes the Y axis flag and so picks the fixed
            // X edge (maxX when reversed, else minX), reverse2 takes flipX but only sets the
            // initial Y, which each point overwrites, and duplicates are then tracked on Y.
            if (IsHorizontal)
            {
                fUseY = flipX;
                reverse1 = reverse2;
                reverse2 = fUseY;
                fUseY = true;
            }

            float previousValue = float.MinValue;
            // Vertical example: with a non-reversed Y axis the fixed edge is Y = maxY and X
            // follows each point; with a reversed Y axis the edge is minY.
            PointF startPoint = new PointF((reverse1) ? maxX : minX, (reverse2) ? minY : maxY);
            PointF endPoint = new PointF(startPoint.X + xOffs, startPoint.Y + yOffs);
            PointF pointOriginal = PointF.Empty;
            foreach (PointF point1 in points)
            {
                if (fUseY)
                {
                    if (point1.Y != previousValue)
                    {
                        previousValue = point1.Y;
                        pointOriginal = new PointF(point1.X + xOffs, point1.Y + yOffs);

                        startPoint.Y = point1.Y;
                        endPoint.Y = startPoint.Y + yOffs;

                        // endPoint keeps the fixed-edge coordinate plus the offset, so the first
                        // line is a pure depth edge and the second runs along the shifted face to
                        // the shifted data point.
                        g.DrawLine(pen, startPoint, endPoint);
                        g.DrawLine(pen, endPoint, pointOriginal);
                    }
                }
                else
                {
                    if (point1.X != previousValue)
                    {
                        previousValue = point1.X;
                        pointOriginal = new PointF(point1.X + xOffs, point1.Y + yOffs);

                        startPoint.X = point1.X;
                        endPoint.X = startPoint.X + xOffs;

                        g.DrawLine(pen, startPoint, endPoint);
                        g.DrawLine(pen, endPoint, pointOriginal);
                    }
                }
            }
        }

        /// <summary>
        /// Closes an outline down to the baseline: after the path's current end it appends the last
        /// data point, the last point's X at baseline level, and the first point's X at baseline
        /// level, all converted to pixels together. E.g. data over x=1..5 with fillOffset 0 appends
        /// (5,y5)→(5,0)→(1,0), and the caller's CloseFigure joins back to (1,y1). Nothing is added
        /// for fewer than two points.
        /// </summary>
        private void _FillToZeroLine(GraphicsPath path, double fillOffset, PointD[] points, PointTransform trans)
        {
            if (points.Length > 1)
            {
                PointD[] dps = new PointD[3];

                // Only the Y values of dps[1] and dps[2] survive from these initial values; dps[0]
                // is replaced by the last data point and both X values are set just below.
                dps[0] = new PointD(0.0f, 0.0f);
                dps[1] = new PointD(0, fillOffset);
                dps[2] = new PointD(0, fillOffset);

                dps[0] = points[points.Length - 1];
                dps[1].SetX(dps[0].GetX());
                dps[2].SetX(points[0].GetX());

                // TransformData converts the three data-space points in the array to pixel space,
                // and the array is then passed on as PointF values.
                trans.TransformData(dps);
                path.AddLines(PointD.ToPointFArray(dps));
            }
        }

        /// <summary>
        /// For stacked areas, closes the current segment's outline back along the edge saved from
        /// the previously processed series instead of the baseline, then asks the state to reverse
        /// and save its current points for the next series. line3 carries that edge between calls;
        /// with no state, or nothing saved yet, it falls back to baseline closing. Because the
        /// saved edge is reversed, appending it after the current left-to-right outline walks back
        /// right to left, giving one closed band between the two series.
        /// </summary>
        private void _FillToZeroLine(GraphicsPath path, double fillOffset, PointD[] points, PointFilterState line3, PointTransform trans)
        {
            // Stacked area series must be plotted around auxiliary data.
            if (line3 == null)
            {
                _FillToZeroLine(path, fillOffset, points, trans);
                return;
            }
            PointD[] points1 = line3.GetSavedPoints();
            if (points1 == null)
            {
                _FillToZeroLine(path, fillOffset, points, trans);
            }
            else
            {
                int numPoints = points.Length;
                int numPoints1 = points1.Length;
                // When the current segment reaches further right than the saved edge begins (after
                // reversal its first point is its rightmost), the outline steps down to the
                // baseline at the current end, runs along the baseline and climbs to the saved
                // edge.
                if (numPoints > 1 && points[numPoints - 1].GetX() > points1[0].GetX())
                {
                    PointD[] dps = new PointD[3];
                    dps[0] = new PointD(points[numPoints - 1].GetX(), fillOffset);
                    dps[1] = new PointD(points1[0].GetX(), fillOffset);
                    dps[2] = points1[0];
                    trans.TransformData(dps);
                    path.AddLines(PointD.ToPointFArray(dps));
                }
                // The saved edge is added as a cardinal curve when the state's gap flag is set and
                // its invalid flag is not; otherwise as straight segments.
                if (line3.GetGapFlag() && !line3.GetInvalidFlag())
                {
                    path.AddCurve(trans.GetPoints(points1));
                }
                else
                {
                    path.AddLines(trans.GetPoints(points1));
                }
                // Mirror bridge on the left: when the current segment starts left of where the
                // saved edge ends, the outline drops from the saved edge's end to the baseline,
                // runs to the current first X and climbs to the first point, so the caller's
                // CloseFigure has only a short final step.
                if (numPoints1 > 1 && points[0].GetX() < points1[numPoints1 - 1].GetX())
                {
                    PointD[] dps = new PointD[3];
                    dps[0] = new PointD(points1[numPoints1 - 1].GetX(), fillOffset);
                    dps[1] = new PointD(points[0].GetX(), fillOffset);
                    dps[2] = points[0];
                    trans.TransformData(dps);
                    path.AddLines(PointD.ToPointFArray(dps));
                }
            }
            // This runs whenever a state was passed, including when nothing was saved yet, so the
            // first stacked series seeds the edge the next series closes against.
            line3.ReversePoints();
            line3.SaveState();
        }

        /// <summary>
        /// Paints every series of the group. The first pass over cd.SeriesList turns each shown
        /// series into DataPointList segments (histogram-prepared, log-mapped and, for stacked
        /// groups, stacked through firstAux) and either paints them at once in plain 2D or stores
        /// them in stacked100Points. The 100% pass then normalizes and paints the stored lists in
        /// reverse order, and the 3D pass extrudes them. Series Draw/PostDraw events and the
        /// chart's DrawDataSeries event can take over a series or supply its brush.
        /// </summary>
        public override void Render(Graphics g, System.Drawing.Rectangle plotRectangle)
        {
            // The cached hit tester is dropped first, so a hidden chart leaves no hit-test data
            // from an earlier paint; a new one is attached once rendering goes ahead.
            group._plotCache = null;
            if (chartCore.Visible == false)
            {
                return;
            }
            // 3D needs both the chart's 3D view and the group's own Use3D; when set, the first
            // pass only collects points and the 3D pass paints them.
            bool use3d = chartCore.view3D.Is3D && group.Use3D;
            GraphicsState gcstateSave = g.Save();
            Rectangle rect = GetPlotArea().TransformRect(chartCore._rect);
            // The clip is the layer rectangle in plot coordinates grown by one pixel on every
            // side.
            rect.Inflate(1,1);
            g.SetClip(rect);
            ChartData cd = group.ChartData;
            ChartAxis xAxis = GetPlotArea().GetAxisX();
            ChartAxis yAxis;
            // ShowOnTop groups plot against the primary Y axis and all others against Y2; the
            // scale, pixel offset and baseline below all follow this choice.
            if (group.DrawingOrder == DrawingOrderEnum.ShowOnTop)
            {
                yAxis = GetPlotArea().GetAxisY();
            }
            else
            {
                yAxis = GetPlotArea().GetAxisY2();
            }
            // The fill baseline is 0 when the axis range spans or touches zero, otherwise the axis
            // minimum. E.g. Minimum 10 and Maximum 100 have equal signs, so areas fill down to 10;
            // Minimum -5 and Maximum 5 give 0; Minimum 0 has sign 0, so the baseline stays 0;
            // Minimum -100 and Maximum -10 give -100.
            double axisOffset = 0;
            if (Math.Sign(yAxis.Minimum) == Math.Sign(yAxis.Maximum))
                axisOffset = yAxis.Minimum;
            bool isXAxisLog = xAxis.Logarithmic;
            bool isYAxisLog = yAxis.Logarithmic;
            // A positive baseline on a log axis is converted to log scale so it is on the same
            // scale as the mapped data; zero or negative baselines are left unchanged.
            if (isYAxisLog && (axisOffset > 0))
            {
                axisOffset = yAxis.ToLogScale(axisOffset);
            }

            // The hit tester is attached to the group before drawing, so segment records and
            // pending points added below end up in the cache.
            PointHitTester args = new PointHitTester(chartCore, group);
            group._plotCache = args;

            double scaleX = xAxis.ScaleFactor;
            double scaleY = yAxis.ScaleFactor;
            double offsetX = xAxis.PixelOffset;
            double offsetY = yAxis.PixelOffset;
            // The hit tester gets the same scale factors and pixel offsets that BuildTransform
            // uses, so its coordinates agree with what is painted.
            args.SetAxisTransform(IsHorizontal, scaleX, scaleY, offsetX, offsetY);

            // Give the user a chance to draw the functions and trendlines underneath the series.
            cd.FunctionsList.Draw(g, false);

            int nSeries = cd.SeriesList.Count;
            if (nSeries > 0)
            {
                // Trend lines under the series are drawn only when the group has series, while the
                // over-series trends and functions at the end are drawn either way.
                cd.TrendsList.Draw(g, group, false);
                // trans maps data-space points to pixels for every pass below and is reset at the
                // end of this block.
                PointTransform trans = BuildTransform(scaleX, scaleY, offsetX, offsetY);

                args._seriesList = new ArrayList();

                // firstAux is the stacking state shared across series, so each series can close
                // against the one before it. It is non-null only for stacked, non-histogram
                // groups, and its presence also reverses the series order in the 3D pass.
                PointFilterState firstAux = null;
                if (group.Stacked && !IsHistogram())
                {
                    firstAux = new PointFilterState();
                }
                int nChartSeries = cd.SeriesList.Count;

                // stacked100Points holds each series' final segment list by series index. It
                // exists only when painting is deferred to the 100% or 3D pass, and entries stay
                // null for series that were not shown, were empty or were skipped.
                DataPointList[] stacked100Points = null;
                bool is100Stacked = group.Stacked && group.Is100Percent && IsHistogram() == false;
                if (use3d || is100Stacked)
                {
                    stacked100Points = new DataPointList[nChartSeries];
                }

                // Index of the current series in cd.SeriesList; it advances for every series,
                // including hidden and empty ones, so it can index stacked100Points and the
                // DrawDataSeries arguments.
                int nChartSeriesIndex = -1;
                bool useDrawEvent = GetChart().HasDrawDataSeries;
                // When noFill is set, fills are collected here as coloured path effects instead of
                // being painted, and the whole collection is painted by symbolEffects after all
                // passes.
                EffectCollection shadow = noFill ? new EffectCollection() : null;

                foreach (ChartDataSeries ds in cd.SeriesList)
                {
                    bool drawHandled = false;
                    if (ds.HasDraw)
                    {
                        drawHandled = ds.InvokeDraw(new DrawSeriesEventArgs(ds, g));
                    }

                    // Immediate painting happens only in plain 2D and only when no Draw handler
                    // took over; in the deferred modes the points of a handled series are still
                    // collected, and the later passes raise Draw again.
                    bool draw = !use3d && !is100Stacked && !drawHandled;
                    // clip is set for series that IsOversized reports for the current axes; their
                    // points are clamped below before being turned into pixels.
                    bool clip = IsOversized(xAxis, yAxis, ds);

                    // Equal minimum and maximum mean the clamp window has not been computed yet;
                    // it is filled on the first clipped segment of each series.
                    double xMax = 0;
                    double xMin = 0;
                    double yMax = 0;
                    double yMin = 0;

                    nChartSeriesIndex++;
                    if (ds.PointData.Length > 0)
                    {
                        // Only Show and ExcludeHoles series are drawn; any other display value
                        // leaves the series out of every pass.
                        if ((ds.Display == SeriesDisplayEnum.Show) || (ds.Display == SeriesDisplayEnum.ExcludeHoles))
                        {
                            FitTypeEnum fitType = ds.FitType;
                            // Stacked groups skip Bezier series entirely, so Bezier fitting is
                            // only drawn unstacked.
                            if (firstAux == null || fitType != FitTypeEnum.Beziers)
                            {
                                PointD[] dps = ds.PointData.Clone();
                                // Histogram groups replace the points with PrepareHistogramData's
                                // output, and any display type other than FrequencyGraph is drawn
                                // with straight lines.
                                if (IsHistogram())
                                {
                                    dps = PrepareHistogramData(dps, ds);
                                    if (!ds.Histogram.DisplayType.Equals(DisplayTypeEnum.FrequencyGraph))
                                        fitType = FitTypeEnum.Line;
                                }
                                // On log axes, unstacked data is mapped to the axis scale right
                                // away; stacked data only has non-positive values replaced here
                                // and is mapped after the stacking state has processed it.
                                if (isXAxisLog || isYAxisLog)
                                {
                                    if (firstAux == null)
                                    {
                                        dps = MapPointsToAxes(dps, cd.Hole, xAxis, yAxis);
                                    }
                                    else
                                    {
                                        dps = ReplaceNonPositiveValues(dps, cd.Hole, isXAxisLog, isYAxisLog);
                                    }
                                }

                                DataPointList line3 = new DataPointList(cd.Hole, dps);
                                // ExcludeHoles tells the list to split into separate segments at
                                // gaps; Show keeps gaps inside one run.
                                line3.SetSplitOnGaps(ds.Display == SeriesDisplayEnum.ExcludeHoles);

                                // Series boundary
                                if (firstAux != null)
                                {
                                    // For stacking, invalid entries are kept and segments
                                    // compacted before the first block initializes the shared
                                    // state, with spline handling requested when the fit is
                                    // Spline.
                                    line3.SetKeepInvalid(true);
                                    line3.CompactSegments();
                                    bool bHoles = line3.GetSplitOnGaps();

                                    firstAux.Initialize(line3.GetBlock(0), (fitType == FitTypeEnum.Spline));
                                    // If the stacking state reports invalid points, the series is
                                    // drawn with straight lines instead of its configured fit.
                                    if (firstAux.GetHasInvalid())
                                    {
                                        fitType = FitTypeEnum.Line;
                                    }
                                    if (isXAxisLog || isYAxisLog)
                                    {
                                        dps = MapPointsToAxes(firstAux.GetPoints(), cd.Hole, xAxis, yAxis);
                                    }
                                    else
                                    {
                                        dps = firstAux.GetPoints();
                                    }

                                    // The list is rebuilt from the state's points, keeping the
                                    // gap-splitting setting captured in bHoles before the rebuild.
                                    line3 = new DataPointList(cd.Hole, dps);
                                    line3.SetSplitOnGaps(bHoles);
                                }

                                line3.CompactSegments();

                                // In the deferred modes the list is stored for the 100% or 3D
                                // pass; the loop below still runs to clamp points and queue
                                // pending points, but paints nothing.
                                if (use3d || is100Stacked)
                                {
                                    stacked100Points[nChartSeriesIndex] = line3;
                                }

                                Brush brush = null;
                                DrawDataSeriesEventArgs drawArgs = null;
                                if (draw)
                                {
                                    // Brush bounds come from the series extent at the baseline; an
                                    // empty result falls back to the renderer's bounds, and fits
                                    // other than Line get 2 pixels of slack on each side.
                                    RectangleF seriesBounds = GetBoundsAtBaseline(ds, axisOffset);
                                    if (seriesBounds.IsEmpty)
                                    {
                                        seriesBounds = bounds;
                                    }
                                    else if (ds.FitType != FitTypeEnum.Line)
                                    {
                                        seriesBounds.Inflate(2f, 2f);
                                    }

                                    // A DrawDataSeries handler may supply its own brush; otherwise
                                    // the series fill style builds one for the bounds, and
                                    // drawArgs.DisposeOwned runs after this series' segments are
                                    // drawn.
                                    if (useDrawEvent)
                                    {
                                        drawArgs = new DrawDataSeriesEventArgs(groupIndex, nChartSeriesIndex, seriesBounds);
                                        GetChart().OnDrawDataSeries(ds, drawArgs);
                                        if (drawArgs.Brush != null)
                                        {
                                            brush = drawArgs.Brush;
                                        }
                                    }

                                    if (brush == null)
                                    {
                                        brush = ds.FillStyle.GetBrush(seriesBounds);
                                    }
                                }

                                Pen pen = null;
                                // An outline pen in ForeColor exists only when OutlineFollowsFill
                                // is set; it is disposed after this series' segments.
                                if (OutlineFollowsFill)
                                {
                                    pen = new Pen(ForeColor);
                                }

                                int nLine3 = 0;
                                foreach (PointD[] dp in line3)
                                {
                                    if (clip)
                                    {
                                        // Example: an X axis of 0..10 gives a stretch of 100000,
                                        // so X is clamped to -100000..100010; the same is done for
                                        // Y, and on log axes the window is computed on the
                                        // log-scaled limits.
                                        if (xMin == xMax && yMin == yMax)
                                        {
                                            xMin = xAxis.Minimum;
                                            xMax = xAxis.Maximum;
                                            if (isXAxisLog)
                                            {
                                                xMax = xAxis.ToLogScale(xMax);
                                                xMin = xAxis.ToLogScale(xMin);
                                            }
                                            // Widen the effective range of the data to ensure it falls outside min/max
                                            double stretch = (xMax - xMin) * 10000;
                                            xMin -= stretch;
                                            xMax += stretch;

                                            yMin = yAxis.Minimum;
                                            yMax = yAxis.Maximum;
                                            if (isYAxisLog)
                                            {
                                                yMax = yAxis.ToLogScale(yMax);
                                                yMin = yAxis.ToLogScale(yMin);
                                            }
                                            stretch = (yMax - yMin) * 10000;
                                            yMin -= stretch;
                                            yMax += stretch;
                                        }
                                        // Points are clamped in place inside each segment; Y is
                                        // left alone for 100% stacking, where the values are later
                                        // divided by the reference totals.
                                        for (int kk = 0; kk < dp.Length; kk++)
                                        {
                                            if (dp[kk].GetX() > xMax)
                                            {
                                                dp[kk].SetX(xMax);
                                            }
                                            else if (dp[kk].GetX() < xMin)
                                            {
                                                dp[kk].SetX(xMin);
                                            }

                                            if (!is100Stacked)
                                            {
                                                if (dp[kk].GetY() > yMax)
                                                {
                                                    dp[kk].SetY(yMax);
                                                }
                                                else if (dp[kk].GetY() < yMin)
                                                {
                                                    dp[kk].SetY(yMin);
                                                }
                                            }
                                        }
                                    }
                                    if (draw)
                                    {
                                        // Segment records for hit testing are added only when
                                        // painting here; the deferred passes add their own. nLine3
                                        // numbers the segments of this series from 0.
                                        args._seriesList.Add(new SeriesPointData(cd.SeriesList.IndexOf(ds), nLine3, dp));
                                        nLine3 = nLine3 + 1;
                                    }
                                    PointF[] points = trans.GetPoints(dp);
                                    int ptCount = points.Length;

                                    // Single-point segments are not painted and queue no pending
                                    // points.
                                    if (ptCount > 1)
                                    {
                                        if (draw)
                                        {
						                    GraphicsPath path = new GraphicsPath();

                                            // Splines need at least 3 points and Beziers at least
                                            // 4; shorter segments are drawn as straight lines.
                                            bool isGivenPoints = ((fitType == FitTypeEnum.Spline) && (ptCount < 3)) ||
                                                ((fitType == FitTypeEnum.Beziers) && (ptCount < 4));
                                            // Each fit adds the data edge first, then closes it to
                                            // the baseline or, for stacked groups, back along the
                                            // previous series before CloseFigure.
                                            if (fitType == FitTypeEnum.Line || isGivenPoints)
                                            {
                                                path.StartFigure();
                                                path.AddLines(points);
                                                _FillToZeroLine(path, axisOffset, dp, firstAux, trans);
                                                path.CloseFigure();
						                    }
                                            else if (fitType == FitTypeEnum.Spline)
                                            {
                                                path.StartFigure();
                                                path.AddCurve(points);
                                                _FillToZeroLine(path, axisOffset, dp, firstAux, trans);
                                                path.CloseFigure();
                                            }
                                            else if (fitType == FitTypeEnum.Beziers)
                                            {
                                                // GraphicsPath.AddBeziers needs 3n+1 points, and
                                                // curvePts = 3·ToPixelSize(numPts−4, 3) + 4 always
                                                // has the form 3k+4. Leftover points continue as
                                                // straight lines starting from the last Bezier
                                                // point; e.g. numPts 9 with curvePts 7 leaves 2, and
                                                // the line array holds points 6, 7 and 8.
                                                int numPts = points.Length;
                                                int curvePts = ToPixelSize(numPts - 4, 3) * 3 + 4;
                                                int remainingPts = numPts - curvePts;

                                                if (curvePts > 0)
                                                {
                                                    path.StartFigure();
                                                    PointF[] curvedPts = new PointF[curvePts];
                                                    for (int jj = 0; jj < curvePts; jj++)
                                                    {
                                                        curvedPts[jj] = points[jj];
                                                    }
                                                    path.AddBeziers(curvedPts);
                                                    if (remainingPts > 0)
                                                    {
                                                        curvedPts = new PointF[remainingPts + 1];
                                                        int ii = 0;
                                                        for (int jj = curvePts - 1; jj < numPts; jj++)
                                                        {
                                                            curvedPts[ii] = points[jj];
                                                            ii++;
                                                        }
                                                        path.AddLines(curvedPts);
                                                    }
                                                    // Bezier fills always close to the baseline with the
                                                    // non-stacking overload; stacked groups never get
                                                    // here because their Bezier series are skipped.
                                                    _FillToZeroLine(path, axisOffset, dp, trans);
                                                    path.CloseFigure();
                                                }
                                            }
                                            // In the Histogram display with an outline pen, bar
                                            // separators are appended after the outline is closed,
                                            // so they are stroked together with it.
                                            if (shadow == null)
                                            {
                                                if (IsHistogram() && pen != null && ds.Histogram.DisplayType.Equals(DisplayTypeEnum.Histogram))
                                                {
                                                    _FillToZeroLine(path, trans, points, axisOffset);
                                                }
                                            }

                                            // With effects, the path and the current clip are
                                            // handed to the shadow collection and the path is not
                                            // disposed here; otherwise it is filled, stroked and
                                            // disposed at once.
                                            if (shadow != null)
                                            {
                                                ColoredPathEffect shadowPath = new ColoredPathEffect(ds.FillStyle.AlphaColor1, path);
                                                shadowPath.ClipRegion = g.Clip;
                                                shadow.Add(shadowPath);
                                            }
                                            else
                                            {
                                                if (brush != null)
                                                {
                                                    g.FillPath(brush, path);
                                                }
                                                if (pen != null)
                                                {
                                                    g.DrawPath(pen, path);
                                                }
                                                path.Dispose();
                                            }
                                        }

                                        // For stacked groups, points the state marks as visible
                                        // are queued on the hit tester as pending points for this
                                        // series.
                                        if (firstAux != null)
                                        {
                                            int nPoints = points.Length;
                                            bool[] isChosen = firstAux.GetVisibilityFlags();
                                            for (int jj = 0; jj < nPoints; jj++)
                                            {
                                                if (isChosen[jj])
                                                {
                                                    args.AddPendingPoint(nChartSeriesIndex, dp[jj]);
                                                }
                                            }
                                        }
                                    }
                                }

                                if (pen != null)
                                {
                                    pen.Dispose();
                                }
                                if (drawArgs != null)
                                {
                                    drawArgs.DisposeOwned();
                                }
                            }
                        }
                    }
                    // PostDraw is raised here only for series painted in this pass; the deferred
                    // passes raise it themselves.
                    if (draw && ds.HasPostDraw)
                    {
                        ds.InvokePostDraw(new PostDrawSeriesEventArgs(ds, g));
                    }
                }

                //This loop needs to be run in the inverse direction if doing 100% Stacked
                if (is100Stacked)
                {
                    // yyy holds, by position among all points of a series, the Y values of the
                    // last non-null list in stacked100Points, which serves as the 100% reference
                    // for every earlier series.
                    double[] yyy = null;
                    Pen pen = null;
                    if (OutlineFollowsFill)
                    {
                        pen = new Pen(ForeColor);
                    }
                    // Points are matched to the reference by counting through all segments in
                    // order, not by X value, and maxHeight restarts at 0 for each series; e.g. a
                    // reference value of 40 and a value of 10 at the same position become 0.25.
                    for (int ii = nChartSeries - 1; ii >= 0; ii--)
                    {
                        if (stacked100Points[ii] != null)
                        {
                            // If array has not yet been created then this is the first non-null
                            //  element in the reversed data array
                            int maxHeight = 0;
                            if (yyy == null)
                            {
                                foreach (PointD[] stackDps in stacked100Points[ii])
                                {
                                    maxHeight += stackDps.Length;
                                }
                                yyy = new double[maxHeight];

                                maxHeight = 0;
                                foreach (PointD[] stackDps in stacked100Points[ii])
                                {
                                    for (int qq = 0; qq < stackDps.Length; qq++)
                                    {
                                        yyy[maxHeight++] = stackDps[qq].GetY();
                                        stackDps[qq].SetY(1); // Represents 100% after division
                                    }
                                }
                            }
                            else
                            {
                                // this chart series is stacked on top of a series already plotted so the position
                                // of every point must be scaled down proportionately by the yyy data already stored.

                                foreach (PointD[] stackDps in stacked100Points[ii])
                                {
                                    for (int qq = 0; qq < stackDps.Length; qq++)
                                    {
                                        // Positions past the end of the reference keep their
                                        // value, and a zero reference leaves the value undivided
                                        // rather than dividing by zero.
                                        if (maxHeight < yyy.Length)
                                        {
                                            if (yyy[maxHeight] != 0)
                                            {
                                                stackDps[qq].SetY(stackDps[qq].GetY() / yyy[maxHeight]);
                                            }
                                            maxHeight++;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // In 3D the normalized lists are left for the 3D pass to paint.
                    if (!use3d)
                    {
                        int nLine3 = 0;
                        // Series are painted from last to first, so the reference series, now all
                        // 1, is filled first and the lower series are painted over it; a Draw
                        // handler returning true skips a series here.
                        for (int jj = nChartSeries - 1; jj >= 0; jj--)
                        {
                            if (stacked100Points[jj] != null)
                            {
                                // ds is taken by index jj, the same index the list was stored
                                // under in the first pass.
                                ChartDataSeries ds = cd[jj];
                                if (!ds.HasDraw || !ds.InvokeDraw(new DrawSeriesEventArgs(ds, g)))
                                {
                                    Brush brush = null;
                                    DrawDataSeriesEventArgs drawArgs = null;
                                    if (useDrawEvent)
                                    {
                                        drawArgs = new DrawDataSeriesEventArgs(groupIndex, jj, bounds);
                                        GetChart().OnDrawDataSeries(cd[jj], drawArgs);
                                        if (drawArgs.Brush != null)
                                        {
                                            brush = drawArgs.Brush;
                                        }
                                    }
                                    if (brush == null)
                                    {
                                        brush = cd[jj].FillStyle.GetBrush(bounds);
                                    }
                                    FitTypeEnum fitType = cd[jj].FitType;
                                    foreach (PointD[] dp in stacked100Points[jj])
                                    {
                                        // Unlike the first pass, nLine3 is not reset between
                                        // series here, so segment numbers continue across all
                                        // series of this pass.
                                        args._seriesList.Add(new SeriesPointData(jj, nLine3, dp));
                                        nLine3++;
                                        PointF[] points = trans.GetPoints(dp);
                                        int ptCount = points.Length;
                                        if (ptCount > 1)
                                        {
                                            GraphicsPath path = new GraphicsPath();
                                            // Line fits and segments under 4 points use straight
                                            // lines and Spline uses a curve; both close to the
                                            // baseline only, passing null as the stacking state.
                                            if (fitType == FitTypeEnum.Line || ptCount < 4)
                                            {
                                                path.StartFigure();
                                                path.AddLines(points);
                                                _FillToZeroLine(path, axisOffset, dp, null, trans);
                                                path.CloseFigure();
                                            }
                                            else if (fitType == FitTypeEnum.Spline)
                                            {
                                                path.StartFigure();
                                                path.AddCurve(points);
                                                _FillToZeroLine(path, axisOffset, dp, null, trans);
                                                path.CloseFigure();
                                            }
                                            if (shadow != null)
                                            {
                                                ColoredPathEffect shadowPath = new ColoredPathEffect(ds.FillStyle.AlphaColor1, path);
                                                shadowPath.ClipRegion = g.Clip;
                                                shadow.Add(shadowPath);
                                            }
                                            else
                                            {
                                                if (brush != null)
                                                {
                                                    g.FillPath(brush, path);
                                                }
                                                if (pen != null)
                                                {
                                                    g.DrawPath(pen, path);
                                                }
                                                path.Dispose();
                                            }
                                        }
                                    }
                                    if (drawArgs != null)
                                    {
                                        drawArgs.DisposeOwned();
                                    }
                                    if (ds.HasPostDraw)
                                    {
                                        ds.InvokePostDraw(new PostDrawSeriesEventArgs(ds, g));
                                    }
                                }
                            }
                        }
                    }
                    if (pen != null)
                    {
                        pen.Dispose();
                    }
                }

                // render 3D areas
                if (use3d)
                {
                    // 3D pass: each stored series is drawn as an extruded band with front, side,
                    // floor and top faces, shifted in depth by one step per displayed series.
                    int d3last = chartCore.plot3DCount;
                    int d3grps = chartCore.view3D.Num3DGroups;
                    int xStacked = 0;
                    float m_dx = 0;
                    float m_dy = 0;
                    float m_dx3d = 0;
                    float m_dy3d = 0;
                    Pen markpen = null;
                    SolidBrush markbrush = null;

                    PolygonElement obj3d = null;
                    double xMinValue, xMaxValue, yMinValue, yMaxValue;
                    // The axis limits, log-scaled where needed, set the pixel bounds minX..maxY
                    // that every Clamp below uses.
                    if (isXAxisLog)
                    {
                        xMinValue = xAxis.ToLogScale(xAxis.Minimum);
                        xMaxValue = xAxis.ToLogScale(xAxis.Maximum);
                    }
                    else { xMinValue = xAxis.Minimum; xMaxValue = xAxis.Maximum; }
                    if (isYAxisLog)
                    {
                        yMinValue = yAxis.ToLogScale(yAxis.Minimum);
                        yMaxValue = yAxis.ToLogScale(yAxis.Maximum);
                    }
                    else { yMinValue = yAxis.Minimum; yMaxValue = yAxis.Maximum; }
                    SetBoundsFromPoints(xMinValue, yMinValue, xMaxValue, yMaxValue, trans);

                    // keepClipped is true when the baseline lies strictly inside the Y range; it
                    // decides how floor edges and wedge cells are drawn below and how
                    // GetXIntersections treats the first point.
                    keepClipped = (axisOffset > yMinValue && axisOffset < yMaxValue);

                    // xStacked counts non-excluded series, the number of depth slots the view's
                    // depth is divided among.
                    foreach (ChartDataSeries ds in cd.SeriesList)
                    {
                        if (ds.Display != SeriesDisplayEnum.Exclude)
                            xStacked++;
                    }
                    if (args.ObjArrayList == null)
                    {
                        args.ObjArrayList = new ChartElementList();
                    }
                    // Example: DeltaXG 30 with 3 non-excluded series gives m_dx 10, and with
                    // Num3DGroups 3 and plot3DCount 1 the group offset m_dx3d is 30·2 = 60; the Y
                    // values follow the same arithmetic.
                    m_dx = chartCore.view3D.DeltaXG / xStacked;
                    m_dy = chartCore.view3D.DeltaYG / xStacked;
                    m_dx3d = chartCore.view3D.DeltaXG * (d3grps - d3last);
                    m_dy3d = chartCore.view3D.DeltaYG * (d3grps - d3last);

                    // markpen outlines the 3D faces: ForeColor when OutlineFollowsFill, otherwise
                    // recoloured to each series' line colour. markbrush is recoloured for every
                    // face it fills.
                    if (OutlineFollowsFill)
                    {
                        markpen = new Pen(ForeColor);
                    }
                    else
                    {
                        markpen = new Pen(Color.Empty);
                    }
                    markbrush = new SolidBrush(Color.Empty);

                    // When IsBeyondOrigin reports true for the backward step, each stored list is
                    // reversed and the first point, not the last, anchors the side quad ss and the
                    // depth edge drawn at the floor.
                    bool projBackFace1Y = IsBeyondOrigin(-m_dx, -m_dy);

                    PointF[] ss = new PointF[4];
                    PointF[] tt = new PointF[4];
                    int nValidSeries = -1;

                    for (int jj = 0; jj < nChartSeries; jj++)
                    {
                        // Get Data series in reverse order if stacked
                        int rr = jj;
                        // This reversal follows firstAux, so it applies only to stacked groups.
                        if (firstAux != null)
                        {
                            rr = nChartSeries - 1 - jj;
                        }

                        ChartDataSeries ds = cd.SeriesList[rr];
                        // A Draw handler returning true skips the series completely, and such a
                        // series does not advance nValidSeries, so later series move up one depth
                        // slot.
                        if (!ds.HasDraw || !ds.InvokeDraw(new DrawSeriesEventArgs(ds, g)))
                        {
                            if (ds.Display != SeriesDisplayEnum.Exclude)
                            {
                                nValidSeries++;
                            }
                            // Only series whose list was stored in the first pass are painted;
                            // others still raise PostDraw below.
                            if (stacked100Points[rr] != null)
                            {
                                markbrush.Color = ds.LineStyle.Color;
                                if (!OutlineFollowsFill)
                                {
                                    markpen.Color = ds.LineStyle.Color;
                                }
                                Brush brush = null;
                                DrawDataSeriesEventArgs drawArgs = null;
                                if (useDrawEvent)
                                {
                                    drawArgs = new DrawDataSeriesEventArgs(groupIndex, rr, bounds);
                                    GetChart().OnDrawDataSeries(ds, drawArgs);
                                    if (drawArgs.Brush != null)
                                    {
                                        brush = drawArgs.Brush;
                                    }
                                }
                                if (brush == null)
                                {
                                    brush = ds.FillStyle.GetBrush(bounds);
                                }
                                if (projBackFace1Y)
                                {
                                    stacked100Points[rr].Reverse();
                                }

                                // Depth offset of this series: the group offset minus one step per
                                // earlier valid series; e.g. m_dx3d 60, m_dx 10 and nValidSeries 1
                                // give 50.
                                float paintWedgeXOffset = m_dx3d - (m_dx * nValidSeries);
                                float paintWedgeYOffset = m_dy3d - (m_dy * nValidSeries);
                                int nLine3 = 0;
                                foreach (PointD[] dp in stacked100Points[rr])
                                {
                                    SeriesPointData graph = new SeriesPointData(cd.SeriesList.IndexOf(ds), nLine3, dp);
                                    // The trailing slot of the hit-test record holds the pixel
                                    // offset one step beyond paintWedgeXOffset/YOffset instead of
                                    // a data value.
                                    graph.SetLastPoint(paintWedgeXOffset - m_dx, paintWedgeYOffset - m_dy);
                                    args._seriesList.Add(graph);
                                    nLine3++;

                                    PointF[] points = trans.GetPoints(dp);
                                    int ptCount = points.Length;
                                    // The front-face path is built unshifted and is moved into
                                    // depth position by the translation further down.
                                    GraphicsPath path = new GraphicsPath();
                                    path.StartFigure();
                                    path.AddLines(points);
                                    _FillToZeroLine(path, axisOffset, dp, trans);
                                    path.CloseFigure();

                                    // Histogram displays also get bar separators on the front path
                                    // and edge lines from _DrawStacked100Lines.
                                    bool fillHistToAxis = IsHistogram() && ds.Histogram.DisplayType.Equals(DisplayTypeEnum.Histogram);
                                    if (fillHistToAxis)
                                    {
                                        _FillToZeroLine(path, trans, points, axisOffset);
                                    }

                                    // ddd is a reused data-space point: here its X is the
                                    // side-face anchor (first point when projBackFace1Y, else
                                    // last) and its Y the baseline.
                                    PointD ddd = new PointD();
                                    if (projBackFace1Y)
                                    {
                                        ddd.SetX(dp[0].GetX());
                                    }
                                    else
                                    {
                                        ddd.SetX(dp[ptCount - 1].GetX());
                                    }
                                    ddd.SetY(axisOffset);

                                    // End points are clamped to the pixel bounds so data off the
                                    // plot cannot push faces outside it.
                                    float ptStackedStart = ChartPainter.Clamp(points[0].Y, minY, maxY);
                                    float ptStackedEnd = ChartPainter.Clamp(points[ptCount - 1].Y, minY, maxY);

                                    float ptStartX = ChartPainter.Clamp(points[0].X, minX, maxX);
                                    float ptEndX = ChartPainter.Clamp(points[ptCount - 1].X, minX, maxX);

                                    // Side quad ss: corner 0 is the anchor data point and corner 3
                                    // the baseline below it, both shifted to this series' depth;
                                    // corners 1 and 2 are the same points moved one more step
                                    // back.
                                    if (projBackFace1Y)
                                    {
                                        ss[0].X = ptStartX + paintWedgeXOffset;
                                        ss[0].Y = ptStackedStart + paintWedgeYOffset;
                                    }
                                    else
                                    {
                                        ss[0].X = ptEndX + paintWedgeXOffset;
                                        ss[0].Y = ptStackedEnd + paintWedgeYOffset;
                                    }

                                    ss[1].X = ss[0].X - m_dx;
                                    ss[1].Y = ss[0].Y - m_dy;

                                    ss[3] = trans.GetPoint(ddd);
                                    ss[3].X = ChartPainter.Clamp(ss[3].X, minX, maxX);
                                    ss[3].Y = ChartPainter.Clamp(ss[3].Y, minY, maxY);
                                    ss[3].X += paintWedgeXOffset;
                                    ss[3].Y += paintWedgeYOffset;

                                    ss[2].X = ss[3].X - m_dx;
                                    ss[2].Y = ss[3].Y - m_dy;

                                    ddd.SetX(dp[0].GetX());
                                    ddd.SetY(axisOffset);

                                    tt[0] = trans.GetPoint(ddd);
                                    tt[0].X = ChartPainter.Clamp(tt[0].X, minX, maxX);
                                    tt[0].Y = ChartPainter.Clamp(tt[0].Y, minY, maxY);
                                    // origin receives the clamped baseline pixel at the first X
                                    // before any depth shift.
                                    origin = tt[0];

                                    // isZPos compares the group's depth direction with axis
                                    // flipping: horizontal charts use the X depth and flipX,
                                    // vertical charts the Y depth and flipY; e.g. a vertical chart
                                    // with m_dy3d 60 and no flipY gives true.
                                    bool isZPos;
                                    if (IsHorizontal)
                                    {
                                        isZPos = (m_dx3d < 0 && !flipX) ||
                                            (m_dx3d > 0 && flipX);
                                    }
                                    else
                                    {
                                        isZPos = (m_dy3d > 0 && !flipY) ||
                                            (m_dy3d < 0 && flipY);
                                    }

                                    // Floor quad tt spans the baseline from the first to the last
                                    // X at this depth; corners 1 and 2 are the same points one
                                    // step back.
                                    ddd.SetX(dp[ptCount - 1].GetX());
                                    ddd.SetY(axisOffset);
                                    tt[3] = trans.GetPoint(ddd);
                                    tt[3].X = ChartPainter.Clamp(tt[3].X, minX, maxX);
                                    tt[3].Y = ChartPainter.Clamp(tt[3].Y, minY, maxY);
                                    tt[0].X += paintWedgeXOffset;
                                    tt[0].Y += paintWedgeYOffset;
                                    tt[1].X = tt[0].X - m_dx;
                                    tt[1].Y = tt[0].Y - m_dy;
                                    tt[3].X += paintWedgeXOffset;
                                    tt[3].Y += paintWedgeYOffset;
                                    tt[2].X = tt[3].X - m_dx;
                                    tt[2].Y = tt[3].Y - m_dy;

                                    // Floor edges are stroked unless the floor is on the
                                    // z-positive side with the baseline outside the Y range, and a
                                    // zero-length floor draws nothing; only the depth edge at the
                                    // anchor end is added.
                                    if (!isZPos || keepClipped)
                                    {
                                        if (!tt[0].Equals(tt[3]))
                                        {
                                            g.DrawLine(markpen, tt[0], tt[3]);
                                            if (projBackFace1Y)
                                            {
                                                g.DrawLine(markpen, tt[2], tt[3]);
                                            }
                                            else
                                            {
                                                g.DrawLine(markpen, tt[0], tt[1]);
                                            }
                                        }
                                    }

                                    // Side faces use the fill colour shaded for a side.
                                    markbrush.Color = chartCore.view3D.ShadeColor(ds.FillStyle.AlphaColor1, ShadeDirection.Side);
                                    // On the z-positive side with the baseline outside the Y
                                    // range, the floor is also filled as wedge cells over the X
                                    // ranges from GetXIntersections, and the floor quad is
                                    // registered for hit tests with point index -1.
                                    if (isZPos)
                                    {
                                        if (fillHistToAxis && markpen != null)
                                        {
                                            _DrawStacked100Lines(g, markpen, points, xAxis.IsReversed, yAxis.IsReversed, paintWedgeXOffset, paintWedgeYOffset);
                                        }
                                        DrawSeriesPolygons(g, markbrush, markpen,
                                            points, paintWedgeXOffset, paintWedgeYOffset,
                                            -m_dx, -m_dy, projBackFace1Y, rr, null, args.ObjArrayList, true);
                                        if (!keepClipped)
                                        {
                                            _PaintSeriesWedgeCell(g, markbrush, markpen, trans, dp, axisOffset,
                                                paintWedgeXOffset, paintWedgeYOffset, m_dx, m_dy, isZPos);
                                            obj3d = new PolygonElement(rr, -1, (PointF[])tt.Clone());
                                            args.ObjArrayList.Add(obj3d);
                                        }
                                    }
                                    else
                                    {
                                        if (fillHistToAxis && markpen != null)
                                        {
                                            _DrawStacked100Lines(g, markpen, points, xAxis.IsReversed, yAxis.IsReversed, paintWedgeXOffset, paintWedgeYOffset);
                                        }
                                        DrawSeriesPolygons(g, markbrush, markpen,
                                            points, paintWedgeXOffset, paintWedgeYOffset,
                                            -m_dx, -m_dy, projBackFace1Y, rr, null, args.ObjArrayList, true);
                                    }
                                    // The offsets move one step back before the front face is
                                    // placed, so the front path, its clip and the top face all use
                                    // the shifted values.
                                    paintWedgeXOffset -= m_dx;
                                    paintWedgeYOffset -= m_dy;

                                    // The translation is skipped when both offsets are zero.
                                    if (paintWedgeXOffset != 0 || paintWedgeYOffset != 0)
                                    {
                                        Matrix mat = new Matrix();
                                        mat.Translate(paintWedgeXOffset, paintWedgeYOffset);
                                        path.Transform(mat);
                                    }
                                    // The clip is narrowed to the plot rectangle shifted by the
                                    // same offsets, one pixel larger each way, and the previous
                                    // clip is put back after the fill.
                                    Region saveClip = g.Clip;
                                    Rectangle rr5 = new Rectangle
                                        ((int) System.Math.Round((double) (minX + paintWedgeXOffset)),
                                        (int) System.Math.Round((double) (minY + paintWedgeYOffset)),
                                        (int) System.Math.Round((double) (maxX - minX)) + 1,
                                        (int) System.Math.Round((double) (maxY - minY)) + 1);
                                    g.SetClip(rr5);

                                    markbrush.Color = ds.FillStyle.AlphaColor1;
                                    // Without effects the front face is filled with the series
                                    // brush and outlined with markpen.
                                    if(shadow == null)
                                    {
                                        if(brush != null)
                                        {
                                            g.FillPath(brush, path);
                                        }
								        if(markpen != null)
                                        {
                                            g.DrawPath(markpen, path);
                                        }
                                    }

                                    g.Clip = saveClip;
                                    // When lastPolygon is set, two of its corners replace the data
                                    // corners of ss (0 and 3 when projBackFace1Y, else 1 and 2),
                                    // and corners 2 and 3 take the category-axis coordinate of
                                    // corners 1 and 0; the result is filled with the top shade and
                                    // registered for hit tests.
                                    if (lastPolygon != null)
                                    {
                                        if (projBackFace1Y)
                                        {
                                            ss[0] = lastPolygon[0];
                                            ss[1] = lastPolygon[3];
                                        }
                                        else
                                        {
                                            ss[0] = lastPolygon[1];
                                            ss[1] = lastPolygon[2];
                                        }
                                        if (IsHorizontal)
                                        {
                                            ss[2].Y = ss[1].Y;
                                            ss[3].Y = ss[0].Y;
                                        }
                                        else
                                        {
                                            ss[2].X = ss[1].X;
                                            ss[3].X = ss[0].X;
                                        }
                                        markbrush.Color = chartCore.view3D.ShadeColor(ds.FillStyle.AlphaColor1, ShadeDirection.Top);

                                        g.FillPolygon(markbrush, ss);
                                        if (markpen != null)
                                        {
                                            g.DrawPolygon(markpen, ss);
                                        }
                                        obj3d = new PolygonElement(rr, -1, (PointF[])ss.Clone());
                                        args.ObjArrayList.Add(obj3d);
                                    }

                                    // With effects, every hit-test polygon anchored to this series
                                    // and the front path are added as coloured effects and the
                                    // path is left undisposed; otherwise the path is disposed
                                    // here.
                                    if (shadow != null)
                                    {
                                        Color c = ds.FillStyle.AlphaColor1;
                                        foreach (PolygonElement obj in args.ObjArrayList)
                                        {
                                            if (obj.anchorX == rr)
                                            {
                                                shadow.Add(new ColoredPathEffect(c, obj.GetPath()));
                                            }
                                        }
                                        shadow.Add(new ColoredPathEffect(c, path));
                                    }
                                    else
                                    {
                                        path.Dispose();
                                    }
                                }
                                if (drawArgs != null)
                                {
                                    drawArgs.DisposeOwned();
                                }
                            }
                            if (ds.HasPostDraw)
                            {
                                ds.InvokePostDraw(new PostDrawSeriesEventArgs(ds, g));
                            }
                        }
                    }
                    // markpen and markbrush serve every series of the 3D pass and are released
                    // once it ends.
                    if (markpen != null)
                    {
                        markpen.Dispose();
                    }
                    if (markbrush != null)
                    {
                        markbrush.Dispose();
                    }
                    // Reversing the polygon list puts the last-painted polygons first.
                    args.ObjArrayList.Reverse();
                }
                // Collected effects are painted once after all passes, lit from symbolEffects'
                // light source in 3D and unlit in 2D, then disposed.
                if (shadow != null)
                {
                    if (use3d)
                    {
                        symbolEffects.Paint(g, shadow, symbolEffects.GetLightSource(), PaintFlags.Lighted);
                    }
                    else
                    {
                        symbolEffects.Paint(g, shadow);
                    }
                    shadow.Dispose();
                }
                trans.Reset();
            }
            else
            {
                // With no series the cached hit tester still receives the axis transform.
                args.SetAxisTransform(IsHorizontal, xAxis.ScaleFactor, yAxis.ScaleFactor, xAxis.PixelOffset, yAxis.PixelOffset);
            }
            // Trends and functions marked to draw over the series come last, and restoring the
            // saved state also restores the clip set on entry.
            cd.TrendsList.Draw(g, group, true);
            cd.FunctionsList.Draw(g, true);
            g.Restore(gcstateSave);
        }

        /// <summary>
        /// Returns pairs of data-space X values bounding the stretches of a polyline on one side of
        /// lineDepth, which _PaintSeriesWedgeCell fills as floor cells. A crossing between
        /// neighbours is found by linear interpolation; e.g. (0,5) to (10,-5) with lineDepth 0
        /// gives x = 0 + 10·(0−5)/(−10) = 5. The denominator cannot be zero, since one end is at or
        /// above lineDepth and the other below. At least one point is required.
        /// </summary>
        private double[] GetXIntersections(PointD[] dps, double lineDepth, bool reverse2)
        {
            ArrayList array = new ArrayList();
            double xx;
            int jj = dps.Length;
            // Whether the first point opens a range depends on keepClipped: with it, a first point
            // below the depth opens one, or one at or above it when reverse2 is set; without it, a
            // first point at or above the depth.
            if (keepClipped)
            {
                if (dps[0].GetY() < lineDepth && !reverse2 || dps[0].GetY() >= lineDepth && reverse2)
                {
                    xx = dps[0].GetX();
                    array.Add(xx);
                }
            }
            else
            {
                if (dps[0].GetY() >= lineDepth)
                {
                    xx = dps[0].GetX();
                    array.Add(xx);
                }
            }
            for (int ii = 0; ii < jj - 1; ii++)
            {
                if (dps[ii].GetY() >= lineDepth && dps[ii + 1].GetY() < lineDepth)
                {
                    xx = dps[ii].GetX() + (dps[ii + 1].GetX() - dps[ii].GetX()) * (lineDepth - dps[ii].GetY()) / (dps[ii + 1].GetY() - dps[ii].GetY());
                    array.Add(xx);
                }
                if (dps[ii].GetY() < lineDepth && dps[ii + 1].GetY() >= lineDepth)
                {
                    xx = dps[ii].GetX() + (dps[ii + 1].GetX() - dps[ii].GetX()) * (lineDepth - dps[ii].GetY()) / (dps[ii + 1].GetY() - dps[ii].GetY());
                    array.Add(xx);
                }
            }
            // An odd count leaves the last range open, so the last point's X closes it; e.g. 0, 5
            // and 8 become 0, 5, 8 and that last X, which is why the result is always even.
            if (array.Count % 2 != 0)
            {
                xx = dps[jj - 1].GetX();
                array.Add(xx);
            }
            return (double[])array.ToArray(typeof(double));
        }

        /// <summary>
        /// Fills one floor quad per X range from GetXIntersections. Both range ends sit on
        /// lineDepth, are transformed and clamped to the pixel bounds, shifted by (xOffs, yOffs),
        /// and extruded by subtracting (width_x, width_y); Render passes the positive depth step,
        /// so each quad reaches one step back. Ranges 0..5 and 8..10 give two quads.
        /// </summary>
        private void _PaintSeriesWedgeCell
            (Graphics g, Brush brush, Pen pen, PointTransform trans, PointD[] points, double lineDepth, float xOffs, float yOffs, float width_x, float width_y, bool reverse)
        {
            double[] lineRanges = GetXIntersections(points, lineDepth, reverse);
            // Integer division pairs the values, and GetXIntersections always returns an even
            // count.
            int lineRangeCount = lineRanges.Length / 2;

            // pf and dp are reused across iterations; every corner is rewritten before each quad
            // is drawn.
            PointF[] pf = new PointF[4];
            PointD dp = new PointD();

            for (int ii = 0; ii < lineRangeCount; ii++)
            {
                dp.SetX(lineRanges[ii * 2]);
                dp.SetY(lineDepth);
                pf[0] = trans.GetPoint(dp);
                pf[0].X = ChartPainter.Clamp(pf[0].X, minX, maxX);
                pf[0].Y = ChartPainter.Clamp(pf[0].Y, minY, maxY);

                dp.SetX(lineRanges[ii * 2 + 1]);
                dp.SetY(lineDepth);
                pf[3] = trans.GetPoint(dp);
                pf[3].X = ChartPainter.Clamp(pf[3].X, minX, maxX);
                pf[3].Y = ChartPainter.Clamp(pf[3].Y, minY, maxY);

                pf[0].X += xOffs;
                pf[0].Y += yOffs;
                pf[1].X = pf[0].X - width_x;
                pf[1].Y = pf[0].Y - width_y;
                pf[3].X += xOffs;
                pf[3].Y += yOffs;
                pf[2].X = pf[3].X - width_x;
                pf[2].Y = pf[3].Y - width_y;

                g.FillPolygon(brush, pf);
                if (pen != null)
                {
                    g.DrawPolygon(pen, pf);
                }
            }
        }

        /// <summary>
        /// Data values of one drawn series segment, kept for hit testing.
        /// </summary>
        internal class SeriesPointData
        {
            /// <summary>
            /// X of each point, plus one trailing slot when built with addExtraPoint.
            /// </summary>
            public double[] XValues;
            /// <summary>
            /// Y of each point, parallel to XValues and the same length.
            /// </summary>
            public double[] YValues;
            /// <summary>
            /// Series index: cd.SeriesList.IndexOf in the first and 3D passes, the loop index jj in
            /// the 100% pass.
            /// </summary>
            public int SeriesIndex;
            /// <summary>
            /// Segment number, taken from Render's nLine3 counter.
            /// </summary>
            public int PointIndex;

            /// <summary>
            /// The default constructors add the trailing slot, which the 3D pass fills through
            /// SetLastPoint.
            /// </summary>
            public SeriesPointData(int seriesIndex, int pointIndex, PointD[] points)
            {
                Initialize(seriesIndex, pointIndex, points, true);
            }

            public SeriesPointData(int seriesIndex, int pointIndex, PointF[] points)
            {
                InitializeFromPoints(seriesIndex, pointIndex, points, true);
            }

            public SeriesPointData(int seriesIndex, int pointIndex, PointD[] points, bool addExtraPoint)
            {
                Initialize(seriesIndex, pointIndex, points, addExtraPoint);
            }

            public SeriesPointData(int seriesIndex, int pointIndex, PointF[] points, bool addExtraPoint)
            {
                InitializeFromPoints(seriesIndex, pointIndex, points, addExtraPoint);
            }

            /// <summary>
            /// Copies each point's coordinates into parallel arrays; with addExtraPoint the arrays
            /// are one longer and the final slot starts at (0, 0). E.g. three points give arrays of
            /// length 4 with index 3 zero.
            /// </summary>
            public void Initialize(int seriesIndex, int pointIndex, PointD[] points, bool addExtraPoint)
            {
                int count = addExtraPoint ? points.Length + 1 : points.Length;
                SeriesIndex = seriesIndex;
                PointIndex = pointIndex;
                XValues = new double[count];
                YValues = new double[count];
                for (int i = 0; i < points.Length; i++)
                {
                    XValues[i] = points[i].GetX();
                    YValues[i] = points[i].GetY();
                }
                if (addExtraPoint)
                {
                    XValues[points.Length] = 0;
                    YValues[points.Length] = 0;
                }
            }

            /// <summary>
            /// Same layout as Initialize, taking PointF values instead of PointD.
            /// </summary>
            public void InitializeFromPoints(int seriesIndex, int pointIndex, PointF[] points, bool addExtraPoint)
            {
                int count = addExtraPoint ? points.Length + 1 : points.Length;
                SeriesIndex = seriesIndex;
                PointIndex = pointIndex;
                XValues = new double[count];
                YValues = new double[count];
                for (int i = 0; i < points.Length; i++)
                {
                    XValues[i] = points[i].X;
                    YValues[i] = points[i].Y;
                }
                if (addExtraPoint)
                {
                    XValues[points.Length] = 0;
                    YValues[points.Length] = 0;
                }
            }

            /// <summary>
            /// Overwrites the final entry of each array: the extra slot when one was added,
            /// otherwise the last real point. Null or empty arrays are left as they are.
            /// </summary>
            public void SetLastPoint(double x, double y)
            {
                if (XValues != null && XValues.Length > 0)
                {
                    XValues[XValues.Length - 1] = x;
                }
                if (YValues != null && YValues.Length > 0)
                {
                    YValues[YValues.Length - 1] = y;
                }
            }
        }
    }
}
