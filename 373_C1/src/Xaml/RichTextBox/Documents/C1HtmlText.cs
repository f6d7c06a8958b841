using System.Net;

namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Represents a HTML text node.
  /// </summary>
  public class C1HtmlText : C1HtmlNode
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="C1HtmlText"/> class.
    /// </summary>
    public C1HtmlText()
      : this("")
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1HtmlText"/> class.
    /// </summary>
    /// <param name="text">Text of the node.</param>
    public C1HtmlText(string text)
    {
      Text = text;
    }


    /// <summary>
    /// Gets or sets the text of this HTML text node.
    /// </summary>		
    public string Text { get; set; }

    /// <summary>
    /// Returns text of this HTML text node.
    /// </summary>
    /// <returns>HTML-encoded text of this node.</returns>	
    public override string ToString()
    {
      // Zero-width spaces and non-breaking spaces are written as entities so they remain visible
      // in the markup and survive a round trip.
      return WebUtility.HtmlEncode(Text)
        .Replace("\u200B", "&#x200b;")
        .Replace("\u00A0", "&nbsp;");
    }
  }
}
