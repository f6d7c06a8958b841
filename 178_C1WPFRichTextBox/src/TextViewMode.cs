namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Draft lays out continuously; Print lays out by page.
    /// </summary>
    public enum TextViewMode
    {
        Draft = 0,
        Print = 1,
        /// <summary>The one flow without pages, as the ribbon's find dialog names Draft (the same mode).</summary>
        Normal = Draft
    }
}
