/*
 * Binary operator token for greater-or-equal comparison, printed as ">=" between its operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class GreaterEqualOperatorToken : BinaryOperatorToken
{
    public GreaterEqualOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.GE; }
    }

    public override string ToString()
    {
        return ">=";
    }
} // GreaterEqualOperatorToken
