/*
 * Renders one chart group in a chart panel and gives its subclasses the geometry helpers they need
 * to draw series. The renderer keeps the group, its view and a pixel clip rectangle. Data
 * coordinates pass through CreateTransform, which applies axis scale and offset and swaps X and Y
 * when the plot area is inverted. They may then be log-scaled in ApplyAxisScale, and are clipped
 * and drawn last. SetBounds must run before DrawSeriesPolygons, because the clip edges and
 * reversal flags it stores decide which segments are culled, trimmed or shaded. DrawSeriesPolygons
 * turns each pair of points into a 3D ribbon face and adds side faces, baselines and overflow
 * strips for area series, while DrawAlarmZones paints filled rectangles for the view's alarm
 * zones.
 */
using System.Runtime.CompilerServices;
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Win.DorviRo;

internal class SeriesRenderer
{
    /// <summary>
    /// The reversal flags start as true and are recomputed by SetBounds from the pixel direction of
    /// the clip corners. They choose which clip side gives an area series an end edge, and
    /// IsReversedX flips the sign of the shading test.
    /// </summary>
    protected bool IsReversedX = true;
    protected bool IsReversedY = true;
    /// <summary>
    /// Holds a copy of the most recent face or side polygon drawn. DrawSeriesPolygons resets it to
    /// null at the start of each call.
    /// </summary>
    protected PointF[] LastPolygon;
    /// <summary>
    /// When true, DrawSeriesPolygons computes an overflow strip for every segment. Area segments
    /// that fall outside the clip range then still produce end edges instead of being skipped.
    /// </summary>
    protected bool KeepOverflow;
    /// <summary>
    /// A one-shot flag, set when an area series starts drawing and cleared by DrawBaseLine, so only
    /// the first segment that reaches a baseline call gets one.
    /// </summary>
    protected bool NeedsEdge;
    /// <summary>
    /// Pixel position of the baseline. ComputeOverflow tests segments against Origin.Y, or Origin.X
    /// when horizontal, and DrawBaseLine draws out to it.
    /// </summary>
    protected PointF Origin = PointF.Empty;
    internal ChartPanel View;
    internal ChartGroup Group;
    /// <summary>
    /// Position of Group within the chart's group collection, looked up once in the constructor.
    /// </summary>
    internal int GroupIndex;
    /// <summary>
    /// Pixel clip rectangle written by SetBounds and read by the clip, cull and overflow steps.
    /// SetBounds takes min and max, so ClipLeft never exceeds ClipRight and ClipTop never exceeds
    /// ClipBottom.
    /// </summary>
    protected float ClipLeft;
    protected float ClipRight;
    protected float ClipTop;
    protected float ClipBottom;
    /// <summary>
    /// Pixel rectangle of the view, captured when the renderer is built.
    /// </summary>
    internal RectangleF Bounds = RectangleF.Empty;

    internal SeriesRenderer(ChartPanel view, ChartGroup group)
    {
        this.View = view;
        this.Group = group;
        this.GroupIndex = this.GetChart().ChartGroups.ChartGroupsCollection.IndexOfItem(this.Group);
        this.Bounds = new RectangleF(((float) this.View.Location.X), ((float) this.View.Location.Y), ((float) this.View.Size.Width), ((float) this.View.Size.Height));
    }

    internal ChartAreaWithAxes GetPlotArea()
    {
        return this.View.GetChartHost();
    }

    internal DorviRo GetChart()
    {
        return this.View.GetOwnerChart();
    }

    /// <summary>
    /// When the group's outline flag is off, the polygon helpers recolor the pen to each face's
    /// fill color and stroke only a face's two long edges.
    /// </summary>
    internal bool ShouldSyncPen()
    {
        return this.Group.outlineEnabled;
    }

    internal Color GetForeColor()
    {
        return this.View.Style.ForeColor;
    }

    /// <summary>
    /// True when the plot area is inverted. The X axis then runs vertically on screen and the
    /// helpers below swap their X and Y handling.
    /// </summary>
    internal bool IsHorizontal()
    {
        return this.GetPlotArea().GetInverted();
    }

    /// <summary>
    /// The base implementation draws nothing.
    /// </summary>
    public virtual void Draw(Graphics g, Rectangle rect)
    {
    }

    internal int ToPixel(int first, int second)
    {
        return C1.Win.DorviRoBase.ChartDrawing.c(first, second);
    }

    internal int ToPixel(int value)
    {
        return C1.Win.DorviRoBase.ChartDrawing.adjustHeight(value);
    }

    internal int ToPixel(float value)
    {
        return C1.Win.DorviRoBase.ChartDrawing.c(value);
    }

    /// <summary>
    /// Rounds a double to a whole pixel through ChartDrawing.RoundToInt.
    /// </summary>
    internal int ToPixel(double value)
    {
        return C1.Win.DorviRoBase.ChartDrawing.RoundToInt(value);
    }

    internal RectangleF ToRectangleF(Rectangle rect)
    {
        return new RectangleF(((float) rect.X), ((float) rect.Y), ((float) rect.Width), ((float) rect.Height));
    }

    internal PointF ToPointF(Point point)
    {
        return new PointF(((float) point.X), ((float) point.Y));
    }

    /// <summary>
    /// In the inverted case the matrix sends data X to screen Y and data Y to screen X. In GDI+
    /// element order, x' = y*scaleY + offsetY and y' = x*scaleX + offsetX, so scaleX 2 and offsetX
    /// 10 put data x 3 at screen y 16.
    /// </summary>
    internal Matrix CreateMatrix(double scaleX, double scaleY, double offsetX, double offsetY, bool inverted)
    {
        Matrix matrix = null;
        if (inverted)
        {
            matrix = new Matrix(0f, ((float) scaleX), ((float) scaleY), 0f, ((float) offsetY), ((float) offsetX));
        }
        else
        {
            matrix = new Matrix(((float) scaleX), 0f, 0f, ((float) scaleY), ((float) offsetX), ((float) offsetY));
        }
        return matrix;
    }

    /// <summary>
    /// Picks the orientation from the plot area's inverted flag.
    /// </summary>
    internal Matrix CreateMatrix(double scaleX, double scaleY, double offsetX, double offsetY)
    {
        return this.CreateMatrix(scaleX, scaleY, offsetX, offsetY, this.IsHorizontal());
    }

    /// <summary>
    /// Uses the same coefficient layout as CreateMatrix, but keeps double precision.
    /// </summary>
    internal AffineTransform CreateTransform(double scaleX, double scaleY, double offsetX, double offsetY, bool inverted)
    {
        AffineTransform transform = null;
        if (inverted)
        {
            transform = new AffineTransform(0, scaleX, scaleY, 0, offsetY, offsetX);
        }
        else
        {
            transform = new AffineTransform(scaleX, 0, 0, scaleY, offsetX, offsetY);
        }
        return transform;
    }

