/*
 * Error-kind formula token with no data of its own, displayed as a question mark.
 */
namespace C1.ZenraFen.Tokens
{
	internal class ErrorToken : UnionToken
	{
		public ErrorToken(Workbook  Excel) : base(Excel) { }

		public override TokenKind GetTokenType() { return TokenKind.Error; }
        public override string ToDisplayString()
        {
            return "?";
        }
	}
}
