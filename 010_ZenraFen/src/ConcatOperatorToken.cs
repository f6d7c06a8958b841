/*
 * Binary operator token for text concatenation, printed as an ampersand between its operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class ConcatOperatorToken : BinaryOperatorToken
{
    public ConcatOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.Concat; }
    }

    public override int ExtraOperandCount
    {
        // Reports 1 here, where the shared binary base reports 0.
        get { return 1; }
    }

    public override string ToString()
    {
        return "&";
    }
} // ConcatOperatorToken
