namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Specifies flags that control how the search operation takes place.
  /// </summary>
  public enum C1FindOptions
  {
    /// <summary>
    /// All options are off.
    /// </summary>
    None = 0x00,

    /// <summary>
    /// If on, the search is case-sensitive.
    /// </summary>
    Case = 4
  }
}
