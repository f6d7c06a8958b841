namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Specifies how Text is displayed. 
  /// </summary>
  public enum TextViewMode
  {
    /// <summary>
    /// Represents a text layout used for display text optimized for reading; word processing, and general Text browsing.
    /// </summary>
    Draft,

    /// <summary>
    /// Represents a text layout optimized for high-quality presentation of Text, where layout precision is critical.
    /// </summary>
    Print 
  }
}
