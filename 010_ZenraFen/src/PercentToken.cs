/*
 * Percent operator over one operand, rendered by putting "%" after the operand text rather than
 * before it.
 */
using System;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

internal class PercentToken : PrefixOperatorToken
{
	public PercentToken(C1XLBook book) : base(book) {}
	public override TokenType TokenKind
	{
		get { return TokenType.Percent; }
	}
	public override String Text
	{
		get 
		{
			if (Operands.Count != 1)
			{
				throw new FormatException(TokenKind.ToString());
			}
			return Operands[0].Text+"%";
		}
	}
	/// <summary>
	/// Reads only ops[0], so any extra entries are ignored.
	/// </summary>
	public override string Format(string[] ops)
	{
		return ops[0]+"%";
	}

	public override string ToString()
	{
		return "%";
	}
}
