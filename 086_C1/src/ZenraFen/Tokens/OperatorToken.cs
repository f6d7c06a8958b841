/*
 * Base for operator tokens: each reports one operand and IsOperator true unless a subclass
 * overrides it.
 */
namespace C1.ZenraFen.Tokens {
    using System.Text;

    internal abstract class OperatorToken : OperatorToken2 {
        public OperatorToken(Workbook workbook) : base(workbook) { }

        public override int OperandCount() {
            return 1;
        }

        public override bool IsOperator() {
            return true;
        }

        /// <summary>
        /// Builds this token's ToString() text followed by every argument in order, with no
        /// separator. An empty array gives just ToString().
        /// </summary>
        public override string Format(string[] args) {
            StringBuilder builder = new StringBuilder(this.ToString());
            for (int i = 0; i < args.Length; i++) {
                builder.Append(args[i]);
            }
            return builder.ToString();
        }
    }
}
