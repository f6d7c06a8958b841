/*
 * Implements string. It replaces an integer length on top of the stack with a new string of that
 * many zero bytes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpString : PsOperator
    {
        private PsOpString() : base(PsOperatorType.String, "string")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var intObj = ctx.Stack.Peek().Obj as PsInt;
            if (intObj != null)
            {
                var len = intObj.Value;
                // Valid lengths run from 0 to 65535. Negatives are a range check and 65536 or more
                // is a limit check.
                if (len < 0)
                    Err.PostScriptError(PsError.RangeCheck);
                if (len >= 65536)
                    Err.PostScriptError(PsError.LimitCheck);
                // A zero length reuses the shared empty string token instead of allocating an
                // array.
                if (len != 0)
                {
                    ctx.Stack.Set(new PsToken(new PsString(new byte[len])));
                }
                else
                {
                    ctx.Stack.Set(PsToken.EmptyStr);
                }

                return;
            }
            Err.PostScriptError(PsError.TypeCheck);
        }

        public static readonly PsOpString Instance =
            new PsOpString();
    }
}
