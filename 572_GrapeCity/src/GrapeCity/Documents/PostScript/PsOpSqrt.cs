/*
 * Implements sqrt on the top operand, replacing it in place with a real result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpSqrt : PsOperator
    {
        private PsOpSqrt() : base(PsOperatorType.Sqrt, "sqrt")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            double sqrt;
            var token = stack.Peek();

            if (token.ObjType == PsObjectType.Integer)
            {
                var num = token.AsInt();
                // A negative input is a range check for both integers and reals.
                if (num < 0)
                    Err.PostScriptError(PsError.RangeCheck);
                // Even a perfect square gives a real, so 4 becomes 2.0. The result is computed in
                // double and narrowed to float, so 2 gives about 1.4142135.
                sqrt = (float)Math.Sqrt(num);
                stack.Set(new PsToken((float)sqrt));
            }
            else
            {
                var r = token.Obj as PsReal;
                if (r != null)
                {
                    var num = r.Value;
                    if (num < 0)
                        Err.PostScriptError(PsError.RangeCheck);
                    sqrt = (float)Math.Sqrt(num);
                    stack.Set(new PsToken((float)sqrt));
                }
                else
                {
                    Err.PostScriptError(PsError.TypeCheck);
                }
            }
        }

        public static readonly PsOpSqrt Instance =
            new PsOpSqrt();
    }
}
