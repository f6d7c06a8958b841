/*
 * Binary operator token for less-than comparison, printed as "<" between its two operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class LessThanOperatorToken : BinaryOperatorToken
{
    public LessThanOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.LT; }
    }

    public override string ToString()
    {
        return "<";
    }
} // LessThanOperatorToken
