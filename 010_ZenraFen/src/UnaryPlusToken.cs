using C1.ZenraFen;
using C1.ZenraFen.Tokens;

/// <summary>
/// Represents an unary plus operator in a formula
/// </summary>
internal class UnaryPlusToken : PrefixOperatorToken
{
  /// <summary>
  /// Initializes a new instance of UnaryPlusToken
  /// </summary>
  public UnaryPlusToken(C1XLBook owner)
    : base(owner)
  {
  }

  #region Overrides
  /// <summary>
  /// Gets the type of the token according to TokenType list
  /// </summary>
  public override TokenType Kind
  {
    get { return TokenType.Uplus; }
  }

  /// <summary>
  /// Returns the verbose string for the token
  /// </summary>
  /// <returns>Verbose string for the token</returns>
  public override string ToString()
  {
    return "+";
  }
  #endregion
}
