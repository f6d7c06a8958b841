/*
 * Draws a waterfall series with overrides of the column plotter's per-bar origin and style, then
 * adds connector lines between the bars. The values from GetYValues are read as running levels: an
 * ordinary bar spans from the previous level to its own. The first bar, intermediate totals and
 * the final total start at the axis origin instead. Connectors are placed from the bar rectangles
 * that the column drawing leaves in the hit tester.
 */
using C1.iOS.Chart;

using C1.iOS.Core;
namespace DorviRo.Plotters
{
    /// <summary>
    /// Provides waterfall chart plotting functionality.
    /// </summary>
    internal class WaterfallPlotter: ColumnPlotter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WaterfallPlotter"/> class.
        /// </summary>
        /// <param name="chart">The <see cref="IChart"/> instance that is being plotted.</param>
        /// <param name="info">Data binding information. Instance of <see cref="DataInfo"/> class.</param>
        public WaterfallPlotter(IChart chart, DataInfo info) : base(chart, info) { }

        /// <inheritdoc />
        public override double GetSymbolOrigin(IChartSeries ser, double origin, int i, int len)
        {
            IWaterfall waterfall = ser as IWaterfall;
            double[] vals = waterfall.GetYValues();
            // Example with levels [10, 15, 12]: bar 1 spans 10 to 15 and bar 2 spans 15 to 12,
            // while bar 0 starts at the origin.
            if (i == 0)
            {
                return origin;
            }
            else if (waterfall.ShowIntermediateTotal && waterfall.IsIntermediateTotal(i))
            {
                return origin;            
            }
            else if (i == len - 1 && waterfall.ShowTotal)
            {
                return origin;
            }
            else
            {
                return vals[i - 1];
            }
        }

        /// <inheritdoc />
        public override _Style GetSymbolStyle(IChartSeries ser, int i, int len)
        {
            IWaterfall waterfall = ser as IWaterfall;
            double[] vals = waterfall.GetYValues();
            _Style style = null;
            // The first matching case wins, in this order: start, intermediate total, final total,
            // the first bar compared with the axis origin, then a comparison with the previous
            // level. A level equal to the previous one counts as rising.
            if (i == 0 && waterfall.Start != null)
            {
                style = waterfall.GetStyle("Start");
            }
            else if (waterfall.ShowIntermediateTotal && waterfall.IsIntermediateTotal(i))
            {
                style = waterfall.GetStyle("IntermediateTotal");
            }
            else if (i == len - 1 && waterfall.ShowTotal)
            {
                style = waterfall.GetStyle("Total");
            }
            else if (i == 0)
            {
                double opg = this.Chart.AxisY.Origin;
                style = vals[0] < opg ? waterfall.GetStyle("Falling") : waterfall.GetStyle("Rising");
            }
            else if (vals[i] < vals[i- 1])
            {
                style = waterfall.GetStyle("Falling");
            }
            else
            {
                style = waterfall.GetStyle("Rising");
            }
            return style;
        }

        public override void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
            base.PlotSeries(engine, series);

            IWaterfall waterfall = series as IWaterfall;
            // The bar rectangles are read from hit-test group 0, and each is taken to be a
            // RectArea.
            var hitAreas = HitTester.GetArea(0);
            if (hitAreas == null)
                return;
            var vals = waterfall.GetYValues();
            int count = hitAreas.Count;
            var rotated = this.Chart.IsRotated();
            var opg = this.Chart.AxisY.Origin;

            // falling records the direction of the bar a connector starts from. It begins with the
            // first bar compared with the axis origin.
            var falling = vals[0] < opg;
            if (waterfall.ConnectorLines)
            {
                var style = waterfall.GetStyle("ConnectorLine");
                var preArea = hitAreas[0];

                // The connector style is applied only when the series has one; otherwise the
                // current engine settings are used.
                if (style != null)
                {
                    engine.SetStroke(style.Stroke);
                    engine.SetStrokePattern(style.StrokePattern);
                    engine.SetStrokeThickness(style.StrokeThickness);
                    engine.SetFill(style.Fill);
                }
                for (int i = 1; i < count; i++)
                {
                    // Intermediate-total bars, except the last bar, get no connector and do not
                    // become the starting bar. The next connector therefore starts from the last
                    // bar that was used.
                    if (!waterfall.IsIntermediateTotal(i) || i == count - 1)
                    {                   
                        this.DrawConnectorLine(engine, rotated, (preArea as RectArea).Rect, (hitAreas[i] as RectArea).Rect, falling);
                        preArea = hitAreas[i];
                        falling = vals[i] < vals[i - 1];

                    }
                }

            }
        }

        private void DrawConnectorLine(IRenderEngine engine, bool rotated, _Rect preArea, _Rect currArea, bool falling)
        {
            // The third and fourth values passed to DrawLine are a second point, not a size.
            double left = 0, top = 0, width = 0, height = 0;
            // On a rotated chart the line is vertical. It runs at the previous bar's left edge
            // when falling, or at its right edge when rising, from that bar's bottom to the
            // current bar's top.
            if (rotated)
            {

                if (falling)
                {
                    left = preArea.Left;
                    top = preArea.Top + preArea.Height;
                    width = preArea.Left;
                    height = currArea.Top;
                }
                else
                {
                    left = preArea.Left + preArea.Width;
                    top = preArea.Top + preArea.Height;
                    width = preArea.Left + preArea.Width;
                    height = currArea.Top;
                }
            }

            else
            {

                // Upright, the line is horizontal, from the previous bar's left edge to the
                // current bar's right edge. It lies at the previous bar's bottom edge when falling
                // and at its top edge when rising.
                if (falling)
                {

                    left = preArea.Left;
                    top = preArea.Top + preArea.Height;
                    width = currArea.Left + currArea.Width;
                    height = preArea.Top + preArea.Height;
                }
                else
                {

                    left = preArea.Left;
                    top = preArea.Top;
                    width = currArea.Left + currArea.Width;
                    height = preArea.Top;

                }
            }

            engine.DrawLine(left, top, width, height);
        }

    }
}
