/*
 * Implements pop: removes the top entry of the operand stack and discards it.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /pop
    internal class PsOpPop : PsOperator
    {
        private PsOpPop() : base(PsOperatorType.Pop, "pop")
        {
        }
        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Pop();
        }
        public static readonly PsOpPop Instance = new PsOpPop();
    }
}
