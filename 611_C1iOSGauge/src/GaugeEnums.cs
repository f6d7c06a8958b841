namespace C1.iOS.Gauge
{
    /// <summary>
    /// Specifies what to show in gauge.
    /// </summary>
    public enum GaugeShowText
    {
        /// <summary>
        /// Display both minimum and maximum value and value of the gauge.
        /// </summary>
        All,
        /// <summary>
        /// Display only minimum and maximum value of the gauge.
        /// </summary>
        MinMax,
        /// <summary>
        /// Display only value of the gauge.
        /// </summary>
        Value,
        /// <summary>
        /// Display nothing.
        /// </summary>
        None
    };

    /// <summary>
    /// Specifies the direction where the gauge points and values progress.
    /// </summary>
    public enum LinearGaugeDirection
    {
        /// <summary>
        /// The values progress downwards.
        /// </summary>
        Down,
        /// <summary>
        /// The values progress leftwards.
        /// </summary>
        Left,
        /// <summary>
        /// The values progress rightwards.
        /// </summary>
        Right,
        /// <summary>
        /// The values progress upwards.
        /// </summary>
        Up
    }
}
