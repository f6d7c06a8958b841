namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies the type of data series stacking.
    /// </summary>
    public enum ChartStackingType
    {
        /// <summary>
        /// Does not cumulate values from multiple data series.
        /// </summary>
        None,
        /// <summary>
        /// Values are stacked on top of each other.
        /// </summary>
        Stacked,
        /// <summary>
        /// Pieces of a stacked column are scaled so that the total is equal to 100%.
        /// </summary>
        Stacked100pc
    }
}
