/*
 * Implements setpacking. It pops a boolean and stores it as the context's CurrentPacking flag; any
 * other operand type is a type check.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpSetPacking : PsOperator
    {
        private PsOpSetPacking() : base(PsOperatorType.SetPacking, "setpacking")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var b = ctx.Stack.Pop().Obj as PsBool;
            if (b != null)
            {
                ctx.CurrentPacking = b.Value;
            }
            else
                Err.PostScriptError(PsError.TypeCheck);
        }

        public static readonly PsOpSetPacking Instance =
            new PsOpSetPacking();
    }
}
