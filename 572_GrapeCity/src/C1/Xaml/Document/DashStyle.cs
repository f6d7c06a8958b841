namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies the style of a border line.
    /// </summary>
    public enum DashStyle
    {
        /// <summary>
        /// The border has no line type.
        /// </summary>
        None = 0,

        /// <summary>
        /// The border line is continuous.
        /// </summary>
        Solid = 1,

        /// <summary>
        /// The border line is dashed.
        /// </summary>
        Dash = 2,

        /// <summary>
        /// The border line is dotted.
        /// </summary>
        Dot = 3,

        /// <summary>
        /// The border line alternates dashes and dots.
        /// </summary>
        DashDot = 4,

        /// <summary>
        /// The border line follows a pattern of dashes and double dots.
        /// </summary>
        DashDotDot = 5
    }
}
