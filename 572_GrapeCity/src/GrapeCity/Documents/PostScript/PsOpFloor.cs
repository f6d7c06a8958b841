/*
 * Implements floor by replacing a real on top of the stack with its floor, still as a real. An
 * integer is left as it is, since it is already whole. Other types raise typecheck.
 */
using GrapeCity.Documents.Text;
using System;
using System.Collections.Generic;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpFloor : PsOperator
    {
        PsOpFloor() : base(PsOperatorType.Floor, "floor") { }

        public static readonly PsOpFloor Instance = new PsOpFloor();

        public override void Execute(PsContext ctx)
        {
            var num = ctx.Stack.Peek();

            if (num.Obj is PsReal r)
            {
                // Math.Floor rounds toward negative infinity, so -2.5 becomes -3.0 and 2.5 becomes
                // 2.0.
                var f = (float)Math.Floor(r.Value);
                ctx.Stack.Set(new PsToken(f));
            }
            else if (num.ObjType != PsObjectType.Integer)
                Err.PostScriptError(PsError.TypeCheck);
        }
    }
}
