/*
 * Implements roll. It pops the shift amount j from the top and the element count n below it; both
 * must be integers. The actual rotation of the top n entries is delegated to the stack's Roll
 * method.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRoll : PsOperator
    {
        private PsOpRoll() : base(PsOperatorType.Roll, "roll")
        {
        }

        public override void Execute(PsContext ctx)
        {
            PsToken token1, token2;
            ctx.Stack.Pop2(out token1, out token2);

            var n = token2.Obj as PsInt;
            if (n != null)
            {
                var j = token1.Obj as PsInt;
                if (j != null)
                {
                    ctx.Stack.Roll(n.Value, j.Value);
                    return;
                }
            }

            Err.PostScriptError(PsError.TypeCheck);
        }

        public static readonly PsOpRoll Instance =
            new PsOpRoll();
    }
}
