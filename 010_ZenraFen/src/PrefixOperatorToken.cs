/*
 * Base for operators printed in front of their one operand. Text joins the token's own text with
 * its children's text, and Format puts ToString() before the operands, so an operator '-' with
 * operand 'A1' yields '-A1'.
 */
using C1.ZenraFen;

/// <summary>
/// Represents an operator written in front of its single operand
/// </summary>
internal abstract class PrefixOperatorToken : OperatorToken
{
  /// <summary>
  /// Initializes a new instance of PrefixOperatorToken
  /// </summary>
  public PrefixOperatorToken(C1XLBook owner)
    : base(owner)
  {
  }

  /// <summary>
  /// Reports no extra operands, so the operator takes exactly the one operand from OperandCount.
  /// </summary>
  public override int ExtraOperandCount
  {
    get { return 0; }
  }

  public override int OperandCount
  {
    get { return 1; }
  }

  public override bool IsOperator
  {
    get { return true; }
  }

  public override string Text
  {
    get
    {
      int count = Children.Count;
      System.Text.StringBuilder builder = new System.Text.StringBuilder(base.Text);
      for (int i = 0; i < count; i++)
      {
        builder.Append(Children[i].Text);
      }
      return builder.ToString();
    }
  }

  public override string Format(string[] operands)
  {
    System.Text.StringBuilder builder = new System.Text.StringBuilder(ToString());
    for (int i = 0; i < operands.Length; i++)
    {
      builder.Append(operands[i]);
    }
    return builder.ToString();
  }
}
