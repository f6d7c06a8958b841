namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Specifies corresponding text decoration lines.
    /// </summary>
    public enum C1TextDecorationLocation
    {
        /// <summary>
        /// Indicates that text decoration line should be drawn with underline below text.
        /// </summary>
        Underline = 0,
        /// <summary>
        /// Indicates that text decoration line should be drawn with overline above text.
        /// </summary>
        OverLine = 1,
        /// <summary>
        /// Indicates that text decoration line should be drawn with Strikethrough above text.
        /// </summary>
        Strikethrough = 2,
        /// <summary>
        /// Indicates that text decoration line should be drawn with toBaseline below text.
        /// </summary>
        Baseline = 3,
        /// <summary>
        /// Indicates that text decoration line should be drawn with line above text.
        /// </summary>
        Line = 4
    }
}
