namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Determines the format of the data when getting or setting text to and from the clipboard.
  /// </summary>
  public enum ClipboardMode
  {
    /// <summary>
    /// The data to be put into clipboard will be of plain text format
    /// </summary>
    PlainText,

    /// <summary>
    /// The data to be put into clipboard will be of RTF format
    /// </summary>
    RichText
  }
}
