/*
 * Draws a line sparkline: values become points spread evenly across the bounds shrunk by 3 pixels
 * and are joined by a polyline in the series color, with small diamonds on the points that the
 * engine's marker flags select. Draw turns on antialiasing, draws the optional zero axis, builds
 * the points, draws the line and then the markers, and restores the caller's smoothing mode.
 * ShouldDrawMarker decides which points get a diamond, and GetMarkerColor picks its color using
 * the same order of tests. The geometry helpers are static and take every input as arguments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Drawing2D = System.Drawing.Drawing2D;

internal class LineRenderer : SparklineRenderer
{

    private const int InsetSize = 3;
    private const int MarkerSize = 3;
    private SparklineEngine engine;

    public LineRenderer(SparklineEngine engine)
    {
        this.engine = engine;
    }

    public void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
    {
        if ((graphics != null)) {
            // The previous mode is saved so that the caller's Graphics is returned unchanged after
            // drawing.
            System.Drawing.Drawing2D.SmoothingMode previousMode = graphics.SmoothingMode;
            graphics.SmoothingMode = Drawing2D.SmoothingMode.AntiAlias;
            SeriesData data = this.engine.Data;
            if ((data != null)) {
                List<double> values = data.Values;
                if ((values.Count > 0)) {
                    double minimum = data.Minimum;
                    double maximum = data.Maximum;
                    System.Drawing.Point[] points;
                    if (this.engine.ShowAxis) {
                        List<System.Drawing.Point> axisPoints = BuildAxisPoints(bounds, minimum, maximum);
                        using (Pen axisPen = new Pen(this.engine.Theme.AxisColor)) {
                            graphics.DrawLine(axisPen, axisPoints[0], axisPoints[1]);
                        }
                    }
                    // BuildPoints leaves out points that fall outside the bounds, so this array
                    // can be shorter than values.
                    points = LineRenderer.BuildPoints(bounds, values, minimum, maximum, (this.engine.LayoutDirection == RightToLeft.Yes)).ToArray();
                    // DrawLines needs at least two points, so a single value shows only its
                    // marker, if it has one.
                    if (points.Length > 1) {
                        using (Pen seriesPen = new Pen(this.engine.Theme.SeriesColor)) {
                            // LineWeight is a double in the theme, while pen widths are floats.
                            seriesPen.Width = Convert.ToSingle(this.engine.Theme.LineWeight);
                            graphics.DrawLines(seriesPen, points);
                        }
                    }
                    // Markers are drawn after the line so that they sit on top of it.
                    for (int index = 0; (index < points.Length); index++) {
                        if (this.ShouldDrawMarker(index, values, minimum, maximum)) {
                            using (SolidBrush markerBrush = new SolidBrush(this.GetMarkerColor(index, values, minimum, maximum))) {
                                LineRenderer.FillDiamond(graphics, markerBrush, points[index]);
                            }
                        }
                    }
                }
            }
            graphics.SmoothingMode = previousMode;
        }
    }

    internal static void FillDiamond(Graphics graphics, SolidBrush brush, Point center)
    {
        // The diamond reaches 3 pixels from the center in each direction, 7 pixels from tip to
        // tip.
        Point left = new Point((center.X - 3), center.Y);
        Point top = new Point(center.X, center.Y - 3);
        Point right = new Point(center.X + 3, center.Y);
        Point bottom = new Point(center.X, center.Y + 3);
        graphics.FillPolygon(brush, new Point[] {
            left,
            top,
            right,
            bottom
        });
    }

    internal static List<System.Drawing.Point> BuildPoints(System.Drawing.Rectangle bounds, List<double> values, double minimum, double maximum, bool rightToLeft)
    {
        List<System.Drawing.Point> points = new List<System.Drawing.Point>();
        System.Drawing.Rectangle inner = InsetBounds(bounds);
        double step = LineRenderer.ComputeStepWidth(inner.Width, values);
        double scale = LineRenderer.ComputeScale(inner.Height, minimum, maximum);
        for (int index = 0; (index < values.Count); index++)
        {
            int x = 0;
            if (rightToLeft) {
                // With 5 values in an inner width of 94 the step is 23.5, so left-to-right x runs
                // 3, 26, 50, 74, 97 after rounding, and right-to-left gives the same positions in
                // reverse.
                x = Convert.ToInt32(inner.X + inner.Width - (index * step));
            }
            else {
                x = Convert.ToInt32(inner.X + (index * step));
            }

            int y = 0;
            if ((minimum != maximum)) {
                // Higher values get a smaller y because screen rows grow downward; the minimum
                // lands on the inner bottom edge and the maximum on the inner top edge.
                y = Convert.ToInt32(inner.Y + inner.Height - ((values[index] - minimum) * scale));
            }
            else {
                // Flat data has a scale of 0, so all points sit on the middle row.
                y = inner.Y + (inner.Height / 2);
            }

            System.Drawing.Point point = new System.Drawing.Point(x, y);
            // Checked against the full bounds, not the inset box.
            if (bounds.Contains(point)) {
                points.Add(point);
            }
        }

        return points;
    }

    internal static double ComputeStepWidth(int width, List<double> values)
    {
        // A single value has no gap to divide by; returning 0 puts its point at the starting edge.
        if (values.Count < 2) {
            return 0;
        }
        return Convert.ToDouble(width) / (values.Count - 1);
    }

    /// <summary>
    /// Tests run in the same order as ShouldDrawMarker, so a point that is both first and highest
    /// takes the first-marker color; points drawn only because of ShowAllMarkers fall through to
    /// MarkersColor.
    /// </summary>
    internal Color GetMarkerColor(int index, List<double> values, double minimum, double maximum)
    {
        C1.Win.Sparkline.SparklineTheme theme = this.engine.Theme;
        if (this.engine.ShowFirstMarker && index == 0) {
            return theme.FirstMarkerColor;
        }
        if (this.engine.ShowLastMarker && index == (values.Count - 1)) {
            return theme.LastMarkerColor;
        }
        if (this.engine.ShowHighMarker && values[index] == maximum) {
            return theme.HighMarkerColor;
        }
        if (this.engine.ShowLowMarker && values[index] == minimum) {
            return theme.LowMarkerColor;
        }
        if (this.engine.ShowNegativeMarker && values[index] < 0) {
            return theme.NegativeColor;
        }
        return theme.MarkersColor;
    }

    /// <summary>
    /// Pixels per data unit, using the same formula as ColumnRenderer.ValueScale.
    /// </summary>
    internal static double ComputeScale(int height, double minimum, double maximum)
    {
        if ((minimum != maximum)) {
            return height / (maximum - minimum);
        }
        else {
            return 0;
        }
    }

    internal static System.Drawing.Rectangle InsetBounds(System.Drawing.Rectangle bounds)
    {
        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(bounds.Location, bounds.Size);
        rect.Inflate(-3, -3);
        return rect;
    }

    /// <summary>
    /// Row of value zero, not clamped, so with all-positive data the axis lies below the inner box.
    /// </summary>
    internal static List<System.Drawing.Point> BuildAxisPoints(System.Drawing.Rectangle bounds, double minimum, double maximum)
    {
        List<System.Drawing.Point> points = new List<System.Drawing.Point>();
        System.Drawing.Rectangle inner = InsetBounds(bounds);
        double scale = ComputeScale(inner.Height, minimum, maximum);
        int y = 0;
        if ((minimum != maximum)) {
            y = Convert.ToInt32(inner.Y + inner.Height - ((0 - minimum) * scale));
        }
        else {
            y = inner.Y + (inner.Height / 2);
        }

        points.Add(new System.Drawing.Point(inner.X, y));
        points.Add(new System.Drawing.Point(inner.X + inner.Width, y));
        return points;
    }

    internal bool ShouldDrawMarker(int index, List<double> values, double minimum, double maximum)
    {
        // ShowAllMarkers overrides every other flag and marks each point.
        if (this.engine.ShowAllMarkers) {
            return true;
        }
        if (this.engine.ShowFirstMarker && index == 0) {
            return true;
        }
        if (this.engine.ShowLastMarker && index == (values.Count - 1)) {
            return true;
        }
        if (this.engine.ShowHighMarker && values[index] == maximum) {
            return true;
        }
        if (this.engine.ShowLowMarker && values[index] == minimum) {
            return true;
        }
        if (this.engine.ShowNegativeMarker && values[index] < 0) {
            return true;
        }
        return false;
    }
}
