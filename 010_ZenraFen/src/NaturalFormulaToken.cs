/*
 * Function-style token of the natural formula kind, whose printed name is a single question mark.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class NaturalFormulaToken : FunctionToken
{
    public NaturalFormulaToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.NatFmla; }
    }

    public override string ToString()
    {
        return "?";
    }
} // NaturalFormulaToken
