namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Specifies the capitalization to be applied automatically when the user enters text.
  /// </summary>
  public enum AutoCapitalizationMode
  {
    /// <summary>
    /// No automatic capitalization is performed.
    /// </summary>
    None,

    /// <summary>
    /// Automatically capitalizes the first letter of each sentence.
    /// </summary>
    Sentence
  }
}
