/*
 * Binary operator token for subtraction, printed as a minus sign between its two operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class SubtractOperatorToken : BinaryOperatorToken
{
    public SubtractOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.Sub; }
    }

    public override string ToString()
    {
        return "-";
    }
} // SubtractOperatorToken
