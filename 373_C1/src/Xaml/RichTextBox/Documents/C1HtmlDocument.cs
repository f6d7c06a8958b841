using System;

namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Represents an HTML document.
  /// </summary>
  public class C1HtmlDocument
  {
    private C1HtmlElement _root;

    /// <summary>
    /// Gets or sets the content of this HTML document.
    /// </summary>			
    public C1HtmlElement Root
    {
      get { return _root; }
      set
      {
        if (_root != null)
        {
          // The old root is detached from this document before the new one is attached; a null
          // value makes the attach step throw.
          _root.Document = null;
        }
        //
        _root = value;
        _root.Document = this;
      }
    }

    /// <summary>
    /// Gets or sets base URI of this HTML document.
    /// </summary>			
    public Uri BaseUri { get; set; }

    /// <summary>
    /// Returns string representation of this HTML document.
    /// </summary>
    /// <returns>Html string.</returns>		
    public override string ToString()
    {
      // Throws when no root has been set.
      return Root.ToString();
    }
  }
}
