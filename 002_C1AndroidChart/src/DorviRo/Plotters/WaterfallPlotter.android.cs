/*
 * Draws waterfall charts on top of the column plotter. Each bar's baseline comes from
 * GetSymbolOrigin and its colour role from GetSymbolStyle. PlotSeries lets the base class draw the
 * bars, then joins them with connector lines using the rectangles the hit tester recorded. All
 * three methods read the series' y values and its total settings through IWaterfall.
 */
using System.Collections.Generic;
using C1.Android.Chart;
using C1.Android.Core;

namespace DorviRo.Plotters
{
    /// <summary>
    /// WaterfallPlotter class is used to renderer waterfall chart.
    /// </summary>
    internal class WaterfallPlotter : ColumnPlotter
    {
        /// <summary>
        /// Creates a new instance of WaterfallPlotter class.
		/// </summary>
		/// <param name="chart"><see cref="IChart"/> instance that can be used to access elements and properties of a parent chart.</param>
		/// <param name="info"><see cref="DataInfo"/> that contains chart data.</param>
		public WaterfallPlotter(IChart chart, DataInfo info) : base(chart, info) { }

        public override double GetSymbolOrigin(IChartSeries ser, double origin, int i, int len)
        {
            IWaterfall wfSer = ser as IWaterfall;
            double[] yValues = wfSer.GetYValues();
            IList<int> intermediateTotalPositions = wfSer.IntermediateTotalPositions;
            // Bars that restart from the axis origin are the first bar, shown intermediate totals
            // and, with ShowTotal, the last bar.
            if (i == 0)
            {
                return origin;
            }
            if (wfSer.ShowIntermediateTotal && wfSer.IsIntermediateTotal(i))
            {
                return origin;
            }
            if (i == len - 1 && wfSer.ShowTotal)
            {
                return origin;
            }
            // Every other bar starts where the previous y value ends. For y values {10, 15, 12},
            // bar 1 spans 10 to 15 and bar 2 spans 15 to 12.
            return yValues[i - 1];
        }

        public override _Style GetSymbolStyle(IChartSeries ser, int i, int len)
        {
            IWaterfall wfSer = ser as IWaterfall;
            double[] yValues = wfSer.GetYValues();
            _Style styleName = null;
            // A Start style takes priority for the first bar only when one is set. Otherwise the
            // first bar falls through to the origin comparison below.
            if (i == 0)
            {
                if (wfSer.Start != null)
                {
                    styleName = wfSer.GetStyle("Start");
                    return styleName;
                }
            }
            // Like GetSymbolOrigin, this branch checks ShowIntermediateTotal.
            if (wfSer.ShowIntermediateTotal && wfSer.IsIntermediateTotal(i))
            {
                styleName = wfSer.GetStyle("IntermediateTotal");
            }
            else if (i == len - 1 && wfSer.ShowTotal)
            {
                styleName = wfSer.GetStyle("Total");
            }
            else if (i == 0)
            {
                // The first bar has no predecessor, so it is compared with the Y axis origin
                // instead. A value of 5 against an origin of 0 is Rising.
                double origin = Chart.AxisY.Origin;
                bool falling = yValues[0] < origin;
                styleName = falling ? wfSer.GetStyle("Falling") : wfSer.GetStyle("Rising");
            }
            else if (yValues[i] < yValues[i-1])
            {
                styleName = wfSer.GetStyle("Falling");
            }
            else styleName = wfSer.GetStyle("Rising");

            return styleName;
        }

        public override void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
            base.PlotSeries(engine, series);

            IWaterfall wfSer = series as IWaterfall;
            // The connectors are placed using the bar rectangles registered under 0, so nothing is
            // drawn if none were recorded.
            List<IHitArea> areas = HitTester.GetArea(0);
            if (areas == null) return;

            double[] yValues = wfSer.GetYValues();
            int len = areas.Count;
            bool rotated = Chart.IsRotated();
            double origin = Chart.AxisY.Origin;
            // This direction belongs to the bar the next line starts from. The loop then updates
            // it after each line drawn.
            bool falling = yValues[0] < origin;
            if (wfSer.ConnectorLines)
            {
                _Style style = wfSer.GetStyle("ConnectorLine");
                IHitArea preHitArea = areas[0];
                // The connector style is applied to the engine once, before the loop, and every
                // line uses it.
                if (style != null)
                {
                    engine.SetStroke(style.Stroke);
                    engine.SetStrokePattern(style.StrokePattern);
                    engine.SetStrokeThickness(style.StrokeThickness);
                    engine.SetFill(style.Fill);
                }
                for (int i = 1; i < len; i++)
                {
                    // Intermediate totals get no line into them, and the next line still starts
                    // from the last bar that had one. The final bar always gets a line.
                    if (!wfSer.IsIntermediateTotal(i) || i == (len - 1))
                    {
                        DrawConnectorLine(engine, rotated, (preHitArea as RectArea).Rect, (areas[i] as RectArea).Rect, falling);
                        preHitArea = areas[i];
                        falling = yValues[i] < yValues[i - 1];
                    }
                }
            }
        }
        private void DrawConnectorLine(IRenderEngine engine, bool rotated, _Rect preArea, _Rect currArea, bool falling)
        {
            double x0 = 0;
            double y0 = 0;
            double x1 = 0;
            double y1 = 0;
            // Rotated bars get a vertical line at the previous bar's left edge (falling) or right
            // edge (rising), from its bottom down to the current bar's top.
            if (rotated)
            {
                if (falling)
                {
                    x0 = preArea.Left;
                    y0 = preArea.Top + preArea.Height;
                    x1 = preArea.Left;
                    y1 = currArea.Top;
                }
                else
                {
                    x0 = preArea.Left + preArea.Width;
                    y0 = preArea.Top + preArea.Height;
                    x1 = preArea.Left + preArea.Width;
                    y1 = currArea.Top;
                }
            }
            else
            {
                // Unrotated bars get a horizontal line from the previous bar's left edge to the
                // current bar's right edge, at its bottom edge when falling and its top edge when
                // rising. With previous Left 10, Top 40, Height 30 and current Left 40, Width 20,
                // a falling line runs from (10,70) to (60,70).
                if (falling)
                {
                    x0 = preArea.Left;
                    y0 = preArea.Top + preArea.Height;
                    x1 = currArea.Left + currArea.Width;
                    y1 = preArea.Top + preArea.Height;
                }
                else
                {
                    x0 = preArea.Left;
                    y0 = preArea.Top;
                    x1 = currArea.Left + currArea.Width;
                    y1 = preArea.Top;
                }
            }

            engine.DrawLine(x0, y0, x1, y1);
        }
    }
}
