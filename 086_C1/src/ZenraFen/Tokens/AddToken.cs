/*
 * Addition operator token: its Kind is Add and its formula text is a single plus sign.
 */
namespace C1.ZenraFen.Tokens {
    internal class AddToken : OperatorToken {
        public AddToken(Workbook workbook) : base(workbook) { }

        public override TokenKind Kind() {
            return TokenKind.Add;
        }

        public override string ToFormula() {
            return "+";
        }
    }
}
