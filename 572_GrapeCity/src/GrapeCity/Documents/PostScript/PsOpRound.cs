/*
 * Implements round on the top operand, writing a real result in place for reals and leaving
 * integers unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRound : PsOperator
    {
        private PsOpRound() : base(PsOperatorType.Round, "round")
        {
        }

        public override unsafe void Execute(PsContext ctx)
        {
            var obj = ctx.Stack.Peek();
            var v = obj.Obj as PsReal;
            if (v != null)
            {
                var a = v.Value;
                // Midpoints always go toward positive infinity. For -2.5, Truncate gives -2 and -2
                // - (-2.5) = 0.5, so Ceiling yields -2. Other negatives use plain Math.Round,
                // where no tie is involved.
                if (a < 0)
                {
                    if (Math.Truncate(a) - a == 0.5)
                    {
                        a = (float)Math.Ceiling(a);
                    }
                    else
                    {
                        a = (float)Math.Round(a);
                    }
                }
                else
                {
                    // Non-negative values round halves away from zero, so 2.5 becomes 3.
                    a = (float)Math.Round(a, MidpointRounding.AwayFromZero);
                }

                ctx.Stack.Set(new PsToken(a));
            }
            else
            {
                // Integers need no rounding and stay as they are; any other type is a type check.
                if (obj.ObjType != PsObjectType.Integer)
                    Err.PostScriptError(PsError.TypeCheck);
            }
        }

        public static readonly PsOpRound Instance =
            new PsOpRound();
    }
}
