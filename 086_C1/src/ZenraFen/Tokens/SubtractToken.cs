/*
 * Subtraction operator token whose Kind is Subtract and whose formula text is a single minus sign.
 */
namespace C1.ZenraFen.Tokens {
    internal class SubtractToken : OperatorToken {
        public SubtractToken(Workbook workbook) : base(workbook) { }

        public override TokenKind Kind() {
            return TokenKind.Subtract;
        }

        public override string ToFormula() {
            return "-";
        }
    }
}
