namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies the combinator used to connect several selectors.
  /// </summary>
  internal enum CssSelectorCombinator
  {
    /// <summary>
    /// A descendant-of combinator.
    /// </summary>
    Descendant,

    /// <summary>
    /// A child-of combinator.
    /// </summary>
    Child,

    /// <summary>
    /// An adjacent-sibling-of combinator.
    /// </summary>
    Sibling,

    /// <summary>
    /// A general sibling combinator.
    /// </summary>
    GeneralSibling
  }
}
