namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies the format of text markup undergone by embedded styles found in an HTML file.
  /// </summary>
  public enum HtmlEncoding
  {
    /// <summary>
    /// Styles are extracted from the embedded style sheet (in the HTML header). 
    /// Only the format of the style sheet is validated. 
    /// </summary>
    StyleSheet,


    /// <summary>
    /// Styles are extracted from inline styles. 
    /// Only the format of the inline styles is validated. 
    /// </summary>
    Inline
  }
}
