namespace C1.Silverlight.Excel
{
    /// <summary>
    /// Specifies the font script type (normal, subscript, or superscript) of the font.
    /// </summary>
    public enum XLEscapementType : byte
    {
        /// <summary>
        /// Normal font type.
        /// </summary>
        None,
        /// <summary>
        /// Superscript font type.
        /// </summary>
        Superscript,
        /// <summary>
        /// Subscript font type.
        /// </summary>
        Subscript,
    }
}
