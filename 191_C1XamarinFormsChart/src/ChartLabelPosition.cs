namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies where to draw the data point labels.
    /// </summary>
    public enum ChartLabelPosition
    {
        /// <summary>
        /// No position. Data point labels are not shown.
        /// </summary>
        None,
        /// <summary>
        /// Left.
        /// </summary>
        Left,
        /// <summary>
        /// Top.
        /// </summary>
        Top,
        /// <summary>
        /// Right.
        /// </summary>
        Right,
        /// <summary>
        /// Bottom.
        /// </summary>
        Bottom,
        /// <summary>
        /// Center.
        /// </summary>
        Center,
        /// <summary>
        /// Auto.
        /// </summary>
        Auto
    }
}
