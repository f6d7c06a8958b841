namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies which side on the text can flow, the area next to a floated inline-level content, or none.
  /// </summary>
  internal enum C1Clear
  {
    /// <summary>
    /// No floating inline-level content is allowed on either side of the text.
    /// </summary>
    None,

    /// <summary>
    /// Text can flow only on the left side of a floated inline-level content.
    /// </summary>
    Left,

    /// <summary>
    /// Text can flow only on the right side of a floated inline-level content.
    /// </summary>
    Right,

    /// <summary>
    /// Text can flow on both sides of a floated inline-level content.
    /// </summary>
    Both,

    /// <summary>
    /// Sets the property to the default value.
    /// </summary>
    Initial,

    /// <summary>
    ///  Inherits the value from the parent element.
    /// </summary>
    Inherit
  }
}
