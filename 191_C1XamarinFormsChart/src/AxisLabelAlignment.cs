namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Specifies how to align tick labels in the axis container.
    /// </summary>
    public enum AxisLabelAlignment
    {
        /// <summary>
        /// Center tick labels.
        /// </summary>
        Center,
        /// <summary>
        /// Tick labels for left axis are aligned to the right,
        /// tick labels for right axis are aligned to the left.
        /// </summary>
        Left,
        /// <summary>
        /// Tick labels for left axis are aligned to the left,
        /// tick labels for right axis are aligned to the right.
        /// </summary>
        Right,
        /// <summary>
        /// Tick labels for bottom axis are bottom-aligned,
        /// tick labels for top axis are top-aligned.
        /// </summary>
        Top,
        /// <summary>
        /// Tick labels for bottom axis are top-aligned,
        /// tick labels for top axis are bottom-aligned.
        /// </summary>
        Bottom
    }
}
