/*
 * Implements exch by delegating entirely to the operand stack's Exchange method, without adding
 * checks of its own.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpExch : PsOperator
    {
        PsOpExch() : base(PsOperatorType.Exch, "exch") { }

        public static readonly PsOpExch Instance = new PsOpExch();

        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Exchange();
        }
    }
}
