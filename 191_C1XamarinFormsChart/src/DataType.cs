namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies types of data supported by the chart.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Decimal data.
        /// </summary>
        Number,
        /// <summary>
        /// Date-time data.
        /// </summary>
        Date
    }
}
