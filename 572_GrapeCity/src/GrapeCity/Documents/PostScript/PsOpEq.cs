/*
 * Implements eq by popping one operand and replacing the one below with true or false. The result
 * comes from Equals on the underlying objects, so it depends on how each object type defines
 * equality.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpEq : PsOperator
    {
        PsOpEq() : base(PsOperatorType.Eq, "eq") { }

        public static readonly PsOpEq Instance = new PsOpEq();

        public override void Execute(PsContext ctx)
        {
            var a = ctx.Stack.Pop();
            var b = ctx.Stack.Peek();

            PsToken result;
            result = b.Obj.Equals(a.Obj) ? PsToken.True : PsToken.False;

            ctx.Stack.Set(result);
        }
    }
}
