/*
 * Implements truncate, dropping the fractional part of a real toward zero.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpTruncate : PsOperator
    {
        private PsOpTruncate() : base(PsOperatorType.Truncate, "truncate")
        {
        }

        public override unsafe void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            var token = stack.Peek();
            var obj = token.Obj as PsReal;
            if (obj != null)
            {
                // The result stays a real, so -2.7 becomes -2.0 and 2.7 becomes 2.0, replacing the
                // operand in place.
                stack.Set(new PsToken((float)Math.Truncate(obj.Value)));
            }
            else
            {
                // Integers are already whole and are left unchanged; any other type is a type
                // check.
                if (token.ObjType != PsObjectType.Integer)
                    Err.PostScriptError(PsError.TypeCheck);
            }
        }

        public static readonly PsOpTruncate Instance =
            new PsOpTruncate();
    }
}
