namespace C1.Framework
{
    /// <summary>
    /// Represents addition options for text decoration in addition
    /// to System.Drawing.FontStyle flags.
    /// </summary>
    [System.Flags]
    public enum TextDecoration
    {
        /// <summary>
        /// Default.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Strikeout.
        /// </summary>
        Strikeout = 1,
        /// <summary>
        /// No strikeout.
        /// </summary>
        NoStrikeout = 2,
        /// <summary>
        /// Underline.
        /// </summary>
        Underline = 4,
        /// <summary>
        /// No underline.
        /// </summary>
        NoUnderline = 8
    }
}
