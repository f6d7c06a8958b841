namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies how the bins of a histogram are calculated.
    /// </summary>
    public enum HistogramBinning
    {
        /// <summary>
        /// Uses the default statistical method to calculate bin width. This is the default option.
        /// </summary>
        Automatic,
        /// <summary>
        /// The name under which the histogram calculator (linked from the Android chart) reads <see cref="Automatic"/>.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        Auto = Automatic,
        /// <summary>
        /// Specifies that data will be plotted using a static bin width that specified by <see cref="FlexChart.BindingX"/>.
        /// </summary>
        BinWidth,
        /// <summary>
        /// Builds the series histogram into the number of bins specified by <see cref="FlexChart.BindingY"/>.
        /// </summary>
        NumberOfBins
    }
}
