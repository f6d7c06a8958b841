/*
 * Implements eexec only as a type check: it pops one operand and raises typecheck unless that
 * operand is a file object, doing no further work.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpEExec : PsOperator
    {
        PsOpEExec() : base(PsOperatorType.EExec, "eexec") { }

        public static readonly PsOpEExec Instance = new PsOpEExec();

        public override void Execute(PsContext ctx)
        {
            var v = ctx.Stack.Pop();

            if (v.ObjType != PsObjectType.File)
                Err.PostScriptError(PsError.TypeCheck);
        }
    }
}
