/*
 * Implements srand. It pops an integer and stores it as the context's random seed through
 * SetRandomSeed. A non-integer operand is a type check, after it has already been popped.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpSRand : PsOperator
    {
        private PsOpSRand() : base(PsOperatorType.SRand, "srand")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var obj = ctx.Stack.Pop();
            var num = obj.Obj as PsInt;
            if (num != null)
            {
                ctx.SetRandomSeed(num.Value);
            }
            else
                Err.PostScriptError(PsError.TypeCheck);
        }

        public static readonly PsOpSRand Instance =
            new PsOpSRand();
    }
}
