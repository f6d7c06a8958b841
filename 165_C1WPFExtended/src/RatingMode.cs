namespace C1.WPF.Extended
{
    /// <summary>
    /// Determines the appearance of selected items in <see cref="C1Rating"/>.
    /// </summary>
    public enum RatingMode
    {
        /// <summary>
        /// Continuous. For example, selecting the third item also selects the first two.
        /// </summary>
        Continuous,

        /// <summary>
        /// Selects only the clicked item. For example, selecting the third item selects just that item.
        /// </summary>
        Single
    }
}
