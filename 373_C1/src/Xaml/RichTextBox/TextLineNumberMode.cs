namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Specifies how line numbers are displayed.
  /// </summary>
  public enum TextLineNumberMode
  {
    /// <summary>
    /// Specifies that no line numbers are to be displayed.
    /// </summary>
    None,

    /// <summary>
    /// Specifies that new line numbers are to be displayed for every page, starting with number 1.
    /// </summary>
    RestartEachPage,

    /// <summary>
    /// Specifies that line numbering is to be continuous over pages. 
    /// </summary>
    Continuous
  }
}
