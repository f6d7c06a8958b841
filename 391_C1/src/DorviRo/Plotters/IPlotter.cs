/*
 * Internal plotter contract: clear, adjust the plot rectangle's limits, plot each series through a
 * render engine, and adjust layout.
 */
using Windows.Foundation;

namespace DorviRo.Plotters
{
    internal interface IPlotter
    {
        IChart Chart { get; }

        HitTester HitTester { get; set; }

        void Clear();

        _Rect AdjustLimits(_Rect plotRect);

        void PlotSeries(IRenderEngine engine, ISeries series);

        void AdjustLayout();
    }
}
