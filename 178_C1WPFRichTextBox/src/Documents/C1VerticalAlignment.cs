namespace C1.WPF.RichTextBox.Documents
{
	/// <summary>
	/// Specifies vertical alignment for <see cref="C1Run"/>.
	/// </summary>
	public enum C1VerticalAlignment
    {
        /// <summary>
        /// Characters appear on the same line. This is the default value.
        /// </summary>
        Baseline = 0,
        /// <summary>
        /// Text is aligned at the top. The font size will be accommodated by the 
        /// other elements on the same line
        /// </summary>
        Top = 1,
        /// <summary>
        /// Text is aligned at the bottom. The font size will be accommodated by 
        /// the other elements on the same line.
        /// </summary>
        Bottom = 2,
        /// <summary>
        /// Text is aligned at the middle.
        /// </summary>
        Middle = 3,
        /// <summary>
        /// Text appears as a superscript. The font size will be accommodated by 
        /// the other elements on the same line
        /// </summary>
        Super = 4,
        /// <summary>
        /// Text appears as a subscript. The font size will be accommodated by the
        /// other elements on the same line.
        /// </summary>
        Sub = 5,
        Auto = 6
    }
}
