using Android.Views;

namespace C1.Android.Chart
{
    /// <summary>
    /// Provides data for the ChartTooltipLoading event.
    /// </summary>
    public class ChartTooltipLoadingEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartTooltipLoadingEventArgs"/> class.
        /// </summary>
        /// <param name="hitTestInfo">The chart data point that corresponds to the <see cref="FlexChart" /> or <see cref="FlexPie" />'s Position</param>
        /// <param name="text">The text of the tooltip's data point.</param>
        public ChartTooltipLoadingEventArgs(ChartHitTestInfo hitTestInfo, string text)
        {
            // Neither argument is checked, so HitTestInfo and Text may be null. The view property
            // is left unset, and a handler must assign it to supply a custom tooltip view.
            HitTestInfo = hitTestInfo;
            Text = text;
        }

        /// <summary>
        /// Gets the chart hit test info for this tooltip.
        /// </summary>
        public ChartHitTestInfo HitTestInfo { get; private set; }

        /// <summary>
        /// Gets the text of the tooltip's data point.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets and sets the view of the tooltip.
        /// </summary>
        public View view { get; set; }
    }
}
