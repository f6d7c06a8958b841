namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Specifies if the page view is displayed in one column, two columns, or a column width matches the page width.
  /// </summary>
  internal enum PageViewMode
  {
    /// <summary>
    /// The <see cref="C1RichTextBox"/> displays only one column.
    /// </summary>
    Normal,

    /// <summary>
    /// The <see cref="C1RichTextBox"/> displays the content on one column.
    /// </summary>
    OnePage,

    /// <summary>
    /// The <see cref="C1RichTextBox"/> displays the content fit to the window width.
    /// </summary>
    FitWidth,

    /// <summary>
    /// The <see cref="C1RichTextBox"/> displays the content in a two column format.
    /// </summary>
    TwoPages
  }
}
