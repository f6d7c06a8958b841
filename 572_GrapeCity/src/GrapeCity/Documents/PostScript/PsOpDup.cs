/*
 * Implements dup by delegating entirely to the operand stack's Dup method, without adding checks
 * of its own.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpDup : PsOperator
    {
        PsOpDup() : base(PsOperatorType.Dup, "dup") { }

        public static readonly PsOpDup Instance = new PsOpDup();

        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Dup();
        }
    }
}
