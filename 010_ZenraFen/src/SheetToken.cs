/*
 * Function-style token of the Sheet kind whose printed name is a single question mark.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class SheetToken : FunctionToken
{
    public SheetToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.Sheet; }
    }

    public override string ToString()
    {
        return "?";
    }
} // SheetToken
