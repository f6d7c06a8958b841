namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Unlike most contracts here, it is not hidden from IntelliSense.
    /// </summary>
    public interface IHistogramSeries
    {
        /// <summary>
        /// Gets or sets the width (in x-axis unit) of each bin in the histogram series.
        /// </summary>
        double BinWidth { get; set; }
    }
}
