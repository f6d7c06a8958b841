/*
 * Binary operator token for division, printed as a slash between its two operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class DivideOperatorToken : BinaryOperatorToken
{
    public DivideOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.Div; }
    }

    public override string ToString()
    {
        return "/";
    }
} // DivideOperatorToken
