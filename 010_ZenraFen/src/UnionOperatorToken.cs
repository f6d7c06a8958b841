/*
 * Binary operator token for range union, printed as a comma between its two operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class UnionOperatorToken : BinaryOperatorToken
{
    public UnionOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.Union; }
    }

    public override string ToString()
    {
        return ",";
    }
} // UnionOperatorToken
