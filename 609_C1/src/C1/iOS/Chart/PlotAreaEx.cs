using UIKit;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Redraw of a chart's plot area held as a plain view (the animation managers'), as the chart's canvases
    /// invalidate themselves: the view is marked for display.
    /// </summary>
    internal static class PlotAreaEx
    {
        internal static void Invalidate(this UIView view)
        {
            view.SetNeedsDisplay();
        }
    }
}
