/*
 * Binary operator token for equality comparison, printed as an equals sign between operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class EqualOperatorToken : BinaryOperatorToken
{
    public EqualOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.EQ; }
    }

    public override string ToString()
    {
        return "=";
    }
} // EqualOperatorToken
