/*
 * Draws the shared parts of a chart group's plot: alarm zones, 3D-extruded series faces with their
 * clipped caps and baseline faces, symbols, and long polylines or curves. Data coordinates become
 * pixels through BuildMatrix or BuildTransform, both made from an axis scale and a pixel offset,
 * with X and Y swapped when the plot area is inverted. SetBoundsFromPoints stores a pixel clipping
 * box and flip flags in fields. DrawSeriesPolygons, FixupPoints, EdgeFront and DrawLeader then
 * read those fields, so the box must be set before series polygons are drawn. Render is empty
 * here, so derived renderers supply the per-chart drawing and call these helpers.
 */
namespace C1.Win.DorviRo
{
    using System;
    using System.Collections;
    using System.Drawing;
    using global::Util.VisualEffects;
    using C1.Win.DorviRoBase;
    #region ** class SeriesRenderer
    /// <summary>
    /// Represents a DorviRo SeriesRenderer object.
    /// </summary>
    internal class SeriesRenderer
    {
        #region ** Internal-Instance-Variables
        /// <summary>
        /// Layer this renderer draws for; it supplies the plot area, chart, style, 3D view, alarm
        /// zones and the pixel rectangle fields _rect, _x, _y, _width and _height read below.
        /// </summary>
        internal ChartLayer chartCore;
        /// <summary>
        /// Group whose settings drive rendering: Is3DPlot, DrawingOrder, Stacked and ChartData are
        /// read here, and DataCoordToCoord converts cached data extremes to pixels.
        /// </summary>
        internal ChartGroup group;
        /// <summary>
        /// Compared with AlarmZone.GroupIndex in RenderAlarmZones, so a zone is drawn only by the
        /// renderer whose index matches.
        /// </summary>
        internal int groupIndex;
        internal System.Drawing.RectangleF bounds;
        #endregion



        #region ** Protected-Instance-Members
        /// <summary>
        /// When true, DrawSeriesPolygons replaces both fill and stroke with null, so no face is
        /// painted, yet the loop still runs and still adds PolygonElement records.
        /// </summary>
        protected bool noFill;
        /// <summary>
        /// Used only by DrawSymbol, which passes each symbol size through its ScaleValue.
        /// </summary>
        protected SmartPainter2 symbolEffects;
        /// <summary>
        /// Pixel clipping box, filled by SetBoundsFromPoints as the min and max of two transformed
        /// corners. FixupPoints, FixupPoints3D, EdgeFront, DrawLeader and the out-of-box tests in
        /// DrawSeriesPolygons all read these four values.
        /// </summary>
        protected float minX;
        protected float maxX;
        protected float minY;
        protected float maxY;
        /// <summary>
        /// flipX is true when the first corner given to SetBoundsFromPoints lands right of the
        /// second; flipY is true when it lands above it (smaller Y). They choose which clipped
        /// sides of a bar get a cap face, and flipX also reverses the sign of the hidden-face test.
        /// </summary>
        protected bool flipX;
        protected bool flipY;
        /// <summary>
        /// When true, DrawSeriesPolygons asks EdgeFront for a baseline face on every segment, and
        /// draws caps on a clipped side even when the flip flags would not select it.
        /// </summary>
        protected bool keepClipped;
        /// <summary>
        /// Set to true at the start of a bar pass in DrawSeriesPolygons and cleared by DrawLeader,
        /// so the leader line is drawn at most once per call unless DrawLeader returns early on a
        /// null pen.
        /// </summary>
        protected bool hasPendingLine;
        /// <summary>
        /// Copy of the most recently painted face. DrawSeriesPolygons resets it to null first, and
        /// PlotSurface and bar main faces overwrite it with a clone, so later changes to the
        /// working array do not reach it.
        /// </summary>
        protected PointF[] lastPolygon;
        /// <summary>
        /// Baseline point in pixels: EdgeFront splits segments where they cross origin.X
        /// (horizontal) or origin.Y (vertical), and DrawLeader ends its line on it.
        /// </summary>
        protected PointF origin;
        #endregion



        #region ** properties

        #region ** Internal Properties
        /// <summary>
        /// Supplies the axes, the inversion flag and the padded rectangle used throughout the
        /// renderer.
        /// </summary>
        internal ChartArea3D GetPlotArea()
        {
            return (this.chartCore.GetPlotArea());
        }
        internal DorviRo GetChart()
        {
            return (this.chartCore.GetChart());
        }
        /// <summary>
        /// When false, shaded faces recolor the stroke to their fill so outlines blend in, and
        /// DrawSeriesPolygons strokes only the front and back edges. When true, each face gets its
        /// full outline in the stroke's own color.
        /// </summary>
        internal bool OutlineFollowsFill()
        {
            return this.group.r;
        }
        internal Color ForeColor()
        {
            return (this.chartCore.Style.ForeColor);
        }
        /// <summary>
        /// An inverted plot area counts as horizontal. This swaps the X and Y roles in BuildMatrix
        /// and BuildTransform, in EdgeFront, DrawLeader and the cap logic, and in the stacked case
        /// of GetBounds.
        /// </summary>
        internal bool IsHorizontal()
        {
            return this.GetPlotArea().GetInverted();
        }
        #endregion



        #endregion



        #region ** instance methods

        #region ** public methods
        /// <summary>
        /// Does nothing here; the actual drawing of a group comes from overrides.
        /// </summary>
        public virtual void Render(Graphics g, System.Drawing.Rectangle rcBounds)
        {
        }
        #endregion




        #region ** protected methods

        #region ** internal methods
        /// <summary>
        /// Forwards to ChartPainter helpers with no extra logic; RenderAlarmZones uses ToPixelF to
        /// turn the 3D view deltas into integer pixel offsets.
        /// </summary>
        internal int ToPixelSize(int i, int n)
        {
            return (ChartPainter.c(i, n));
        }
        internal int ToPixel(int i)
        {
            return (ChartPainter.a(i));
        }
        internal int ToPixelF(float f)
        {
            return (ChartPainter.c(f));
        }
        internal int ToPixelDouble(double d)
        {
            return (ChartPainter.e(d));
        }
        /// <summary>
        /// Widens integer coordinates to float without changing any value.
        /// </summary>
        internal RectangleF ToRectangleF(Rectangle rc)
        {
            return new RectangleF(rc.X, rc.Y, rc.Width, rc.Height);
        }
        internal PointF ToPointF(System.Drawing.Point pt)
        {
            return new PointF(pt.X, pt.Y);
        }
        /// <summary>
        /// Builds Matrix(m11, m12, m21, m22, dx, dy). Without the flag it maps X' = x*X + l and Y'
        /// = y*Y + t. With the flag, data Y drives screen X and data X drives screen Y: X' = y*Y +
        /// t and Y' = x*X + l. For example, with x=2, y=3, l=10, t=20 the point (1,1) maps to
        /// (12,23) normally and to (23,12) with the flag set.
        /// </summary>
        internal System.Drawing.Drawing2D.Matrix BuildMatrix(double x, double y, double l, double t, bool isPolar)
        {
            System.Drawing.Drawing2D.Matrix m = null;
            if (isPolar)
                m = new System.Drawing.Drawing2D.Matrix(0, (float)x, (float)y, 0, (float)t, (float)l);
            else
                m = new System.Drawing.Drawing2D.Matrix((float)x, 0, 0, (float)y, (float)l, (float)t);
            return m;
        }
        /// <summary>
        /// Passes IsHorizontal() as the flag, so inverted plot areas get the swapped mapping.
        /// </summary>
        internal System.Drawing.Drawing2D.Matrix BuildMatrix(double x, double y, double l, double t)
        {
            return BuildMatrix(x, y, l, t, this.IsHorizontal());
        }
        /// <summary>
        /// Passes the same six coefficients, in the same order as BuildMatrix, to PointTransform
        /// but keeps them as doubles.
        /// </summary>
        internal PointTransform BuildTransform(double x, double y, double l, double t, bool isPolar)
        {
            PointTransform c = null;
            if (isPolar)
                c = new PointTransform(0, x, y, 0, t, l);
            else
                c = new PointTransform(x, 0, 0, y, l, t);
            return c;
        }
        /// <summary>
        /// A flat group drawn in a 3D view is shifted by the view's depth deltas when the
        /// collection's a() result for this group is nonzero. The deltas are swapped for horizontal
        /// plots because the flagged transform also swaps the roles of l and t. With DeltaX=8 and
        /// DeltaY=-5 the screen shift is therefore (8,-5) in both orientations.
        /// </summary>
        internal PointTransform BuildTransform(double x, double y, double l, double t)
        {
            if (!this.group.Is3DPlot && this.chartCore.view3D.Is3D &&
                this.GetChart().ChartGroups.ChartGroupsCollection.a(this.group) != 0)
            {
                float DeltaX = this.chartCore.view3D.DeltaX;
                float DeltaY = this.chartCore.view3D.DeltaY;
                if (this.IsHorizontal())
                {
                    DeltaX = DeltaY;
                    DeltaY = this.chartCore.view3D.DeltaX;
                }
                return BuildTransform(x, y, l + DeltaX, t + DeltaY, this.IsHorizontal());
            }
            else
                return BuildTransform(x, y, l, t, this.IsHorizontal());
        }
        #endregion



