namespace C1.Xaml.Gauge
{
    /// <summary>
    /// Bounds of a visual's location and width, all given as fractions from 0 to 1.
    /// </summary>
    public struct C1GaugeDimension
    {
        /// <summary>
        /// Gets the maximum location of visual display in normalized range between 0 and 1.
        /// </summary>
        public double MaxLocation { get; set; }

        /// <summary>
        /// Gets the minimum location of visual display in normalized range between 0 and 1.
        /// </summary>
        public double MinLocation { get; set; }

        /// <summary>
        /// Gets the maximum width of visual display in normalized range between 0 and 1.
        /// </summary>
        public double MaxWidth { get; set; }

        /// <summary>
        /// Gets the minimum width of visual display in normalized range between 0 and 1.
        /// </summary>
        public double MinWidth { get; set; }
    }
}
