/*
 * Declares the plotter contract: bound to a chart, clears state, adjusts the plot rectangle and
 * draws a series; PlotterFlags combine as bit flags.
 */
using System;
using Windows.Foundation;
using C1.UWP.Chart;
using C1.UWP.Core;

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

    [Flags]
    internal enum PlotterFlags
    {
        None = 0,
        Symbols = 1,
        Lines = 2,
        Splines = 4,
        Candle = 8
    }
}
