/*
 * Draws a column sparkline: one vertical bar per value, rising from or hanging below the pixel row
 * of value zero, inside the bounds shrunk by 3 pixels on each side. Draw optionally draws the axis
 * line from BuildAxisPoints, asks BuildMarkers for a MarkerLayout that sorts each bar into one
 * color group, and fills each group with its theme color. BuildMarkers and BuildAxisPoints are
 * virtual, so WinLossRenderer reuses Draw and ComputeBarWidth with its own geometry. All settings
 * come from the engine passed to the constructor and are read again on every draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

internal class ColumnRenderer : SparklineRenderer
{

    private const int InsetSize = 3;
    private const int MinimumBarSize = 1;
    private SparklineEngine engine;

    public ColumnRenderer(SparklineEngine engine)
    {
        this.engine = engine;
    }

    /// <summary>
    /// Draws nothing when graphics, the engine's data or its values are null or empty.
    /// </summary>
    public void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
    {
        if ((graphics != null)) {
            SeriesData data = this.engine.Data;
            if ((data != null)) {
                List<double> values = data.Values;
                if ((values.Count > 0)) {
                    double minimum = data.Minimum;
                    double maximum = data.Maximum;
                    MarkerLayout layout;
                    if (this.engine.ShowAxis) {
                        // The axis is drawn before the bars, so bars paint over it.
                        List<System.Drawing.Point> axisPoints = this.BuildAxisPoints(bounds, minimum, maximum);
                        using (Pen axisPen = new Pen(this.engine.Theme.AxisColor)) {
                            graphics.DrawLine(axisPen, axisPoints[0], axisPoints[1]);
                        }
                    }
                    // Right-to-left layout flips the bar order so that index 0 sits at the right
                    // edge.
                    layout = this.BuildMarkers(bounds, values, minimum, maximum, (this.engine.LayoutDirection == RightToLeft.Yes));
                    // Groups are filled one after another; BuildMarkers puts each bar in only one
                    // group, so the fill order matters only where bars overlap.
                    if (!layout.FirstMarker.IsEmpty) {
                        using (SolidBrush firstBrush = new SolidBrush(this.engine.Theme.FirstMarkerColor)) {
                            graphics.FillRectangle(firstBrush, layout.FirstMarker);
                        }
                    }
                    if (!layout.LastMarker.IsEmpty) {
                        using (SolidBrush lastBrush = new SolidBrush(this.engine.Theme.LastMarkerColor)) {
                            graphics.FillRectangle(lastBrush, layout.LastMarker);
                        }
                    }
                    if (layout.HighMarkers.Count > 0) {
                        using (SolidBrush highBrush = new SolidBrush(this.engine.Theme.HighMarkerColor)) {
                            graphics.FillRectangles(highBrush, layout.HighMarkers.ToArray());
                        }
                    }
                    if (layout.LowMarkers.Count > 0) {
                        using (SolidBrush lowBrush = new SolidBrush(this.engine.Theme.LowMarkerColor)) {
                            graphics.FillRectangles(lowBrush, layout.LowMarkers.ToArray());
                        }
                    }
                    if (layout.NegativeMarkers.Count > 0) {
                        using (SolidBrush negativeBrush = new SolidBrush(this.engine.Theme.NegativeColor)) {
                            graphics.FillRectangles(negativeBrush, layout.NegativeMarkers.ToArray());
                        }
                    }
                    if (layout.SeriesMarkers.Count > 0) {
                        using (SolidBrush seriesBrush = new SolidBrush(this.engine.Theme.SeriesColor)) {
                            graphics.FillRectangles(seriesBrush, layout.SeriesMarkers.ToArray());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Exposes the private engine to subclasses such as WinLossRenderer.
    /// </summary>
    internal SparklineEngine Engine
    {
        get { return this.engine; }
    }

    /// <summary>
    /// Splits the width into equal slots and takes the theme's BarDistance off each, keeping at
    /// least 1 pixel; for example, width 94 with 3 values gives slots of 31.33, and with distance 4
    /// the bars are 27.33 wide.
    /// </summary>
    internal double ComputeBarWidth(int width, List<double> values)
    {
        double slotWidth = Convert.ToDouble(width) / values.Count;
        return System.Math.Max(1, slotWidth - this.engine.Theme.BarDistance);
    }

    internal virtual MarkerLayout BuildMarkers(System.Drawing.Rectangle bounds, List<double> values, double minimum, double maximum, bool rightToLeft)
    {
        MarkerLayout layout = new MarkerLayout();
        System.Drawing.Rectangle inner = ColumnRenderer.InsetBounds(bounds);
        double scale = ColumnRenderer.ValueScale(inner.Height, minimum, maximum);
        // Pixel row of value zero. When zero lies outside the data range this row falls outside
        // the inner box and is clamped to its top or bottom edge, so all-positive bars grow from
        // the bottom and all-negative ones hang from the top.
        int baseline = Convert.ToInt32(inner.Y + inner.Height - ((0 - minimum) * scale));
        if ((baseline < inner.Y)) {
            baseline = inner.Y;
        }
        else if ((baseline > (inner.Y + inner.Height))) {
            baseline = inner.Y + inner.Height;
        }

        double barWidth = this.ComputeBarWidth(inner.Width, values);
        int barDistance = this.engine.Theme.BarDistance;
        for (int index = 0; (index < values.Count); index++)
        {
            int x = 0;
            if (rightToLeft) {
                // Right-to-left counts from the right edge and subtracts a whole bar width, so the
                // bar's left side lands where the mirrored bar starts.
                x = Convert.ToInt32(inner.X + inner.Width - (((index * (barWidth + barDistance)) + barWidth) + (barDistance / 2)));
            }
            else {
                // Each bar takes barWidth + barDistance and is shifted by half the distance, using
                // integer division so 5 gives 2; with inner X 3, bar width 27.33 and distance 4,
                // index 1 lands at 3 + 31.33 + 2 = 36.33, rounded to 36.
                x = Convert.ToInt32(inner.X + (index * (barWidth + barDistance)) + (barDistance / 2));
            }

            int y = 0;
            if ((minimum != maximum)) {
                // Row of the value; with inner Y 3, height 34 and range −2 to 4 the scale is 34/6,
                // so 4 maps to 37 − 34 = 3 and zero maps to about 26.
                y = Convert.ToInt32(inner.Y + inner.Height - ((values[index] - minimum) * scale));
            }
            else {
                // Flat data has a scale of 0, so every value is placed on the middle row.
                y = inner.Y + (inner.Height / 2);
            }

            // The bar spans between the baseline and the value's row in either direction, so
            // negative values hang below the baseline.
            System.Drawing.Rectangle bar = new System.Drawing.Rectangle(x, System.Math.Min(baseline, y), Convert.ToInt32(barWidth), System.Math.Abs(baseline - y));
            // A value that lands exactly on a clamped baseline would get a zero-height bar, so it
            // gets 1 pixel instead: below the top edge for all-negative data, above the bottom
            // edge for all-positive data. In other cases, such as a value of exactly zero in a
            // range that includes zero, the zero height is kept.
            if ((bar.Height == 0)) {
                if ((minimum < 0 && maximum < 0)) {
                    bar = new System.Drawing.Rectangle(x, System.Math.Min(baseline, y), Convert.ToInt32(barWidth), 1);
                }
                else if ((0 < minimum && 0 < maximum)) {
                    bar = new System.Drawing.Rectangle(x, System.Math.Min(baseline, y) - 1, Convert.ToInt32(barWidth), 1);
                }
            }

            // Bars not wholly inside the full bounds are dropped, not clipped.
            if (bounds.Contains(bar)) {
                // The first matching test decides the group, in the order first, last, highest,
                // lowest, negative, then plain series; a first value that is also the maximum gets
                // only the first-marker color.
                if (this.engine.ShowFirstMarker && index == 0) {
                    layout.FirstMarker = bar;
                }
                else if (this.engine.ShowLastMarker && index == (values.Count - 1)) {
                    layout.LastMarker = bar;
                }
                else if (this.engine.ShowHighMarker && values[index] == maximum) {
                    layout.HighMarkers.Add(bar);
                }
                else if (this.engine.ShowLowMarker && values[index] == minimum) {
                    layout.LowMarkers.Add(bar);
                }
                else if (this.engine.ShowNegativeMarker && values[index] < 0) {
                    layout.NegativeMarkers.Add(bar);
                }
                else {
                    layout.SeriesMarkers.Add(bar);
                }
            }
        }

        return layout;
    }

    /// <summary>
    /// Pixels per data unit; 34 pixels over a range of −2 to 4 gives about 5.67. Returns 0 for flat
    /// data, where callers use the middle row instead.
    /// </summary>
    internal static double ValueScale(int height, double minimum, double maximum)
    {
        if ((minimum != maximum)) {
            return height / (maximum - minimum);
        }
        else {
            return 0;
        }
    }

    internal virtual List<System.Drawing.Point> BuildAxisPoints(System.Drawing.Rectangle bounds, double minimum, double maximum)
    {
        List<System.Drawing.Point> points = new List<System.Drawing.Point>();
        System.Drawing.Rectangle inner = ColumnRenderer.InsetBounds(bounds);
        double scale = ColumnRenderer.ValueScale(inner.Height, minimum, maximum);
        int y = 0;
        if ((minimum != maximum)) {
            // Same zero row as in BuildMarkers but not clamped, so with all-positive or
            // all-negative data the axis lies outside the inner box.
            y = Convert.ToInt32(inner.Y + inner.Height - ((0 - minimum) * scale));
        }
        else {
            y = inner.Y + (inner.Height / 2);
        }

        points.Add(new System.Drawing.Point(inner.X, y));
        points.Add(new System.Drawing.Point(inner.X + inner.Width, y));
        return points;
    }

    /// <summary>
    /// Shrinks a copy by 3 pixels on each side, so a 100×40 box at the origin becomes 94×34 at
    /// (3,3); Rectangle is a struct, so the caller's bounds stay unchanged.
    /// </summary>
    internal static System.Drawing.Rectangle InsetBounds(System.Drawing.Rectangle bounds)
    {
        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(bounds.Location, bounds.Size);
        rect.Inflate(-3, -3);
        return rect;
    }
}
