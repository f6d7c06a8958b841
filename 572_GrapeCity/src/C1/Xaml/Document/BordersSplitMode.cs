namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies the style used to round a corner of the border line.
    /// </summary>
    public enum BordersSplitMode
    {
        /// <summary>
        /// Specifies a regular border (no rounding).
        /// </summary>
        None,
        /// <summary>
        /// Specifies the border corner is rounded using square shape.
        /// </summary>
        Square,
        /// <summary>
        /// Specifies the border corner is rounded using a round shape.
        /// </summary>
        Round,
    }
}
