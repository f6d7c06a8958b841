/*
 * Binary operator token for exponentiation, printed as a caret between its two operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

internal class PowerOperatorToken : BinaryOperatorToken
{
    public PowerOperatorToken(C1XLBook book)
        : base(book)
    {
    }

    public override TokenType Kind
    {
        get { return TokenType.Power; }
    }

    public override string ToString()
    {
        return "^";
    }
}
