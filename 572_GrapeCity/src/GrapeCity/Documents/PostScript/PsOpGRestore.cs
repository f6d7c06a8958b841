/*
 * Implements grestore by calling the context's RestoreGState. It reads no operands and pairs with
 * gsave's SaveGState.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpGRestore : PsOperator
    {
        PsOpGRestore() : base(PsOperatorType.GRestore, "grestore") { }

        public static readonly PsOpGRestore Instance = new PsOpGRestore();

        public override void Execute(PsContext ctx)
        {
            ctx.RestoreGState();
        }
    }
}
