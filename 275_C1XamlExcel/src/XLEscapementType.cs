namespace C1.Xaml.Excel
{
    /// <summary>
    /// Specifies the sub- or superscript for the text.
    /// </summary>
    public enum XLEscapementType : byte
    {
        /// <summary>
        /// Default-level text.
        /// </summary>
        None = 0,

        /// <summary>
        /// Superscript text.
        /// </summary>
        Superscript = 1,

        /// <summary>
        /// Subscript text.
        /// </summary>
        Subscript = 2
    }
}
