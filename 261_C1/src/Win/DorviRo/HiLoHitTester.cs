/*
 * Hit tests series whose points each carry at least three values, the first placing the point
 * along the category axis and the second and third giving the ends of its span. GetDataPoint and
 * GetSymbolBounds both skip hidden series and points where any of the first three values is a
 * hole, then place the point or its rectangle with the ScaleX/ScaleY and OffsetX/OffsetY inherited
 * from the base renderer, swapping axes when Transposed. TryHitTest scans every point of the
 * displayed series for the one nearest the given pixel.
 */
using System;
using System.Drawing;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Locates and measures the points of series that are drawn between a high and a low value.
    /// </summary>
    internal class HiLoHitTester : SeriesHitTester
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="chart">Specifies the parent chart of this chart grouping.</param>
        /// <param name="group">Specifies the ChartGroup to associate with this instance.</param>
        internal HiLoHitTester(ChartControl chart, ChartGroup group) : base(chart, group)
        {
        }

        /// <summary>
        /// Returns the data point of a series point, placed midway between its high and low values.
        /// </summary>
        /// <param name="seriesIndex">Specifies the index of the chart series.</param>
        /// <param name="pointIndex">Specifies the index of the desired point in a chart series.</param>
        /// <returns>Returns the data point.</returns>
        public override aj GetDataPoint(int seriesIndex, int pointIndex)
        {
            // Returned unchanged when the series is not displayed or a value is a hole, so callers
            // get the default point rather than a partial one.
            aj point = this.DefaultPoint();
            ChartDataSeries series = this.GetSeries(seriesIndex);
            if (((SeriesRenderBase)this).IsDisplayed(series))
            {
                double[] values = series.a(pointIndex);
                if (!series.IsHole(values[0]) && !series.IsHole(values[1]) && !series.IsHole(values[2]))
                {
                    point.b(values[0]);
                    // The second coordinate is the midpoint of the two span values, e.g. 10 and 4
                    // give 7.
                    point.a((values[1] + values[2]) * 0.5);
                }
            }
            return point;
        }

        /// <summary>
        /// Gets the axis-aligned rectangle which describes the size of a data point in a chart series. 
        /// </summary>
        /// <param name="seriesIndex">Specifies the index of the chart series.</param>
        /// <param name="pointIndex">Specifies the index of the desired point.</param>
        /// <returns>Returns a RectangleF that describes the size of the chart data point.</returns>
        public override RectangleF GetSymbolBounds(int seriesIndex, int pointIndex)
        {
            RectangleF bounds = (RectangleF)Rectangle.Empty;
            ChartDataSeries series = this.GetSeries(seriesIndex);
            if (((SeriesRenderBase)this).IsDisplayed(series))
            {
                double[] values = series.a(pointIndex);
                if (!series.IsHole(values[0]) && !series.IsHole(values[1]) && !series.IsHole(values[2]))
                {
                    int length = values.Length;
                    // Base width of the rectangle across the span, taken from the series line
                    // style.
                    int thickness = series.LineStyle.um;
                    if (length > 3)
                    {
                        if (this.OwnerGroup.ChartType.Equals(Chart2DTypeEnum.HiLoOpenClose))
                        {
                            thickness += 2 * series.SymbolStyle.Size;
                        }
                        else
                        {
                            thickness = series.SymbolStyle.Size;
                        }
                    }
                    double centerX;
                    double centerY;
                    double height;
                    double width;
                    // When transposed the span runs along x and the thickness along y, so the
                    // roles of ScaleX and ScaleY swap.
                    if (this.Transposed)
                    {
                        height = (double)thickness;
                        width = Math.Round(Math.Abs((values[1] - values[2]) * this.ScaleX));
                        centerY = values[0] * this.ScaleY + this.OffsetY;
                        centerX = (values[1] + values[2]) * 0.5 * this.ScaleX + this.OffsetX;
                    }
                    else
                    {
                        // Example: values 2, 10 and 4 with thickness 3, ScaleX 20, ScaleY -5,
                        // OffsetX 50 and OffsetY 200 give height round(|6 × -5|) = 30, width 3 and
                        // centre (90, 165).
                        height = Math.Round(Math.Abs((values[1] - values[2]) * this.ScaleY));
                        width = (double)thickness;
                        centerX = values[0] * this.ScaleX + this.OffsetX;
                        centerY = (values[1] + values[2]) * 0.5 * this.ScaleY + this.OffsetY;
                    }
                    // The rectangle is centred on the computed point, so the example yields (88.5,
                    // 150, 3, 30).
                    bounds = new RectangleF((float)(centerX - width / 2.0), (float)(centerY - height / 2.0), (float)width, (float)height);
                }
            }
            return bounds;
        }

        /// <summary>
        /// Find the nearest chart data point to the specified coordinate.
        /// </summary>
        /// <param name="x">The x-coordinate.</param>
        /// <param name="y">The y-coordinate.</param>
        /// <param name="focus">Specifies which coordinate should be focused on.</param>
        /// <param name="seriesIndex">Specifies the index of a chart series; if it is out of range, all chart series are searched. Receives the index of the series found.</param>
        /// <param name="pointIndex">Calculated index of a point in a chart series.</param>
        /// <param name="distance">Calculated distance.</param>
        /// <returns>Returns True is success. Otherwise False.</returns>
        public override bool TryHitTest(int x, int y, CoordinateFocusEnum focus, ref int seriesIndex, out int pointIndex, out int distance)
        {
            bool result = false;
            pointIndex = -1;
            distance = -1;
            // Single-axis focus modes compare against a fallback point built from the pixel; the
            // XandYCoord mode measures in pixels and does not read this value.
            aj target = (focus != CoordinateFocusEnum.XandYCoord) ? ((SeriesRenderBase)this).GetFallbackPoint(x, y) : aj.a();
            // Starting at double.MaxValue lets the first eligible point always win; the strict
            // comparison below keeps the earliest series and point on ties.
            double minDistance = 1.7976931348623157E+308;
            double currentDistance = 0.0;
            int seriesEnd = this.SourceSeries().Count;
            int current = 0;
            // A valid seriesIndex limits the scan to that one series; otherwise all source series
            // are searched. seriesIndex is only overwritten when a point is found.
            if (seriesIndex >= 0 && seriesIndex < seriesEnd)
            {
                current = seriesIndex;
                seriesEnd = seriesIndex + 1;
            }
            while (current < seriesEnd)
            {
                ChartDataSeries series = this.SourceSeries()[current];
                if (((SeriesRenderBase)this).IsDisplayed(series))
                {
                    int count = series.aeb.i();
                    for (int i = 0; i < count; i++)
                    {
                        double[] values = series.a(i);
                        // Points with fewer than three values, any hole among the first three, or
                        // ranges rejected by IntersectsRange are never candidates.
                        if (values.Length > 2 && !series.IsHole(values[0]) && !series.IsHole(values[1]) && !series.IsHole(values[2]) && this.IntersectsRange(values[0], values[1], values[2]))
                        {
                            switch (focus)
                            {
                                case CoordinateFocusEnum.XandYCoord:
                                    {
                                        // Non-positive values on a log axis are set to 0.0 instead
                                        // of being converted.
                                        if (this.LogScaleX)
                                        {
                                            values[0] = (values[0] > 0.0) ? this.ConvertX(values[0]) : 0.0;
                                        }
                                        if (this.LogScaleY)
                                        {
                                            values[1] = (values[1] > 0.0) ? this.ConvertY(values[1]) : 0.0;
                                            values[2] = (values[2] > 0.0) ? this.ConvertY(values[2]) : 0.0;
                                        }
                                        // The values array is overwritten here with pixel
                                        // coordinates, so it must not be reused as data afterwards
                                        // in this branch.
                                        if (this.Transposed)
                                        {
                                            values[0] = values[0] * this.ScaleY + this.OffsetY;
                                            values[1] = values[1] * this.ScaleX + this.OffsetX;
                                            values[2] = values[2] * this.ScaleX + this.OffsetX;
                                            // Passes the two ends of the drawn span in pixels,
                                            // transposed so the span lies along x, followed by the
                                            // tested pixel.
                                            currentDistance = this.ComputeRelativePosition(values[1], values[0], values[2], values[0], (double)x, (double)y);
                                        }
                                        else
                                        {
                                            values[0] = values[0] * this.ScaleX + this.OffsetX;
                                            values[1] = values[1] * this.ScaleY + this.OffsetY;
                                            values[2] = values[2] * this.ScaleY + this.OffsetY;
                                            currentDistance = this.ComputeRelativePosition(values[0], values[1], values[0], values[2], (double)x, (double)y);
                                        }
                                        break;
                                    }
                                case CoordinateFocusEnum.XCoord:
                                    // Distance is measured in data units here and converted to
                                    // pixels once the scan ends.
                                    currentDistance = Math.Abs(values[0] - target.k());
                                    break;
                                case CoordinateFocusEnum.YCoord:
                                    // The pixel counts as inside when target.j() lies between the
                                    // second and third values in either order, giving distance 0.
                                    if ((values[2] <= target.j() && target.j() <= values[1]) || (values[1] <= target.j() && target.j() <= values[2]))
                                    {
                                        currentDistance = 0.0;
                                    }
                                    else
                                    {
                                        // Outside the span the nearer end is used: values 10 and 4
                                        // with target 12 give min(2, 8) = 2.
                                        double highDistance = Math.Abs(values[1] - target.j());
                                        currentDistance = Math.Abs(values[2] - target.j());
                                        if (highDistance < currentDistance)
                                        {
                                            currentDistance = highDistance;
                                        }
                                    }
                                    break;
                            }
                            // A zero distance does not stop the scan, so later points are still
                            // checked but can only win with a strictly smaller distance.
                            if (currentDistance < minDistance)
                            {
                                seriesIndex = current;
                                pointIndex = i;
                                minDistance = currentDistance;
                                result = true;
                            }
                        }
                    }
                }
                current++;
            }
            if (result)
            {
                // Single-axis distances are scaled to pixels by the axis they were measured on,
                // swapped when transposed; with ScaleY -5 the distance 2 becomes |-10| = 10.
                switch (focus)
                {
                    case CoordinateFocusEnum.XCoord:
                        if (this.Transposed)
                        {
                            minDistance = Math.Abs(this.ScaleY * minDistance);
                        }
                        else
                        {
                            minDistance = Math.Abs(this.ScaleX * minDistance);
                        }
                        break;
                    case CoordinateFocusEnum.YCoord:
                        if (this.Transposed)
                        {
                            minDistance = Math.Abs(this.ScaleX * minDistance);
                        }
                        else
                        {
                            minDistance = Math.Abs(this.ScaleY * minDistance);
                        }
                        break;
                    case CoordinateFocusEnum.XandYCoord:
                        // XandYCoord distances were computed from pixel coordinates and need no
                        // scaling.
                        break;
                }
                // The reported distance is rounded to whole pixels; with no hit, pointIndex and
                // distance stay -1 and the method returns false.
                distance = (int)Math.Round(minDistance);
            }
            return result;
        }
    }
}
