/*
 * Implements mark: pushes the shared PsToken.Mark object onto the operand stack, taking no
 * operands.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /mark
    internal class PsOpMark : PsOperator
    {
        private PsOpMark() : base(PsOperatorType.Mark, "mark")
        {
        }
        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Push(PsToken.Mark);
        }
        public static readonly PsOpMark Instance = new PsOpMark();
    }
}