        #region ** virtual methods
        /// <summary>
        /// Paints the alarm zones that belong to this group, but only when the X axis is cartesian.
        /// The Y role goes to the Y axis for ascending drawing order and to the Z axis otherwise.
        /// Zones are visited from last to first, so zone 0 is painted last and ends up on top. Each
        /// zone's brush and pen are disposed after its turn, whether or not it was drawn, and the
        /// caller's clip is restored at the end.
        /// </summary>
        public virtual void RenderAlarmZones(Graphics g, System.Drawing.Rectangle rcBounds)
        {
            ChartAxis ax = this.GetPlotArea().GetXAxis();
            if (ax.IsCartesian())
            {
                AlarmZonesCollection alarmZones = this.chartCore.GetAlarmZones();
                int nAlarm = alarmZones.Count;
                if (nAlarm > 0)
                {
                    ChartAxis ay;
                    if (this.group.DrawingOrder == DrawingOrder.Ascending)
                        ay = this.GetPlotArea().GetYAxis();
                    else
                        ay = this.GetPlotArea().GetZAxis();
                    // One transform built from both axes' ScaleFactor and PixelOffset is reused
                    // for every zone in the loop.
                    PointTransform matrix = BuildTransform(ax.ScaleFactor(), ay.ScaleFactor(), ax.PixelOffset(), ay.PixelOffset());
                    // The old clip is kept so the final SetClip with Replace restores it exactly.
                    // Inflate(2,2) grows the padded rectangle by 2 pixels per side, so a 100x50
                    // area at (10,10) becomes 104x54 at (8,8) and outlines on the border are not
                    // cut off.
                    Region oldClip = g.Clip;
                    Rectangle rcAxes = this.GetPlotArea().GetPaddedRect(this.chartCore._rect);
                    rcAxes.Inflate(2, 2);
                    g.SetClip(rcAxes);
                    for (int i = nAlarm - 1; i >= 0; i--)
                    {
                        AlarmZone alrm = alarmZones[i];
                        // These flags start false for every zone and mark a side that will be
                        // drawn as a line or a point rather than a filled shape.
                        bool Is1Pixel = false;
                        bool Is1PixelHigh = false;
                        alrm.a((object)null);
                        if (alrm.Visible && alrm.GroupIndex == this.groupIndex)
                        {
                            Brush brush = alrm.c();
                            Pen pen = alrm.d();
                            double temp = 0;
                            // A zone is drawn only when both a brush and a pen are available; the
                            // disposal below still runs for whichever one exists.
                            if (brush != null && pen != null)
                            {
                                DoubleBounds extent = alrm._extents;
                                // An all-zero x pair spans the whole X axis; otherwise the pair is
                                // reordered when e() exceeds g(). The y pair below gets the same
                                // treatment against the chosen Y-role axis.
                                if (extent.e() == 0 && extent.g() == 0)   // whole x-axis
                                {
                                    extent.d(ax.Minimum());
                                    extent.b(ax.Maximum());
                                }
                                else if (extent.e() > extent.g())
                                {
                                    temp = extent.g();
                                    extent.b(extent.n());
                                    extent.d(temp);
                                }
                                extent.b(extent.g() - extent.n());        // width
                                if (extent.h() == 0 && extent.l() == 0) // whole y-axis
                                {
                                    extent.c(ay.Minimum());
                                    extent.a(ay.Maximum());
                                }
                                else if (extent.h() > extent.l())
                                {
                                    temp = extent.l();
                                    extent.a(extent.m());
                                    extent.c(temp);
                                }
                                extent.a(extent.l() - extent.m());        // height
                                // Trims the extent to the axis limits; a zone lying wholly beyond
                                // either axis comes back as DoubleBounds(0,0,0,0).
                                extent = AbsoluteToValue(extent, ax, ay);
                                Is1Pixel = extent.g() != 0;
                                Is1PixelHigh = extent.l() != 0;
                                // All further drawing for the zone depends on c() of the trimmed
                                // bounds being false.
                                if (!extent.c())
                                {
                                    // On a logarithmic axis the coordinates go through ToLogScale
                                    // before the linear transform is applied, and the span is
                                    // recomputed from the converted ends.
                                    if (ax.Logarithmic())
                                    {
                                        extent.b(ax.ToLogScale(extent.b()));
                                        extent.d(ax.ToLogScale(extent.n()));
                                        extent.b(extent.g() - extent.n());
                                    }
                                    if (ay.Logarithmic())
                                    {
                                        extent.a(ay.ToLogScale(extent.k()));
                                        extent.c(ay.ToLogScale(extent.m()));
                                        extent.a(extent.l() - extent.m());
                                    }
                                    extent = matrix.a(extent);
                                    // With 3D active, the zone moves by the view deltas, each
                                    // rounded to an integer pixel by ToPixelF.
                                    if (this.chartCore.Is3DActive())
                                    {
                                        View3D view = this.chartCore.view3D;
                                        int offsetX = this.ToPixelF(view.DeltaX);
                                        int offsetY = this.ToPixelF(view.DeltaY);
                                        extent.d(extent.n() + offsetX);
                                        extent.c(extent.m() + offsetY);
                                    }
                                    bool widened = false;
                                    bool heightened = false;
                                    // Rectangles and ellipses narrower than MinWidth or lower than
                                    // MinHeight are grown to that size around their middle,
                                    // snapped to a whole pixel, and flagged widened or heightened.
                                    // Flagged sides that did not need growing are rounded to whole
                                    // pixels instead. Polygons skip all of this.
                                    if (alrm.Shape != AlarmZoneShapeEnum.Polygon)	// +1 px
                                    {
                                        if (alrm.MinWidth > extent.g())
                                        {
                                            extent.d(extent.n() + 0.5 * extent.g());
                                            extent.b(alrm.MinWidth);
                                            extent.d(Math.Round(extent.n() + 0.5));
                                            extent.d(extent.n() - alrm.MinWidth / 2);
                                            Is1Pixel = widened = true;
                                        }
                                        if (alrm.MinHeight > extent.l())
                                        {
                                            extent.c(extent.m() + 0.5 * extent.l());
                                            extent.a(alrm.MinHeight);
                                            extent.c(Math.Round(extent.m() + 0.5));
                                            extent.c(extent.m() - alrm.MinHeight / 2);
                                            Is1PixelHigh = heightened = true;
                                        }
                                        if (Is1Pixel && !widened)
                                            extent.d(Math.Round(extent.n()));
                                        if (Is1PixelHigh && !heightened)
                                            extent.c(Math.Round(extent.m()));
                                        // A side keeps its thin-line flag only if it still
                                        // measures at most 1 after the adjustments, which sends it
                                        // down the outline-only drawing path.
                                        Is1Pixel = Is1Pixel && extent.g() <= 1;
                                        Is1PixelHigh = Is1PixelHigh && extent.l() <= 1;
                                    }
                                    switch (alrm.Shape)
                                    {
                                        case AlarmZoneShapeEnum.Polygon:
                                            // Polygon points come from the zone for this group's
                                            // ChartData. On log axes they are mapped with the
                                            // data's Hole value, then transformed and clipped to
                                            // the extent rectangle. They are painted only when
                                            // more than three points remain.
                                            PointD[] data = alrm.a(this.group.ChartData);
                                            if (data != null)
                                            {
                                                if (ax.Logarithmic() || ay.Logarithmic())
                                                    data = MapPointsToAxes(data, this.group.ChartData.Hole, ax, ay);
                                                PointF[] points = matrix.b(data);
                                                points = PolygonClipper.a(points, extent.f());
                                                alrm.a((object)points);
                                                if (points != null && points.Length > 3)
                                                {
                                                    g.FillPolygon(brush, points);
                                                    g.DrawPolygon(pen, points);
                                                }
                                            }
                                            break;
                                        case AlarmZoneShapeEnum.Ellipse:
                                            RectangleF rect = extent.f();
                                            // A side that is a line or a point is drawn as an
                                            // outline only. The size is reduced by half a pixel
                                            // but never below 0.5 on a flagged side, so a width of
                                            // 1 becomes 0.5 and a width of 0.3 becomes 0.5.
                                            if (Is1PixelHigh || Is1Pixel)  // side is a line or a point
                                            {
                                                rect.Width -= 0.5f;
                                                rect.Height -= 0.5f;
                                                if (Is1Pixel && rect.Width < 0.5f)
                                                    rect.Width = 0.5f;
                                                if (Is1PixelHigh && rect.Height < 0.5f)
                                                    rect.Height = 0.5f;
                                                g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                                            }
                                            else
                                            {
                                                g.FillEllipse(brush, rect.X, rect.Y, rect.Width, rect.Height);
                                                g.DrawEllipse(pen, rect.X, rect.Y, rect.Width, rect.Height);
                                            }
                                            alrm.a((object)rect);
                                            break;
                                        case AlarmZoneShapeEnum.Rectangle:
                                        default:
                                            rect = extent.f();
                                            if (Is1PixelHigh || Is1Pixel)  // side is a line or a point
                                            {
                                                rect.Width -= 0.5f;
                                                rect.Height -= 0.5f;
                                                if (Is1Pixel && rect.Width < 0.5f)
                                                    rect.Width = 0.5f;
                                                if (Is1PixelHigh && rect.Height < 0.5f)
                                                    rect.Height = 0.5f;
                                                g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                                            }
                                            else
                                            {
                                                // A side grown to its minimum is trimmed by half a
                                                // pixel, never below 0.5, before being filled and
                                                // outlined.
                                                if (widened)
                                                {
                                                    rect.Width -= 0.5f;
                                                    if (rect.Width < 0.5f)
                                                        rect.Width = 0.5f;
                                                }
                                                if (heightened)
                                                {
                                                    rect.Height -= 0.5f;
                                                    if (rect.Height < 0.5f)
                                                        rect.Height = 0.5f;
                                                }
                                                g.FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
                                                g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                                            }
                                            alrm.a((object)rect);
                                            break;
                                    }
                                }
                            }
                            // The brush and pen come from the zone on each pass, and this loop
                            // disposes of them itself.
                            if (brush != null)
                                brush.Dispose();
                            if (pen != null)
                                pen.Dispose();
                        }
                    }
                    if (matrix != null)
                        matrix.a();
                    g.SetClip(oldClip, System.Drawing.Drawing2D.CombineMode.Replace);
                }
            }
        }
        /// <summary>
        /// Checks each axis on its own. A range lying wholly below Minimum or wholly above Maximum
        /// marks the result invalid, while a range straddling a limit is trimmed back to that
        /// limit. If either axis is invalid, a fresh DoubleBounds(0,0,0,0) is returned instead of
        /// the trimmed input.
        /// </summary>
        private DoubleBounds AbsoluteToValue(DoubleBounds ex, ChartAxis ax, ChartAxis ay)
        {
            bool valid = true;
            if (ex.e() < ax.Minimum())
            {
                if (ex.b() < ax.Minimum()) 	// entirely left of axis
                    valid = false;
                else
                {
                    ex.b(ex.g() - (ax.Minimum() - ex.n()));
                    ex.d(ax.Minimum());
                }
            }
            if (ex.b() > ax.Maximum())
            {
                if (ex.e() > ax.Maximum()) 	// entirely right of axis
                    valid = false;
                else                            // part on the right
                    ex.b(ex.g() - (ex.b() - ax.Maximum()));
            }
            if (ex.h() < ay.Minimum())
            {
                if (ex.k() < ay.Minimum())
                    valid = false;
                else
                {
                    ex.a(ex.l() - (ay.Minimum() - ex.h()));
                    ex.c(ay.Minimum());
                }
            }
            if (ex.k() > ay.Maximum())
            {
                if (ex.h() > ay.Maximum())
                    valid = false;
                else
                    ex.a(ex.l() - (ex.k() - ay.Maximum()));
            }
            if (valid)
                return ex;
            return new DoubleBounds(0, 0, 0, 0);
        }
        /// <summary>
        /// Works in place on the array it is given and returns that same array. For each
        /// logarithmic axis, a coordinate that is not a hole and is positive is replaced by its
        /// ToLogScale value; anything else becomes hole. j() is tested against the X axis and i()
        /// against the Y axis. For example, 100 becomes ToLogScale(100), while 0 or -3 becomes
        /// hole.
        /// </summary>
        protected PointD[] MapPointsToAxes(PointD[] alarmData, double hole, ChartAxis ax, ChartAxis ay)
        {
            for (int i = 0; i < alarmData.Length; i++)
            {
                if (ax.Logarithmic())
                {
                    if (!this.group.ChartData.IsHole(alarmData[i].j()) && alarmData[i].j() > 0)
                        alarmData[i].b(ax.ToLogScale(alarmData[i].j()));
                    else
                        alarmData[i].b(hole);
                }
                if (ay.Logarithmic())
                {
                    if (!this.group.ChartData.IsHole(alarmData[i].i()) && alarmData[i].i() > 0)
                        alarmData[i].a(ay.ToLogScale(alarmData[i].i()));
                    else
                        alarmData[i].a(hole);
                }
            }
            return alarmData;
        }
        /// <summary>
        /// Single-point form of MapPointsToAxes with the same rules: positive non-hole values are
        /// converted to log scale, and anything else on a log axis becomes hole.
        /// </summary>
        protected PointD MapPointToAxes(PointD AlarmData, double hole, ChartAxis ax, ChartAxis ay)
        {
            if (ax.Logarithmic())
            {
                if (!this.group.ChartData.IsHole(AlarmData.j()) && AlarmData.j() > 0)
                    AlarmData.b(ax.ToLogScale(AlarmData.j()));
                else
                    AlarmData.b(hole);
            }
            if (ay.Logarithmic())
            {
                if (!this.group.ChartData.IsHole(AlarmData.i()) && AlarmData.i() > 0)
                    AlarmData.a(ay.ToLogScale(AlarmData.i()));
                else
                    AlarmData.a(hole);
            }
            return AlarmData;
        }
        /// <summary>
        /// Replaces non-positive values that are not already holes with hole, only on the axes
        /// selected by valueX and valueY, and does no log conversion. With valueX set, x=-2 becomes
        /// hole while x=5 and existing holes stay unchanged.
        /// </summary>
        protected PointD[] ReplaceNonPositiveValues(PointD[] alarmData, double hole, bool valueX, bool valueY)
        {
            for (int i = 0; i < alarmData.Length; i++)
            {
                if (valueX && !this.group.ChartData.IsHole(alarmData[i].j()) && alarmData[i].j() <= 0)
                    alarmData[i].b(hole);
                if (valueY && !this.group.ChartData.IsHole(alarmData[i].i()) && alarmData[i].i() <= 0)
                    alarmData[i].a(hole);
            }
            return alarmData;
        }
        /// <summary>
        /// For horizontal plots the test uses y and is true for negative y, or positive y when the
        /// X axis is reversed. Otherwise it uses x and is true for positive x, or negative x when
        /// reversed. Zero always gives false.
        /// </summary>
        protected bool IsBeyondOrigin(float x, float y)
        {
            bool negX = this.GetPlotArea().GetXAxis().IsReversed();
            bool isHorz = this.GetPlotArea().GetInverted();
            if (isHorz)
            {
                if ((y < 0 && !negX) || (y > 0 && negX))
                    return true;
            }
            else if ((x > 0 && !negX) || (x < 0 && negX))
                return true;
            return false;
        }
        /// <summary>
        /// Both corners go through the transform's a(). For example, pixels (200,50) and (20,300)
        /// give flipX true, flipY true, minX 20, maxX 200, minY 50 and maxY 300.
        /// </summary>
        protected void SetBoundsFromPoints(double x, double y, double l, double t, PointTransform xfm)
        {
            PointD data = new PointD(x, y);
            PointF pt = xfm.a(data);
            PointD data1 = new PointD(l, t);
            PointF pt1 = xfm.a(data1);
            this.flipX = pt.X > pt1.X;
            this.flipY = pt.Y < pt1.Y;
            this.minX = Math.Min(pt.X, pt1.X);
            this.maxX = Math.Max(pt.X, pt1.X);
            this.minY = Math.Min(pt.Y, pt1.Y);
            this.maxY = Math.Max(pt.Y, pt1.Y);
        }
        /// <summary>
        /// Completes pts into a side face by offsetting pts[1] and pts[0] by (dX,dY) into pts[2]
        /// and pts[3], so the array needs at least four entries. A SolidBrush fill gets the side
        /// shade and the outline is drawn in that shade, then the stroke color is put back.
        /// Direction 1 adds edge 0–3, 2 adds edge 1–2, and 0 adds neither. A copy always lands in
        /// lastPolygon.
        /// </summary>
        private void PlotSurface(Graphics g, Brush fill, SolidBrush fillBrush, Pen stroke,
            Color fillColor, PointF[] pts, float dX, float dY, int Direction)
        {
            pts[2].X = pts[1].X + dX;
            pts[2].Y = pts[1].Y + dY;
            pts[3].X = pts[0].X + dX;
            pts[3].Y = pts[0].Y + dY;

            // This branch writes stroke.Color, so a non-null fill also requires a non-null stroke.
            if (fill != null)
            {
                if (fillBrush != null)
                {
                    fillBrush.Color = this.chartCore.view3D.ShadeColor(fillColor, ShadeDirection.Side);
                    if (!this.OutlineFollowsFill())
                        stroke.Color = fillBrush.Color;
                }

                g.FillPolygon(fill, pts);
                Color saveStrokeColor = stroke.Color;
                if (fillBrush != null)
                    stroke.Color = fillBrush.Color;
                g.DrawPolygon(stroke, pts);
                stroke.Color = saveStrokeColor;
            }
            if (stroke != null && Direction == 1)
            {
                g.DrawLine(stroke, pts[0], pts[3]);
            }
            else if (stroke != null && Direction == 2)
            {
                g.DrawLine(stroke, pts[1], pts[2]);
            }
            this.lastPolygon = (PointF[])pts.Clone();
        }
        /// <summary>
        /// Moves an endpoint of the segment pts[0]–pts[1] onto the vertical line minX or maxX,
        /// keeping it on the segment by linear interpolation, but only when the segment strictly
        /// crosses that line. For example, (0,0)–(10,20) with minX=5 turns pts[0] into (5,10).
        /// Segments lying wholly outside are left unchanged for the caller's tests to reject.
        /// </summary>
        private void FixupPoints(System.Drawing.PointF[] pts)
        {
            if (pts[0].X < minX && pts[1].X > minX)
            {
                pts[0].Y += (pts[1].Y - pts[0].Y) / (pts[1].X - pts[0].X) * (minX - pts[0].X);
                pts[0].X = minX;
            }
            else if (pts[0].X > minX && pts[1].X < minX)
            {
                pts[1].Y += (pts[1].Y - pts[0].Y) / (pts[1].X - pts[0].X) * (minX - pts[1].X);
                pts[1].X = minX;
            }
            if (pts[0].X < maxX && pts[1].X > maxX)
            {
                pts[1].Y += (pts[1].Y - pts[0].Y) / (pts[1].X - pts[0].X) * (maxX - pts[1].X);
                pts[1].X = maxX;
            }
            else if (pts[0].X > maxX && pts[1].X < maxX)
            {
                pts[0].Y += (pts[1].Y - pts[0].Y) / (pts[1].X - pts[0].X) * (maxX - pts[0].X);
                pts[0].X = maxX;
            }
        }
        /// <summary>
        /// Same clipping as FixupPoints, but against the horizontal lines minY and maxY,
        /// interpolating X. For example, (0,0)–(20,10) with maxY=5 turns pts[1] into (10,5).
        /// </summary>
        private void FixupPoints3D(System.Drawing.PointF[] pts)
        {
            if (pts[0].Y < minY && pts[1].Y > minY)
            {
                pts[0].X += (pts[1].X - pts[0].X) / (pts[1].Y - pts[0].Y) * (minY - pts[0].Y);
                pts[0].Y = minY;
            }
            else if (pts[0].Y > minY && pts[1].Y < minY)
            {
                pts[1].X += (pts[1].X - pts[0].X) / (pts[1].Y - pts[0].Y) * (minY - pts[1].Y);
                pts[1].Y = minY;
            }

            if (pts[0].Y < maxY && pts[1].Y > maxY)
            {
                pts[1].X += (pts[1].X - pts[0].X) / (pts[1].Y - pts[0].Y) * (maxY - pts[1].Y);
                pts[1].Y = maxY;
            }
            else if (pts[0].Y > maxY && pts[1].Y < maxY)
            {
                pts[0].X += (pts[1].X - pts[0].X) / (pts[1].Y - pts[0].Y) * (maxY - pts[0].Y);
                pts[0].Y = maxY;
            }
        }
        /// <summary>
        /// Same face construction as PlotSurface, but it always strokes the front edge 0–1 and back
        /// edge 2–3. The closing side edge is chosen by the absolute value of Direction, so the
        /// negated codes from EdgeFront pick the same edges. It does not update lastPolygon.
        /// </summary>
        private void EdgeRight(Graphics g, Brush fill, SolidBrush fillBrush, Pen stroke,
            Color fillColor, System.Drawing.PointF[] pts, float dX, float dY, int Direction)
        {
            pts[2].X = pts[1].X + dX;
            pts[2].Y = pts[1].Y + dY;
            pts[3].X = pts[0].X + dX;
            pts[3].Y = pts[0].Y + dY;

            if (fill != null)
            {
                if (fillBrush != null)
                {
                    fillBrush.Color = this.chartCore.view3D.ShadeColor(fillColor, ShadeDirection.Side);
                    if (!this.OutlineFollowsFill())
                        stroke.Color = fillBrush.Color;
                }

                g.FillPolygon(fill, pts);
                Color saveStrokeColor = stroke.Color;
                if (fillBrush != null)
                    stroke.Color = fillBrush.Color;
                g.DrawPolygon(stroke, pts);
                stroke.Color = saveStrokeColor;
            }
            if (stroke != null)
            {
                g.DrawLine(stroke, pts[0], pts[1]);
                g.DrawLine(stroke, pts[2], pts[3]);
                if (Math.Abs(Direction) == 1)
                {
                    g.DrawLine(stroke, pts[0], pts[3]);
                }
                if (Math.Abs(Direction) == 2)
                {
                    g.DrawLine(stroke, pts[1], pts[2]);
                }
            }
        }
        /// <summary>
        /// Draws one leader line to the baseline: a horizontal line ending at origin.X for
        /// horizontal plots, otherwise a vertical line ending at origin.Y. The start comes from
        /// ChartPainter.a applied with the box limits. zeroFirst picks ptsData[1], otherwise
        /// ptsData[0]. A null pen returns before hasPendingLine is cleared.
        /// </summary>
        private void DrawLeader(Graphics graph, Pen pen, PointF[] ptsData, float xOffset, float yOffset, bool zeroFirst)
        {
            if (pen == null)
                return;
            if (this.IsHorizontal())
            {
                if (zeroFirst)
                {
                    float y = ChartPainter.a(ptsData[1].Y, this.minY, this.maxY) + yOffset;
                    graph.DrawLine(pen, ChartPainter.a(ptsData[1].X, this.minX, this.maxX) + xOffset,
                        y, this.origin.X + xOffset, y);
                }
                else
                {
                    float y = ChartPainter.a(ptsData[0].Y, this.minY, this.maxY) + yOffset;
                    graph.DrawLine(pen, ChartPainter.a(ptsData[0].X, this.minX, this.maxX) + xOffset,
                        y, this.origin.X + xOffset, y);
                }
            }
            else
            {
                if (zeroFirst)
                {
                    float x = ChartPainter.a(ptsData[1].X, this.minX, this.maxX) + xOffset;
                    graph.DrawLine(pen, x,
                        ChartPainter.a(ptsData[1].Y, this.minY, this.maxY) + yOffset, x, this.origin.Y + yOffset);
                }
                else
                {
                    float x = ChartPainter.a(ptsData[0].X, this.minX, this.maxX) + xOffset;
                    graph.DrawLine(pen, x,
                        ChartPainter.a(ptsData[0].Y, this.minY, this.maxY) + yOffset, x, this.origin.Y + yOffset);
                }
            }
            this.hasPendingLine = false;
        }
        /// <summary>
        /// Builds the first two points of a face lying on the baseline under one segment. Segments
        /// wholly beyond the far limits of the cross axis give null. An offset above zero picks the
        /// side at or below the origin, otherwise the side at or above it. A segment wholly on the
        /// picked side is kept with code 0, and a crossing segment is cut at the origin with code
        /// 1, 2, -1 or -2. Other cases give null and leave out0 unchanged. Only entries 0 and 1 are
        /// filled.
        /// </summary>
        private System.Drawing.PointF[] EdgeFront(PointF[] plotPts, float xOffset, float yOffset, ref int out0)
        {
            PointF[] pf = null;
            bool negOffset;
            if (this.IsHorizontal())
            {
                if (plotPts[0].Y >= maxY && plotPts[1].Y >= maxY)
                    return null;
                if (plotPts[0].Y <= minY && plotPts[1].Y <= minY)
                    return null;
                negOffset = xOffset > 0;
                if (plotPts[0].X >= origin.X && plotPts[1].X >= origin.X && !negOffset)
                {
                    pf = (PointF[])Array.CreateInstance(typeof(PointF), 4);
                    pf[0].Y = plotPts[0].Y;
                    pf[1].Y = plotPts[1].Y;
                    out0 = 0;
                }
                else if (plotPts[0].X <= origin.X && plotPts[1].X <= origin.X && negOffset)
                {
                    pf = (PointF[])Array.CreateInstance(typeof(PointF), 4);
                    pf[0].Y = plotPts[0].Y;
                    pf[1].Y = plotPts[1].Y;
                    out0 = 0;
                }
                else if (plotPts[0].X < origin.X && plotPts[1].X > origin.X)
                {
                    pf = (PointF[])Array.CreateInstance(typeof(PointF), 4);
                    // Crossing point found by interpolation: for (40,10)–(80,30) with origin.X=60,
                    // Y = 10 + 20*20/40 = 20, so without negOffset the face runs from Y 20 to 30
                    // with code 1.
                    float Y = plotPts[0].Y + (plotPts[1].Y - plotPts[0].Y) * (origin.X - plotPts[0].X) / (plotPts[1].X - plotPts[0].X);
                    if (negOffset)
                    {
                        pf[0].Y = plotPts[0].Y;
                        pf[1].Y = Y;
                        out0 = 2;
                    }
                    else
                    {
                        pf[0].Y = Y;
                        pf[1].Y = plotPts[1].Y;
                        out0 = 1;
                    }
                }
                else if (plotPts[0].X > origin.X && plotPts[1].X < origin.X)
                {
                    pf = (PointF[])Array.CreateInstance(typeof(PointF), 4);
                    float Y = plotPts[0].Y + (plotPts[1].Y - plotPts[0].Y) * (origin.X - plotPts[0].X) / (plotPts[1].X - plotPts[0].X);
                    if (negOffset)
                    {
                        pf[0].Y = Y;
                        pf[1].Y = plotPts[1].Y;
                        out0 = -1;
                    }
                    else
                    {
                        pf[0].Y = plotPts[0].Y;
                        pf[1].Y = Y;
                        out0 = -2;
                    }
                }
                // The cross coordinates pass through ChartPainter.a with the box limits, and the
                // main coordinate is pinned to the origin, both shifted by the face offset.
                if (pf != null)
                {
                    pf[0].Y = ChartPainter.a(pf[0].Y, this.minY, this.maxY) + yOffset;
                    pf[1].Y = ChartPainter.a(pf[1].Y, this.minY, this.maxY) + yOffset;
                    pf[0].X = origin.X + xOffset;
                    pf[1].X = origin.X + xOffset;
                }
            }
            else //Vertical
            {
                if (plotPts[0].X >= maxX && plotPts[1].X >= maxX)
                    return null;
                if (plotPts[0].X <= minX && plotPts[1].X <= minX)
                    return null;
                negOffset = yOffset > 0;
                if (plotPts[0].Y >= origin.Y && plotPts[1].Y >= origin.Y && !negOffset)
                {
                    pf = (PointF[])Array.CreateInstance(typeof(PointF), 4);
                    pf[0].X = plotPts[0].X;
                    pf[1].X = plotPts[1].X;
                    out0 = 0;
                }
                else if (plotPts[0].Y <= origin.Y && plotPts[1].Y <= origin.Y && negOffset)
                {
                    pf = (PointF[])Array.CreateInstance(typeof(PointF), 4);
                    pf[0].X = plotPts[0].X;
                    pf[1].X = plotPts[1].X;
                    out0 = 0;
                }
                else if (plotPts[0].Y < origin.Y && plotPts[1].Y > origin.Y)
                {
                    pf = (PointF[])Array.CreateInstance(typeof(PointF), 4);
                    float X = plotPts[0].X + (plotPts[1].X - plotPts[0].X) * (origin.Y - plotPts[0].Y) / (plotPts[1].Y - plotPts[0].Y);
                    if (negOffset)
                    {
                        pf[0].X = plotPts[0].X;
                        pf[1].X = X;
                        out0 = 2;
                    }
                    else
                    {
                        pf[0].X = X;
                        pf[1].X = plotPts[1].X;
                        out0 = 1;
                    }
                }
                else if (plotPts[0].Y > origin.Y && plotPts[1].Y < origin.Y)
                {
                    pf = (PointF[])Array.CreateInstance(typeof(PointF), 4);
                    float X = plotPts[0].X + (plotPts[1].X - plotPts[0].X) * (origin.Y - plotPts[0].Y) / (plotPts[1].Y - plotPts[0].Y);
                    if (negOffset)
                    {
                        pf[0].X = X;
                        pf[1].X = plotPts[1].X;
                        out0 = -1;
                    }
                    else
                    {
                        pf[0].X = plotPts[0].X;
                        pf[1].X = X;
                        out0 = -2;
                    }
                }
                if (pf != null)
                {
                    pf[0].X = ChartPainter.a(pf[0].X, this.minX, this.maxX) + xOffset;
                    pf[1].X = ChartPainter.a(pf[1].X, this.minX, this.maxX) + xOffset;
                    pf[0].Y = origin.Y + yOffset;
                    pf[1].Y = origin.Y + yOffset;
                }
            }
            // The code is negated for a positive offset, so a crossing cut that was 2 becomes -2;
            // callers read a negative code as a front-side edge.
            if (negOffset)
                out0 = -out0;
            return pf;
        }
        /// <summary>
        /// Extrudes each consecutive point pair into a four-point face (the segment shifted by
        /// xOffset/yOffset, then by dX/dY), after clipping it to the box. Faces wholly outside the
        /// box are skipped, except that Chart2DRenderer2 instances draw a cap face on the box edge.
        /// A back-face test shades hidden faces. When records is given, a PolygonElement with
        /// hi[index], or -1, is added per main face.
        /// </summary>
        protected void DrawSeriesPolygons(Graphics g, Brush fill, Pen stroke, PointF[] ptsData, float xOffset, float yOffset,
            float dX, float dY, bool OpaqueExtrude, int iDirection, int[] hi, ChartElementList records, bool isStack)
        {
            if (this.noFill)
            {
                fill = null;
                stroke = null;
            }

            // Cleared before the early return, so a call with fewer than two points leaves
            // lastPolygon null.
            this.lastPolygon = null;

            if (ptsData == null || ptsData.Length < 2)
                return;
            // One working array is reused for every segment; lastPolygon and the records take
            // clones so later iterations do not change them.
            PointF[] pf = (PointF[])Array.CreateInstance(typeof(PointF), 4);

            PointF[] edge3dRight1 = null;
            PointF[] edge3dFront = null;
            PointF[] dataEdge = null;
            // Cap faces, leader lines and lastPolygon updates apply only when this renderer is a
            // Chart2DRenderer2.
            bool isBarPlotElement = this is Chart2DRenderer2;
            if (isBarPlotElement)
            {
                edge3dRight1 = (PointF[])Array.CreateInstance(typeof(PointF), 4);
                edge3dFront = (PointF[])Array.CreateInstance(typeof(PointF), 4);
            }
            SolidBrush fillBrush = null;
            Color fillColor = Color.Empty;
            // Only a SolidBrush can be recolored for shading; other brushes paint every face in
            // their own colors. fillColor is kept so the original color can be restored after
            // shading.
            if (fill is SolidBrush)
            {
                fillBrush = (SolidBrush)fill;
                fillColor = fillBrush.Color;
            }
            bool isReverted = this.GetPlotArea().GetInverted();

            if (isBarPlotElement)
                this.hasPendingLine = true;

            for (int i = 0; i < ptsData.Length - 1; i++)
            {
                bool hidden = false;
                bool isFrontOutEdge0 = false;
                bool isFrontOutEdge1 = false;
                bool isClippedOut = false;
                bool horzFrontOut = false;

                int out0 = 0;

                int index = i;
                // OpaqueExtrude walks the segments backwards: with five points, i=0 handles points
                // 3–4 and i=3 handles points 0–1.
                if (OpaqueExtrude) index = ptsData.Length - 2 - i;

                pf[0].X = ptsData[index].X;
                pf[0].Y = ptsData[index].Y;
                pf[1].X = ptsData[index + 1].X;
                pf[1].Y = ptsData[index + 1].Y;

                if (keepClipped)
                {
                    // The code is flipped for the reversed walk, and a zero xOffset clears
                    // horzFrontOut. That flag decides whether the baseline face is painted before
                    // the main face rather than after it.
                    dataEdge = EdgeFront(pf, xOffset, yOffset, ref out0);
                    if (OpaqueExtrude) out0 = -out0;
                    horzFrontOut = out0 < 0;
                    if (xOffset == 0) horzFrontOut = false;
                }

                // Inverted plots clip against Y before X, other plots against X before Y.
                if (isReverted)
                {
                    FixupPoints3D(pf);
                    FixupPoints(pf);
                }
                else
                {
                    FixupPoints(pf);
                    FixupPoints3D(pf);
                }
                // A segment at or beyond minX, strictly past it at one end, is either turned into
                // a cap on the minX edge (horizontal bars that are flipped or keepClipped) or
                // skipped after painting its baseline face. The three tests below apply the same
                // rule to maxX, maxY and minY.
                if (pf[0].X < minX && pf[1].X <= minX || pf[0].X <= minX && pf[1].X < minX)
                {
                    if (isBarPlotElement && this.IsHorizontal() && (flipX || keepClipped))
                    {
                        edge3dRight1[0].X = minX + xOffset;
                        edge3dRight1[0].Y = pf[0].Y + yOffset;
                        edge3dRight1[1].X = edge3dRight1[0].X;
                        edge3dRight1[1].Y = pf[1].Y + yOffset;
                        isFrontOutEdge0 = true;
                        isClippedOut = true;
                    }
                    else
                    {
                        if (dataEdge != null)
                            this.EdgeRight(g, fill, fillBrush, stroke, fillColor, dataEdge, dX, dY, out0);
                        continue;
                    }
                }
                if (pf[0].X >= maxX && pf[1].X > maxX || pf[0].X > maxX && pf[1].X >= maxX)
                {
                    if (isBarPlotElement && this.IsHorizontal() && (!flipX || keepClipped))
                    {
                        edge3dRight1[0].X = maxX + xOffset;
                        edge3dRight1[0].Y = pf[0].Y + yOffset;
                        edge3dRight1[1].X = edge3dRight1[0].X;
                        edge3dRight1[1].Y = pf[1].Y + yOffset;
                        isFrontOutEdge0 = true;
                        isClippedOut = true;
                    }
                    else
                    {
                        if (dataEdge != null)
                            this.EdgeRight(g, fill, fillBrush, stroke, fillColor, dataEdge, dX, dY, out0);
                        continue;
                    }
                }
                if (pf[0].Y > maxY && pf[1].Y >= maxY || pf[0].Y >= maxY && pf[1].Y > maxY)
                {
                    if (isBarPlotElement && !this.IsHorizontal() && (flipY || keepClipped))
                    {
                        edge3dRight1[0].X = pf[0].X + xOffset;
                        edge3dRight1[0].Y = maxY + yOffset;
                        edge3dRight1[1].X = pf[1].X + xOffset;
                        edge3dRight1[1].Y = edge3dRight1[0].Y;
                        isFrontOutEdge0 = true;
                        isClippedOut = true;
                    }
                    else
                    {
                        if (dataEdge != null)
                            this.EdgeRight(g, fill, fillBrush, stroke, fillColor, dataEdge, dX, dY, out0);
                        continue;
                    }
                }
                if (pf[0].Y <= minY && pf[1].Y < minY || pf[0].Y < minY && pf[1].Y <= minY)
                {
                    if (isBarPlotElement && !this.IsHorizontal() && (!flipY || keepClipped))
                    {
                        edge3dRight1[0].X = pf[0].X + xOffset;
                        edge3dRight1[0].Y = minY + yOffset;
                        edge3dRight1[1].X = pf[1].X + xOffset;
                        edge3dRight1[1].Y = edge3dRight1[0].Y;
                        isFrontOutEdge0 = true;
                        isClippedOut = true;
                    }
                    else
                    {
                        if (dataEdge != null)
                            this.EdgeRight(g, fill, fillBrush, stroke, fillColor, dataEdge, dX, dY, out0);
                        continue;
                    }
                }
                // For bars, a cap is added where clipping moved an endpoint, detected by its Y
                // differing from the input point. The cap runs from the clipped point to the input
                // point's coordinate passed through ChartPainter.a. Without keepClipped, a cap is
                // dropped when the input point lies beyond the box on the side the flip flags rule
                // out.
                if (isBarPlotElement)
                {
                    if (!isClippedOut)
                    {
                        if (pf[1].Y != ptsData[index + 1].Y && pf[1].X <= maxX)
                        {
                            edge3dRight1[0].X = pf[1].X + xOffset;
                            edge3dRight1[0].Y = pf[1].Y + yOffset;

                            if (this.IsHorizontal())
                            {
                                edge3dRight1[1].X = pf[1].X + xOffset;
                                edge3dRight1[1].Y = ChartPainter.a(ptsData[index + 1].Y, this.minY, this.maxY) + yOffset;
                            }
                            else
                            {
                                edge3dRight1[1].X = ChartPainter.a(ptsData[index + 1].X, this.minX, this.maxX) + xOffset;
                                edge3dRight1[1].Y = pf[1].Y + yOffset;
                            }
                            isFrontOutEdge0 = true;
                            if (keepClipped == false)
                            {
                                if (this.IsHorizontal())
                                {
                                    if ((ptsData[index + 1].X > maxX && flipX) || ptsData[index + 1].X < minX && flipX == false)
                                        isFrontOutEdge0 = false;
                                }
                                else if ((ptsData[index + 1].Y > maxY && flipY == false) || ptsData[index + 1].Y < minY && flipY)
                                    isFrontOutEdge0 = false;
                            }
                        }
                        if (pf[0].Y != ptsData[index].Y && pf[0].X >= minX)
                        {
                            if (this.IsHorizontal())
                            {
                                edge3dFront[0].X = pf[0].X + xOffset;
                                edge3dFront[0].Y = ChartPainter.a(ptsData[index].Y, this.minY, this.maxY) + yOffset;
                            }
                            else
                            {
                                edge3dFront[0].X = ChartPainter.a(ptsData[index].X, this.minX, this.maxX) + xOffset;
                                edge3dFront[0].Y = pf[0].Y + yOffset;
                            }
                            edge3dFront[1].X = pf[0].X + xOffset;
                            edge3dFront[1].Y = pf[0].Y + yOffset;
                            isFrontOutEdge1 = true;
                            if (keepClipped == false)
                            {
                                if (this.IsHorizontal())
                                {
                                    if ((ptsData[index].X > maxX && flipX) || ptsData[index].X < minX && flipX == false)
                                        isFrontOutEdge1 = false;
                                }
                                else if ((ptsData[index].Y > maxY && flipY == false) || ptsData[index].Y < minY && flipY)
                                    isFrontOutEdge1 = false;
                            }
                        }
                    }
                    // For a segment clipped out entirely, only the leader, the cap (Direction 0,
                    // no side edge) and the baseline face are drawn. The baseline face comes
                    // before the cap when horzFrontOut and after it otherwise. The main face is
                    // skipped.
                    if (isFrontOutEdge0)
                    {
                        if (isClippedOut)
                        {
                            if (dataEdge != null)
                            {
                                if (horzFrontOut)
                                    this.EdgeRight(g, fill, fillBrush, stroke, fillColor, dataEdge, dX, dY, out0);
                            }
                            if (this.hasPendingLine)
                                this.DrawLeader(g, stroke, pf, xOffset, yOffset, OpaqueExtrude);
                            this.PlotSurface(g, fill, fillBrush, stroke, fillColor, edge3dRight1, dX, dY, 0);
                            if (dataEdge == null || horzFrontOut) continue;
                            this.EdgeRight(g, fill, fillBrush, stroke, fillColor, dataEdge, dX, dY, out0);
                            continue;
                        }
                    }
                    // The cap that lies behind the main face in the current walk order is painted
                    // first so the face covers it. The other cap is painted after the face,
                    // further down.
                    if (OpaqueExtrude)
                    {
                        if (isFrontOutEdge0)
                        {
                            if (this.hasPendingLine)
                                this.DrawLeader(g, stroke, pf, xOffset, yOffset, OpaqueExtrude);
                            this.PlotSurface(g, fill, fillBrush, stroke, fillColor, edge3dRight1, dX, dY, 1);
                        }
                    }
                    else if (isFrontOutEdge1)
                    {
                        if (this.hasPendingLine)
                            this.DrawLeader(g, stroke, pf, xOffset, yOffset, OpaqueExtrude);
                        this.PlotSurface(g, fill, fillBrush, stroke, fillColor, edge3dFront, dX, dY, 2);
                    }
                }

                // A front-side baseline face goes under the main face; otherwise EdgeRight runs
                // after the face is drawn.
                if (dataEdge != null)
                {
                    if (horzFrontOut)
                        this.EdgeRight(g, fill, fillBrush, stroke, fillColor, dataEdge, dX, dY, out0);
                }
                if (this.hasPendingLine)
                    this.DrawLeader(g, stroke, pf, xOffset, yOffset, OpaqueExtrude);

                // The working array becomes the main face: the offset segment in entries 0 and 1
                // and its extrusion by (dX,dY) in entries 3 and 2.
                pf[0].X += xOffset;
                pf[0].Y += yOffset;
                pf[1].X += xOffset;
                pf[1].Y += yOffset;
                pf[2].X = pf[1].X + dX;
                pf[2].Y = pf[1].Y + dY;
                pf[3].X = pf[0].X + dX;
                pf[3].Y = pf[0].Y + dY;
                if (fill != null)
                {
                    // Stacked faces are always shaded with the side shade. Other faces are tested
                    // with cross, twice the signed area of the triangle pf0, pf1, pf2; inverted
                    // plots use the order pf0, pf2, pf1, and flipX negates the result. For
                    // example, pf0=(0,0), pf1=(10,0), pf2=(13,-3) gives -30, so the face is hidden
                    // and gets the top shade.
                    if (isStack)
                        hidden = true;
                    else
                    {
                        float cross;
                        if (isReverted)
                        {
                            cross = pf[0].X * pf[2].Y - pf[2].X * pf[0].Y + pf[2].X * pf[1].Y - pf[1].X * pf[2].Y + pf[1].X * pf[0].Y - pf[0].X * pf[1].Y;
                            if (flipX)
                                cross = -cross;
                        }
                        else
                        {
                            cross = pf[0].X * pf[1].Y - pf[1].X * pf[0].Y + pf[1].X * pf[2].Y - pf[2].X * pf[1].Y + pf[2].X * pf[0].Y - pf[0].X * pf[2].Y;
                            if (flipX)
                                cross = -cross;
                        }
                        if (cross < 0)
                            hidden = true;
                    }

                    if (hidden && fillBrush != null)
                    {
                        if (isStack)
                            fillBrush.Color = this.chartCore.view3D.ShadeColor(fillColor, ShadeDirection.Side);
                        else
                            fillBrush.Color = this.chartCore.view3D.ShadeColor(fillColor, ShadeDirection.Top);
                        if (this.OutlineFollowsFill() == false)
                            stroke.Color = fillBrush.Color;
                    }
                    g.FillPolygon(fill, pf);
                }
                // A full outline is drawn when the outline follows the fill; otherwise only the
                // front and back edges are stroked, so shared side edges between faces are not
                // drawn.
                if (stroke != null)
                {
                    if (this.OutlineFollowsFill())
                        g.DrawPolygon(stroke, pf);
                    else
                    {
                        g.DrawLine(stroke, pf[0], pf[1]);
                        g.DrawLine(stroke, pf[2], pf[3]);
                    }
                }

                if (isBarPlotElement)
                    this.lastPolygon = (PointF[])pf.Clone();

                if (dataEdge != null && !horzFrontOut)
                    EdgeRight(g, fill, fillBrush, stroke, fillColor, dataEdge, dX, dY, out0);

                if (OpaqueExtrude)
                {
                    if (isFrontOutEdge1)
                        this.PlotSurface(g, fill, fillBrush, stroke, fillColor, edge3dFront, dX, dY, 2);
                }
                else if (isFrontOutEdge0)
                    this.PlotSurface(g, fill, fillBrush, stroke, fillColor, edge3dRight1, dX, dY, 1);

                // hi is indexed by the segment's start point, so when given it needs an entry for
                // every index up to Length-2.
                if (records != null)
                {
                    PolygonElement sur = null;
                    if (hi != null)
                        sur = new PolygonElement(iDirection, hi[index], (PointF[])pf.Clone());
                    else
                        sur = new PolygonElement(iDirection, -1, (PointF[])pf.Clone());
                    records.Add(sur);
                }
                // The fill and stroke colors changed for a hidden face are reset so the next
                // segment starts from the original color.
                if (hidden && fillBrush != null)
                {
                    fillBrush.Color = fillColor;
                    if (this.OutlineFollowsFill() == false)
                        stroke.Color = fillBrush.Color;
                }
            }
        }
        /// <summary>
        /// Converts the cached minimum and maximum of the series to pixels; both conversions must
        /// succeed. A zero pixel width or height gives RectangleF.Empty. For example, px1=30 and
        /// px2=10 give x 10 and width 20. Stacked groups keep the data range only across the
        /// stacking axis and use the layer's full width (horizontal) or full height.
        /// </summary>
        internal RectangleF GetBounds(ChartDataSeries cds)
        {
            int px1 = 0;
            int py1 = 0;
            if (group.DataCoordToCoord(cds.cacheMinX, cds.cacheMinY, ref px1, ref py1))
            {
                int px2 = 0;
                int py2 = 0;
                if (group.DataCoordToCoord(cds.cacheMaxX, cds.cacheMaxY, ref px2, ref py2))
                {
                    int px = Math.Min(px1, px2);
                    int py = Math.Min(py1, py2);
                    int dx = Math.Abs(px1 - px2);
                    int dy = Math.Abs(py1 - py2);
                    if (dx != 0 && dy != 0)
                    {
                        if (group.Stacked)
                        {
                            if (this.IsHorizontal())
                                return new RectangleF(chartCore._x, py, chartCore._width, dy);
                            return new RectangleF(px, chartCore._y, dx, chartCore._height);
                        }
                        return new RectangleF(px, py, dx, dy);
                    }
                }
            }
            return System.Drawing.RectangleF.Empty;
        }
        /// <summary>
        /// Same as GetBounds, but the Y range is widened to include yHigh: with cached Y 5..20 and
        /// yHigh 0, the box spans 0..20.
        /// </summary>
        internal RectangleF GetBoundsAtBaseline(ChartDataSeries cds, double yHigh)
        {
            int px1 = 0;
            int py1 = 0;
            if (group.DataCoordToCoord(cds.cacheMinX, Math.Min(cds.cacheMinY, yHigh), ref px1, ref py1))
            {
                int px2 = 0;
                int py2 = 0;
                if (group.DataCoordToCoord(cds.cacheMaxX, Math.Max(cds.cacheMaxY, yHigh), ref px2, ref py2))
                {
                    int px = Math.Min(px1, px2);
                    int py = Math.Min(py1, py2);
                    int dx = Math.Abs(px1 - px2);
                    int dy = Math.Abs(py1 - py2);
                    if (dx != 0 && dy != 0)
                    {
                        if (group.Stacked)
                        {
                            if (this.IsHorizontal())
                                return new RectangleF(chartCore._x, py, chartCore._width, dy);
                            return new RectangleF(px, chartCore._y, dx, chartCore._height);
                        }
                        return new RectangleF(px, py, dx, dy);
                    }
                }
            }
            return System.Drawing.RectangleF.Empty;
        }
        /// <summary>
        /// Returns null for fewer than two points. Otherwise it appends, in order, whatever
        /// ChartPainter.a returns for each two-point segment; segments giving null add nothing, so
        /// the result may be empty.
        /// </summary>
        protected System.Drawing.PointF[] ClipPolyline(System.Drawing.RectangleF boundingBox, System.Drawing.PointF[] data)
        {
            if (data.Length <= 1)
                return null;
            ArrayList a = new ArrayList();
            for (int i = 0; i < data.Length - 1; i++)
            {
                System.Drawing.PointF pf1 = data[i];
                System.Drawing.PointF pf2 = data[i + 1];
                System.Drawing.PointF[] temp = ChartPainter.a(boundingBox,
                    new System.Drawing.PointF[] { pf1, pf2 });
                if (temp != null)
                    a.AddRange(temp);
            }
            return (System.Drawing.PointF[])a.ToArray(typeof(System.Drawing.PointF));
        }
        /// <summary>
        /// Each pair that ChartPainter.a accepts contributes its adjusted ends as two float points.
        /// The result therefore holds an even count, two per kept segment, and the points are not
        /// merged between segments.
        /// </summary>
        protected System.Drawing.PointF[] ClipDataPoints(System.Drawing.RectangleF boundingBox, PointD[] data)
        {
            if (data.Length <= 1)
                return null;
            ArrayList a = new ArrayList();
            for (int i = 0; i < data.Length - 1; i++)
            {
                PointD d0 = data[i];
                PointD d1 = data[i + 1];
                double dX1 = d0.j(); double dY1 = d0.i();
                double dX2 = d1.j(); double dY2 = d1.i();
                if (ChartPainter.a(boundingBox, ref dX1, ref dY1, ref dX2, ref dY2))
                {
                    a.AddRange(new System.Drawing.PointF[] { new PointF((float)dX1, (float)dY1),
                        new PointF((float)dX2, (float)dY2)});
                }
            }
            return (System.Drawing.PointF[])a.ToArray(typeof(System.Drawing.PointF));
        }
        /// <summary>
        /// True only when none of the cached extremes is a hole and the data span exceeds 10000
        /// times the axis span on either axis. For example, an axis of 0..1 with data spanning
        /// 20000 qualifies.
        /// </summary>
        protected bool IsOversized(ChartAxis xAxis, ChartAxis yAxis, ChartDataSeries list)
        {
            double maxx = list.cacheMaxX;
            double maxy = list.cacheMaxY;
            double minx = list.cacheMinX;
            double miny = list.cacheMinY;
            return (!list.IsHole(maxx) && !list.IsHole(maxy) && !list.IsHole(minx) && !list.IsHole(miny)
                && ((maxx - minx) / (xAxis.Maximum() - xAxis.Minimum()) > 10000
                || (maxy - miny) / (yAxis.Maximum() - yAxis.Minimum()) > 10000));
        }
        /// <summary>
        /// Arrays longer than 2000 points are drawn in windows of 2001 points that share their end
        /// points, so the pieces join. For 4500 points the windows are 0–2000, 2000–4000 and
        /// 4000–4499, the last one 500 points long. Curves are smoothed separately in each window.
        /// </summary>
        protected void DrawChunked(Graphics g, Pen stroke, PointF[] ptsArr, bool useLine)
        {
            int len = ptsArr.Length;
            if (len > 2000)
            {
                PointF[] newptsArr = new PointF[2001];
                int from = 0;
                while (from < len - 1)
                {
                    int to = from + 2000;
                    if (to >= len)
                    {
                        to = len - 1;
                        newptsArr = new PointF[to - from + 1];
                    }
                    Array.Copy(ptsArr, from, newptsArr, 0, to - from + 1);
                    if (useLine)
                        g.DrawLines(stroke, newptsArr);
                    else
                        g.DrawCurve(stroke, newptsArr);
                    from = to;
                }
            }
            else
            {
                if (useLine)
                    g.DrawLines(stroke, ptsArr);
                else
                    g.DrawCurve(stroke, ptsArr);
            }
        }
        /// <summary>
        /// Straight-segment form of DrawChunked.
        /// </summary>
        protected void DrawPolyline(Graphics g, Pen stroke, PointF[] ptsArr)
        {
            DrawChunked(g, stroke, ptsArr, true);
        }
        /// <summary>
        /// Curve form of DrawChunked; each chunk is drawn with Graphics.DrawCurve.
        /// </summary>
        protected void DrawCurve(Graphics g, Pen stroke, PointF[] ptsArr)
        {
            DrawChunked(g, stroke, ptsArr, false);
        }
        /// <summary>
        /// Adds a SymbolPathBuilder to the collection instead of drawing right away. A per-point
        /// PointStyle supplies color, shape and size; without one, insImg's values are used. Either
        /// size goes through symbolEffects.ScaleValue, so that field must be set before this is
        /// called.
        /// </summary>
        internal void DrawSymbol(EffectCollection ins, SymbolRenderer insImg,
            PointStyle pointStyle, System.Drawing.PointF pt)
        {
            if (pointStyle != null)
                ins.Add(new SymbolPathBuilder(pointStyle.SymbolStyle.Color, pt, pointStyle.SymbolStyle.Shape,
                 symbolEffects.ScaleValue(pointStyle.SymbolStyle.Size)));
            else
            {
                ins.Add(new SymbolPathBuilder(
                    insImg.Color(), pt, (SymbolShapeEnum)insImg.Shape(), symbolEffects.ScaleValue(insImg.Size())));
            }
        }
        #endregion



        #endregion




        #endregion
    }

    #endregion
}
