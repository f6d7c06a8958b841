/*
 * Missing-kind formula token adding no fields to its base and always displayed as a question mark.
 */
namespace C1.ZenraFen.Tokens
{
    internal class MissingToken : UnionToken
    {
        public MissingToken(Workbook Excel) : base(Excel) { }
        public override TokenKind GetTokenType() { return TokenKind.Missing; }
        public override string ToDisplayString()
        {
            return "?";
        }
    }
}
