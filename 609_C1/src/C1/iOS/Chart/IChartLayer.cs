namespace C1.iOS.Chart
{
    /// <summary>
    /// The base inteface of all chart layers.
    /// </summary>
    public interface IChartLayer
    {
        /// <summary>
        /// Gets or sets a reference to the <see cref="FlexChart"/>.
        /// </summary>
        IChart Chart {
            get;
            // Assigned when the layer is attached to a chart.
            set;
        }
    }
}
