/*
 * Binary operator token for inequality comparison, printed as "<>" between its two operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class NotEqualOperatorToken : BinaryOperatorToken
{
    public NotEqualOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.NE; }
    }

    public override string ToString()
    {
        return "<>";
    }
} // NotEqualOperatorToken
