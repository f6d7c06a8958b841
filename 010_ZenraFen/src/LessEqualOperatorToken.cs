/*
 * Binary operator token for less-or-equal comparison, printed as "<=" between its two operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class LessEqualOperatorToken : BinaryOperatorToken
{
    public LessEqualOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.LE; }
    }

    public override string ToString()
    {
        return "<=";
    }
} // LessEqualOperatorToken
