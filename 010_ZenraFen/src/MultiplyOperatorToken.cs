/*
 * Binary operator token for multiplication, printed as an asterisk between its two operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class MultiplyOperatorToken : BinaryOperatorToken
{
    public MultiplyOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.Mul; }
    }

    public override string ToString()
    {
        return "*";
    }
} // MultiplyOperatorToken
