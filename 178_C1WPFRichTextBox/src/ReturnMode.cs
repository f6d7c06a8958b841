namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Specifies return key behavior.
    /// </summary>
    public enum ReturnMode
    {
        /// <summary>
        /// Default return key behavior.
        /// Moves caret to a new line.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Performs HardLineBreak.
        /// Moves caret to a new line but does not create a new paragraph(current paragraph will be wrapped to next line).
        /// </summary>
        HardLineBreak = 1,
        /// <summary>
        /// Inserts "\n" symbol(for Single TextBox) to a current position if possible.
        /// </summary>
        SoftLineBreak = 2
    }
}