    internal AffineTransform CreateTransform(double scaleX, double scaleY, double offsetX, double offsetY)
    {
        // In a 3D view, a group that is not itself a 3D plot and is not the first group is shifted
        // by the view's depth offsets. The two deltas are swapped when horizontal, because the
        // axes are swapped.
        if (!this.Group.Is3DPlot && (this.View.view3D.Is3D && (this.GetChart().ChartGroups.ChartGroupsCollection.IndexOfItem(this.Group) != 0)))
        {
            float deltaX = this.View.view3D.DeltaX;
            float deltaY = this.View.view3D.DeltaY;
            if (this.IsHorizontal())
            {
                deltaX = deltaY;
                deltaY = this.View.view3D.DeltaX;
            }
            return this.CreateTransform(scaleX, scaleY, offsetX + deltaX, offsetY + deltaY, this.IsHorizontal());
        }
        return this.CreateTransform(scaleX, scaleY, offsetX, offsetY, this.IsHorizontal());
    }

    /// <summary>
    /// Paints each visible alarm zone as a filled and outlined rectangle, and only when the X axis
    /// is Cartesian. Zone extents are in data units; they are normalized, clipped to the axes,
    /// log-scaled where needed, then transformed to pixels.
    /// </summary>
    public virtual void DrawAlarmZones(Graphics g, Rectangle rect)
    {
        ChartAxis axisX = this.GetPlotArea().GetAxisX();
        if (axisX.IsCartesian())
        {
            AlarmZonesCollection zones = this.View.GetAlarmZones();
            int count = zones.Count;
            if (count > 0)
            {
                ChartAxis axisY;
                // A DrawingOrder of 0 selects the primary Y axis; any other value selects Y2.
                if (this.Group.DrawingOrder == 0)
                {
                    axisY = this.GetPlotArea().GetAxisY();
                }
                else
                {
                    axisY = this.GetPlotArea().GetAxisY2();
                }
                AffineTransform transform = this.CreateTransform(axisX.ScaleFactor(), axisY.ScaleFactor(), axisX.ScreenOffset(), axisY.ScreenOffset());
                Region oldClip = g.Clip;
                // The clip is the plot rectangle grown by two pixels on every side, so outlines on
                // the plot edge are not cut off.
                Rectangle clipRect = this.GetPlotArea().AdjustRect(this.View._rect);
                clipRect.Inflate(2, 2);
                g.SetClip(clipRect);
                // Zones are drawn from last to first, so zone 0 is painted last and covers the
                // others where they overlap.
                for (int i = count - 1; i >= 0; i--)
                {
                    AlarmZone zone = zones[i];
                    if (zone.Visible)
                    {
                        Brush brush = zone.c();
                        Pen pen = zone.b();
                        double temp = 0;
                        // A zone is drawn only when both its brush and pen exist, but whichever of
                        // them exists is still disposed below.
                        if (((brush != null) && (pen != null)))
                        {
                            // Until the subtraction below, Width and Height hold end coordinates
                            // rather than sizes, while X and Y hold the start.
                            RectangleD extents = zone._extents;
                            // All-zero X extents mean the zone spans the whole axis. Reversed ends
                            // are swapped, so X 8 with end 2 becomes X 2 with end 8, and the
                            // subtraction then gives width 6.
                            if (((extents.Left == 0) && (extents.Width == 0)))
                            {
                                extents.X = axisX.Minimum();
                                extents.Width = axisX.Maximum();
                            }
                            else if ((extents.Left > extents.Width))
                            {
                                temp = extents.Width;
                                extents.Width = extents.X;
                                extents.X = temp;
                            }
                            extents.Width = (extents.Width - extents.X);
                            // The Y extents follow the same rules against the chosen Y axis.
                            if (((extents.Top == 0) && (extents.Height == 0)))
                            {
                                extents.Y = axisY.Minimum();
                                extents.Height = axisY.Maximum();
                            }
                            else if ((extents.Top > extents.Height))
                            {
                                temp = extents.Height;
                                extents.Height = extents.Y;
                                extents.Y = temp;
                            }
                            extents.Height = (extents.Height - extents.Y);
                            // Clipping happens in data units, before log scaling, so zone edges
                            // outside the axis range are trimmed to the axis minimum and maximum.
                            extents = this.ClipToAxes(extents, axisX, axisY);
                            if ((extents.IsEmpty == false))
                            {
                                // On a log axis both clipped ends are transformed and the size is
                                // recomputed, because the log of a width is not the difference of
                                // the logged ends.
                                if (axisX.IsLogScale())
                                {
                                    extents.Width = axisX.LogTransform(extents.Right);
                                    extents.X = axisX.LogTransform(extents.X);
                                    extents.Width = (extents.Width - extents.X);
                                }
                                if (axisY.IsLogScale())
                                {
                                    extents.Height = axisY.LogTransform(extents.Bottom);
                                    extents.Y = axisY.LogTransform(extents.Y);
                                    extents.Height = (extents.Height - extents.Y);
                                }
                                extents = transform.TransformBounds(extents);
                                // In an active 3D view the rectangle is moved by the depth
                                // offsets, converted through ToPixel.
                                if (this.View.Is3DActive())
                                {
                                    View3D view3D = this.View.view3D;
                                    int shiftX = this.ToPixel(view3D.DeltaX);
                                    int shiftY = this.ToPixel(view3D.DeltaY);
                                    extents.X = (extents.X + shiftX);
                                    extents.Y = (extents.Y + shiftY);
                                }
                                g.FillRectangle(brush, ((float) extents.X), ((float) extents.Y), ((float) extents.Width), ((float) extents.Height));
                                g.DrawRectangle(pen, ((float) extents.X), ((float) extents.Y), ((float) extents.Width), ((float) extents.Height));
                            }
                        }
                        // The brush and pen are disposed for every visible zone, whether it was
                        // drawn or not.
                        if ((brush != null))
                        {
                            brush.Dispose();
                        }
                        if ((pen != null))
                        {
                            pen.Dispose();
                        }
                    }
                }
                if ((transform != null))
                {
                    transform.Commit();
                }
                // CombineMode.Replace puts back the clip region exactly as it was before the zones
                // were drawn.
                g.SetClip(oldClip, CombineMode.Replace);
            }
        }
    }

    /// <summary>
    /// Trims a data-space rectangle to the axis ranges. If it lies wholly beyond any axis limit,
    /// the result is an all-zero rectangle that the caller tests with IsEmpty. Example: with X axis
    /// 0..10, X -2 and Width 5 becomes X 0 and Width 3.
    /// </summary>
    private RectangleD ClipToAxes(RectangleD rect, ChartAxis axisX, ChartAxis axisY)
    {
        bool visible = true;
        if ((rect.Left < axisX.Minimum()))
        {
            if ((rect.Right < axisX.Minimum()))
            {
                visible = false;
            }
            else
            {
                rect.Width = (rect.Width - (axisX.Minimum() - rect.X));
                rect.X = axisX.Minimum();
            }
        }
        if ((rect.Right > axisX.Maximum()))
        {
            if ((rect.Left > axisX.Maximum()))
            {
                visible = false;
            }
            else
            {
                rect.Width = (rect.Width - (rect.Right - axisX.Maximum()));
            }
        }
        if ((rect.Top < axisY.Minimum()))
        {
            if ((rect.Bottom < axisY.Minimum()))
            {
                visible = false;
            }
            else
            {
                rect.Height = (rect.Height - (axisY.Minimum() - rect.Top));
                rect.Y = axisY.Minimum();
            }
        }
        if ((rect.Bottom > axisY.Maximum()))
        {
            if ((rect.Top > axisY.Maximum()))
            {
                visible = false;
            }
            else
            {
                rect.Height = (rect.Height - (rect.Bottom - axisY.Maximum()));
            }
        }
        if (visible)
        {
            return rect;
        }
        return new RectangleD(0, 0, 0, 0);
    }

