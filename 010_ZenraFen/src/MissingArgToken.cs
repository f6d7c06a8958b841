/*
 * Operand token for an omitted argument; it prints as one space and keeps the base byte size.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class MissingArgToken : OperandToken
{
    public MissingArgToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.MissArg; }
    }

    public override string ToString()
    {
        return " ";
    }
} // MissingArgToken
