namespace C1.WPF.Extended
{
    /// <summary>
    /// Determines the precision of the value selected in <see cref="C1Rating"/>.
    /// </summary>
    public enum RatingPrecision
    {
        /// <summary>
        /// Whole items are selected.
        /// </summary>
        Item,

        /// <summary>
        /// Half items can be selected.
        /// </summary>
        Half,

        /// <summary>
        /// Any fraction of an item can be selected.
        /// </summary>
        Precise
    }
}
