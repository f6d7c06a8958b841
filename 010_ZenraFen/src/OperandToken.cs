/*
 * Abstract base for value tokens, which, like the operator bases, report IsOperator as true.
 */
using C1.ZenraFen;

abstract class OperandToken : Token
{
    public OperandToken(C1XLBook book) : base(book) { }

    public override bool IsOperator
    {
        get { return true; }
    }
} // OperandToken
