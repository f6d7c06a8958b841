/*
 * Formula token of kind Unknown2 with no fields of its own, displayed as a question mark.
 */
namespace C1.ZenraFen.Tokens
{
	internal class UnknownToken : UnionToken
	{
		public UnknownToken(Workbook  Excel) : base(Excel) { }

		public override TokenKind GetTokenType() { return TokenKind.Unknown2; }

        public override string ToDisplayString()
        {
            return "?";
        }
    }
}
