namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Represents an HTML node.
  /// </summary>
  public abstract class C1HtmlNode
  {
    /// <summary>
    /// Gets or sets a parent of this HTML node.
    /// </summary>
    public C1HtmlElement Parent { get; internal set; }
  }
}
