namespace C1.Xaml.Excel
{
    /// <summary>
    /// Specifies the underline type for the text.
    /// </summary>
    public enum XLUnderlineType : byte
    {
        /// <summary>
        /// Text is not underline
        /// </summary>
        None = 0,

        /// <summary>
        /// Text has single underline.
        /// </summary>
        Single = 1,

        /// <summary>
        /// Text has double underline.
        /// </summary>
        Double = 2,

        /// <summary>
        /// Text has single accounting underline.
        /// </summary>
        SingleAccounting = 0x21,

        /// <summary>
        /// Text has double accounting underline.
        /// </summary>
        DoubleAccounting = 0x22
    }
}
