/*
 * Formula token for addition: reports the Add kind and prints a plus sign between its two
 * operands.
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

class AddOperatorToken : BinaryOperatorToken
{
    public AddOperatorToken(C1XLBook book) : base(book) { }

    public override TokenType Kind
    {
        get { return TokenType.Add; }
    }

    public override string ToString()
    {
        return "+";
    }
} // AddOperatorToken
