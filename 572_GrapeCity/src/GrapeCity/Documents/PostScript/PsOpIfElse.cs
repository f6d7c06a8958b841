/*
 * Implements ifelse: pops two procedures and a boolean, then runs the first procedure through the
 * context when the boolean is true and the second otherwise.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /ifelse
    internal class PsOpIfElse : PsOperator
    {
        private PsOpIfElse() : base(PsOperatorType.IfElse, "ifelse")
        {
        }
        public override void Execute(PsContext ctx)
        {
            // Operands come off top first: p2 is the else procedure, p1 the then procedure, and
            // cond the boolean beneath them.
            ctx.Stack.Pop3(out var p2, out var p1, out var cond);
            if (!(cond.Obj is PsBool b))
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            if (b.Value)
            {
                if (p1.Obj is PsProcedure p)
                    ctx.ExecuteProcedure(p);
                else Err.PostScriptError(PsError.TypeCheck);
            }
            else
            {
                // Only the chosen procedure is type-checked; the other one is discarded whatever
                // its type.
                if (p2.Obj is PsProcedure p)
                    ctx.ExecuteProcedure(p);
                else Err.PostScriptError(PsError.TypeCheck);
            }
        }
        public static readonly PsOpIfElse Instance = new PsOpIfElse();
    }
}
