namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies the location of the lines used to decorate the text.
  /// </summary>
  public enum C1TextDecorationLocation
  {
    /// <summary>
    /// Underline text decoration.
    /// </summary>
    Underline,

    /// <summary>
    /// OverLine text decoration.
    /// </summary>
    OverLine,

    /// <summary>
    /// Strikethrough text decoration.
    /// </summary>
    Strikethrough,

    /// <summary>
    /// Baseline text decoration.
    /// </summary>
    Baseline,

    /// <summary>
    /// Line text decoration.
    /// </summary>
    Line,
  }
}
