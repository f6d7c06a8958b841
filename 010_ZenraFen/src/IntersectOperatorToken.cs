/*
 * Binary operator token for range intersection; its symbol is empty, so the operands are joined
 * directly.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class IntersectOperatorToken : BinaryOperatorToken
{
    public IntersectOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.Isect; }
    }

    public override string ToString()
    {
        return string.Empty;
    }
} // IntersectOperatorToken
