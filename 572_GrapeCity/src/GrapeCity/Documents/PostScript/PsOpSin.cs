/*
 * Implements sin. The operand is an angle in degrees, given as an integer or a real.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpSin : PsOperator
    {
        private PsOpSin() : base(PsOperatorType.Sin, "sin")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            var obj = stack.Peek();
            var v = 0.0;
            if (obj.ObjType == PsObjectType.Integer)
            {
                // Integers are widened to double, so 30 and 30.0 give the same answer.
                v = obj.AsInt();
            }
            else
            {
                var r = obj.Obj as PsReal;
                if (r != null)
                {
                    v = r.Value;
                }
                else
                {
                    Err.PostScriptError(PsError.TypeCheck);
                }
            }
            // Degrees are converted to radians, and the result always replaces the operand as a
            // real. For example, 30 gives about 0.5.
            stack.Set(new PsToken((float)Math.Sin(v * (Math.PI / 180))));
            return;
        }

        public static readonly PsOpSin Instance =
            new PsOpSin();
    }
}
