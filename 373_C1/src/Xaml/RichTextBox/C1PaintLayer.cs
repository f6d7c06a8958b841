namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Specifies the layers of text or background processing available by a <see cref="IRichTextPainter"/>.
  /// </summary>
  public enum C1PaintLayer
  {
    /// <summary>
    /// Painting is processed below a background.
    /// </summary>
    BelowBackground,

    /// <summary>
    /// Painting is processed for a background.
    /// </summary>
    Background,

    /// <summary>
    /// Painting is processed above a background.
    /// </summary>
    AboveBackground,

    /// <summary>
    /// Painting is processed below text.
    /// </summary>
    BelowText,

    /// <summary>
    /// Painting is processed for text.
    /// </summary>
    Text,

    /// <summary>
    /// Painting is processed above text.
    /// </summary>
    AboveText
  }
}
