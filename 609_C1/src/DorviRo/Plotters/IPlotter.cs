/*
 * Contract for an object that clears, adjusts plot limits and draws each series for its chart,
 * using a hit tester.
 */
using C1.iOS.Chart;
using C1.iOS.Core;

namespace DorviRo.Plotters
{
    internal interface IPlotter
    {
        IChart Chart { get; }
        HitTester HitTester { get; set; }
        void Clear();
        _Rect AdjustLimits(_Rect plotRect);
        void PlotSeries(IRenderEngine engine, IChartSeries series);
    }
}
