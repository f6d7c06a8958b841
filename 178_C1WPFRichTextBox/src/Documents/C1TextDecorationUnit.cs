namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Specifies text referenced unit.
    /// </summary>
    public enum C1TextDecorationUnit
    {
        /// <summary>
        /// Indicates that text decoration line position is defined in pixels.
        /// </summary>
        Pixel = 0,
        /// <summary>
        /// Indicates that text decoration line position is defined in fonts' size terms.
        /// </summary>
        Font = 1,
        /// <summary>
        /// Indicates that text decoration line position is defined in line height terms.
        /// </summary>
        Line = 2
    }
}
