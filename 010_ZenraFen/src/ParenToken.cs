/*
 * Wraps exactly one operand and renders it as the operand's text inside "(" and ")".
 */
using System;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

internal class ParenToken : PrefixOperatorToken
{
	public ParenToken(C1XLBook book) : base(book) {}
	public  override TokenType TokenKind
	{
		get { return TokenType.Paren; }
	}

	public override String Text
	{
		get 
		{
			// Any operand count other than one throws a FormatException carrying the kind name.
			if (Operands.Count != 1)
			{
				throw new FormatException(TokenKind.ToString());
			}
			return "("+Operands[0].Text+")";
		}
	}
    public override string Format(string[] ops)
    {
        return "(" + ops[0] + ")";
    }

    public override string ToString()
	{
		return "()";
	}
}
