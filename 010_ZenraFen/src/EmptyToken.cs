using C1.ZenraFen;
using C1.ZenraFen.Tokens;

/// <summary>
/// Represents an empty token written by some older Excel versions
/// </summary>
internal class EmptyToken : PrefixOperatorToken
{
  /// <summary>
  /// Initializes a new instance of EmptyToken
  /// </summary>
  public EmptyToken(C1XLBook owner)
    : base(owner)
  {
  }

  public override TokenType Kind
  {
    get { return TokenType.No; }
  }

  public override string ToString()
  {
    return string.Empty;
  }
}
