namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies the operator for an attribute selector.
  /// </summary>
  internal enum CssSpecifierOperator
  {
    /// <summary>
    /// No special operator.
    /// </summary>
    Exists,

    /// <summary>
    /// Specifies a = operator.
    /// </summary>
    Equals,

    /// <summary>
    /// Specifies a ~= operator.
    /// </summary>
    Includes,

    /// <summary>
    /// Specifies a |= operator.
    /// </summary>
    DashMatch,

    /// <summary>
    /// Specifies a ^= operator.
    /// </summary>
    PrefixMatch,

    /// <summary>
    /// Specifies a $= operator.
    /// </summary>
    SuffixMatch,

    /// <summary>
    /// Specifies a *= operator.
    /// </summary>
    SubstringMatch
  }
}
