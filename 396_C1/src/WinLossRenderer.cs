/*
 * Draws a win-loss sparkline by reusing ColumnRenderer's Draw and bar width while ignoring
 * magnitude. Each positive value gets a bar from the middle row up to the top of the inset box,
 * and each negative value gets one from the middle down to the bottom. BuildAxisPoints puts the
 * axis on that middle row whatever the data range. Bars are sorted into the same color groups, in
 * the same order, as in ColumnRenderer.
 */
using System;
using System.Collections.Generic;
using Drawing = System.Drawing;

internal class WinLossRenderer : ColumnRenderer
{

    public WinLossRenderer(SparklineEngine engine) : 
            base(engine)
    {
    }

    internal override MarkerLayout BuildMarkers(Drawing.Rectangle bounds, List<double> values, double minimum, double maximum, bool rightToLeft)
    {
        MarkerLayout layout = new MarkerLayout();
        Drawing.Rectangle inner = ColumnRenderer.InsetBounds(bounds);
        // With inner Y 3 and height 34 the middle is 20, so a win spans rows 3 to 20 and a loss
        // rows 20 to 37, each 17 pixels tall.
        int middle = inner.Y + (inner.Height / 2);
        double barWidth = this.ComputeBarWidth(inner.Width, values);
        int barDistance = this.Engine.Theme.BarDistance;
        for (int index = 0; (index < values.Count); index++)
        {
            int x = 0;
            if (rightToLeft) {
                x = Convert.ToInt32(inner.X + inner.Width - (((index * (barWidth + barDistance)) + barWidth) + (barDistance / 2)));
            }
            else {
                x = Convert.ToInt32(inner.X + (index * (barWidth + barDistance)) + (barDistance / 2));
            }

            int y = 0;
            if (values[index] > 0) {
                y = inner.Y;
            }
            else if (values[index] < 0) {
                y = inner.Y + inner.Height;
            }
            else {
                // A zero value gets a zero-height bar, which fills no pixels but can still take
                // the first, last, high or low slot.
                y = middle;
            }

            Drawing.Rectangle bar = new Drawing.Rectangle(x, Math.Min(middle, y), Convert.ToInt32(barWidth), Math.Abs(middle - y));
            if (bounds.Contains(bar)) {
                if (this.Engine.ShowFirstMarker && index == 0) {
                    layout.FirstMarker = bar;
                }
                else if (this.Engine.ShowLastMarker && index == (values.Count - 1)) {
                    layout.LastMarker = bar;
                }
                else if (this.Engine.ShowHighMarker && values[index] == maximum) {
                    layout.HighMarkers.Add(bar);
                }
                else if (this.Engine.ShowLowMarker && values[index] == minimum) {
                    layout.LowMarkers.Add(bar);
                }
                else if (this.Engine.ShowNegativeMarker && values[index] < 0) {
                    layout.NegativeMarkers.Add(bar);
                }
                else {
                    layout.SeriesMarkers.Add(bar);
                }
            }
        }

        return layout;
    }

    internal override List<Drawing.Point> BuildAxisPoints(Drawing.Rectangle bounds, double minimum, double maximum)
    {
        List<Drawing.Point> points = new List<Drawing.Point>();
        Drawing.Rectangle inner = ColumnRenderer.InsetBounds(bounds);
        int middle = inner.Y + (inner.Height / 2);
        points.Add(new Drawing.Point(inner.X, middle));
        points.Add(new Drawing.Point(inner.X + inner.Width, middle));
        return points;
    }
}
