/*
 * Implements ne: replaces two operands with true when their underlying objects differ under
 * Equals, and with false otherwise.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /ne
    internal class PsOpNe : PsOperator
    {
        private PsOpNe() : base(PsOperatorType.Ne, "ne")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var tk2 = ctx.Stack.Pop();
            var tk = ctx.Stack.Peek();
            // Equality is whatever the left object's Equals override defines; no type check is
            // made on either operand.
            var tk1 = tk.Obj.Equals(tk2.Obj) ? PsToken.False : PsToken.True;
            ctx.Stack.Set(tk1);
        }
        public static readonly PsOpNe Instance = new PsOpNe();
    }
}
