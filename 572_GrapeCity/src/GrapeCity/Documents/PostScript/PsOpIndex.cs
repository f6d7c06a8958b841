/*
 * Implements index: replaces an integer n on top of the operand stack with a copy of the entry n
 * positions below it.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /index
    internal class PsOpIndex : PsOperator
    {
        private PsOpIndex() : base(PsOperatorType.Index, "index")
        {
        }
        public override void Execute(PsContext ctx)
        {
            PsToken tk = ctx.Stack.Peek();
            if (!(tk.Obj is PsInt i))
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            if (i.Value < 0) Err.PostScriptError(PsError.RangeCheck);

            // The +1 skips n itself, which is still on the stack. For a b c 1 index, n=1 selects
            // b, and 0 index copies c.
            tk = ctx.Stack.PeekAt(i.Value + 1);
            ctx.Stack.Set(tk);
        }
        public static readonly PsOpIndex Instance = new PsOpIndex();
    }
}
