namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Draft lays out continuously; Print lays out by page.
    /// </summary>
    public enum TextViewMode
    {
        Draft = 0,
        Print = 1
    }
}
