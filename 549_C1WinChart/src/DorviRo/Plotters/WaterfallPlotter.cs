using System;
using System.Collections.Generic;

namespace DorviRo.Plotters
{
    /// <summary>
    /// Waterfall series: each column runs from the running total before it to the one after it (the series'
    /// values are the running totals, see WaterfallHelper); the start, the total and the intermediate totals
    /// stand on the origin. Columns take the series' "Rising", "Falling", "Start" and "Total" styles, and with
    /// ConnectorLines a "ConnectorLine" joins the top of each column to the next. Written from its callers
    /// (ChartRenderer) over ColumnPlotter.
    /// </summary>
    internal class WaterfallPlotter : ColumnPlotter
    {
        public WaterfallPlotter(IChart chart, DataInfo info)
            : base(chart, info)
        {
        }

        private static bool IsTotal(IWaterfall wf, int i, int len)
        {
            return (i == 0 && wf.Start.HasValue) || (wf.ShowTotal && i == len - 1) || wf.IsIntermediateTotal(i);
        }

        public override double GetSymbolOrigin(ISeries ser, double origin, int i, int len)
        {
            var wf = ser as IWaterfall;
            var vals = ser.GetValues(0);
            if (wf == null || vals == null || i == 0 || IsTotal(wf, i, len))
                return origin;
            return vals[i - 1];
        }

        public override _Style GetSymbolStyle(ISeries ser, int i, int len)
        {
            var wf = ser as IWaterfall;
            var vals = ser.GetValues(0);
            if (wf == null || vals == null)
                return null;
            IStyleProvider sp = ser;
            if (IsTotal(wf, i, len))
                return sp.GetStyle(i == 0 ? "Start" : "Total");
            double prev = i == 0 ? 0 : vals[i - 1];
            return sp.GetStyle(vals[i] >= prev ? "Rising" : "Falling");
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            base.PlotSeries(engine, series);
            var wf = series as IWaterfall;
            var vals = series.GetValues(0);
            if (wf == null || !wf.ConnectorLines || vals == null || HitTester == null)
                return;
            var areas = HitTester.GetArea(Chart.Series.IndexOf(series));
            if (areas == null)
                return;
            var style = ((IStyleProvider)series).GetStyle("ConnectorLine");
            if (style != null)
            {
                engine.SetStroke(style.Stroke);
                engine.SetStrokeThickness(style.StrokeThickness);
                engine.SetStrokePattern(style.StrokePattern);
            }
            bool rotated = Chart.IsRotated();
            var ay = GetAxisY(series);
            RectArea prev = null;
            foreach (var area in areas)
            {
                var ra = area as RectArea;
                var dp = area.Tag as DataPoint;
                if (ra == null || dp == null || dp.PointIndex < 0)
                    continue;
                if (prev != null)
                {
                    // the level the previous column ends at, drawn across the gap to this one
                    var pdp = (DataPoint)prev.Tag;
                    double level = ay.Convert(vals[pdp.PointIndex]);
                    if (rotated)
                        engine.DrawLine(level, prev.Top + prev.Height, level, ra.Top);
                    else
                        engine.DrawLine(prev.Left + prev.Width, level, ra.Left, level);
                }
                prev = ra;
            }
        }
    }
}
