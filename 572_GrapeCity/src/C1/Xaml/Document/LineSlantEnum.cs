namespace C1.Xaml.Document
{
    /// <summary>
    /// Defines top-left to bottom-right or bottom-left to top-right diagonal lines in table cell.
    /// </summary>
    public enum LineSlantEnum
    {
        /// <summary>
        /// No slant lines in table cell.
        /// </summary>
        NoLine,
        /// <summary>
        /// No slant lines for current cell, but propagate to all subsequent non-linearized cells.
        /// </summary>
        NoSlant,
        /// <summary>
        /// Top-left to bottom-right diagonal line in table cell.
        /// </summary>
        Down,
        /// <summary>
        /// Bottom-left to top-right diagonal line in table cell.
        /// </summary>
        Up
    }
}
