namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Clipboard operation mode: determines whether only text or also formatting/images
    /// can be copied or pasted to/from the clipboard.
    /// </summary>
    public enum ClipboardMode
    {
        /// <summary>Copy/paste plain text only.</summary>
        PlainText = 0,

        /// <summary>Copy/paste rich text.</summary>
        RichText = 1
    }
}
