namespace C1.WPF.RichTextBox.Documents
{
    /// <summary>
    /// Specifies text alignment for <see cref="C1Paragraph"/> objects.
    /// </summary>
    public enum C1TextAlignment
    {
        /// <summary>
        /// Text is centered.
        /// </summary>
        Center = 0,
        /// <summary>
        /// Each line of text is aligned to left. Text flows from left to right.
        /// </summary>
        Left = 1,
        /// <summary>
        /// Each line of text is aligned to right. Text flows from right to left.
        /// </summary>
        Right = 2,
        /// <summary>
        /// Text is evenly spaced, so that each line's left and right edges are
        /// aligned.
        /// </summary>
        Justify = 3,
        Distribute = 4
    }
}
