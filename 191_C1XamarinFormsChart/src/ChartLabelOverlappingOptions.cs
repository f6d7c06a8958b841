using System;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies options for drawing labels that can't fit within the plot area.
    /// </summary>
    [Flags]
    public enum ChartLabelOverlappingOptions
    {
        /// <summary>
        /// No options.
        /// </summary>
        None = 0,
        /// <summary>
        /// Labels may overlap data points or other elements.
        /// </summary>
        OverlapDataPoints,
        /// <summary>
        /// Labels may be drawn outside the plot area.
        /// </summary>
        OutsidePlotArea
    };
}
