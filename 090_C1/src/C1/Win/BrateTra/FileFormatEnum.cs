namespace C1.Win.BrateTra
{
    /// <summary>
    /// Indicates the export data file format.
    /// </summary>
    public enum FileFormatEnum
    {
        /// <summary>
        /// Export as text using comma separators.
        /// </summary>
        TextComma,
        /// <summary>
        /// Export as text using tab separators.
        /// </summary>
        TextTab,
        /// <summary>
        /// Export as text using a custom separator.
        /// </summary>
        TextCustom,
        /// <summary>
        /// Export as an Excel file.
        /// </summary>
        Excel,
    }
}
