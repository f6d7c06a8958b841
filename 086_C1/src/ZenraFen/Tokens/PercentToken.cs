/*
 * Postfix percent operator token: Format appends "%" to its first argument, so "50" becomes "50%".
 */
namespace C1.ZenraFen.Tokens {
    internal class PercentToken : OperatorToken {
        public PercentToken(Workbook workbook) : base(workbook) { }

        public override TokenKind Kind() {
            return TokenKind.Percent;
        }

        public override string Format(string[] args) {
            return args[0] + "%";
        }

        public override string ToFormula() {
            return "%";
        }
    }
}
