/*
 * Unary minus prefix operator whose kind is Uminus and whose debug string is "-".
 */
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

internal class NegateToken : PrefixOperatorToken
{
	public NegateToken(C1XLBook book) : base(book) {}
	public override TokenType TokenKind
	{
		get { return TokenType.Uminus; }
	}
	public override string ToString()
	{
		return "-";
	}
}
