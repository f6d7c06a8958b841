/*
 * Binary operator token for greater-than comparison, printed as ">" between its two operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class GreaterThanOperatorToken : BinaryOperatorToken
{
    public GreaterThanOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.GT; }
    }

    public override string ToString()
    {
        return ">";
    }
} // GreaterThanOperatorToken
