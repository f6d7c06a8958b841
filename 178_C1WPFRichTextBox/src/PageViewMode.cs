namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Internal paging modes; the numeric values are explicit and must stay stable.
    /// </summary>
    internal enum PageViewMode
    {
        /// <summary>
        /// Pages are sized according to <see cref="C1RichTextBox.PageWidth"/> and <see cref="C1RichTextBox.PageHeight"/> values.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Ensure fit by a whole page into <see cref="C1RichTextBox"/>.
        /// </summary>
        OnePage = 1,
        /// <summary>
        /// Ensure fit by a whole page width into <see cref="C1RichTextBox"/>.
        /// </summary>
        FitWidth = 2,
        /// <summary>
        /// Ensure fit by two pages into <see cref="C1RichTextBox"/>.
        /// </summary>
        TwoPages = 3
    }
}
