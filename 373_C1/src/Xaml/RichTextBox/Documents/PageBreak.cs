namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies whether a page break should be forced before or after an element, or
  /// whether a page break should be avoided inside an element.
  /// </summary>
  public enum PageBreak
  {
    /// <summary>
    /// Indicates that the element allows but does not force pagebreaks.
    /// </summary>
    Auto,

    /// <summary>
    /// Always forces a pagebreak.
    /// </summary>
    Always
  }
}
