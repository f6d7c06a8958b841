/*
 * Implements if: pops a procedure and the boolean beneath it, and runs the procedure through the
 * context only when the boolean is true.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /if
    internal class PsOpIf : PsOperator
    {
        private PsOpIf() : base(PsOperatorType.If, "if")
        {
        }
        public override void Execute(PsContext ctx)
        {
            // Pop2 yields the top entry first, so proc is the topmost operand and cond the one
            // beneath it.
            ctx.Stack.Pop2(out var proc, out var cond);
            if (!(cond.Obj is PsBool b))
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            if (b.Value)
            {
                // The procedure operand is type-checked only on the true branch; when cond is
                // false, both operands are simply discarded.
                if (proc.Obj is PsProcedure p)
                    ctx.ExecuteProcedure(p);
                else Err.PostScriptError(PsError.TypeCheck);
            }
        }
        public static readonly PsOpIf Instance = new PsOpIf();
    }
}
