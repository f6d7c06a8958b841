namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies if an element is invisible and if no layout space should be allocated for it.
  /// </summary>
  public enum C1Visibility
  {
    /// <summary>
    /// The element is visible.
    /// </summary>
    Visible,

    /// <summary>
    /// The element is invisible, but space for the element is allocated.
    /// </summary>
    Hidden,

    /// <summary>
    /// The element is not visible, and no layout space is allocated for the element.
    /// </summary>
    Collapsed
  }
}
