namespace C1.Xaml.RichTextBox.Documents
{
  /// <summary>
  /// Specifies the possible types for an <see cref="RtfToken"/>.
  /// </summary>
  internal enum RtfTokenType
  {
    Eof,
    GroupStart,
    GroupEnd,
    Text,
    Keyword,
    Control
  }

  /// <summary>
  /// Represents a token in an RTF content.
  /// </summary>
  internal class RtfToken
  {
    public RtfTokenType Type;
    public string Value;

    /// <summary>
    /// Tokens can have numeric parameters.
    /// </summary>
    public bool HasParameter;
    /// <summary>
    /// Only meaningful when HasParameter is true; otherwise it stays 0.
    /// </summary>
    public int Parameter;

    public RtfToken(RtfTokenType type, string value)
    {
      Type = type;
      Value = value;
    }

    public RtfToken(RtfTokenType type)
      : this(type, null)
    {
    }

    /// <summary>
    /// A default token is Eof with a null Value.
    /// </summary>
    public RtfToken()
      : this(RtfTokenType.Eof, null)
    {
    }
  }
}
