namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies the current text alignment within a paragraph, table cell, or header or footer.
  /// </summary>
  public enum C1TextAlignment
  {
    /// <summary>
    /// Text is aligned in the center.
    /// </summary>
    Center,

    /// <summary>
    /// Text is aligned to the left.
    /// </summary>
    Left,

    /// <summary>
    /// Text is aligned to the right.
    /// </summary>
    Right,

    /// <summary>
    /// Text is stretched to fill the entire width of the area, distributing
    /// text white spaces to ensure that the right end of each line is aligned
    /// along the same vertical alignment line.
    /// </summary>
    Justify,
  }
}
