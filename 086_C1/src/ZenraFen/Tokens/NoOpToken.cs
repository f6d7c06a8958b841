/*
 * Operator token reporting Kind Missing, whose ToFormula text is the empty string.
 */
namespace C1.ZenraFen.Tokens {
    internal class NoOpToken : OperatorToken {
        public NoOpToken(Workbook workbook) : base(workbook) { }

        public override TokenKind Kind() {
            return TokenKind.Missing;
        }

        public override string ToFormula() {
            return string.Empty;
        }
    }
}
