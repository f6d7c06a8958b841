namespace C1.WPF.Core
{
    /// <summary>
    /// Defines an alignment member for border.
    /// </summary>
    public enum BorderAlignment
    {
        /// <summary>
        /// Inner border.
        /// </summary>
        Inner,

        /// <summary>
        /// Border on the center.
        /// </summary>
        Center,

        /// <summary>
        /// Outer border.
        /// </summary>
        Outer
    }
}
