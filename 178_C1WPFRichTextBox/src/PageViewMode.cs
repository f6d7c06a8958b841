namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// The paging modes of the print view (the ribbon's view tools set them); the numeric values are explicit and must stay stable.
    /// </summary>
    public enum PageViewMode
    {
        /// <summary>
        /// Pages are sized by the page layout and the zoom that is set.
        /// </summary>
        Default = 0,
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
        TwoPagesPerRow = 3
    }
}
