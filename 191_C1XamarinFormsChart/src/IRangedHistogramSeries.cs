namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Extends IHistogramSeries with binning rules: NumberOfBins applies only in BinCount mode, and
    /// OverflowBin or UnderflowBin take effect only with their Show flags set, per their docs.
    /// </summary>
    public interface IRangedHistogramSeries : IHistogramSeries
    {
        /// <summary>
        /// Gets or sets the method used to divide the data into bins.
        /// </summary>
        HistogramBinning BinMode { get; set; }

        /// <summary>
        /// Gets or sets the number of bins to calculate. Used only when the BinMode property is set to BinCount.
        /// </summary>
        int NumberOfBins { get; set; }

        string[] GetXLabels();

        /// <summary>
        /// Gets or sets the value assigned to the upper boundary bin. Use is determined by the ShowOverflowBin property.
        /// </summary>
        double OverflowBin { get; set; }

        /// <summary>
        /// Gets or sets the value assigned to the lower boundary bin. Use is determined by the ShowUnderflowBin property.
        /// </summary>
        double UnderflowBin { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether a separate bin for overflow values is enabled or disabled.
        /// </summary>
        bool ShowOverflowBin { get; set; }

        /// <summary>
        /// Gets or sets a value that determines if an underflow bin is used.
        /// </summary>
        bool ShowUnderflowBin { get; set; }

    }
}
