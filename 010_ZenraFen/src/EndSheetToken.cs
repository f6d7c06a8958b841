/*
 * Function-style token of the EndSheet kind whose printed name is a single question mark.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class EndSheetToken : FunctionToken
{
    public EndSheetToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.EndSheet; }
    }

    public override string ToString()
    {
        return "?";
    }
} // EndSheetToken
