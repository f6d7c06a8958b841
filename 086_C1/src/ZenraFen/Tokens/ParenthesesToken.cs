/*
 * Operator token of Kind Paren that wraps its operand in parentheses when formatted.
 */
namespace C1.ZenraFen.Tokens {
    internal class ParenthesesToken : OperatorToken {
        public ParenthesesToken(Workbook workbook) : base(workbook) { }

        public override TokenKind Kind() {
            return TokenKind.Paren;
        }

        /// <summary>
        /// Uses only args[0], so the array must hold at least one entry.
        /// </summary>
        public override string Format(string[] args) {
            return "(" + args[0] + ")";
        }

        public override string ToFormula() {
            return "()";
        }
    }
}