    /// <summary>
    /// Converts each coordinate to log space on log axes. Holes and values at or below zero cannot
    /// be logged and are replaced by defaultValue. The array is changed in place and returned.
    /// </summary>
    protected PointD[] ApplyAxisScale(PointD[] points, double defaultValue, ChartAxis axisX, ChartAxis axisY)
    {
        for (int i = 0; (i < points.Length); i++)
        {
            if (axisX.IsLogScale())
            {
                if (((this.Group.ChartData.IsHole(points[i].X) == false) && (points[i].X > 0)))
                {
                    points[i].X = axisX.LogTransform(points[i].X);
                }
                else
                {
                    points[i].X = defaultValue;
                }
            }
            if (axisY.IsLogScale())
            {
                if (((this.Group.ChartData.IsHole(points[i].Y) == false) && (points[i].Y > 0)))
                {
                    points[i].Y = axisY.LogTransform(points[i].Y);
                }
                else
                {
                    points[i].Y = defaultValue;
                }
            }
        }
        return points;
    }

    /// <summary>
    /// Applies the same rule to a single point. A non-log axis leaves its coordinate as given.
    /// </summary>
    protected PointD ApplyAxisScale(PointD point, double defaultValue, ChartAxis axisX, ChartAxis axisY)
    {
        if (axisX.IsLogScale())
        {
            if (((this.Group.ChartData.IsHole(point.X) == false) && (point.X > 0)))
            {
                point.X = axisX.LogTransform(point.X);
            }
            else
            {
                point.X = defaultValue;
            }
        }
        if (axisY.IsLogScale())
        {
            if (((this.Group.ChartData.IsHole(point.Y) == false) && (point.Y > 0)))
            {
                point.Y = axisY.LogTransform(point.Y);
            }
            else
            {
                point.Y = defaultValue;
            }
        }
        return point;
    }

    /// <summary>
    /// Replaces non-positive, non-hole coordinates with value on the selected axes. Holes are left
    /// alone so they still read as holes. The array is changed in place and returned.
    /// </summary>
    protected PointD[] ReplaceNonPositive(PointD[] points, double value, bool checkX, bool checkY)
    {
        for (int i = 0; (i < points.Length); i++)
        {
            if ((checkX && ((this.Group.ChartData.IsHole(points[i].X) == false) && (points[i].X <= 0))))
            {
                points[i].X = value;
            }
            if ((checkY && ((this.Group.ChartData.IsHole(points[i].Y) == false) && (points[i].Y <= 0))))
            {
                points[i].Y = value;
            }
        }
        return points;
    }

