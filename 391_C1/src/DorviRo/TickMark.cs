namespace DorviRo
{
    /// <summary>
    /// Defines the style of major and minor tick marks to be displayed on an axis.
    /// </summary>
    public enum TickMark
    {
        /// <summary>
        /// No tick mark.
        /// </summary>
        None,
        /// <summary>
        /// The tick is drawn on the outside of the axis.
        /// </summary>
        Outside,
        /// <summary>
        /// The tick is drawn on the inside of the axis.
        /// </summary>
        Inside,
        /// <summary>
        /// The tick crosses the axis.
        /// </summary>
        Cross
    }
}
