/*
 * Binary operator token for cell ranges, printed as a colon between its two operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class RangeOperatorToken : BinaryOperatorToken
{
    public RangeOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.Range; }
    }

    public override string ToString()
    {
        return ":";
    }
} // RangeOperatorToken
