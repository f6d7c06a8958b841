namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies what the type of text changed event is.
  /// </summary>
  public enum TextChangedAction
  {
    /// <summary>
    /// Specfies that the text was added.
    /// </summary>
    Add,
    
    /// <summary>
    /// Specifies that the text was removed.
    /// </summary>
    Remove,
    
    /// <summary>
    /// Specifies that the text was replaced.
    /// </summary>
    Replace,
    
    /// <summary>
    /// Specifies that the text style changed.
    /// </summary>
    StyleChange,

    /// <summary>
    /// Specifies that the content changed.
    /// </summary>
    Reset,

    Insert,

    Format
  }
}
