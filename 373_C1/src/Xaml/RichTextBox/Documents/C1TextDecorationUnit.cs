namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies the units of the text decoration length.
  /// </summary>
  public enum C1TextDecorationUnit
  {
    /// <summary>
    /// Pixel offset value.
    /// </summary>
    Pixel,

    /// <summary>
    /// Offset is a multiple of the font size.
    /// </summary>
    Font,

    /// <summary>
    /// Offset is a multiple of the text line size.
    /// </summary>
    Line
  }
}
