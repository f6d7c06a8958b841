using C1.ZenraFen;

/// <summary>
/// Represents an operator in a formula
/// </summary>
internal abstract class OperatorToken : Token
{
  /// <summary>
  /// Gets the number of operands taken by the operator
  /// </summary>
  public abstract int OperandCount
  {
    // Number of operands the operator consumes from the formula stack.
    get;
  }

  /// <summary>
  /// Gets the number of additional operands taken by the operator
  /// </summary>
  public abstract int ExtraOperandCount
  {
    // Operands taken beyond OperandCount.
    get;
  }

  /// <summary>
  /// Builds the text of the operator applied to the specified operands
  /// </summary>
  public abstract string Format(string[] operands);

  /// <summary>
  /// Initializes a new instance of OperatorToken
  /// </summary>
  public OperatorToken(C1XLBook owner)
    : base(owner)
  {
  }
}
