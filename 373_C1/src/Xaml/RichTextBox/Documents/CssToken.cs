namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies the token encountered in a style sheet.
  /// </summary>
  internal enum CssToken
  {
    Ident,
    AtKeyword,
    String,
    Hash,
    Number,
    Uri,
    UnicodeRange,
    /// <summary>
    /// Cdo and Cdc are the comment delimiters "&lt;!--" and "--&gt;"; S is a run of whitespace.
    /// </summary>
    Cdo,
    Cdc,
    S,
    Comment,
    Function,

    Includes,
    DashMatch,
    PrefixMatch,
    SuffixMatch,
    SubstringMatch,

    Char,
    Eof
  }
}