    /// <summary>
    /// Only the component along the X axis matters: dy when inverted, dx otherwise. The result is
    /// true for dx &gt; 0 (or dy &lt; 0 when inverted) on a normal axis and for the opposite sign
    /// on a reversed axis. A zero step always gives false.
    /// </summary>
    protected bool IsOutsideRange(float dx, float dy)
    {
        bool reversed = this.GetPlotArea().GetAxisX().IsReversed();
        bool inverted = this.GetPlotArea().GetInverted();
        if (inverted)
        {
            if ((((dy < 0) && (false == reversed)) || (((dy > 0) && (reversed != false)))))
            {
                return true;
            }
        }
        else
        {
            if ((((dx > 0) && (false == reversed)) || (((dx < 0) && (reversed != false)))))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Maps two data corners to pixels and stores the clip rectangle plus the reversal flags.
    /// IsReversedX is set when x1 lands right of x2, and IsReversedY when y1 lands above y2.
    /// Example: pixels (50,300) and (400,20) give left 50, right 400, top 20, bottom 300, with both
    /// flags false.
    /// </summary>
    protected void SetBounds(double x1, double y1, double x2, double y2, AffineTransform transform)
    {
        PointD first = new PointD(x1, y1);
        PointF start = transform.TransformToPointF(first);
        PointD second = new PointD(x2, y2);
        PointF end = transform.TransformToPointF(second);
        this.IsReversedX = (start.X > end.X);
        this.IsReversedY = (start.Y < end.Y);
        this.ClipLeft = Math.Min(start.X, end.X);
        this.ClipRight = Math.Max(start.X, end.X);
        this.ClipTop = Math.Min(start.Y, end.Y);
        this.ClipBottom = Math.Max(start.Y, end.Y);
    }

    /// <summary>
    /// Draws a side face: points 0 and 1 must already be set, and points 2 and 3 are made by adding
    /// the depth offset, closing a parallelogram. The fill uses the Y-direction shade of baseColor.
    /// An edge value of 1 strokes the 0–3 side and 2 strokes the 1–2 side. The polygon is then
    /// saved as LastPolygon.
    /// </summary>
    private void DrawEdgePolygon(Graphics g, Brush brush, SolidBrush solidBrush, Pen pen, Color baseColor, PointF[] polygon, float depthX, float depthY, int edge)
    {
        polygon[2].X = (polygon[1].X + depthX);
        polygon[2].Y = (polygon[1].Y + depthY);
        polygon[3].X = (polygon[0].X + depthX);
        polygon[3].Y = (polygon[0].Y + depthY);
        if ((brush != null))
        {
            if ((solidBrush != null))
            {
                solidBrush.Color = this.View.view3D.ShadeColor(baseColor, C1.Win.DorviRo.ShadeDirection.Y);
                if ((this.ShouldSyncPen() == false))
                {
                    pen.Color = solidBrush.Color;
                }
            }
            g.FillPolygon(brush, polygon);
            // Only the outline stroke uses the shaded color; the pen color in effect before it is
            // put back afterward.
            Color oldColor = pen.Color;
            if ((solidBrush != null))
            {
                pen.Color = solidBrush.Color;
            }
            g.DrawPolygon(pen, polygon);
            pen.Color = oldColor;
        }
        if ((edge == 1))
        {
            g.DrawLine(pen, polygon[0], polygon[3]);
        }
        else if ((edge == 2))
        {
            g.DrawLine(pen, polygon[1], polygon[2]);
        }
        this.LastPolygon = ((PointF[]) polygon.Clone());
    }

    /// <summary>
    /// Trims a two-point segment to the lines ClipLeft and ClipRight by linear interpolation, in
    /// place. Only a segment that strictly crosses a line is changed, so vertical segments never
    /// divide by zero and a segment wholly outside is left for the caller to cull. Example:
    /// (0,0)–(10,20) with ClipLeft 5 becomes (5,10)–(10,20).
    /// </summary>
    private void ClipHorizontal(PointF[] segment)
    {
        if (segment[0].X < this.ClipLeft && segment[1].X > this.ClipLeft)
        {
            segment[0].Y = segment[0].Y + (segment[1].Y - segment[0].Y)/(segment[1].X - segment[0].X)*
                       (this.ClipLeft - segment[0].X);
            segment[0].X = this.ClipLeft;
        }
        else if (segment[0].X > this.ClipLeft && segment[1].X < this.ClipLeft)
        {
            segment[1].Y = segment[1].Y + (segment[1].Y - segment[0].Y)/(segment[1].X - segment[0].X)*
                       (this.ClipLeft - segment[1].X);
            segment[1].X = this.ClipLeft;
        }
        if (segment[0].X < this.ClipRight && segment[1].X > this.ClipRight)
        {
            segment[1].Y = segment[1].Y + (segment[1].Y - segment[0].Y)/(segment[1].X - segment[0].X)*
                       (this.ClipRight - segment[1].X);
            segment[1].X = this.ClipRight;
        }
        else if (segment[0].X > this.ClipRight && segment[1].X < this.ClipRight)
        {
            segment[0].Y = segment[0].Y + (segment[1].Y - segment[0].Y)/(segment[1].X - segment[0].X)*
                       (this.ClipRight - segment[0].X);
            segment[0].X = this.ClipRight;
        }
    }

    /// <summary>
    /// Applies the same trimming against ClipTop and ClipBottom, interpolating X along Y.
    /// </summary>
    private void ClipVertical(PointF[] segment)
    {
        if (segment[0].Y < this.ClipTop && segment[1].Y > this.ClipTop)
        {
            segment[0].X = segment[0].X + (segment[1].X - segment[0].X)/(segment[1].Y - segment[0].Y)*
                       (this.ClipTop - segment[0].Y);
            segment[0].Y = this.ClipTop;
        }
        else if (segment[0].Y > this.ClipTop && segment[1].Y < this.ClipTop)
        {
            segment[1].X = segment[1].X + (segment[1].X - segment[0].X)/(segment[1].Y - segment[0].Y)*
                       (this.ClipTop - segment[1].Y);
            segment[1].Y = this.ClipTop;
        }
        if (segment[0].Y < this.ClipBottom && segment[1].Y > this.ClipBottom)
        {
            segment[1].X = segment[1].X + (segment[1].X - segment[0].X)/(segment[1].Y - segment[0].Y)*
                       (this.ClipBottom - segment[1].Y);
            segment[1].Y = this.ClipBottom;
        }
        else if (segment[0].Y > this.ClipBottom && segment[1].Y < this.ClipBottom)
        {
            segment[0].X = segment[0].X + (segment[1].X - segment[0].X)/(segment[1].Y - segment[0].Y)*
                       (this.ClipBottom - segment[0].Y);
            segment[0].Y = this.ClipBottom;
        }
    }

    /// <summary>
    /// Draws an overflow strip from ComputeOverflow, with the same face construction and shading as
    /// DrawEdgePolygon. With a pen it also strokes both long sides and picks the end side from the
    /// absolute edge code, so the sign only sets the drawing order in the caller. It does not
    /// update LastPolygon.
    /// </summary>
    private void DrawOverflowPolygon(Graphics g, Brush brush, SolidBrush solidBrush, Pen pen, Color baseColor, PointF[] polygon, float depthX, float depthY, int edge)
    {
        polygon[2].X = (polygon[1].X + depthX);
        polygon[2].Y = (polygon[1].Y + depthY);
        polygon[3].X = (polygon[0].X + depthX);
        polygon[3].Y = (polygon[0].Y + depthY);
        if ((brush != null))
        {
            if ((solidBrush != null))
            {
                solidBrush.Color = this.View.view3D.ShadeColor(baseColor, C1.Win.DorviRo.ShadeDirection.Y);
                if ((this.ShouldSyncPen() == false))
                {
                    pen.Color = solidBrush.Color;
                }
            }
            g.FillPolygon(brush, polygon);
            Color oldColor = pen.Color;
            if ((solidBrush != null))
            {
                pen.Color = solidBrush.Color;
            }
            g.DrawPolygon(pen, polygon);
            pen.Color = oldColor;
        }
        if ((pen != null))
        {
            g.DrawLine(pen, polygon[0], polygon[1]);
            g.DrawLine(pen, polygon[2], polygon[3]);
            if ((Math.Abs(edge) == 1))
            {
                g.DrawLine(pen, polygon[0], polygon[3]);
            }
            if ((Math.Abs(edge) == 2))
            {
                g.DrawLine(pen, polygon[1], polygon[2]);
            }
        }
    }

    /// <summary>
    /// Draws the line from one segment endpoint to the baseline at Origin: horizontal to Origin.X
    /// when the chart is horizontal, otherwise vertical to Origin.Y. useEnd picks segment[1], which
    /// the caller passes when drawing in reverse. NeedsEdge is cleared so the baseline is drawn
    /// once per call.
    /// </summary>
    private void DrawBaseLine(Graphics g, Pen pen, PointF[] segment, float offsetX, float offsetY, bool useEnd)
    {
        if (this.IsHorizontal())
        {
            if (useEnd)
            {
                float y = (ScaleUtil.Map(segment[1].Y, this.ClipTop, this.ClipBottom) + offsetY);
                g.DrawLine(pen, (ScaleUtil.Map(segment[1].X, this.ClipLeft, this.ClipRight) + offsetX), y, (this.Origin.X + offsetX), y);
            }
            else
            {
                float y = (ScaleUtil.Map(segment[0].Y, this.ClipTop, this.ClipBottom) + offsetY);
                g.DrawLine(pen, (ScaleUtil.Map(segment[0].X, this.ClipLeft, this.ClipRight) + offsetX), y, (this.Origin.X + offsetX), y);
            }
        }
        else if (useEnd)
        {
            float x = (ScaleUtil.Map(segment[1].X, this.ClipLeft, this.ClipRight) + offsetX);
            g.DrawLine(pen, x, (ScaleUtil.Map(segment[1].Y, this.ClipTop, this.ClipBottom) + offsetY), x, (this.Origin.Y + offsetY));
        }
        else
        {
            float x = (ScaleUtil.Map(segment[0].X, this.ClipLeft, this.ClipRight) + offsetX);
            g.DrawLine(pen, x, (ScaleUtil.Map(segment[0].Y, this.ClipTop, this.ClipBottom) + offsetY), x, (this.Origin.Y + offsetY));
        }
        this.NeedsEdge = false;
    }

    /// <summary>
    /// Returns the part of a segment lying on the baseline side opposite the offset direction, as a
    /// strip along Origin with only points 0 and 1 filled. The result is null when no part
    /// qualifies, or when the segment sits wholly at or beyond one clip edge along its run
    /// direction.
    /// </summary>
    private PointF[] ComputeOverflow(PointF[] segment, float offsetX, float offsetY, ref int edge)
    {
        PointF[] result = null;
        bool positive;
        if (this.IsHorizontal())
        {
            if ((segment[0].Y >= this.ClipBottom) && (segment[1].Y >= this.ClipBottom))
            {
                return null;
            }
            if ((segment[0].Y <= this.ClipTop) && (segment[1].Y <= this.ClipTop))
            {
                return null;
            }
            // The edge code names the end of the strip that meets the crossing. It is 1 or 2 when
            // point 0 lies before the baseline and point 1 after it, -1 or -2 for the opposite
            // order, and 0 when there is no crossing. The sign is flipped at the end when the
            // offset is positive.
            positive = offsetX > 0f;
            if ((segment[0].X >= this.Origin.X) && ((segment[1].X >= this.Origin.X) && (positive == false)))
            {
                result = new PointF[4];
                result[0].Y = segment[0].Y;
                result[1].Y = segment[1].Y;
                edge = 0;
            }
            else if ((segment[0].X <= this.Origin.X) && ((segment[1].X <= this.Origin.X) && (positive == true)))
            {
                result = new PointF[4];
                result[0].Y = segment[0].Y;
                result[1].Y = segment[1].Y;
                edge = 0;
            }
            else if ((segment[0].X < this.Origin.X) && (segment[1].X > this.Origin.X))
            {
                result = new PointF[4];
                float crossing = segment[0].Y + (segment[1].Y - segment[0].Y)*
                           (this.Origin.X - segment[0].X)/(segment[1].X - segment[0].X);
                if (positive)
                {
                    result[0].Y = segment[0].Y;
                    result[1].Y = crossing;
                    edge = 2;
                }
                else
                {
                    result[0].Y = crossing;
                    result[1].Y = segment[1].Y;
                    edge = 1;
                }
            }
            else if ((segment[0].X > this.Origin.X) && (segment[1].X < this.Origin.X))
            {
                result = new PointF[4];
                float crossing = segment[0].Y + (segment[1].Y - segment[0].Y)*
                           (this.Origin.X - segment[0].X)/(segment[1].X - segment[0].X);
                if (positive)
                {
                    result[0].Y = crossing;
                    result[1].Y = segment[1].Y;
                    edge = -1;
                }
                else
                {
                    result[0].Y = segment[0].Y;
                    result[1].Y = crossing;
                    edge = -2;
                }
            }
            if ((result != null))
            {
                // The strip ends are passed through ScaleUtil.Map with the clip bounds, shifted by
                // the offset, and pinned to the baseline coordinate.
                result[0].Y = ScaleUtil.Map(result[0].Y, this.ClipTop, this.ClipBottom) + offsetY;
                result[1].Y = ScaleUtil.Map(result[1].Y, this.ClipTop, this.ClipBottom) + offsetY;
                result[0].X = this.Origin.X + offsetX;
                result[1].X = this.Origin.X + offsetX;
            }
        }
        else
        {
            if ((segment[0].X >= this.ClipRight) && (segment[1].X >= this.ClipRight))
            {
                return null;
            }
            if ((segment[0].X <= this.ClipLeft) && (segment[1].X <= this.ClipLeft))
            {
                return null;
            }
            positive = offsetY > 0f;
            if ((segment[0].Y >= this.Origin.Y) && ((segment[1].Y >= this.Origin.Y) && (positive == false)))
            {
                result = new PointF[4];
                result[0].X = segment[0].X;
                result[1].X = segment[1].X;
                edge = 0;
            }
            else if ((segment[0].Y <= this.Origin.Y) && ((segment[1].Y <= this.Origin.Y) && (positive == true)))
            {
                result = new PointF[4];
                result[0].X = segment[0].X;
                result[1].X = segment[1].X;
                edge = 0;
            }
            else if ((segment[0].Y < this.Origin.Y) && (segment[1].Y > this.Origin.Y))
            {
                // Example: Origin.Y 100 with points (10,80) and (30,120) gives crossing X = 10 +
                // 20*20/40 = 20. With a non-positive offset, the strip spans X 20 to 30 and the
                // edge code is 1.
                result = new PointF[4];
                float crossing = segment[0].X + (segment[1].X - segment[0].X)*
                           (this.Origin.Y - segment[0].Y)/(segment[1].Y - segment[0].Y);
                if (positive)
                {
                    result[0].X = segment[0].X;
                    result[1].X = crossing;
                    edge = 2;
                }
                else
                {
                    result[0].X = crossing;
                    result[1].X = segment[1].X;
                    edge = 1;
                }
            }
            else if ((segment[0].Y > this.Origin.Y) && (segment[1].Y < this.Origin.Y))
            {
                result = new PointF[4];
                float crossing = segment[0].X + (segment[1].X - segment[0].X)*
                           (this.Origin.Y - segment[0].Y)/(segment[1].Y - segment[0].Y);
                if (positive)
                {
                    result[0].X = crossing;
                    result[1].X = segment[1].X;
                    edge = -1;
                }
                else
                {
                    result[0].X = segment[0].X;
                    result[1].X = crossing;
                    edge = -2;
                }
            }
            if ((result != null))
            {
                result[0].X = ScaleUtil.Map(result[0].X, this.ClipLeft, this.ClipRight) + offsetX;
                result[1].X = ScaleUtil.Map(result[1].X, this.ClipLeft, this.ClipRight) + offsetX;
                result[0].Y = this.Origin.Y + offsetY;
                result[1].Y = this.Origin.Y + offsetY;
            }
        }
        if (positive)
        {
            edge = -edge;
        }
        return result;
    }

    /// <summary>
    /// Draws a series as a 3D ribbon. Each pair of neighbouring points becomes a four-point face
    /// whose back edge is the front edge moved by the depth, after both are moved by the offset.
    /// Segments are clipped to the SetBounds rectangle and culled when wholly outside. Area series
    /// also get side faces where clipping cut them, a baseline, and overflow strips when
    /// KeepOverflow is set.
    /// </summary>
    protected void DrawSeriesPolygons(Graphics g, Brush brush, Pen pen, PointF[] points, float offsetX, float offsetY, float depthX, float depthY, bool reverse, int seriesIndex, int[] pointIndices, ElementList renderedItems, bool forceShade)
    {
        this.LastPolygon = null;
        // Fewer than two points form no segment, so nothing is drawn.
        if ((points == null) || ((points.Length < 2)))
        {
            return;
        }
        // One buffer is reused for every segment: points 0 and 1 hold the segment, and points 2
        // and 3 are filled just before drawing.
        PointF[] segment = new PointF[4];
        PointF[] endEdge = null;
        PointF[] startEdge = null;
        PointF[] overflow = null;
        bool isArea = (this is AreaRenderer);
        if (isArea)
        {
            endEdge = new PointF[4];
            startEdge = new PointF[4];
        }
        SolidBrush solidBrush = null;
        Color baseColor = Color.Empty;
        // Shading needs a solid brush. baseColor keeps the brush's original color so it can be
        // restored after each shaded face.
        if ((brush is SolidBrush))
        {
            solidBrush = ((SolidBrush) brush);
            baseColor = solidBrush.Color;
        }
        bool inverted = this.GetPlotArea().GetInverted();
        if (isArea)
        {
            this.NeedsEdge = true;
        }
        for (int i = 0; i < (points.Length - 1); i++)
        {
            bool shaded = false;
            bool hasEndEdge = false;
            bool hasStartEdge = false;
            bool clipped = false;
            bool overflowFirst = false;
            int edge = 0;
            int index = i;
            // With reverse set, segments are visited from the last pair back to the first; for
            // example, 5 points give index 3, 2, 1, 0.
            if (reverse)
            {
                index = ((points.Length - 2) - i);
            }
            segment[0].X = points[index].X;
            segment[0].Y = points[index].Y;
            segment[1].X = points[(index + 1)].X;
            segment[1].Y = points[(index + 1)].Y;
            // Overflow is computed from the unclipped segment. A negative edge code means the
            // strip is drawn before the face, except when offsetX is zero.
            if (this.KeepOverflow)
            {
                overflow = this.ComputeOverflow(segment, offsetX, offsetY, ref edge);
                if (reverse)
                {
                    edge = -edge;
                }
                overflowFirst = edge < 0;
                if (offsetX == 0)
                {
                    overflowFirst = false;
                }
            }
            // Inverted charts trim against top and bottom first, others against left and right
            // first. The second pass works on the result of the first.
            if (inverted)
            {
                this.ClipVertical(segment);
                this.ClipHorizontal(segment);
            }
            else
            {
                this.ClipHorizontal(segment);
                this.ClipVertical(segment);
            }
            // A segment at or left of ClipLeft, with at least one end strictly beyond it, is
            // culled; a segment lying exactly on the edge is kept. A horizontal area series
            // instead turns it into an end edge on the clip line when the axis is reversed or
            // overflow is kept.
            if (((segment[0].X < this.ClipLeft && segment[1].X <= this.ClipLeft) || segment[0].X <= this.ClipLeft && segment[1].X < this.ClipLeft))
            {
                if (isArea && this.IsHorizontal() && (this.IsReversedX || this.KeepOverflow))
                {
                    endEdge[0].X = this.ClipLeft + offsetX;
                    endEdge[0].Y = segment[0].Y + offsetY;
                    endEdge[1].X = endEdge[0].X;
                    endEdge[1].Y = segment[1].Y + offsetY;
                    hasEndEdge = true;
                    clipped = true;
                }
                else
                {
                    // A culled segment still draws its overflow strip if it has one.
                    if (overflow != null)
                    {
                        this.DrawOverflowPolygon(g, brush, solidBrush, pen, baseColor, overflow, depthX, depthY, edge);
                    }
                    continue;
                }
            }
            // Applies the same culling at the right edge; here the area exception holds when the X
            // axis is not reversed.
            if ((segment[0].X >= this.ClipRight && segment[1].X > this.ClipRight || segment[0].X > this.ClipRight && segment[1].X >= this.ClipRight))
            {
                if (isArea && this.IsHorizontal() && (!this.IsReversedX || this.KeepOverflow))
                {
                    endEdge[0].X = this.ClipRight + offsetX;
                    endEdge[0].Y = segment[0].Y + offsetY;
                    endEdge[1].X = endEdge[0].X;
                    endEdge[1].Y = segment[1].Y + offsetY;
                    hasEndEdge = true;
                    clipped = true;
                }
                else
                {
                    if (overflow != null)
                    {
                        this.DrawOverflowPolygon(g, brush, solidBrush, pen, baseColor, overflow, depthX, depthY, edge);
                    }
                    continue;
                }
            }
            // For segments below ClipBottom, vertical area series turn the segment into an edge on
            // the bottom line when Y is reversed or overflow is kept.
            if ((segment[0].Y > this.ClipBottom && segment[1].Y >= this.ClipBottom || segment[0].Y >= this.ClipBottom && segment[1].Y > this.ClipBottom))
            {
                if (isArea && !this.IsHorizontal() && (this.IsReversedY || this.KeepOverflow))
                {
                    endEdge[0].X = segment[0].X + offsetX;
                    endEdge[0].Y = this.ClipBottom + offsetY;
                    endEdge[1].X = segment[1].X + offsetX;
                    endEdge[1].Y = endEdge[0].Y;
                    hasEndEdge = true;
                    clipped = true;
                }
                else
                {
                    if (overflow != null)
                    {
                        this.DrawOverflowPolygon(g, brush, solidBrush, pen, baseColor, overflow, depthX, depthY, edge);
                    }
                    continue;
                }
            }
            // For segments above ClipTop, vertical area series keep the segment as an edge on the
            // top line when Y is not reversed or overflow is kept.
            if ((segment[0].Y <= this.ClipTop && segment[1].Y < this.ClipTop || segment[0].Y < this.ClipTop && segment[1].Y <= this.ClipTop))
            {
                if (isArea && !this.IsHorizontal() && (!this.IsReversedY || this.KeepOverflow))
                {
                    endEdge[0].X = segment[0].X + offsetX;
                    endEdge[0].Y = this.ClipTop + offsetY;
                    endEdge[1].X = segment[1].X + offsetX;
                    endEdge[1].Y = endEdge[0].Y;
                    hasEndEdge = true;
                    clipped = true;
                }
                else
                {
                    if (overflow != null)
                    {
                        this.DrawOverflowPolygon(g, brush, solidBrush, pen, baseColor, overflow, depthX, depthY, edge);
                    }
                    continue;
                }
            }
            if (isArea)
            {
                // When clipping moved an endpoint's Y, the area gets a side face from the clipped
                // point to the unclipped coordinate passed through ScaleUtil.Map. Without
                // KeepOverflow that side is dropped when the original point lies beyond the clip
                // on the side the reversal flags select.
                if (!clipped)
                {
                    if (segment[1].Y != points[(index + 1)].Y && segment[1].X <= this.ClipRight)
                    {
                        endEdge[0].X = segment[1].X + offsetX;
                        endEdge[0].Y = segment[1].Y + offsetY;
                        if (this.IsHorizontal())
                        {
                            endEdge[1].X = segment[1].X + offsetX;
                            endEdge[1].Y = ScaleUtil.Map(points[(index + 1)].Y, this.ClipTop, this.ClipBottom) + offsetY;
                        }
                        else
                        {
                            endEdge[1].X = ScaleUtil.Map(points[(index + 1)].X, this.ClipLeft, this.ClipRight) + offsetX;
                            endEdge[1].Y = segment[1].Y + offsetY;
                        }
                        hasEndEdge = true;
                        if (this.KeepOverflow == false)
                        {
                            if (this.IsHorizontal())
                            {
                                if (points[(index + 1)].X > this.ClipRight && this.IsReversedX || points[(index + 1)].X < this.ClipLeft && !this.IsReversedX)
                                {
                                    hasEndEdge = false;
                                }
                            }
                            else if (points[(index + 1)].Y > this.ClipBottom && !this.IsReversedY || points[(index + 1)].Y < this.ClipTop && this.IsReversedY)
                            {
                                hasEndEdge = false;
                            }
                        }
                    }
                    // Builds the matching side face for the start point, but only when the clipped
                    // start is not left of ClipLeft.
                    if (segment[0].Y != points[index].Y && segment[0].X >= this.ClipLeft)
                    {
                        if (this.IsHorizontal())
                        {
                            startEdge[0].X = segment[0].X + offsetX;
                            startEdge[0].Y = ScaleUtil.Map(points[index].Y, this.ClipTop, this.ClipBottom) + offsetY;
                        }
                        else
                        {
                            startEdge[0].X = ScaleUtil.Map(points[index].X, this.ClipLeft, this.ClipRight) + offsetX;
                            startEdge[0].Y = segment[0].Y + offsetY;
                        }
                        startEdge[1].X = segment[0].X + offsetX;
                        startEdge[1].Y = segment[0].Y + offsetY;
                        hasStartEdge = true;
                        if (this.KeepOverflow == false)
                        {
                            if (this.IsHorizontal())
                            {
                                if (points[index].X > this.ClipRight && this.IsReversedX || points[index].X < this.ClipLeft && !this.IsReversedX)
                                {
                                    hasStartEdge = false;
                                }
                            }
                            else if (points[index].Y > this.ClipBottom && !this.IsReversedY || points[index].Y < this.ClipTop && this.IsReversedY)
                            {
                                hasStartEdge = false;
                            }
                        }
                    }
                }
                if (hasEndEdge)
                {
                    // A segment that was wholly outside draws only its overflow strip, its
                    // baseline and a flat end edge with no extra side line, then skips the face.
                    if (clipped)
                    {
                        if (overflow != null)
                        {
                            if (overflowFirst)
                            {
                                this.DrawOverflowPolygon(g, brush, solidBrush, pen, baseColor, overflow, depthX, depthY, edge);
                            }
                        }
                        if (this.NeedsEdge)
                        {
                            this.DrawBaseLine(g, pen, segment, offsetX, offsetY, reverse);
                        }
                        this.DrawEdgePolygon(g, brush, solidBrush, pen, baseColor, endEdge, depthX, depthY, 0);
                        if (overflow != null && overflowFirst == false)
                        {
                            this.DrawOverflowPolygon(g, brush, solidBrush, pen, baseColor, overflow, depthX, depthY, edge);
                        }
                        continue;
                    }
                }
                // One side face is drawn before the face: the end edge when reversed, the start
                // edge otherwise. The other side face comes after the face.
                if (reverse)
                {
                    if (hasEndEdge)
                    {
                        if (this.NeedsEdge)
                        {
                            this.DrawBaseLine(g, pen, segment, offsetX, offsetY, reverse);
                        }
                        this.DrawEdgePolygon(g, brush, solidBrush, pen, baseColor, endEdge, depthX, depthY, 1);
                    }
                }
                else if (hasStartEdge)
                {
                    if (this.NeedsEdge)
                    {
                        this.DrawBaseLine(g, pen, segment, offsetX, offsetY, reverse);
                    }
                    this.DrawEdgePolygon(g, brush, solidBrush, pen, baseColor, startEdge, depthX, depthY, 2);
                }
            }
            if (overflow != null)
            {
                if (overflowFirst)
                {
                    this.DrawOverflowPolygon(g, brush, solidBrush, pen, baseColor, overflow, depthX, depthY, edge);
                }
            }
            if (this.NeedsEdge)
            {
                this.DrawBaseLine(g, pen, segment, offsetX, offsetY, reverse);
            }
            // The offset is applied only now, because clipping and edge building work in unshifted
            // pixels. Points 2 and 3 then form the back edge.
            segment[0].X += offsetX;
            segment[0].Y += offsetY;
            segment[1].X += offsetX;
            segment[1].Y += offsetY;
            segment[2].X = (segment[1].X + depthX);
            segment[2].Y = (segment[1].Y + depthY);
            segment[3].X = (segment[0].X + depthX);
            segment[3].Y = (segment[0].Y + depthY);
            if (brush != null)
            {
                if (forceShade)
                {
                    shaded = true;
                }
                else
                {
                    // The sign of twice the area of triangle 0-1-2 tells which way the face turns,
                    // and it is negated for a reversed X axis. Example, not inverted: points
                    // (0,0), (10,0) and (15,-5) give 10*(-5) = -50, so the face is shaded.
                    float area = 0;
                    if (inverted)
                    {
                        area = segment[0].X*segment[2].Y - segment[2].X*segment[0].Y + segment[2].X*segment[1].Y -
                             segment[1].X*segment[2].Y + segment[1].X*segment[0].Y - segment[0].X*segment[1].Y;
                        if (this.IsReversedX)
                        {
                            area = -area;
                        }
                    }
                    else
                    {
                        area = segment[0].X*segment[1].Y - segment[1].X*segment[0].Y + segment[1].X*segment[2].Y -
                             segment[2].X*segment[1].Y + segment[2].X*segment[0].Y - segment[0].X*segment[2].Y;
                        if (this.IsReversedX)
                        {
                            area = -area;
                        }
                    }
                    if (area < 0)
                    {
                        shaded = true;
                    }
                }
                if (shaded && solidBrush != null)
                {
                    // forceShade uses the Y-direction shade and the area test uses the X-direction
                    // shade. Without outline sync the pen follows the fill color.
                    if (forceShade)
                    {
                        solidBrush.Color = this.View.view3D.ShadeColor(baseColor, C1.Win.DorviRo.ShadeDirection.Y);
                    }
                    else
                    {
                        solidBrush.Color = this.View.view3D.ShadeColor(baseColor, C1.Win.DorviRo.ShadeDirection.X);
                    }
                    if (this.ShouldSyncPen() == false)
                    {
                        pen.Color = solidBrush.Color;
                    }
                }
                g.FillPolygon(brush, segment);
            }
            if (pen != null)
            {
                // With outline sync the whole face is stroked; without it, only the front and back
                // edges.
                if (this.ShouldSyncPen())
                {
                    g.DrawPolygon(pen, segment);
                }
                else
                {
                    g.DrawLine(pen, segment[0], segment[1]);
                    g.DrawLine(pen, segment[2], segment[3]);
                }
            }
            // For area series, LastPolygon ends as the last face drawn, unless a side face drawn
            // after it replaces it.
            if (isArea)
            {
                this.LastPolygon = ((PointF[]) segment.Clone());
            }
            if (overflow != null && overflowFirst == false)
            {
                this.DrawOverflowPolygon(g, brush, solidBrush, pen, baseColor, overflow, depthX, depthY, edge);
            }
            if (reverse)
            {
                if (hasStartEdge)
                {
                    this.DrawEdgePolygon(g, brush, solidBrush, pen, baseColor, startEdge, depthX, depthY, 2);
                }
            }
            else if (hasEndEdge)
            {
                this.DrawEdgePolygon(g, brush, solidBrush, pen, baseColor, endEdge, depthX, depthY, 1);
            }
            if (renderedItems != null)
            {
                PolygonElement item = null;
                // Each rendered face is stored as its own copy, tagged with the series index and
                // the index of the segment's first point, or -1 when no index map is given.
                if (pointIndices != null)
                {
                    item = new PolygonElement(seriesIndex, pointIndices[index], ((PointF[]) segment.Clone()));
                }
                else
                {
                    item = new PolygonElement(seriesIndex, -1, ((PointF[]) segment.Clone()));
                }
                renderedItems.Add(item);
            }
            // The brush, and the pen when outline sync is off, go back to baseColor so the next
            // face starts unshaded.
            if (shaded && solidBrush != null)
            {
                solidBrush.Color = baseColor;
                if (this.ShouldSyncPen() == false)
                {
                    pen.Color = solidBrush.Color;
                }
            }
        }
    }

    /// <summary>
    /// Returns the pixel rectangle spanned by a series' minimum and maximum data points. It is
    /// Empty when either corner cannot be converted or when the width or height is zero. For
    /// stacked groups the value direction spans the whole view: full width when horizontal, full
    /// height otherwise.
    /// </summary>
    internal RectangleF GetSeriesBounds(ChartDataSeries series)
    {
        int x1 = 0;
        int y1 = 0;
        if (this.Group.DataCoordToCoord(series.MinX, series.MinY, ref x1, ref y1))
        {
            int x2 = 0;
            int y2 = 0;
            if (this.Group.DataCoordToCoord(series.MaxX, series.MaxY, ref x2, ref y2))
            {
                int left = Math.Min(x1, x2);
                int top = Math.Min(y1, y2);
                int width = Math.Abs((x1 - x2));
                int height = Math.Abs((y1 - y2));
                if (((width != 0) && (height != 0)))
                {
                    if (this.Group.Stacked)
                    {
                        if (this.IsHorizontal())
                        {
                            return new RectangleF(((float) this.View._x), ((float) top), ((float) this.View._width), ((float) height));
                        }
                        return new RectangleF(((float) left), ((float) this.View._y), ((float) width), ((float) this.View._height));
                    }
                    return new RectangleF(((float) left), ((float) top), ((float) width), ((float) height));
                }
            }
        }
        return RectangleF.Empty;
    }

    /// <summary>
    /// Works the same way, but widens the value range to include origin. MinY 5, MaxY 20 and origin
    /// 0 give a range of 0 to 20, and origin 30 gives 5 to 30.
    /// </summary>
    internal RectangleF GetSeriesBounds(ChartDataSeries series, double origin)
    {
        int x1 = 0;
        int y1 = 0;
        if (this.Group.DataCoordToCoord(series.MinX, Math.Min(series.MinY, origin), ref x1, ref y1))
        {
            int x2 = 0;
            int y2 = 0;
            if (this.Group.DataCoordToCoord(series.MaxX, Math.Max(series.MaxY, origin), ref x2, ref y2))
            {
                int left = Math.Min(x1, x2);
                int top = Math.Min(y1, y2);
                int width = Math.Abs((x1 - x2));
                int height = Math.Abs((y1 - y2));
                if (((width != 0) && (height != 0)))
                {
                    if (this.Group.Stacked)
                    {
                        if (this.IsHorizontal())
                        {
                            return new RectangleF(((float) this.View._x), ((float) top), ((float) this.View._width), ((float) height));
                        }
                        return new RectangleF(((float) left), ((float) this.View._y), ((float) width), ((float) this.View._height));
                    }
                    return new RectangleF(((float) left), ((float) top), ((float) width), ((float) height));
                }
            }
        }
        return RectangleF.Empty;
    }

    /// <summary>
    /// Clips each segment separately with ChartPainter.ClipSegment and concatenates what it
    /// returns, so a point shared by neighbouring segments may appear twice. Fewer than two points
    /// give null, and nothing visible gives an empty array.
    /// </summary>
    protected PointF[] ClipPolyline(RectangleF clip, PointF[] points)
    {
        if ((points.Length <= 1))
        {
            return null;
        }
        ArrayList list = new ArrayList();
        for (int i = 0; i < (points.Length - 1); i++)
        {
            PointF start = points[i];
            PointF end = points[(i + 1)];
            RectangleF clipRect = clip;
            PointF[] clipped;
            PointF[] pair = new PointF[2];
            pair[0] = start;
            pair[1] = end;
            clipped = C1.Win.DorviRoBase.ChartPainter.ClipSegment(clipRect, pair);
            if (clipped != null)
            {
                list.AddRange(clipped);
            }
        }
        return (PointF[]) list.ToArray(typeof (PointF));
    }

    /// <summary>
    /// Each segment that ChartPainter.ClipLine keeps adds exactly two points, so the result length
    /// is twice the number of visible segments. Coordinates are narrowed to float only after
    /// clipping.
    /// </summary>
    protected PointF[] ClipPolyline(RectangleF clip, PointD[] points)
    {
        if ((points.Length <= 1))
        {
            return null;
        }
        ArrayList list = new ArrayList();
        for (int i = 0; i < (points.Length - 1); i++)
        {
            PointD start = points[i];
            PointD end = points[(i + 1)];
            double x1 = start.X;
            double y1 = start.Y;
            double x2 = end.X;
            double y2 = end.Y;
            if (C1.Win.DorviRoBase.ChartPainter.ClipLine(clip, ref x1, ref y1, ref x2, ref y2))
            {
                ArrayList target = list;
                PointF[] pair = new PointF[2];
                pair[0] = new PointF(((float) x1), ((float) y1));
                pair[1] = new PointF(((float) x2), ((float) y2));
                target.AddRange(pair);
            }
        }
        return (PointF[]) list.ToArray(typeof (PointF));
    }

    /// <summary>
    /// True when all four series extents are real values and the data span on either axis is more
    /// than 10000 times the axis span; for example, axis 0..1 with data 0..20000 gives a ratio of
    /// 20000. A zero axis span divides to infinity, which counts as out of range unless the data
    /// span is also zero, which gives NaN and false.
    /// </summary>
    protected bool IsOutOfRange(ChartAxis axisX, ChartAxis axisY, ChartDataSeries series)
    {
        double maxX = series.MaxX;
        double maxY = series.MaxY;
        double minX = series.MinX;
        double minY = series.MinY;
        return !series.IsHole(maxX) && !series.IsHole(maxY) && !series.IsHole(minX) && !series.IsHole(minY)
            && ((maxX - minX)/(axisX.Maximum() - axisX.Minimum()) > 10000 || (maxY - minY)/(axisY.Maximum() - axisY.Minimum()) > 10000);
    }

    /// <summary>
    /// Point sets above 2000 are drawn in chunks of at most 2001 points, each sharing its end point
    /// with the next chunk so the line stays joined. Example: 4500 points draw 0–2000, 2000–4000
    /// and 4000–4499, the last chunk a new 500-point array. For curves, each chunk is its own
    /// spline.
    /// </summary>
    protected void DrawLinesOrCurve(Graphics g, Pen pen, PointF[] points, bool straight)
    {
        int count = points.Length;
        if (count > 2000)
        {
            PointF[] chunk = new PointF[2001];
            int end;
            for (int start = 0; start < (count - 1); start = end)
            {
                // end becomes the next start, which gives the one-point overlap, and the loop
                // stops once start reaches the last point.
                end = start + 2000;
                if (end >= count)
                {
                    end = (count - 1);
                    chunk = new PointF[end - start + 1];
                }
                Array.Copy(points, start, chunk, 0, end - start + 1);
                if (straight)
                {
                    g.DrawLines(pen, chunk);
                }
                else
                {
                    g.DrawCurve(pen, chunk);
                }
            }
            return;
        }
        if (straight)
        {
            g.DrawLines(pen, points);
            return;
        }
        g.DrawCurve(pen, points);
    }

    /// <summary>
    /// Draws straight segments, with the same chunking for large point sets.
    /// </summary>
    protected void DrawPolyline(Graphics g, Pen pen, PointF[] points)
    {
        this.DrawLinesOrCurve(g, pen, points, true);
    }

    /// <summary>
    /// Draws a cardinal spline through Graphics.DrawCurve, with the same chunking for large point
    /// sets.
    /// </summary>
    protected void DrawSpline(Graphics g, Pen pen, PointF[] points)
    {
        this.DrawLinesOrCurve(g, pen, points, false);
    }
}
